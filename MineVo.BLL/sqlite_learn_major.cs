/*
 * Business-layer wrapper for the major table that forwards each call to a
 * MineVo.DAL.sqlite_learn_major instance. The instance is built with a fixed "spt_" prefix, and
 * there is no constructor that takes another one. GetTitle is the only method with its own logic:
 * it builds on GetModel and turns a missing record into an empty string.
 */
using System.Data;
using SymeTec.Model;
using MineVo.DAL;
namespace MineVo.BLL
{
	/// <summary>
	/// 专业表
	/// </summary>
	public partial class sqlite_learn_major
	{
/// <summary>
/// Each instance creates its own data-layer object, always with the "spt_" prefix.
/// </summary>
private readonly MineVo.DAL.sqlite_learn_major dal=new MineVo.DAL.sqlite_learn_major("spt_");
		public sqlite_learn_major()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否已经存在该记录
		/// </summary>
		public bool Exists(int id)
		{
			return dal.Exists(id);
		}
        public string GetTitle(int id)
        {
            // Loads the whole record just to read its title.
            SymeTec.Model.learn_major model=GetModel(id);
            if (model != null)
            {
                return model.title;
            }
            // A missing record gives "", so callers cannot tell a missing major from one with a
            // blank title.
            return "";
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_major model)
		{
			return dal.Add(model);
		}
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            dal.UpdateField(id, strValue);
        }
        /// <summary>
        /// 清除默认
        /// </summary>
        public void ClearDefault()
        {
            // Forwards to the data layer; it is meant to be paired with marking another major as
            // default so that GetDefaultModel finds one.
            dal.ClearDefault();
        }
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.learn_major model)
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
		public SymeTec.Model.learn_major GetModel(int id)
		{
			
			return dal.GetModel(id);
		}
        /// <summary>
        /// 得到默认专业对象实体
        /// </summary>
        public SymeTec.Model.learn_major GetDefaultModel()
		{
			return dal.GetDefaultModel();
		}
        
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetList(string strWhere)
		{
			// This overload returns a DataTable, unlike the other GetList overloads, which return
			// a DataSet.
			return dal.GetList(strWhere);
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
			return dal.GetList(pageSize,pageIndex,strWhere,filedOrder, out recordCount);
		}
        #endregion  BasicMethod
    }
}
