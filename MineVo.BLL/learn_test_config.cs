/*
 * Business-layer pass-through for test-assembly plans: one data-access object, built from the
 * table prefix, gets every call with unchanged arguments. The calls cover existence checks by plan
 * number or by id and user, add, update, delete, lookup, listing and recording progress.
 */
using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 组卷计划表 (校园服务器)
	/// </summary>
	public partial class learn_test_config
	{
        private readonly MineVo.DAL.learn_test_config dal;
        public learn_test_config(string prefix)
		{
			dal = new MineVo.DAL.learn_test_config(prefix);
		}
		#region  BasicMethod

		/// <summary>
		/// 计划编号是否已经存在
		/// </summary>
		public bool Exists(string plan_no)
		{
			return dal.Exists(plan_no);
		}
		/// <summary>
		/// 该用户是否已有此计划
		/// </summary>
		public bool Exists(int id, int user_id)
		{
			// This is an overload with two ints, and C# picks it over Exists(string) by argument
			// types, so a plan-number check needs a string.
			return dal.Exists(id, user_id);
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
        public void UpdateField(int major_id, int user_id, string strValue)
        {
            // Returns nothing, so the caller cannot learn from here whether any row changed.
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
        public bool Delete(int user_id, string plan_no)
        {
            return dal.Delete(user_id, plan_no);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_config GetModel(string plan_no)
        {
            return dal.GetModel(plan_no);
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
        /// <summary>
        /// 更新做题过程数据
        /// </summary>
        public void UpdateDone(int id, string strDanxuan, string strDuoxuan, string strPanduan, string strJiexi)
        {
            // The four strings are forwarded in the same order, and the call returns nothing.
            dal.UpdateDone(id, strDanxuan, strDuoxuan, strPanduan, strJiexi);
        }
		#endregion  BasicMethod
	}
}
