/*
 * Business-layer wrapper for the test-paper table that forwards most calls to a
 * MineVo.DAL.sqlite_learn_test instance. The prefix is "net_" by default or is supplied by the
 * caller. Records can be addressed by numeric id or by test_no. The class also turns a query
 * result into a list of learn_test models, parsing each column by hand. Around the data-layer
 * calls it adds the sort update, XML export, click count, id listing and the max-update-time
 * string.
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
	/// 试卷表
	/// </summary>
	public partial class sqlite_learn_test
	{
private readonly MineVo.DAL.sqlite_learn_test dal;
		public sqlite_learn_test()
		{
			// The parameterless constructor fixes the prefix to "net_", while the other
			// constructor takes any prefix.
			dal=new MineVo.DAL.sqlite_learn_test("net_");
		}
        public sqlite_learn_test(string prefix)
		{
			dal=new MineVo.DAL.sqlite_learn_test(prefix);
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
        public bool Exists(string test_no)
        {
            return dal.Exists(test_no);
        }

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.learn_test_full model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_test_full model)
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
        public bool Delete(string test_no)
        {
            return dal.Delete(test_no);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            return dal.DeleteList(idlist);
        }

        /// <summary>
        /// 得到一个简易对象实体
        /// </summary>
        public SymeTec.Model.learn_test GetEasyModel(string test_no)
        {
            // Returns the lighter learn_test type, unlike GetModel, which returns learn_test_full.
            return dal.GetEasyModel(test_no);
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_full GetModel(int id)
		{
			return dal.GetModel(id);
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_full GetModel(string test_no)
        {
            return dal.GetModel(test_no);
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
        public DataSet GetList(int top, int category_id, string strWhere, string filedOrder)
        {
            return dal.GetList(top, category_id, strWhere, filedOrder);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<SymeTec.Model.learn_test> GetModelList(string strWhere)
        {
            // Reads rows with the plain where condition, then maps the first table of the result
            // into models.
            DataSet ds = dal.GetList(strWhere);
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 数据表转成列表
        /// </summary>
        /// <param name="dt">数据表</param>
        public List<SymeTec.Model.learn_test> DataTableToList(System.Data.DataTable dt)
        {
            // Maps each row of dt to a learn_test, keeping row order. Every column read below must
            // exist in dt, or the row indexer throws ArgumentException.
            List<SymeTec.Model.learn_test> modelList = new List<SymeTec.Model.learn_test>();
            int rowsCount = dt.Rows.Count;
            // An empty table gives an empty list, never null.
            if (rowsCount > 0)
            {
                SymeTec.Model.learn_test model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new SymeTec.Model.learn_test();
                    // Each guarded field is set only when the cell's text is non-empty, which
                    // covers DBNull, whose ToString is "". Skipped fields keep the model's default
                    // values.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        // int.Parse throws FormatException when the text is not a whole number.
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    // danxuan, title and description are copied as text with no check; a DBNull
                    // cell becomes "".
                    model.danxuan = dt.Rows[n]["danxuan"].ToString();
                    
                    if (dt.Rows[n]["add_time"].ToString() != "")
                    {
                        // DateTime.Parse reads the text with the current culture's rules, so the
                        // stored format must match it.
                        model.add_time = DateTime.Parse(dt.Rows[n]["add_time"].ToString());
                    }
                    model.title = dt.Rows[n]["title"].ToString();
                    model.description = dt.Rows[n]["description"].ToString();
                    if (dt.Rows[n]["startTime"].ToString() != "")
                    {
                        model.startTime = DateTime.Parse(dt.Rows[n]["startTime"].ToString());
                    }
                    if (dt.Rows[n]["endTime"].ToString() != "")
                    {
                        model.endTime = DateTime.Parse(dt.Rows[n]["endTime"].ToString());
                    }

                    if (dt.Rows[n]["is_show"].ToString() != "")
                    {
                        model.is_show = int.Parse(dt.Rows[n]["is_show"].ToString());
                    }
                    if (dt.Rows[n]["is_repeat"].ToString() != "")
                    {
                        // Accepts "1" or "true" in any letter case as 1: "True" gives 1, while
                        // "0", "False" or any other text gives 0.
                        if ((dt.Rows[n]["is_repeat"].ToString() == "1") || (dt.Rows[n]["is_repeat"].ToString().ToLower() == "true"))
                        {
                            model.is_repeat = 1;
                        }
                        else
                        {
                            model.is_repeat = 0;
                        }
                    }
                    if (dt.Rows[n]["copies"].ToString() != "")
                    {
                        model.copies = int.Parse(dt.Rows[n]["copies"].ToString());
                    }
                    
                    if (dt.Rows[n]["sort_id"].ToString() != "")
                    {
                        model.sort_id = int.Parse(dt.Rows[n]["sort_id"].ToString());
                    }

                    // Each row adds exactly one model, even when every guarded field was skipped.
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得所有列表
        /// </summary>
        public DataSet GetAllList()
        {
            // An empty condition string is passed to GetList(string) to request every row.
            return GetList(@"");
        }

		/// <summary>
		/// 分页获取数据列表
		/// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id,pageSize, pageIndex, strWhere, filedOrder, out recordCount);
		}
        /// <summary>
        /// 更新排序字段
        /// </summary>
        /// <param name="id">记录ID</param>
        /// <param name="sort_id">额外排序值</param>
        public bool UpdateSort(int id, int sort_id)
        {
            // Builds "sort_id=<value>", for example "sort_id=3", and ignores the count that
            // UpdateField returns.
            dal.UpdateField(id, "sort_id=" + sort_id.ToString());
            // Always reports true, whatever UpdateField did.
            return true;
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
        public int UpdateField(string test_no, string strValue)
        {
            // Same field update as the id overload, but the row is chosen by test_no.
            return dal.UpdateField(test_no, strValue);
        }
        /// <summary>
        /// 获取文章阅读数
        /// </summary>
        public int GetClick(int id)
        {
            return dal.GetClick(id);
        }
        /// <summary>
        /// 转换XML
        /// </summary>
        public string ToXML(string strQuestionId)
        {
            return dal.ToXML(strQuestionId);
        }

        /// <summary>
        /// 统计条数
        /// </summary>
        public int Count()
        {
            return dal.Count();
        }

        /// <summary>
        /// 试卷静态化
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            return dal.GetIdList(category_id);
        }

        /// <summary>
        /// 得到更新时间
        /// </summary>
        public DateTime? GetUpdateTime(int id)
        {
            return dal.GetUpdateTime(id);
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
            // The 24-hour clock with milliseconds keeps the string in time order.
            return date.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        
        #endregion  BasicMethod
    }
}
