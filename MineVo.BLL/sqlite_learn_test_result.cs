/*
 * Business-layer wrapper for the answer-record (test result) table. Each call is forwarded to a
 * MineVo.DAL.sqlite_learn_test_result instance built with the "net_" prefix or one the caller
 * supplies. Records are reached by id, by result_no, by id with user_id, or by test_id for bulk
 * removal. Beyond storage it passes through conversion of a result's XML into answer models, and
 * the InitTotal and ReTotal pair that builds and recomputes per-question totals.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.DAL;
namespace MineVo.BLL
{
	/// <summary>
	/// 答题记录表
	/// </summary>
	public partial class sqlite_learn_test_result
	{
     
private readonly MineVo.DAL.sqlite_learn_test_result dal;
		public sqlite_learn_test_result()
		{
			// The parameterless constructor fixes the prefix to "net_".
			dal=new MineVo.DAL.sqlite_learn_test_result("net_");
		}
        public sqlite_learn_test_result(string prefix)
		{
			dal=new MineVo.DAL.sqlite_learn_test_result(prefix);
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
        public bool Exists(string strWhere)
        {
            // Takes a whole condition string rather than a key, so the caller decides which
            // columns are matched.
            return dal.Exists(strWhere);
        }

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
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{	
			return dal.Delete(id);
		}
        public bool Delete(string result_no)
        {
            return dal.Delete(result_no);
        }
        public bool Delete(int id, int user_id)
        {
            // Passing user_id as well as id limits the delete to a record owned by that user.
            return dal.Delete(id, user_id);
        }
        /// <summary>
        /// 删除测试成绩
        /// </summary>
        public bool DeleteTestResult(int test_id)
        {
            // Removes results by test_id rather than by the result's own id, so several records
            // can go in one call.
            return dal.DeleteTestResult(test_id);
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_result GetModel(int id)
		{
			return dal.GetModel(id);
		}
        public SymeTec.Model.learn_test_result GetModel(string result_no)
        {
            return dal.GetModel(result_no);
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
        /// <summary>
        /// 查询一个学生的成绩
        /// </summary>
        public DataSet GetList(int user_id,string filedOrder)
        {
            // Returns one user's results in the order named by filedOrder.
            return dal.GetList(user_id,filedOrder);
        }

        /// <summary>
        /// 分页查询一个学生的成绩
        /// </summary>
        public DataSet GetList(int user_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(user_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 分页查询成绩排行列表
        /// </summary>
        public DataSet GetRankList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // recordCount receives the total number of ranked rows across all pages.
            return dal.GetRankList(pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }

        /// <summary>
        /// 将XML转换为列表
        /// </summary>
        public List<SymeTec.Model.q_answer> XmlToList(string strResultXML)
        {
            // Parses the stored XML of a result into a list of answer models.
            return dal.XmlToList(strResultXML);
        }

        /// <summary>
        /// 初始化答题统计
        /// </summary>
        public List<SymeTec.Model.learn_test_total> InitTotal(string strElementType, List<SymeTec.Model.learn_question_xuan> list, int rCount)
        {
            // Builds the starting totals from the element type, the list of choice questions and
            // rCount.
            return dal.InitTotal(strElementType, list, rCount);
        }

        /// <summary>
        /// 重新统计答题结果
        /// </summary>
        public List<SymeTec.Model.learn_test_total> ReTotal(List<SymeTec.Model.learn_test_total> listTotal)
        {
            // Takes a list of the same learn_test_total type that InitTotal returns and gives back
            // the recomputed totals.
            return dal.ReTotal(listTotal);
        }

        /// <summary>
        /// 统计条数
        /// </summary>
        public int Count()
        {
            return dal.Count();
        }

		#endregion  BasicMethod

    }
}
