/*
 * Reads and writes one question table whose name is the constructor's prefix plus suffix, so one
 * class serves several tables that share the same columns. Single-row work (Exists, Add, Update,
 * Delete, GetModel) binds SqlParameters, while the list, paging and random queries build SQL text
 * and hand it to DbHelperSQL, with PagingHelper wrapping the paged ones. The suffix also changes
 * behaviour: Delete removes option rows only for two suffix values, and CreateTest uses it to pick
 * which count, score and done-list columns of a test config to read. CreateTest calls GetRndList
 * once per config row and merges the results into one DataTable, decrypting the text columns and
 * totalling the scores. Rows with fuhe_id 0 are standalone questions, and most list queries keep
 * only those; DeleteFuhe removes the child rows that point at a given id.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MineVo.DBUtility;
using System.Collections.Generic;
using SymeTec.Model;
using SymeTec.Common;
namespace MineVo.DAL
{
	/// <summary>
	/// 数据访问类:learn_question_xuan
	/// </summary>
	public class learn_question_xuan
	{
        /// <summary>
        /// Full table name (prefix + suffix). Every query against the question table itself uses
        /// it.
        /// </summary>
        private string database;//表名
        /// <summary>
        /// Kept separately because the learn_category table and the option table are reached
        /// through the prefix alone.
        /// </summary>
        private string databaseprefix;//表前缀
        /// <summary>
        /// Compared against literal suffix values in Delete and CreateTest; any other value skips
        /// the option-table delete and makes CreateTest add no rows.
        /// </summary>
        private string databasesuffix;//表后缀 learn_question_danxuan
        /// <summary>
        /// Both parts are stored as given and as their concatenation, so the values cannot change
        /// after construction.
        /// </summary>
        public learn_question_xuan(string _databaseprefix, string _databasesuffix)
        {
            database = _databaseprefix + _databasesuffix;
            databaseprefix = _databaseprefix;
            databasesuffix = _databasesuffix;
        }
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int id)
		{
            // count(1) keyed on the bound @id; DbHelperSQL.Exists turns the count into the bool.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + database);
            strSql.Append(" where ");
			strSql.Append(" id = @id  ");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
			parameters[0].Value = id;
            return DbHelperSQL.Exists(strSql.ToString(), parameters);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.learn_question_xuan_full model)
		{
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into  " + database + "(");
			// id is written explicitly along with every other column, so the model's id value is
			// sent as the row's key.
			strSql.Append("id,category_id,element_type,content,img_url,options_json,standard_answer,standard_score,details,answer,score,is_correct,status,number,difficulty,sort_id,user_name,admin_name,fuhe_id,add_time,update_time,category_title,class_list");
			strSql.Append(") values (");
			strSql.Append("@id,@category_id,@element_type,@content,@img_url,@options_json,@standard_answer,@standard_score,@details,@answer,@score,@is_correct,@status,@number,@difficulty,@sort_id,@user_name,@admin_name,@fuhe_id,@add_time,@update_time,@category_title,@class_list");
            strSql.Append(") ");
            // The identity query runs in the same batch, so GetSingle returns the value it
            // produces rather than the insert's row count.
            strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4),
					new SqlParameter("@category_id", SqlDbType.Int,4),
					new SqlParameter("@element_type", SqlDbType.NVarChar,50),
					new SqlParameter("@content", SqlDbType.NText),
					new SqlParameter("@img_url", SqlDbType.NVarChar,255),
					new SqlParameter("@options_json", SqlDbType.NVarChar),
					new SqlParameter("@standard_answer", SqlDbType.NVarChar,500),
					new SqlParameter("@standard_score", SqlDbType.Int,4),
					new SqlParameter("@details", SqlDbType.NText),
					new SqlParameter("@answer", SqlDbType.NVarChar,500),
					new SqlParameter("@score", SqlDbType.Int,4),
					new SqlParameter("@is_correct", SqlDbType.TinyInt,1),
					new SqlParameter("@status", SqlDbType.TinyInt,1),
					new SqlParameter("@number", SqlDbType.Int,4),
					new SqlParameter("@difficulty", SqlDbType.TinyInt,1),
					new SqlParameter("@sort_id", SqlDbType.Int,4),
					new SqlParameter("@user_name", SqlDbType.NVarChar,100),
					new SqlParameter("@admin_name", SqlDbType.NVarChar,100),
					new SqlParameter("@fuhe_id", SqlDbType.Int,4),
					new SqlParameter("@add_time", SqlDbType.DateTime),
					new SqlParameter("@update_time", SqlDbType.DateTime),
					new SqlParameter("@category_title", SqlDbType.NVarChar,100),
					new SqlParameter("@class_list", SqlDbType.NVarChar,500)};
			// Values are assigned by array index, so each index must match the position of its
			// SqlParameter in the array above; reordering one without the other binds values to
			// the wrong columns.
			parameters[0].Value = model.id;
			parameters[1].Value = model.category_id;
			parameters[2].Value = model.element_type;
			parameters[3].Value = model.content;
			parameters[4].Value = model.img_url;
			parameters[5].Value = model.options_json;
			parameters[6].Value = model.standard_answer;
			parameters[7].Value = model.standard_score;
			parameters[8].Value = model.details;
			parameters[9].Value = model.answer;
			parameters[10].Value = model.score;
			parameters[11].Value = model.is_correct;
			parameters[12].Value = model.status;
			parameters[13].Value = model.number;
			parameters[14].Value = model.difficulty;
			parameters[15].Value = model.sort_id;
			parameters[16].Value = model.user_name;
			parameters[17].Value = model.admin_name;
			parameters[18].Value = model.fuhe_id;
			parameters[19].Value = model.add_time;
			parameters[20].Value = model.update_time;
			parameters[21].Value = model.category_title;
			parameters[22].Value = model.class_list;

            object obj = DbHelperSQL.GetSingle(strSql.ToString(), parameters);
            // A null scalar is reported as 0, so callers can use 0 to mean no identity value came
            // back.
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
		public bool Update(SymeTec.Model.learn_question_xuan_full model)
		{
            //新的更新方法兼容事务
            using (SqlConnection conn = new SqlConnection(DbHelperSQL.connectionString))
            {
                // Opens a private connection and transaction instead of using a shared one, so
                // this update commits or rolls back on its own.
                conn.Open();
                using (SqlTransaction sqlTran = conn.BeginTransaction())
                {
                    try
                    {
                        // Every column, add_time included, is overwritten from the model, so the
                        // caller should start from a fully loaded model (for example from
                        // GetModel); unset fields would write their defaults.
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("update " + database + " set ");
                        strSql.Append("category_id=@category_id,");
                        strSql.Append("element_type=@element_type,");
                        strSql.Append("content=@content,");
                        strSql.Append("img_url=@img_url,");
                        strSql.Append("options_json=@options_json,");
                        strSql.Append("standard_answer=@standard_answer,");
                        strSql.Append("standard_score=@standard_score,");
                        strSql.Append("details=@details,");
                        strSql.Append("answer=@answer,");
                        strSql.Append("score=@score,");
                        strSql.Append("is_correct=@is_correct,");
                        strSql.Append("status=@status,");
                        strSql.Append("number=@number,");
                        strSql.Append("difficulty=@difficulty,");
                        strSql.Append("sort_id=@sort_id,");
                        strSql.Append("user_name=@user_name,");
                        strSql.Append("admin_name=@admin_name,");
                        strSql.Append("fuhe_id=@fuhe_id,");
                        strSql.Append("add_time=@add_time,");
                        strSql.Append("update_time=@update_time,");
                        strSql.Append("category_title=@category_title,");
                        strSql.Append("class_list=@class_list");
                        strSql.Append(" where id=@id");
                        // Here @id is last, the reverse of Add, so the index assignments below are
                        // shifted by one compared with Add.
                        SqlParameter[] parameters = {
					new SqlParameter("@category_id", SqlDbType.Int,4),
					new SqlParameter("@element_type", SqlDbType.NVarChar,50),
					new SqlParameter("@content", SqlDbType.NText),
					new SqlParameter("@img_url", SqlDbType.NVarChar,255),
					new SqlParameter("@options_json", SqlDbType.NVarChar),
					new SqlParameter("@standard_answer", SqlDbType.NVarChar,500),
					new SqlParameter("@standard_score", SqlDbType.Int,4),
					new SqlParameter("@details", SqlDbType.NText),
					new SqlParameter("@answer", SqlDbType.NVarChar,500),
					new SqlParameter("@score", SqlDbType.Int,4),
					new SqlParameter("@is_correct", SqlDbType.TinyInt,1),
					new SqlParameter("@status", SqlDbType.TinyInt,1),
					new SqlParameter("@number", SqlDbType.Int,4),
					new SqlParameter("@difficulty", SqlDbType.TinyInt,1),
					new SqlParameter("@sort_id", SqlDbType.Int,4),
					new SqlParameter("@user_name", SqlDbType.NVarChar,100),
					new SqlParameter("@admin_name", SqlDbType.NVarChar,100),
					new SqlParameter("@fuhe_id", SqlDbType.Int,4),
					new SqlParameter("@add_time", SqlDbType.DateTime),
					new SqlParameter("@update_time", SqlDbType.DateTime),
					new SqlParameter("@category_title", SqlDbType.NVarChar,100),
					new SqlParameter("@class_list", SqlDbType.NVarChar,500),
					new SqlParameter("@id", SqlDbType.Int,4)};
                        parameters[0].Value = model.category_id;
                        parameters[1].Value = model.element_type;
                        parameters[2].Value = model.content;
                        parameters[3].Value = model.img_url;
                        parameters[4].Value = model.options_json;
                        parameters[5].Value = model.standard_answer;
                        parameters[6].Value = model.standard_score;
                        parameters[7].Value = model.details;
                        parameters[8].Value = model.answer;
                        parameters[9].Value = model.score;
                        parameters[10].Value = model.is_correct;
                        parameters[11].Value = model.status;
                        parameters[12].Value = model.number;
                        parameters[13].Value = model.difficulty;
                        parameters[14].Value = model.sort_id;
                        parameters[15].Value = model.user_name;
                        parameters[16].Value = model.admin_name;
                        parameters[17].Value = model.fuhe_id;
                        parameters[18].Value = model.add_time;
                        parameters[19].Value = model.update_time;
                        parameters[20].Value = model.category_title;
                        parameters[21].Value = model.class_list;
                        parameters[22].Value = model.id;

                        // The affected-row count is not checked, so a call whose id matches no row
                        // still commits and returns true.
                        DbHelperSQL.ExecuteSql(conn, sqlTran, strSql.ToString(), parameters);
                        sqlTran.Commit(); return true;
                    }
                    catch
                    {
                        // Any exception thrown during the command rolls the transaction back and
                        // is swallowed; the caller only sees false.
                        sqlTran.Rollback();
                        return false;
                    }
                }
            }
		}
        /// <summary>
        /// 删除一组组题数据
        /// </summary>
        /// <param name="id">组题试题ID</param>
        public bool DeleteFuhe(int id)
        {
            // GetList selects only the id column with the where clause "fuhe_id=<id>", and
            // Select("") returns every row of that result. The row whose own id equals the
            // argument is not matched by this query.
            DataRow[] dr = GetList("fuhe_id=" + id).Tables[0].Select("");
            for (int i = 0; i < dr.Length; i++)
            {
                // Each child goes through Delete, so each one gets its own transaction and
                // option-row cleanup; the results are ignored and the method always returns true.
                Delete(Int32.Parse(dr[i]["id"].ToString()));
            }
            return true;

           
        }

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
            List<CommandInfo> lst = new List<CommandInfo>();
            SymeTec.Model.learn_question_xuan_full model = GetModel(id);


            CommandInfo cmd = new CommandInfo();
            //删除选项表里的相关数据
            if (databasesuffix == "learn_question_danxuan" || databasesuffix == "learn_question_duoxuan")
            {
                StringBuilder sbdel = new StringBuilder();
                // The option table name is prefix + suffix + "_option", keyed by question_id.
                sbdel.Append("delete from " + databaseprefix + databasesuffix + "_option ");
                sbdel.Append(" where question_id=@question_id ");
                SqlParameter[] delparameters = {
                      new SqlParameter("@question_id",SqlDbType.Int,4)};
                delparameters[0].Value = id;
                cmd = new CommandInfo(sbdel.ToString(), delparameters);
                lst.Add(cmd);
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            strSql.Append(" where id=@id");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;
            cmd = new CommandInfo(strSql.ToString(), parameters);
            lst.Add(cmd);

            // Success is a positive result from ExecuteSqlTran; anything else gives false.
            if (DbHelperSQL.ExecuteSqlTran(lst) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
        /// <summary>
        /// 删除自定义批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            // SafeIdList keeps only integer tokens, so "3, 5,x,7" becomes "3,5,7". Unlike Delete,
            // this removes no option rows.
            strSql.Append(" where ID in (" + SafeIdList(idlist) + ")  ");
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        //学管专用方法
        /// <summary>
        /// 获得更新时间-离线系统专用
        /// </summary>
        public DateTime? GetUpdateTime(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select update_time");
            strSql.Append("  from  " + database);
            strSql.Append(" where id=@id");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            // The scalar from GetSingle is unboxed straight to DateTime?, so it must be a boxed
            // DateTime or null; any other type raises InvalidCastException.
            return (DateTime?)DbHelperSQL.GetSingle(strSql.ToString(), parameters);
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SymeTec.Model.learn_question_xuan_full GetModel(int id)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
            strSql.Append("  from  " + database);
			strSql.Append(" where id=@id");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
			parameters[0].Value = id;

			SymeTec.Model.learn_question_xuan_full model=new SymeTec.Model.learn_question_xuan_full();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// Only the first row is read. When no row matches, the method returns null instead of
			// the empty model created above.
			if(ds.Tables[0].Rows.Count>0)
			{
				// DBNull.ToString() is "", so each numeric or date column is parsed only when
				// non-empty and otherwise keeps the model's default. String columns receive "" for
				// NULL.
				if(ds.Tables[0].Rows[0]["id"].ToString()!="")
				{
					model.id=int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
				}
				if(ds.Tables[0].Rows[0]["category_id"].ToString()!="")
				{
					model.category_id=int.Parse(ds.Tables[0].Rows[0]["category_id"].ToString());
				}
				model.element_type=ds.Tables[0].Rows[0]["element_type"].ToString();
				// Text is copied exactly as stored; GetModel does not decrypt, unlike CreateTest.
				model.content=ds.Tables[0].Rows[0]["content"].ToString();
				model.img_url=ds.Tables[0].Rows[0]["img_url"].ToString();
				model.options_json=ds.Tables[0].Rows[0]["options_json"].ToString();
				model.standard_answer=ds.Tables[0].Rows[0]["standard_answer"].ToString();
				if(ds.Tables[0].Rows[0]["standard_score"].ToString()!="")
				{
					model.standard_score=int.Parse(ds.Tables[0].Rows[0]["standard_score"].ToString());
				}
				model.details=ds.Tables[0].Rows[0]["details"].ToString();
				model.answer=ds.Tables[0].Rows[0]["answer"].ToString();
				if(ds.Tables[0].Rows[0]["score"].ToString()!="")
				{
					model.score=int.Parse(ds.Tables[0].Rows[0]["score"].ToString());
				}
				if(ds.Tables[0].Rows[0]["is_correct"].ToString()!="")
				{
					model.is_correct=int.Parse(ds.Tables[0].Rows[0]["is_correct"].ToString());
				}
				if(ds.Tables[0].Rows[0]["status"].ToString()!="")
				{
					model.status=int.Parse(ds.Tables[0].Rows[0]["status"].ToString());
				}
				if(ds.Tables[0].Rows[0]["number"].ToString()!="")
				{
					model.number=int.Parse(ds.Tables[0].Rows[0]["number"].ToString());
				}
				if(ds.Tables[0].Rows[0]["difficulty"].ToString()!="")
				{
					model.difficulty=int.Parse(ds.Tables[0].Rows[0]["difficulty"].ToString());
				}
				if(ds.Tables[0].Rows[0]["sort_id"].ToString()!="")
				{
					model.sort_id=int.Parse(ds.Tables[0].Rows[0]["sort_id"].ToString());
				}
				model.user_name=ds.Tables[0].Rows[0]["user_name"].ToString();
				model.admin_name=ds.Tables[0].Rows[0]["admin_name"].ToString();
				if(ds.Tables[0].Rows[0]["fuhe_id"].ToString()!="")
				{
					model.fuhe_id=int.Parse(ds.Tables[0].Rows[0]["fuhe_id"].ToString());
				}
				if(ds.Tables[0].Rows[0]["add_time"].ToString()!="")
				{
					model.add_time=DateTime.Parse(ds.Tables[0].Rows[0]["add_time"].ToString());
				}
				if(ds.Tables[0].Rows[0]["update_time"].ToString()!="")
				{
					model.update_time=DateTime.Parse(ds.Tables[0].Rows[0]["update_time"].ToString());
				}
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
        /// 得到对象实体列表
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan_full> GetQuestionList(string strQuestionId)
        {
            // Each comma-separated token goes through Convert.ToInt32, which throws on a
            // non-numeric token. Output order follows the input, and duplicate ids produce
            // duplicate models.
            string[] arrQuestionId =SymeTec.Common.Utils.SplitString(strQuestionId,",");
            List<SymeTec.Model.learn_question_xuan_full> retList = new List<learn_question_xuan_full>(); ;
            for (int i = 0; i < arrQuestionId.Length; i++)
            {
                SymeTec.Model.learn_question_xuan_full model = new SymeTec.Model.learn_question_xuan_full();
                // Builds a new instance with the same prefix and suffix for every id; ids that
                // match no row are skipped.
                model = new learn_question_xuan(databaseprefix, databasesuffix).GetModel(Convert.ToInt32(arrQuestionId[i]));
                if (model != null)
                {
                    retList.Add(model);
                }
            }

            return retList;
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// Returns only the id column. DeleteFuhe depends on that column being named "id".
			strSql.Append("select id ");
            strSql.Append("from " + database);
			// strWhere must not be null because Trim is called on it; blank or whitespace text
			// means no where clause.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

        /// <summary>
        /// 获得数据列表(比上面的方法多了一个top)
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            // Top of zero or less returns all matching rows.
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" * ");
            strSql.Append(" FROM  " + database);
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // The order by clause is always appended, so filedOrder must be a non-empty column
            // list.
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }

        // 分页获取数据列表
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + database);
            // fuhe_id=0 keeps only questions that are not children of a group.
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                // A category matches when its class_list contains ",<id>,". For category 12,
                // ",1,12,30," matches but ",1,112," does not, because of the surrounding commas.
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id + ",%')");
            }

            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // The filtered query is run twice: once wrapped by CreateCountingSql to get
            // recordCount, then wrapped by CreatePagingSql, which also receives that count, to
            // fetch the requested page.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        // 分页获取数据列表-支持仅取组题(ids')
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            // The alias A is needed because the category filter below correlates on A.category_id.
            strSql.Append("select A.* FROM " + database + " as A where A.fuhe_id=0");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            if (category_id > 0)
            {
                // A positive category_id takes priority, and arrCategory is then ignored.
                strSql.Append(" and exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + category_id + ",%' and A.category_id=B.id)");
            }
            else
            {
                // With arrCategory {"3","8"}, the text becomes "... A.fuhe_id=0 and exists(...
                // '%,3,%' ...) union all select A.* ... A.fuhe_id=0 and exists(... '%,8,%' ...)".
                // union all keeps duplicates, so a question under both categories appears twice.
                // An empty array adds no category condition, and a null array throws here.
                for (int i = 0; i < arrCategory.Length; i++)
                {
                    if (i == 0)
                    { strSql.Append(" and"); }
                    else
                    {
                        strSql.Append(" union all");
                        strSql.Append(" select A.* FROM " + database + " as A where A.fuhe_id=0 and");
                        if (strWhere.Trim() != "")
                        {
                            // strWhere is repeated in every union branch; otherwise only the first
                            // branch would be filtered.
                            strSql.Append(" " + strWhere + " and");
                        }
                    }
                    // Single quotes in an entry are doubled before it goes into the like pattern,
                    // and a null entry becomes an empty string.
                    strSql.Append(" exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + (arrCategory[i] ?? "").Replace("'", "''") + ",%' and A.category_id=B.id)");
                }
                //循环结束
            }
            // The counting and paging wrappers receive the whole union text as a single query.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }


        // 分页获取数据列表
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            strSql.Append("* FROM " + database);
            if (category_id > 0)
            {
                // Filters on the question's own class_list column instead of joining
                // learn_category, and there is no fuhe_id filter, so group children are included.
                strSql.Append( " where class_list like '%," + category_id + ",%'");
                if (strWhere.Trim() != "")
                {
                    strSql.Append(" and " + strWhere);
                }
            }
            else
            {
                if (strWhere.Trim() != "")
                {
                    strSql.Append(" where " + strWhere);
                }
            }
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            // Only the first table of the paged DataSet is returned.
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder)).Tables[0];
        }

        /// <summary>
        /// 获得数据列表，只获取几列
        /// </summary>
        public DataTable GetListMini(int category_id, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            // Returns only these eight columns; code reading this table cannot expect the others.
            strSql.Append(" id,element_type,content,category_title,class_list,difficulty,add_time,update_time ");
            strSql.Append(" FROM " + database);

            if (category_id > 0)
            {
                // Same ",<id>," containment test as GetListFull, applied to the question's own
                // class_list.
                strSql.Append(" where class_list like '%," + category_id + ",%'");
                if (strWhere.Trim() != "")
                {
                    strSql.Append(" and " + strWhere);
                }
            }
            else
            {
                if (strWhere.Trim() != "")
                {
                    strSql.Append(" where " + strWhere);
                }
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 生成试卷
        /// </summary>
        /// <param name="model">试题配置文件</param>
        /// <param name="where">查询条件</param>
        /// <param name="strXuan">返回生成的试题ID</param>
        /// <param name="xuan_standard_score">返回生成的标准分</param>
        /// <returns>DataTable</returns>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model,string where,
            out  string strXuan,out int xuan_standard_score)
        {
            StringBuilder sb = new StringBuilder();
            int total_score = 0;
            DataTable dTable = new DataTable();

            List<SymeTec.Model.learn_test_config_tx> list = new List<learn_test_config_tx>();
            //json格式化为泛型
            list = JsonHelper.JSONToObject<List<SymeTec.Model.learn_test_config_tx>>(model.config_json);
            //Json格式化类型为DataTable

            DataTable dJson = JsonHelper.ListToDataSet<SymeTec.Model.learn_test_config_tx>(list).Tables[0];
            DataRow[] dr = dJson.Select();
            // An empty config list adds no rows, leaves strXuan built from an empty builder, and
            // sets the score to 0.
            if (list.Count > 0)
            {
                for (int i = 0; i < dr.Length; i++)
                {
                    int num = 0;//需求的数量
                    int score = 0;//试题的单题分数
                    DataTable dTmp = new DataTable();
                    // The suffix selects which count column, score column and done-id list are
                    // used; any other suffix leaves dTmp empty and adds nothing.
                    switch (databasesuffix)
                    {
                        case "learn_question_danxuan":
                            // int.Parse throws when the config row lacks a numeric value for the
                            // chosen column.
                            num = int.Parse(dr[i]["danxuan_total"].ToString());
                            score = int.Parse(dr[i]["danxuan_standard_score"].ToString());
                            // The wrong-id list is passed as empty. With is_from 1, GetRndList
                            // then applies no id restriction at all.
                            dTmp = GetRndList(int.Parse(dr[i]["category_id"].ToString()), model.danxuan_done,
                                "", num, where, model.is_from).Tables[0];
                            break;
                        case "learn_question_duoxuan":
                            num = int.Parse(dr[i]["duoxuan_total"].ToString());
                            score = int.Parse(dr[i]["duoxuan_standard_score"].ToString());
                            dTmp = GetRndList(int.Parse(dr[i]["category_id"].ToString()), model.duoxuan_done,
                                "", num, where, model.is_from).Tables[0];
                            break;
                        case "learn_question_panduan":
                            num = int.Parse(dr[i]["panduan_total"].ToString());
                            score = int.Parse(dr[i]["panduan_standard_score"].ToString());
                            dTmp = GetRndList(int.Parse(dr[i]["category_id"].ToString()), model.panduan_done,
                                "", num, where, model.is_from).Tables[0];
                            break;
                        default:
                            break;
                    }
                    if (i == 0)
                    {
                        // The schema is copied from the first config row's result; Clone takes
                        // columns but no rows, and the rows are copied one by one below.
                        dTable = dTmp.Clone();
                    }
                    DataRow[] dr2 = dTmp.Select();
                    for (int n = 0; n < dr2.Length; n++)
                    {
                        DataRow newRow = dTable.NewRow();
                        newRow["id"] = int.Parse(dr2[n]["id"].ToString());
                        newRow["category_id"] = int.Parse(dr2[n]["category_id"].ToString());
                        newRow["element_type"] = dr2[n]["element_type"].ToString();
                        // content, options_json, standard_answer and details are passed through
                        // DESEncrypt.Decrypt. All other columns are copied as stored.
                        newRow["content"] = SymeTec.Common.DESEncrypt.Decrypt(dr2[n]["content"].ToString());
                        newRow["img_url"] = dr2[n]["img_url"].ToString();
                        newRow["options_json"] = SymeTec.Common.DESEncrypt.Decrypt(dr2[n]["options_json"].ToString());
                        newRow["standard_answer"] = SymeTec.Common.DESEncrypt.Decrypt(dr2[n]["standard_answer"].ToString());
                        // The stored standard_score is replaced by the per-question score from the
                        // config row.
                        newRow["standard_score"] = score;
                        newRow["details"] = SymeTec.Common.DESEncrypt.Decrypt(dr2[n]["details"].ToString());
                        newRow["answer"] = dr2[n]["answer"].ToString();
                        newRow["score"] = int.Parse(dr2[n]["score"].ToString());
                        newRow["is_correct"] = int.Parse(dr2[n]["is_correct"].ToString());
                        // is_show is read from the select * result, so that column must exist in
                        // the question table even though Add and Update never write it.
                        newRow["is_show"] = int.Parse(dr2[n]["is_show"].ToString());
                        newRow["status"] = int.Parse(dr2[n]["status"].ToString());
                        newRow["number"] = int.Parse(dr2[n]["number"].ToString());
                        newRow["difficulty"] = int.Parse(dr2[n]["difficulty"].ToString());
                        newRow["sort_id"] = int.Parse(dr2[n]["sort_id"].ToString());
                        newRow["user_name"] = dr2[n]["user_name"].ToString();
                        newRow["admin_name"] = dr2[n]["admin_name"].ToString();
                        newRow["fuhe_id"] = int.Parse(dr2[n]["fuhe_id"].ToString());
                        newRow["add_time"] = dr2[n]["add_time"];
                        newRow["update_time"] = dr2[n]["update_time"];
                        newRow["category_title"] = dr2[n]["category_title"].ToString();
                        newRow["class_list"] = dr2[n]["class_list"].ToString();
                        dTable.Rows.Add(newRow);

                        // Ids are collected with a trailing comma, which DelLastComma removes at
                        // the end.
                        sb.AppendFormat("{0},", dr2[n]["id"].ToString());
                        // The total counts only questions actually returned. If category A asks
                        // for 5 at 2 points and gets 5, and B asks for 3 at 4 points but only 2
                        // are available, the total is 5*2 + 2*4 = 18.
                        total_score += score;
                    }
                }
            }

            strXuan = Utils.DelLastComma(sb.ToString());
            xuan_standard_score = total_score;
            return dTable;

        }

        /// <summary>
        /// 按规则获取随机数据
        /// </summary>
        /// <param name="category_id">当前题目的id 为0表示全部题目</param>
        /// <param name="done">已经做完的题目</param>
        /// <param name="wrong">错误的题目</param>
        /// <param name="n">数量，比方说获取单选前5道</param>
        /// <param name="from">来源</param>
        /// <returns></returns>
        public DataSet GetRndList(int category_id, string done,string wrong, int n, string where, int from =0)
        {
            // After SafeIdList only integer tokens remain, so both lists can be placed directly
            // inside "in (...)".
            string doneid = SafeIdList(Utils.DelFLComma(done));
            string wrongid = SafeIdList(Utils.DelFLComma(wrong));
            StringBuilder strSql = new StringBuilder();
            // n becomes the TOP count; combined with "order by newid()" below, this gives a random
            // sample of at most n rows.
            strSql.Append("select top " + n + " * FROM " + database);
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                strSql.Append(" and class_list like '%," + category_id + ",%'");
            }
            // from 0 excludes both done and wrong ids. from 1 keeps only wrong ids, but only when
            // that list is non-empty; otherwise it adds no restriction. Any other from value adds
            // no id filter.
            if (from == 0)//代表来自组题或随机题或按章节组题
            {
                //当为0时：排出已经做完的题目id
                //当为1时：只返回错误的题目id
                if (doneid != "" && doneid != null)
                {
                    strSql.Append(" and id not in(" + doneid +")");
                }
                if (wrongid != "" && wrongid != null)
                {
                    strSql.Append(" and id not in(" + wrongid +")");
                }
            }
            else if (from == 1)
            { 
                //组卷算法代表来自自组卷，此时只返回错误题目
                if (wrongid != "" && wrongid!=null)
                {
                    strSql.Append(" and id in(" + wrongid + ")");
                }
            }
            if (!string.IsNullOrEmpty(where) && where.Trim() != "")
            {
                strSql.Append(" and " + where);
            }
            // newid() yields a fresh value for each row, so the sort order, and therefore the TOP
            // n rows chosen, differs on each call.
            strSql.Append(" order by newid()");
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 根据套题id删除一条数据
        /// </summary>
        public bool item_idByDelete(int item_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            // Deletes every row with the given item_id, and returns true when ExecuteSql reports a
            // positive count.
            strSql.Append(" where item_id=@item_id");
            SqlParameter[] parameters = {
					new SqlParameter("@item_id", SqlDbType.Int,4)			};
            parameters[0].Value = item_id;

            if (DbHelperSQL.ExecuteSql(strSql.ToString(), parameters) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 根据id更新指定字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {

            StringBuilder strSql = new StringBuilder();
            // strValue is inserted verbatim as the SET clause: "status=1" with id 5 gives "update
            // <table> set status=1 where id=5". Nothing is returned, so the caller cannot tell
            // whether a row changed.
            strSql.Append("update " + database + " set " + strValue);
            strSql.Append(" where id=" + id);

            DbHelperSQL.ExecuteSql(strSql.ToString());
           
        }
        /// <summary>
        /// 获取题型名称
        /// </summary>
        /// <param name="id">int类型</param>
        /// <returns>string</returns>
        public string GetTypeTitle(int id)
        {
            string retStr = "";
            // 1 maps to "radio", 2 to "checkbox", and any other value to an empty string.
            switch (id)
            {
                case 1: retStr = "radio"; break;
                case 2: retStr = "checkbox"; break;
                default:break;
            }
            return retStr;
        }


        /// <summary>
        /// 获取Json格式化字符串
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            List<SymeTec.Model.learn_question_xuan_full> models = new List<learn_question_xuan_full>();
            // int.Parse throws on a non-numeric token. Ids with no row are skipped and the rest
            // keep their input order.
            string[] rows = Utils.SplitString(strQuestionId, ",");
            SymeTec.Model.learn_question_xuan_full model = new SymeTec.Model.learn_question_xuan_full();
            for (int i = 0; i < rows.Length; i++)
            {

                model = GetModel(int.Parse(rows[i]));
                if (model != null)
                {
                    models.Add(model);
                }
            }

            // With no models found, the result is string.Empty rather than a JSON empty array.
            if (models.Count > 0)
            {
                return SymeTec.Common.JsonHelper.ObjectToJSON(models);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 非组题子题的题目总数
        /// </summary>
        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            // Fetches every standalone id and counts the rows in memory.
            strSql.Append("select id from  " + database);
            strSql.Append(" where fuhe_id=0"); ;
            return DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows.Count;
        }

        /// <summary>
        ///获取id集合
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns ids of standalone questions whose category's class_list contains
            // ",<category_id>,". There is no check on category_id, so 0 or a negative value is
            // placed in the pattern as is.
            strSql.Append("select A.id from  " + database + " as A");
            strSql.Append(" where fuhe_id=0");
            strSql.Append(" and exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + category_id + ",%' and A.category_id=B.id)");
            return DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// Latest update_time among standalone rows with id at most 100000000. Convert.ToDateTime
        /// turns a null reference into DateTime.MinValue.
        /// </summary>
        public DateTime MaxDateTime()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select max(update_time) from  " + database);
            strSql.Append(" where fuhe_id=0");
            strSql.Append(" and id<=100000000");
            return Convert.ToDateTime(DbHelperSQL.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 只保留以逗号分隔的整数ID
        /// </summary>
        private static string SafeIdList(string idlist)
        {
            // Null or empty input is returned unchanged, so callers must handle both.
            if (string.IsNullOrEmpty(idlist))
            {
                return idlist;
            }
            List<string> ids = new List<string>();
            foreach (string s in idlist.Split(','))
            {
                int val;
                // Each token is trimmed and parsed; tokens that fail, including empty ones, are
                // dropped, and the rest are rewritten in canonical form, so " 007, x,-3" becomes
                // "7,-3".
                if (int.TryParse(s.Trim(), out val))
                {
                    ids.Add(val.ToString());
                }
            }
            return string.Join(",", ids);
        }
        #region ReSortList  根据排序字段对List重新排序

        /// <summary>
        /// 根据排序字段对List重新排序
        /// </summary>
        /// <param name="oldList">需要重排的List</param>
        /// <param name="strSort">需要排序字段(以逗号分隔且以逗号结尾) 如:2,3,4,1,</param>
        /// <returns></returns>
        private List<SymeTec.Model.learn_albums> ReSortList(List<SymeTec.Model.learn_albums> oldList, string strSort)
        {
            List<SymeTec.Model.learn_albums> reSortList = new List<SymeTec.Model.learn_albums>();
            string[] sortArray;
            sortArray = strSort.Split(',');
            // strSort must end with a comma: "2,3,1," splits into four parts, the last one empty,
            // so the loop stops one short. Each id takes the first album with that id, ids with no
            // album are skipped, albums not listed are left out, and a non-numeric part makes
            // int.Parse throw.
            for (int i = 0; i < sortArray.Length - 1; i++)
            {
                foreach (SymeTec.Model.learn_albums wa in oldList)
                {
                    if (wa.id == int.Parse(sortArray[i]))
                    {
                        reSortList.Add(wa);
                        break;
                    }
                }
            }
            return reSortList;
        }
        #endregion ReSortList  根据排序字段对List重新排序
		#endregion  BasicMethod
	}
}
