/*
 * Business-layer wrapper for the choice-question table. The data-layer object is built from a
 * table prefix and a database suffix. The prefix comes from the site configuration or from the
 * caller, and the suffix always comes from the caller. Most methods forward unchanged to
 * MineVo.DAL.sqlite_learn_question_xuan. GetModelList, GetAllTable, UpdateSort and
 * MaxDateTimeString add small steps of their own on top of GetModel, GetList, UpdateField and
 * MaxDateTime. The class also passes through test assembly, random selection, the check for a
 * question's use inside composite questions, and JSON export.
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
	/// spt_learn_question_xuan
	/// </summary>
	public partial class sqlite_learn_question_xuan
	{
private readonly MineVo.DAL.sqlite_learn_question_xuan dal;
        public sqlite_learn_question_xuan(string _databasesuffix)
		{
            // Only the suffix comes from the caller; the prefix is read from the site
            // configuration, which is loaded again on every construction.
            SymeTec.Model.siteconfig siteConfig = new siteconfig().loadConfig();
            dal = new MineVo.DAL.sqlite_learn_question_xuan(siteConfig.sysdatabaseprefix, _databasesuffix);
		}
        public sqlite_learn_question_xuan(string prefix, string _databasesuffix)
		{
            dal = new MineVo.DAL.sqlite_learn_question_xuan(prefix, _databasesuffix);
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
        public int Add(SymeTec.Model.learn_question_xuan_full model)
        {
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_question_xuan_full model)
		{
			return dal.Update(model);
		}
        /// <summary>
        /// 复合题状态下,删除子选择题内容
        /// </summary>
        public bool DeleteFuhe(int id)
        {
            // Removes the child choice questions that belong to a composite question, as opposed
            // to Delete, which removes one record by id.
            return dal.DeleteFuhe(id);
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
		public SymeTec.Model.learn_question_xuan_full GetModel(int id)
        {
			return dal.GetModel(id);
		}
        /// <summary>
        /// 获取题目列表
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan_full> GetQuestionList(string strQuestionId)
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
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			return dal.GetList(Top,strWhere,filedOrder);
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan_full> GetModelList(string strQuestionId)
        {
            // Fetches one model per id from a comma-separated list by calling GetModel once per
            // id, in list order. For example, "3,7" gives two entries, and a repeated id gives a
            // repeated entry.
            List<SymeTec.Model.learn_question_xuan_full> li = new List<SymeTec.Model.learn_question_xuan_full>();
            string[] qid = Utils.SplitString(strQuestionId, ",");
            for (int i = 0; i < qid.Length; i++)
            {
                // int.Parse throws FormatException on any piece that is not a whole number, such
                // as a stray space-only item.
                li.Add(GetModel(int.Parse(qid[i])));
            }
            return li;
        }


        /// <summary>
        /// 获得所有题 列表
        /// </summary>
        /// <returns>所有题的数据库</returns>
        public DataSet GetAllList()
        {
            return GetList(@"");
        }
        /// <summary>
        /// Takes the first table of the full list; callers get the rows without the DataSet
        /// wrapper.
        /// </summary>
        public DataTable GetAllTable()
        {
            return GetAllList().Tables[0];
        }


        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id, arrCategory, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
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
        /// <param name="model">组卷计划类</param>
        /// <param name="where">筛选条件</param>
        /// <param name="strXuan">输出题目ID,多个用逗号连接</param>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, out string strXuan,out int xuan_standard_score)
        {
            // strXuan receives the selected question ids joined with commas, and
            // xuan_standard_score receives the score figure the data layer works out for them.
            return dal.CreateTest(model, where, out strXuan,out xuan_standard_score);
        }
        /// <summary>
        /// 得到一个随机的列表
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from)
        {
            return dal.GetRndList(category_id, done, wrong, n, where, from);
        }
        /// <summary>
        /// 是否在复合题中存在该选择题//如果存在,就不允许删除,只能修改
        /// </summary>
        public bool item_idByDelete(int item_id)
        {
            // Returns the data layer's answer on whether item_id is used inside a composite
            // question.
            return dal.item_idByDelete(item_id);
        }
        /// <summary>
        /// 更新排序字段
        /// </summary>
        /// <param name="id">记录ID</param>
        /// <param name="sortId">额外排序值</param>
        public bool UpdateSort(int id, int sortId)
        {
            // Builds "sort_id=<value>", for example "sort_id=5"; the column name differs from the
            // sortId used by the essay-question class.
            dal.UpdateField(id, "sort_id=" + sortId.ToString());
            // Always reports true, because the data layer's UpdateField gives nothing back here.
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
        /// 统计条数
        /// </summary>
        public int Count()
        {
            return dal.Count();
        }
        /// <summary>
        /// 选择题文章静态化
        /// </summary>
        public DataTable GetIdList(int category_id)
        {      
            return dal.GetIdList(category_id);
        }


        /// <summary>
        /// 取得表中的最大记录ID
        /// </summary>
        public int PrivateMaxId()
        {
            // Reads the largest id currently in the table.
            return dal.PrivateMaxId();
        }

        /// <summary>
        /// 得到最大更新时间
        /// </summary>
        public string MaxDateTimeString()
        {
            DateTime date = dal.MaxDateTime();
            // Moves the time to the end of its second when it was stored with whole seconds:
            // 10:15:30.000 becomes 10:15:30.999.
            date = date.AddMilliseconds(999);
            return date.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        
        /// <summary>
        /// 转换JSON
        /// </summary>
        public string ToJson(string strQuestionId) {
            return dal.ToJson(strQuestionId);
        }
		#endregion  BasicMethod
    }
}
