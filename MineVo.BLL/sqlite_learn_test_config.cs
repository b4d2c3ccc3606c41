/*
 * Business-layer wrapper for the test-plan table. Each call is forwarded to a
 * MineVo.DAL.sqlite_learn_test_config instance built with the "spt_" prefix or one supplied by the
 * caller. Plans are addressed by id, by plan_no, by user, or by major and user together. Default
 * plans are found per user or per major and user. UpdateDone stores the question-id lists of each
 * type that a user has answered under a plan. GetTitle builds on GetModel.
 */
using System;
using System.Data;
using SymeTec.Model;
using MineVo.DAL;
namespace MineVo.BLL
{
	/// <summary>
	/// 组卷计划表
	/// </summary>
	public partial class sqlite_learn_test_config
	{
     
private readonly MineVo.DAL.sqlite_learn_test_config dal;
		public sqlite_learn_test_config()
		{
			// The parameterless constructor fixes the prefix to "spt_".
			dal=new MineVo.DAL.sqlite_learn_test_config("spt_");
		}
        public sqlite_learn_test_config(string prefix)
		{
			dal=new MineVo.DAL.sqlite_learn_test_config(prefix);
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
        public bool Exists(int id,int user_id)
        {
            // Passing user_id as well as id limits the check to a plan that belongs to that user.
            return dal.Exists(id,user_id);
        }
        public string GetTitle(int id)
        {
            // The id must refer to an existing plan, because the title is read straight from the
            // returned model.
            SymeTec.Model.learn_test_config model=GetModel(id);
            return model.title;
        }

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.learn_test_config model)
		{
			return dal.Add(model);
		}
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int user_id, string strValue)
        {
            // The row or rows to update are chosen by user_id, and strValue is the assignment text
            // the data layer applies.
            dal.UpdateField(user_id, strValue);
        }
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int major_id, int user_id, string strValue)
        {
            // Narrows the update to the given major and user.
            dal.UpdateField(major_id, user_id, strValue);
        }


		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.learn_test_config model)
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
        public bool Delete(int user_id, string plan_no)
        {
            // Deletes by the pair of user_id and plan_no rather than by id.
            return dal.Delete(user_id, plan_no);
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_config GetModel(int id)
		{
			return dal.GetModel(id);
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_config GetModel(string plan_no)
        {
            return dal.GetModel(plan_no);
        }
        /// <summary>
        /// 得到一个默认对象实体
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int user_id)
        {
            return dal.GetModelDefault(user_id);
        }
        /// <summary>
        /// 得到一个默认对象实体
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int major_id,int user_id)
        {
            // Finds the default plan for the given major and user, where the one-argument overload
            // uses user_id alone.
            return dal.GetModelDefault(major_id, user_id);
        }
        
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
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
        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // recordCount receives the total number of matches, not only this page.
            return dal.GetList(  pageSize,  pageIndex,  strWhere,  filedOrder, out recordCount);
        }

        /// <summary>
        /// 统计条数
        /// </summary>
        public int Count(int user_id)
        {
            // Counts only the plans of the given user.
            return dal.Count(user_id);
        }

        /// <summary>
        /// 更新做题过程数据
        /// </summary>
        /// <param name="id">计划ID</param>
        /// <param name="strDanxuan">单选题号列表</param>
        /// <param name="strDuoxuan">多选题号列表</param>
        /// <param name="strPanduan">判断题号列表</param>
        /// <param name="strJiexi">论诗题号列表</param>
        public void UpdateDone(int id, string strDanxuan, string strDuoxuan, string strPanduan, string strJiexi)
        {
            // The four lists are passed in one call, so all four are handed to the data layer
            // together for plan id.
            dal.UpdateDone(id,strDanxuan,strDuoxuan,strPanduan,strJiexi);
        }



        #endregion  BasicMethod
    }
}
