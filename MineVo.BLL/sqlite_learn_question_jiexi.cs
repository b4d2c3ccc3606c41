/*
 * Business-layer wrapper for the essay-question table. Most methods forward straight to a
 * MineVo.DAL.sqlite_learn_question_jiexi instance. The table prefix comes either from the site
 * configuration, loaded at construction, or from the caller. Besides the basic create, read,
 * update and delete calls, it passes through test assembly (CreateTest), random selection and JSON
 * export. UpdateSort builds a field assignment itself, and MaxDateTimeString reshapes the newest
 * update time into a fixed-format string.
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
	/// 论诗题答案表
	/// </summary>
	public partial class sqlite_learn_question_jiexi
	{
private readonly MineVo.DAL.sqlite_learn_question_jiexi dal;
		public sqlite_learn_question_jiexi()
		{
            // The site configuration is loaded each time this constructor runs, and its
            // sysdatabaseprefix becomes the table prefix for this instance.
            SymeTec.Model.siteconfig siteConfig = new siteconfig().loadConfig();
            dal = new MineVo.DAL.sqlite_learn_question_jiexi(siteConfig.sysdatabaseprefix);
		}
        public sqlite_learn_question_jiexi(string prefix)
		{
            dal = new MineVo.DAL.sqlite_learn_question_jiexi(prefix);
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
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_question_jiexi_full model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_question_jiexi_full model)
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
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            return dal.DeleteList(idlist);
        }
        /// <summary>
        /// 获取更新日期
        /// </summary>
        public DateTime? GetUpdateTime(int id)
        {
            return dal.GetUpdateTime(id);
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_question_jiexi_full GetModel(int id)
		{
			return dal.GetModel(id);
		}
        /// <summary>
        /// 获取题目列表
        /// </summary>
        public List<SymeTec.Model.learn_question_jiexi_full> GetQuestionList(string strQuestionId)
        {
            return dal.GetQuestionList(strQuestionId);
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
        public DataSet GetList(int category_id, int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(category_id,Top, strWhere, filedOrder);
        }


        /// <summary>
        /// 获得所有题 列表
        /// </summary>
        /// <returns>所有题的数据库</returns>
        public DataSet GetAllList()
        {
            // An empty condition string is handed to GetList(string) to ask for every row.
            return GetList(@"");
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
		{
            // recordCount receives the total number of matches across all pages.
            return dal.GetList(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
		}
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // arrCategory is passed along with category_id, so the data layer can filter on a set
            // of categories rather than one.
            return dal.GetList(category_id, arrCategory, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }


        /// <summary>
        /// 得到最小字段列表
        /// </summary>
        public DataTable GetListMini(int category_id, int Top, string strWhere, string filedOrder)
        {
            return dal.GetListMini(category_id, Top, strWhere, filedOrder);
        }
        /// <summary>
        /// 得到完整字段列表
        /// </summary>
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetListFull(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 根据组卷计划进行组卷
        /// </summary>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, out string strXuan,out int jiexi_standard_score)
        {
            // Besides the question table, CreateTest fills strXuan and jiexi_standard_score
            // through out parameters from the test plan in model and the extra where condition.
            return dal.CreateTest(model, where, out strXuan, out jiexi_standard_score);
        }
        /// <summary>
        /// 得到一个随机的列表
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from)
        {
            // done, wrong, n, where and from are passed through unchanged; n is the requested
            // number of rows.
            return dal.GetRndList(category_id, done, wrong, n, where, from);
        }

        /// <summary>
        /// 更新排序字段
        /// </summary>
        /// <param name="id">记录ID</param>
        /// <param name="sortId">额外排序值</param>
        public bool UpdateSort(int id, int sortId)
        {
            // Builds the assignment "sortId=<value>", for example "sortId=5", and hands it to
            // UpdateField; the column name here is sortId.
            dal.UpdateField(id, "sortId=" + sortId.ToString());
            // Always reports true, because UpdateField returns nothing to check.
            return true;
        }

        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            dal.UpdateField(id, strValue);
        }

        /// <summary>
        /// 转换JSON
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            return dal.ToJson(strQuestionId);
        }
        /// <summary>
        /// 统计条数
        /// </summary>
        public int Count()
        {
            return dal.Count();
        }

        /// <summary>
        /// 文章静态化
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            return dal.GetIdList(category_id);
        }
        /// <summary>
        /// 得到最大更新时间
        /// </summary>
        public string MaxDateTimeString()
        {
            // Takes the latest update time known to the data layer.
            DateTime date = dal.MaxDateTime();
            // Moves the time to the end of its second when it was stored with whole seconds:
            // 10:15:30.000 becomes 10:15:30.999.
            date = date.AddMilliseconds(999);
            // Uses a 24-hour clock with milliseconds, so the string sorts and compares in time
            // order.
            return date.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        
        #endregion  BasicMethod
    }
}
