/*
 * Business-layer pass-through for exam results: one data-access object built from the table prefix
 * receives each call unchanged. Lookups by result number or by task, test and user, the listing
 * overloads, the status check and the single-field update all behave as the data layer does.
 */
using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 考试成绩 (校园服务器)
	/// </summary>
	public partial class learn_test_result
	{
        private readonly MineVo.DAL.learn_test_result dal;
        public learn_test_result(string prefix)
		{
            dal = new MineVo.DAL.learn_test_result(prefix);
		}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.learn_test_result model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.learn_test_result model)
		{
			return dal.Update(model);
		}
		/// <summary>
		/// 根据成绩编号删除一条数据
		/// </summary>
        public bool Delete(string result_no)
        {
            return dal.Delete(result_no);
        }
		/// <summary>
		/// 根据成绩编号得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_result GetModel(string result_no)
        {
            return dal.GetModel(result_no);
        }
		/// <summary>
		/// 某任务中某学员某试卷的成绩
		/// </summary>
        public SymeTec.Model.learn_test_result GetModel(int task_id, string test_no, int user_id)
        {
            return dal.GetModel(task_id, test_no, user_id);
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int Top, string strWhere, string filedOrder)
		{
			return dal.GetList(Top, strWhere, filedOrder);
		}
        /// <summary>
        /// 获得用户的考试列表
        /// </summary>
        public DataSet GetList(int user_id, string filedOrder)
        {
            // GetList(int, string) binds to this user overload, not the top-rows one, which needs
            // a third argument. So GetList(10, "add_time desc") lists user 10's tests rather than
            // ten rows.
            return dal.GetList(user_id, filedOrder);
        }
        /// <summary>
        /// 成绩状态(无成绩为0)
        /// </summary>
        public int GetStatus(string strWhere)
        {
            return dal.GetStatus(strWhere);
        }
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            // Unlike the other updates, this returns the int from the data layer rather than a
            // bool.
            return dal.UpdateField(id, strValue);
        }
		#endregion  BasicMethod
	}
}
