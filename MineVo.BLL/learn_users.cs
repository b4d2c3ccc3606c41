/*
 * Business-layer wrapper for the user table: each public method forwards its arguments to a
 * MineVo.DAL.learn_users instance, built once in the constructor, and returns that instance's
 * result unchanged. The one method with its own logic is the password login lookup. It fetches the
 * per-user salt, encrypts the plain password with it, and only then queries by candidate number
 * and encrypted password. Nothing is cached, so each call goes to the data layer.
 */
using System.Data;
using MineVo.SModel;
using MineVo.DAL;

namespace MineVo.BLL
{
    /// <summary>
    /// 用户表
    /// </summary>
	public partial class learn_users
	{
		/// <summary>
		/// Created in the constructor and used by every method; readonly, so one instance keeps the
		/// same prefix for its whole life.
		/// </summary>
		private readonly MineVo.DAL.learn_users dal;
		public learn_users(string prefix)
		{
			// The prefix is passed through untouched, so all queries from this object use the same
			// prefix.
			dal=new MineVo.DAL.learn_users(prefix);
		}

        #region  BasicMethod
        /// <summary>
        /// 是否已经存在该记录
        /// </summary>
        public bool Exists(int id)
		{
			return dal.Exists(id);
		}
        /// <summary>
        /// 是否已经存在该记录
        /// </summary>
        public bool Exists(string candidate_no)
        {
            return dal.Exists(candidate_no);
        }
        /// <summary>
        /// 根据注册ip 来判断用户是否存在
        /// </summary>
        public bool Exists(string reg_ip, int regctrl)
        {
            return dal.Exists(reg_ip, regctrl);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(MineVo.SModel.learn_users model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(MineVo.SModel.learn_users model)
		{
			return dal.Update(model);
		}
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_users GetModel(int id)
        {
            return dal.GetModel(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="is_encrypt">密码是否进行加密 true:进行加密处理,false:不进行加密处理</param>
        public MineVo.SModel.learn_users GetModel(string candidate_no, string password, bool is_encrypt = true)
        {
            // With is_encrypt false the password goes to the data layer as given, so the caller
            // must already hold the stored encrypted form.
            if (is_encrypt)
            {
                // The salt is looked up by the same candidate number that is later used for the
                // user lookup.
                string passwordSalt = dal.GetSalt(candidate_no);
                // A null or empty salt ends the call with null before the user query runs, so an
                // unknown candidate number never reaches the password check.
                if (string.IsNullOrEmpty(passwordSalt))
                {
                    return null;
                }
                // The stored password is compared in DES-encrypted form, keyed by the salt, so the
                // plain text must be transformed the same way before the lookup.
                password = SymeTec.Common.DESEncrypt.Encrypt(password, passwordSalt);
            }
            // Finds the user by candidate number and password together; a wrong password gives
            // whatever the data layer returns for no match.
            return dal.GetModel(candidate_no, password);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_users GetModelFromUserId(int user_id)
        {
            return dal.GetModelFromUserId(user_id);
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			return dal.GetList(Top,strWhere,filedOrder);
		}
		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public DataSet GetList(int pageSize,int pageIndex,string strWhere,string filedOrder, out int recordCount)
		{
			// recordCount is set by the data layer to the total number of matches, not the rows on
			// this page, so callers can work out the page count.
			return dal.GetList(pageSize,pageIndex,strWhere,filedOrder, out recordCount);
		}

        /// <summary>
        /// 分页查询学生对应考生列表
        /// </summary>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        public DataSet GetStuList(int org_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // org_id is passed alongside the other filters, so the student list is scoped by that
            // id in addition to strWhere.
            return dal.GetStuList(org_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 检查email是否已经存在
        /// </summary>
        public bool ExistsEmail(string email)
        {
            return dal.ExistsEmail(email);
        }
        /// <summary>
        /// 获取Salt
        /// </summary>
        public string GetSalt(string user_name)
        {
            return dal.GetSalt(user_name);
        }
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            return dal.UpdateField(id, strValue);
        }
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public int UpdateField(string user_name, string strValue)
        {
            return dal.UpdateField(user_name, strValue);
        }
        /// <summary>
        /// 总条数
        /// </summary>
        public int Count()
        {
            return dal.Count();
        }
        #endregion  BasicMethod
	}
}
