/*
 * Provides SQLite data access for one question table whose name is the constructor's prefix plus
 * suffix, so one class can serve several question tables; CreateTest recognises the suffixes
 * learn_question_danxuan, learn_question_duoxuan and learn_question_panduan. Single-row reads and
 * deletes by id use bound parameters through DbHelperSQLite. Add and Update build their column
 * lists by reflection over the model, while GetModel maps columns back by hand. List and paging
 * methods splice caller-supplied filter text into the SQL and hand counting and paging to
 * PagingHelper. Rows with fuhe_id=0 are top-level questions, and other rows point to a parent
 * through fuhe_id.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using MineVo.DBUtility;//Please add references
using SymeTec.Model;
using System.Collections.Generic;
using System.Reflection;
using SymeTec.Common;
using System.Collections;

namespace MineVo.DAL
{
	/// <summary>
	/// 数据访问类:learn_question_xuan
	/// </summary>
	public class sqlite_learn_question_xuan
	{
        #region 初始化赋值
        /// <summary>
        /// Full table name, prefix plus suffix, used as the target of almost every query.
        /// </summary>
        private string database = null;
        /// <summary>
        /// Kept apart from the suffix so the paged lists can reach the sibling prefix +
        /// "learn_category" table.
        /// </summary>
        private string databaseprefix = null;
        /// <summary>
        /// Kept apart so CreateTest can switch on it to choose which question-type columns of the
        /// test config to read.
        /// </summary>
        private string databasesuffix = null;
        public sqlite_learn_question_xuan(string _databaseprefix, string _databasesuffix)
        {
            // Computed once here; every later query reuses it, so the table name is fixed for the
            // object's lifetime.
            database = _databaseprefix + _databasesuffix;

            databaseprefix = _databaseprefix;
            databasesuffix = _databasesuffix;
        }
        #endregion

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
		{
            StringBuilder strSql = new StringBuilder();
            // Only the id is bound as a parameter; DbHelperSQLite.Exists turns the count result
            // into the bool.
            strSql.Append("select count(1) from  " + database);
			strSql.Append(" where ");
			strSql.Append(" id = @id  ");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
			parameters[0].Value = id;

			return DbHelperSQLite.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(learn_question_xuan_full model)
		{
            StringBuilder strSql = new StringBuilder();
            StringBuilder strFields = new StringBuilder();
            StringBuilder strValues = new StringBuilder();
            // Every public property of the runtime type is a candidate column, so the model's
            // property names must match the table's column names.
            PropertyInfo[] infoList = model.GetType().GetProperties();
            List<SQLiteParameter> parmList = new List<SQLiteParameter>();
            strSql.Append("insert into " + database + "(");
            foreach (PropertyInfo propertyInfo in infoList)
            {
                // Properties whose type implements IList are skipped, so collection members are
                // never written. Strings are not IList and are included.
                if (!typeof(System.Collections.IList).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    // Null values are left out, and the column then takes its database default.
                    // Non-nullable value types are never null and so always appear in the insert.
                    if (propertyInfo.GetValue(model, null) != null)
                    {
                        strFields.Append(propertyInfo.Name + ",");
                        strValues.Append("@" + propertyInfo.Name + ",");
                        parmList.Add(new SQLiteParameter("@" + propertyInfo.Name, propertyInfo.GetValue(model, null)));
                    }
                }
            }
            // Trim(',') drops the trailing comma. For content="x", img_url=null and score=5 the
            // statement becomes "insert into T(content,score) values (@content,@score) ;select
            // last_insert_rowid() newid;".
            strSql.Append(strFields.ToString().Trim(new char[1] { ',' }));
            strSql.Append(") values (");
            strSql.Append(strValues.ToString().Trim(new char[1] { ',' }));
            strSql.Append(") ");
            // Runs in the same batch as the insert, so last_insert_rowid() reports the row just
            // written on this connection.
            strSql.Append(";select last_insert_rowid() newid;");
            object obj = DbHelperSQLite.GetSingle(strSql.ToString(), parmList.ToArray());
            // A null scalar becomes 0, so callers can treat 0 as no new id.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(learn_question_xuan_full model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strFields = new StringBuilder();
            PropertyInfo[] infoList = model.GetType().GetProperties();
            List<SQLiteParameter> parmList = new List<SQLiteParameter>();
            // Writes to the same table as database, built again from its two parts.
            strSql.Append("update " + databaseprefix + databasesuffix + " set ");
            foreach (PropertyInfo propertyInfo in infoList)
            {
                // id is left out of the SET list so the key is never changed. Null properties are
                // also skipped, so they keep their stored values rather than being cleared.
                if ((!propertyInfo.Name.Equals("id"))
                    && (!typeof(System.Collections.IList).IsAssignableFrom(propertyInfo.PropertyType))
                    && (propertyInfo.GetValue(model, null) != null))
                {
                    strFields.Append(propertyInfo.Name +"=@"+ propertyInfo.Name + ",");
                    parmList.Add(new SQLiteParameter("@"+ propertyInfo.Name, propertyInfo.GetValue(model, null)));
                }
            }
            strSql.Append(strFields.ToString().Trim(new char[1] { ',' }));
            strSql.Append(" where id=@id ");
            // The key parameter is added last and binds the where clause. A result of true means
            // at least one row matched that id.
            parmList.Add(new SQLiteParameter("@id", model.id));
            return DbHelperSQLite.ExecuteSql(strSql.ToString(), parmList.ToArray()) > 0;
        }

        /// <summary>
        /// 清除附属条目
        /// </summary>
        public bool DeleteFuhe(int id)
        {
            // Selects the ids of every child row whose fuhe_id equals the given id. The filter is
            // inlined, which is possible because id is an int.
            DataRow[] drs = this.GetList("fuhe_id=" + id.ToString()).Tables[0].Select("");
            for (int i = 0; i < drs.Length; i++)
            {
                // Each child is removed through Delete, so each runs in its own transaction rather
                // than all together. A failure partway leaves the earlier deletions done.
                this.Delete(int.Parse(drs[i]["id"].ToString()));
            }
            // Returns true even when no children exist or a Delete reports zero rows.
            return true;
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
            // The single delete is still wrapped in a CommandInfo list, because ExecuteSqlTran
            // takes a list of commands.
            List<CommandInfo> parmList = new List<CommandInfo>();
            learn_question_xuan_full delmodel = this.GetModel(id);

            //删除对应的内容
            CommandInfo cmdinfo = new CommandInfo();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)
			};
            parameters[0].Value = id;
            cmdinfo = new CommandInfo(strSql.ToString(), parameters);
            parmList.Add(cmdinfo);
            // ExecuteSqlTran's result must be positive for success, so an id that matches no row
            // yields false.
            if (DbHelperSQLite.ExecuteSqlTran(parmList) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
		/// <summary>
		/// 批量删除数据
		/// </summary>
		public bool DeleteList(string idlist )
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from  "+ database);
			// idlist is spliced in verbatim and must be a comma-separated list of numbers such as
			// "3,8,12". An empty list produces "in ()".
			strSql.Append(" where ID in ("+idlist + ")  ");
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString());
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// 获得更新时间
		/// </summary>
		public DateTime? GetUpdateTime(int id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select update_time");
			strSql.Append("  from  " + database);
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)
			};
            parameters[0].Value = id;
			// The unboxing cast gives null when the helper returns null. Any other result must be
			// a boxed DateTime.
			return (DateTime?)DbHelperSQLite.GetSingle(strSql.ToString(),parameters);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public learn_question_xuan_full GetModel(int id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append("  from  " + database);
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)
			};
            parameters[0].Value = id;
            learn_question_xuan_full model = new learn_question_xuan_full();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
			// Only the first row is mapped. When no row matches, the method returns null rather
			// than an empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
					// Numeric and date columns are parsed only when their text is non-empty. A
					// NULL column, whose DBNull renders as "", leaves the model's default value
					// untouched.
					if (ds.Tables[0].Rows[0]["id"].ToString()!="")
				{
					model.id=int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
				}
					if (ds.Tables[0].Rows[0]["category_id"].ToString()!="")
				{
					model.category_id=int.Parse(ds.Tables[0].Rows[0]["category_id"].ToString());
				}
					// Text columns are copied as-is, so a NULL column becomes "" rather than null.
					model.element_type=ds.Tables[0].Rows[0]["element_type"].ToString();
					model.content=ds.Tables[0].Rows[0]["content"].ToString();
					model.img_url=ds.Tables[0].Rows[0]["img_url"].ToString();
					model.options_json=ds.Tables[0].Rows[0]["options_json"].ToString();
					model.standard_answer=ds.Tables[0].Rows[0]["standard_answer"].ToString();
					if (ds.Tables[0].Rows[0]["standard_score"].ToString()!="")
				{
					model.standard_score=int.Parse(ds.Tables[0].Rows[0]["standard_score"].ToString());
				}
					model.details=ds.Tables[0].Rows[0]["details"].ToString();
					model.answer=ds.Tables[0].Rows[0]["answer"].ToString();
					if (ds.Tables[0].Rows[0]["score"].ToString()!="")
				{
					model.score=int.Parse(ds.Tables[0].Rows[0]["score"].ToString());
				}
					if (ds.Tables[0].Rows[0]["is_correct"].ToString()!="")
				{
					model.is_correct=int.Parse(ds.Tables[0].Rows[0]["is_correct"].ToString());
				}
					if (ds.Tables[0].Rows[0]["status"].ToString()!="")
				{
					model.status=int.Parse(ds.Tables[0].Rows[0]["status"].ToString());
				}
					if (ds.Tables[0].Rows[0]["number"].ToString()!="")
				{
					model.number=int.Parse(ds.Tables[0].Rows[0]["number"].ToString());
				}
					if (ds.Tables[0].Rows[0]["difficulty"].ToString()!="")
				{
					model.difficulty=int.Parse(ds.Tables[0].Rows[0]["difficulty"].ToString());
				}
					if (ds.Tables[0].Rows[0]["sort_id"].ToString()!="")
				{
					model.sort_id=int.Parse(ds.Tables[0].Rows[0]["sort_id"].ToString());
				}
					model.user_name=ds.Tables[0].Rows[0]["user_name"].ToString();
					model.admin_name=ds.Tables[0].Rows[0]["admin_name"].ToString();
					if (ds.Tables[0].Rows[0]["fuhe_id"].ToString()!="")
				{
					model.fuhe_id=int.Parse(ds.Tables[0].Rows[0]["fuhe_id"].ToString());
				}
					if (ds.Tables[0].Rows[0]["add_time"].ToString()!="")
				{
					model.add_time=DateTime.Parse(ds.Tables[0].Rows[0]["add_time"].ToString());
				}
					if (ds.Tables[0].Rows[0]["update_time"].ToString()!="")
				{
					model.update_time=DateTime.Parse(ds.Tables[0].Rows[0]["update_time"].ToString());
				}
					// select * must return category_title and class_list as well. A table lacking
					// any column read here makes the DataRow indexer throw.
					model.category_title=ds.Tables[0].Rows[0]["category_title"].ToString();
					model.class_list=ds.Tables[0].Rows[0]["class_list"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// 获得考试试题列表
        /// </summary>
        public List<learn_question_xuan_full> GetQuestionList(string strQuestionId)
        {
            // Each comma-separated entry must parse as an int or Convert.ToInt32 throws. Ids with
            // no matching row are skipped silently, so the result can be shorter than the input.
            string[] arr = Utils.SplitString(strQuestionId, ",");
            List<learn_question_xuan_full> ls = new List<learn_question_xuan_full>();
            for (int i = 0; i < arr.Length; i++)
            {
                learn_question_xuan_full qmodel = new learn_question_xuan_full();
                // A fresh instance with the same prefix and suffix reads the same table as this
                // object's GetModel. The model created on the line above is replaced immediately.
                qmodel = new sqlite_learn_question_xuan(databaseprefix, databasesuffix).GetModel(Convert.ToInt32(arr[i]));
                if (qmodel != null)
                {
                    ls.Add(qmodel);
                }
            }
            return ls;
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
            StringBuilder strSql = new StringBuilder();
            // Returns only the id column. strWhere must not be null, and empty or whitespace text
            // means no filter.
            strSql.Append("select id from " + database);
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString());
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			strSql.Append(" * ");
            strSql.Append(" FROM  "+database);
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// The order clause is always added, so filedOrder must be non-empty text.
			strSql.Append(" order by " + filedOrder);
            // Top of 0 or less means no limit, which returns all matching rows.
            if (Top > 0)
			{
                strSql.Append(" limit " + Top.ToString());
			}
			return DbHelperSQLite.Query(strSql.ToString());
		}
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + database);
            //指定分类
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                // Matches any category whose class_list contains the id wrapped in commas.
                // Category 5 matches ",1,5,12," but not ",15,", which is why both commas are
                // included.
                strSql.Append(" and category_id in(select id from "+ databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // The same base query is first wrapped for counting, and recordCount is then passed
            // into the paging wrapper together with the page size and index.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            // The alias A lets the exists subqueries below correlate on A.category_id. strWhere
            // may also refer to A.
            strSql.Append("select A.* FROM " + database + " as A where A.fuhe_id=0");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            if (category_id > 0)
            {
                strSql.Append(" and exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + category_id.ToString() + ",%' and A.category_id=B.id)");
            }
            else
            {
                // With no single category, each entry in arrCategory adds its own branch joined by
                // union. An empty array leaves every top-level row matching strWhere.
                for(int i = 0; i < arrCategory.Length; i++)
                {
                    if (i == 0)
                    {
                        strSql.Append(" and");
                    }
                    else
                    {
                        // Each later branch repeats the fuhe_id=0 and strWhere conditions, because
                        // union branches do not share a where clause. For {"3","7"} and an empty
                        // strWhere the result is "...where A.fuhe_id=0 and exists(...',3,'...)
                        // union select A.* ... where A.fuhe_id=0 and exists(...',7,'...)".
                        strSql.Append(" union");
                        strSql.Append(" select A.* FROM " + database + " as A where A.fuhe_id=0 and");
                        if (strWhere.Trim() != "")
                        {
                            strSql.Append(" " + strWhere + " and");
                        }
                    }
                    // union also removes duplicate rows, so a question listed under two chosen
                    // categories appears once. arrCategory entries are spliced in as text.
                    strSql.Append(" exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + arrCategory[i] + ",%' and A.category_id=B.id)");
                }
            }
            // The unioned text is treated as one query by the counting and paging wrappers, so
            // filedOrder must name columns of A.* itself.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 获得全部数据
        /// </summary>
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select ");
            //需要的字段
            sqlStr.Append("* FROM " + database);
            //指定分类
            if (category_id > 0)
            {
                // Unlike the paged GetList overloads, this one filters on the table's own
                // class_list column and does not limit results to fuhe_id=0.
                sqlStr.Append(" where class_list like '%," + category_id.ToString() + ",%'");
                if (strWhere.Trim() != "")
                {
                    sqlStr.Append(" and " + strWhere);
                }
            }
            else
            {
                if (strWhere.Trim() != "")
                {
                    sqlStr.Append(" where " + strWhere);
                }
            }
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(sqlStr.ToString())));
            // Uses the CreatePagingSqlite wrapper rather than CreatePagingSql, and returns only
            // the first table of the result.
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, sqlStr.ToString(), filedOrder)).Tables[0];
        }

        /// <summary>
        /// 生成考试
        /// </summary>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, out string strXuan, out int xuan_standard_score)
        {
            StringBuilder strXuanId = new StringBuilder();
            int intXuanStandardScore = 0;
            DataTable dt = new DataTable();
            #region 处理题目内容
            List<learn_test_config_tx> configTX = new List<learn_test_config_tx>();
            // config_json holds one entry per category section of the test. Converting the list
            // into a DataSet lets each entry's fields be read by column name.
            configTX = JsonHelper.JSONToObject<List<learn_test_config_tx>>(model.config_json);
            DataRow[] drs = JsonHelper.ListToDataSet(configTX).Tables[0].Select();
            if (configTX.Count > 0)
            {
                //遍历各种题型
                for (int i = 0; i < drs.Length; i++)
                {
                    int total = 0;
                    int standardScore = 0;
                    DataTable tempDt = new DataTable();
                    //获得题目
                    switch (databasesuffix)
                    {
                        case "learn_question_danxuan":
                            total = int.Parse(drs[i]["danxuan_total"].ToString());
                            standardScore = int.Parse(drs[i]["danxuan_standard_score"].ToString());
                            // The wrong list is passed as "", so only the done list and
                            // model.is_from shape the random draw.
                            tempDt = GetRndList(int.Parse(drs[i]["category_id"].ToString()), model.danxuan_done, "", total, where, model.is_from).Tables[0];
                            break;
                        case "learn_question_duoxuan":
                            total = int.Parse(drs[i]["duoxuan_total"].ToString());
                            standardScore = int.Parse(drs[i]["duoxuan_standard_score"].ToString());
                            tempDt = GetRndList(int.Parse(drs[i]["category_id"].ToString()), model.duoxuan_done, "", total, where, model.is_from).Tables[0];
                            break;
                        case "learn_question_panduan":
                            total = int.Parse(drs[i]["panduan_total"].ToString());
                            standardScore = int.Parse(drs[i]["panduan_standard_score"].ToString());
                            tempDt = GetRndList(int.Parse(drs[i]["category_id"].ToString()), model.panduan_done, "", total, where, model.is_from).Tables[0];
                            break;
                    }
                    //初始化表结构
                    if (i == 0)
                    {
                        // The result schema is cloned from the first section's batch only, and
                        // later batches are copied into that schema.
                        dt = tempDt.Clone();
                    }
                    //复制题目
                    DataRow[] cdrs = tempDt.Select();
                    for (int n = 0; n < cdrs.Length; n++)
                    {
                        DataRow ndr = dt.NewRow();
                        ndr["id"] = int.Parse(cdrs[n]["id"].ToString());
                        ndr["category_id"] = int.Parse(cdrs[n]["category_id"].ToString());
                        ndr["element_type"] = cdrs[n]["element_type"].ToString();
                        // Text fields are stored encrypted and are decrypted here with DESEncrypt.
                        // img_url, answer and the other fields are copied unchanged.
                        ndr["content"] = DESEncrypt.Decrypt(cdrs[n]["content"].ToString()); ;
                        ndr["img_url"] = cdrs[n]["img_url"].ToString();
                        ndr["options_json"] = DESEncrypt.Decrypt(cdrs[n]["options_json"].ToString());
                        ndr["standard_answer"] = DESEncrypt.Decrypt(cdrs[n]["standard_answer"].ToString());
                        // Each question's stored score is replaced by the section's configured
                        // score, so the total below uses configured values.
                        ndr["standard_score"] = standardScore;
                        ndr["details"] = DESEncrypt.Decrypt(cdrs[n]["details"].ToString()); 
                        ndr["answer"] = cdrs[n]["answer"].ToString();
                        ndr["score"] = int.Parse(cdrs[n]["score"].ToString());
                        ndr["is_correct"] = int.Parse(cdrs[n]["is_correct"].ToString());
                        ndr["is_show"] = int.Parse(cdrs[n]["is_show"].ToString());
                        ndr["status"] = int.Parse(cdrs[n]["status"].ToString());
                        ndr["number"] = int.Parse(cdrs[n]["number"].ToString());
                        ndr["difficulty"] = int.Parse(cdrs[n]["difficulty"].ToString());
                        ndr["sort_id"] = int.Parse(cdrs[n]["sort_id"].ToString());
                        ndr["user_name"] = cdrs[n]["user_name"].ToString();
                        ndr["admin_name"] = cdrs[n]["admin_name"].ToString();
                        ndr["fuhe_id"] = int.Parse(cdrs[n]["fuhe_id"].ToString());
                        ndr["add_time"] = cdrs[n]["add_time"];
                        ndr["update_time"] = cdrs[n]["update_time"];
                        ndr["category_title"] = cdrs[n]["category_title"].ToString();
                        ndr["class_list"] = cdrs[n]["class_list"].ToString();
                        dt.Rows.Add(ndr);
                        //记录ID列表
                        strXuanId.AppendFormat("{0},", cdrs[n]["id"].ToString());
                        //统计总分
                        intXuanStandardScore += standardScore;
                    }
                }
            }
            #endregion
            // DelLastComma is given the trailing-comma list. When no question was drawn it is
            // given "".
            strXuan = Utils.DelLastComma(strXuanId.ToString());
            xuan_standard_score = intXuanStandardScore;
            return dt;
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetRndList(int category_id,string done,string wrong,int n,string where,int from=0)
		{
            // Both id lists pass through Utils.DelFLComma before being spliced into in(...), so
            // each must be a list of numbers.
            string _done = Utils.DelFLComma(done);
            string _wrong = Utils.DelFLComma(wrong);
            StringBuilder strSql = new StringBuilder();
            // Columns are named explicitly, and CreateTest relies on exactly these, including
            // is_show, which GetModel does not read.
            strSql.Append("select id,category_id,element_type,content,img_url,options_json,standard_answer,standard_score,details,answer,score,is_correct,is_show,status,number,difficulty,sort_id,user_name,admin_name,fuhe_id,add_time,update_time,category_title,class_list" +
                    " FROM " + database + " as A");
            //指定分类
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like '%," + category_id.ToString() + ",%'");
            }
            //指定范围
            if (from == 0)//随机抽取
            {
                // The null check comes after the empty-string comparison, so it only affects the
                // result when DelFLComma returns null.
                if (_done != "" && _done!=null)
                {
                    strSql.Append(" and id not in(" + _done + ")");
                }
                if (_wrong != "" && _wrong!=null)
                {
                    strSql.Append(" and id not in(" + _wrong + ")");
                }
            }
            else if (from == 1)
            {
                if (_wrong != "" && _wrong!=null)
                {
                    strSql.Append(" and id in(" + _wrong + ")");
                }
            }
            // The extra condition is wrapped in parentheses so an OR inside it cannot escape the
            // fixed filters above.
            if (where != "")
            {
                strSql.Append(" and (" + where +")");
            }
            // SQLite's random() shuffles the matching rows and limit keeps n of them. If fewer
            // match, all of them are returned, and n of 0 returns none.
            strSql.Append(" order by random() limit " + n.ToString());
            return DbHelperSQLite.Query(strSql.ToString());
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool item_idByDelete(int item_id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from  "+ database);
			// Removes every row with this item_id, not just one, and returns true when at least
			// one was deleted.
			strSql.Append(" where item_id=@item_id");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@item_id", DbType.Int32,4)
			};
			parameters[0].Value = item_id;

            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// 更新某字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is a raw SET fragment such as "status=1" and is used verbatim. Only the
            // integer id is formatted by this code.
            strSql.Append("update " + database + " set " + strValue);
            strSql.Append(" where id=" + id.ToString());
            DbHelperSQLite.ExecuteSql(strSql.ToString());
        }
        /// <summary>
        /// 类型1=radio  类型2=checkbox
        /// </summary>
        public string GetTypeTitle(int id)
        {
            string strTitle = "";
            // 1 maps to "radio" and 2 to "checkbox". Any other value returns "".
            switch (id)
            {
                case 1:
                    strTitle = "radio";
                    break;
                case 2:
                    strTitle = "checkbox";
                    break;
            }
            return strTitle;
        }

        /// <summary>
        /// 题目列表转成Json
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            List<learn_question_xuan_full> ls = new List<learn_question_xuan_full>();
            string[] arr = Utils.SplitString(strQuestionId, ",");
            learn_question_xuan_full qmodel = new learn_question_xuan_full();
            for (int i = 0; i < arr.Length; i++)
            {
                // Reads through this instance's GetModel. Entries that fail int.Parse throw, and
                // ids with no row are skipped.
                qmodel = this.GetModel(int.Parse(arr[i]));
                if (qmodel != null)
                {
                    ls.Add(qmodel);
                }
            }
            // When no id resolves, the result is string.Empty rather than a JSON empty array.
            if (ls.Count > 0)
            {
                return JsonHelper.ObjectToJSON(ls);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 计算总条目数
        /// </summary>
        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from  " + database);
            strSql.Append(" where fuhe_id=0");
            // All top-level ids are loaded and counted on the client rather than with count().
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0].Rows.Count;
        }

        /// <summary>
        /// 根据分类ID获得考题一览
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from  " + database + " as A");
            strSql.Append(" where fuhe_id=0");
            // Filters on the table's own class_list with the same comma-wrapped match as the paged
            // lists. It returns ids only.
            strSql.Append(" and class_list like '%," + category_id.ToString() + ",%'");
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// IDaMAX
        /// </summary>
        public int PrivateMaxId()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select max(id) from  " + database);
            strSql.Append(" where fuhe_id=0");
            // Considers only top-level rows with id at or above this bound. If the helper returns
            // null, Convert.ToInt32 gives 0.
            strSql.Append(" and id>=1000000001");
            return Convert.ToInt32(DbHelperSQLite.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 取更新时间最大值
        /// </summary>
        public DateTime MaxDateTime()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select max(update_time) from  " + database);
            strSql.Append(" where fuhe_id=0");
            // Considers only top-level rows with id at or below this bound. If the helper returns
            // null, Convert.ToDateTime gives DateTime.MinValue.
            strSql.Append(" and id<=100000000");
            return Convert.ToDateTime(DbHelperSQLite.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 重排列表顺序
        /// </summary>
        private List<learn_albums> ReSortList(List<learn_albums> oldList, string strSort)
        {
            List<learn_albums> newList = new List<learn_albums>();
            string[] arrSort = strSort.Split(',');
            // The loop stops one entry short, which assumes strSort ends with a comma. "4,2,9,"
            // splits into four parts and yields the order 4, 2, 9.
            for (int i = 0; i < arrSort.Length - 1; i++)
            {
                //按strSort顺序添加数据
                foreach (learn_albums mb in oldList)
                {
                    // Each sort entry must parse as an int. Entries with no matching album add
                    // nothing, and a repeated entry adds the same album twice.
                    if (mb.id == int.Parse(arrSort[i].ToString()))
                    {
                        newList.Add(mb);
                        break;
                    }
                }
            }
            return newList;
        }
	}
}
