/*
 * Reads and writes rows of the learn_test_config table. Every statement starts with the instance's
 * table-name prefix and goes to DbHelperSQL, either with typed parameters or as raw SQL text.
 * GetModel and GetModelDefault read rows as DataSets and pass the first row to DataRowToModel. Add
 * and Update build their column lists by reflection over the model's properties, so the property
 * names must equal the column names. The four *_done columns hold comma-wrapped question-id lists.
 * Exists(tx, ...) searches those lists. UpdateDone reads a row by id, merges new ids into the
 * lists, and writes the row back through Update, which finds the row by plan_no.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;
namespace MineVo.DAL
{
	/// <summary>
	/// 学习测试配置
	/// </summary>
	public class learn_test_config
	{
		/// <summary>
		/// The prefix is placed directly in front of the table name in every statement, so it must
		/// carry any separator itself; for example, "dt_" gives table dt_learn_test_config.
		/// </summary>
		private string databaseprefix; //数据库表名前缀

		public learn_test_config(string _databaseprefix)
		{
			databaseprefix = _databaseprefix;
		}

		#region  BasicMethod
		/// <summary>
		/// 是否存在
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool Exists(int id)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
			strSql.Append(" where ");
			strSql.Append(" id = @id  ");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
			parameters[0].Value = id;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="plan_no"></param>
        /// <returns></returns>
        public bool Exists(string plan_no)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
            strSql.Append(" where ");
            strSql.Append(" plan_no = @plan_no  ");
            // Because the parameter's size is 20, a plan_no longer than 20 characters is cut to
            // its first 20 characters before the comparison.
            SqlParameter[] parameters = {
					new SqlParameter("@plan_no", SqlDbType.NVarChar,20)			};
            parameters[0].Value = plan_no;

            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

		/// <summary>
		/// 是否存在
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool Exists(int id,int user_id)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
			strSql.Append(" where ");
			// Both conditions must hold on the same row, so a valid id that belongs to a different
			// user_id gives false.
			strSql.Append(" id = @id and user_id=@user_id ");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4),
					new SqlParameter("@user_id", SqlDbType.Int,4)
                };
            parameters[0].Value = id;
            parameters[1].Value = user_id;
			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

        /// <summary>
        /// 是否存在某个词语
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Exists(string tx, int question_id, int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
            // tx chooses the column by prefix: "danxuan" searches danxuan_done, so tx must be one
            // of danxuan, duoxuan, panduan or jiexi, or the column does not exist. Each list wraps
            // its ids in commas, so question_id 5 gives the pattern '%,5,%', which matches ",3,5,"
            // but not ",15,".
            strSql.Append(" where id=@id and " + tx + "_done like '%," + question_id.ToString() + ",%'");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)
                };
            parameters[0].Value = id;
            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

		/// <summary>
		/// 增加一条数据
		/// </summary>
        public int Add(SymeTec.Model.learn_test_config model)
		{
            StringBuilder strSql = new StringBuilder();
            StringBuilder strField = new StringBuilder();
            StringBuilder strValue = new StringBuilder();
            // Every public property becomes a column with the same name and a parameter with the
            // same name, so each new model property needs a matching table column.
            PropertyInfo[] propertyInfos = model.GetType().GetProperties();
            List<SqlParameter> parameters = new List<SqlParameter>();
            strSql.Append("insert into " + databaseprefix + "learn_test_config(");
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // Three kinds of property are skipped: one named sptid, any IList-typed property,
                // and any property whose value is null. Omitted columns take the table's defaults.
                // Value-type properties are never null, so they are always inserted.
                if (!propertyInfo.Name.Equals("sptid") && !typeof(IList).IsAssignableFrom(propertyInfo.PropertyType)//不是IList
                && propertyInfo.GetValue(model, null) != null)//值不为空
                {
                    strField.Append(propertyInfo.Name + ",");
                    strValue.Append("@" + propertyInfo.Name + ",");
                    parameters.Add(new SqlParameter("@" + propertyInfo.Name, propertyInfo.GetValue(model, null)));
                }
            }
            // Trim removes the trailing comma, so "id,title," becomes "id,title"; the values list
            // is trimmed the same way, which keeps the two lists the same length and order.
            strSql.Append(strField.ToString().Trim(new char[] { ',' }));
            strSql.Append(") values (");
            strSql.Append(strValue.ToString().Trim(new char[] { ',' }));
            strSql.Append(") ");
			// In the same batch, @@IDENTITY returns the last identity value the session created,
			// and GetSingle reads it back as the new row's id.
			strSql.Append(";select @@IDENTITY;");
            object obj = DbHelperSQL.GetSingle(strSql.ToString(), parameters.ToArray());
			// If the scalar comes back null, the method returns 0 instead of an id.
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
		public bool Update(SymeTec.Model.learn_test_config model)
		{
			StringBuilder strSql = new StringBuilder();
            StringBuilder strField = new StringBuilder();
            PropertyInfo[] propertyInfos = model.GetType().GetProperties();

            List<SqlParameter> parameters = new List<SqlParameter>();
            strSql.Append("update " + databaseprefix + "learn_test_config set ");
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // Every property with a non-null value except plan_no goes into the SET list.
                // Value-type fields such as the counts and scores are therefore always written,
                // and only reference-type properties left null keep their stored values.
                if (!propertyInfo.Name.Equals("plan_no") && propertyInfo.GetValue(model, null) != null)
                {
                    strField.Append(propertyInfo.Name + "=@" + propertyInfo.Name + ",");
                    parameters.Add(new SqlParameter("@" + propertyInfo.Name, propertyInfo.GetValue(model, null)));
                }
            }
            strSql.Append(strField.ToString().Trim(new char[] { ',' }));
            // The row is found by plan_no, not by id. The @plan_no parameter is added after the
            // loop because the loop skips that property. The method returns true if any row
            // changed.
            strSql.Append(" where plan_no=@plan_no ");
            parameters.Add(new SqlParameter("@plan_no", model.plan_no));
            return DbHelperSQL.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
			strSql.Append(" where id=@id");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
			parameters[0].Value = id;

			// The result is true only if at least one row was removed; an id that does not exist
			// gives false.
			if (DbHelperSQL.ExecuteSql(strSql.ToString(),parameters) > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int user_id,string plan_no)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
            // Only a row with both this plan_no and this user_id is removed; if the plan_no exists
            // under a different user, the method returns false.
            strSql.Append(" where user_id=@user_id and plan_no=@plan_no");
            SqlParameter[] parameters = {
					new SqlParameter("@user_id", SqlDbType.Int,4),
                    new SqlParameter("@plan_no", SqlDbType.NVarChar)			};
            parameters[0].Value = user_id;
            parameters[1].Value = plan_no;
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
		/// 批量删除数据
		/// </summary>
		public bool DeleteList(string idlist )
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
			// Each entry becomes its own int parameter. For example, "3, 5,8" gives @id0, @id1 and
			// @id2 with values 3, 5 and 8, and the clause "ID in (@id0,@id1,@id2)".
			string[] _ids = idlist.Split(',');
			StringBuilder strIn = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			for (int i = 0; i < _ids.Length; i++)
			{
				SqlParameter parameter = new SqlParameter("@id" + i.ToString(), SqlDbType.Int, 4);
				// int.Parse throws FormatException, before any SQL runs, for a non-numeric entry,
				// including the empty entry left by a trailing comma as in "3,5,".
				parameter.Value = int.Parse(_ids[i].Trim());
				parameters.Add(parameter);
				strIn.Append((i > 0 ? "," : "") + parameter.ParameterName);
			}
			strSql.Append(" where ID in (" + strIn.ToString() + ")  ");
			if (DbHelperSQL.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SymeTec.Model.learn_test_config GetModel(int id)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append("  from  " + databaseprefix + "learn_test_config ");
			strSql.Append(" where id=@id");
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
			parameters[0].Value = id;

			SymeTec.Model.learn_test_config model=new SymeTec.Model.learn_test_config();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// Only the first returned row is mapped; if no row matches, the method returns null.
			if(ds.Tables[0].Rows.Count>0)
			{
				return DataRowToModel(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_config GetModel(string plan_no)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from  " + databaseprefix + "learn_test_config ");
            strSql.Append(" where plan_no=@plan_no");
            SqlParameter[] parameters = {
					new SqlParameter("@plan_no", SqlDbType.NVarChar)			};
            parameters[0].Value = plan_no;

            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            // If several rows share the plan_no, the first row returned is used, because the query
            // sets no order.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 得到默认配置
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int user_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + databaseprefix + "learn_test_config ");
            // is_default is fixed to 1 below. If the user has several rows flagged as default, the
            // first row returned wins, because there is no ORDER BY.
            strSql.Append(" where is_default=@is_default and user_id=@user_id");
            SqlParameter[] parameters = {
					new SqlParameter("@is_default", SqlDbType.Int,4),
                    new SqlParameter("@user_id", SqlDbType.Int,4)		
            };
            parameters[0].Value = 1;
            parameters[1].Value = user_id;
            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 得到默认配置
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int major_id,int user_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + databaseprefix + "learn_test_config ");
            // This is the same lookup as above, narrowed to a single major_id for the user.
            strSql.Append(" where is_default=@is_default and major_id=@major_id and user_id=@user_id");
            SqlParameter[] parameters = {
					new SqlParameter("@is_default", SqlDbType.Int,4),
                    new SqlParameter("@major_id",SqlDbType.Int,4),
                    new SqlParameter("@user_id", SqlDbType.Int,4)		
            };
            parameters[0].Value = 1;
            parameters[1].Value = major_id;
            parameters[2].Value = user_id;
            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_config DataRowToModel(DataRow row)
		{
			SymeTec.Model.learn_test_config model=new SymeTec.Model.learn_test_config();
            // A null row gives a model that holds only its default values, not null.
            if (row != null)
            {
                // DBNull.ToString() returns "", so a NULL numeric column is skipped and the model
                // keeps its default instead of int.Parse throwing.
                if (row["id"].ToString() != "")
                {
                    model.id = int.Parse(row["id"].ToString());
                }
                // Text columns are copied through ToString, so a NULL column becomes "" rather
                // than null.
                model.plan_no = row["plan_no"].ToString();
                if (row["user_id"].ToString() != "")
                {
                    model.user_id = int.Parse(row["user_id"].ToString());
                }
                model.title = row["title"].ToString();
                model.config_json = row["config_json"].ToString();
                if (row["danxuan_count"].ToString() != "")
                {
                    model.danxuan_count = int.Parse(row["danxuan_count"].ToString());
                }
                if (row["duoxuan_count"].ToString() != "")
                {
                    model.duoxuan_count = int.Parse(row["duoxuan_count"].ToString());
                }
                if (row["panduan_count"].ToString() != "")
                {
                    model.panduan_count = int.Parse(row["panduan_count"].ToString());
                }
                if (row["jiexi_count"].ToString() != "")
                {
                    model.jiexi_count = int.Parse(row["jiexi_count"].ToString());
                }
                if (row["danxuan_score"].ToString() != "")
                {
                    model.danxuan_score = int.Parse(row["danxuan_score"].ToString());
                }
                if (row["duoxuan_score"].ToString() != "")
                {
                    model.duoxuan_score = int.Parse(row["duoxuan_score"].ToString());
                }
                if (row["panduan_score"].ToString() != "")
                {
                    model.panduan_score = int.Parse(row["panduan_score"].ToString());
                }
                if (row["jiexi_score"].ToString() != "")
                {
                    model.jiexi_score = int.Parse(row["jiexi_score"].ToString());
                }
                // These columns hold the comma-wrapped id lists that Exists(tx, ...) searches with
                // LIKE and UpdateDone extends.
                model.danxuan_done = row["danxuan_done"].ToString();
                model.duoxuan_done = row["duoxuan_done"].ToString();
                model.panduan_done = row["panduan_done"].ToString();
                model.jiexi_done = row["jiexi_done"].ToString();
                if (row["is_from"].ToString() != "")
                {
                    model.is_from = int.Parse(row["is_from"].ToString());
                }
                if (row["is_sys"].ToString() != "")
                {
                    model.is_sys = int.Parse(row["is_sys"].ToString());
                }
                if (row["time_limit"].ToString() != "")
                {
                    model.time_limit = int.Parse(row["time_limit"].ToString());
                }
                if (row["is_default"].ToString() != "")
                {
                    model.is_default = int.Parse(row["is_default"].ToString());
                }
                if (row["major_id"].ToString() != "")
                {
                    model.major_id = int.Parse(row["major_id"].ToString());
                }
                if (row["add_time"].ToString() != "")
                {
                    // DateTime.Parse reads the text that ToString produced under the current
                    // culture, so the two conversions must use the same culture settings.
                    model.add_time = DateTime.Parse(row["add_time"].ToString());
                }
            }
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM  " + databaseprefix + "learn_test_config ");
			// strWhere is added as plain SQL text after "where"; an empty or whitespace-only value
			// returns every row, and a null value throws on Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where " + strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// A Top of 0 or less leaves out the TOP clause and returns all matching rows. ORDER BY
			// is always appended, so filedOrder must not be empty.
			if(Top>0)
			{
				strSql.Append(" top "+Top.ToString());
			}
			strSql.Append(" * ");
			strSql.Append(" FROM  " + databaseprefix + "learn_test_config ");
			if(strWhere.Trim()!="")
			{
				strSql.Append("where "+strWhere);
			}
			strSql.Append(" order by " + filedOrder);
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public DataSet GetList(int pageSize,int pageIndex,string strWhere,string filedOrder, out int recordCount)
		{
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + databaseprefix + "learn_test_config ");
			if(strWhere.Trim()!="")
			{
				strSql.Append("where "+strWhere);
			}
            // PagingHelper first wraps the filtered query into a counting statement for
            // recordCount. That count is then passed in to build the statement for the requested
            // page. The two queries run separately.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
			return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount,pageSize,pageIndex,strSql.ToString(),filedOrder));
		}

        /// <summary>
        /// 按字段修改记录
        /// </summary>
        public void UpdateField(int user_id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is placed directly after SET and applies to every row of the user. For
            // example, "is_default=0" clears the default flag on all of that user's rows. No row
            // count is returned.
            strSql.Append("update " + databaseprefix + "learn_test_config set " + strValue);
            strSql.Append(" where user_id=" + user_id.ToString());
            DbHelperSQL.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 按字段修改记录
        /// </summary>
        public void UpdateField(int major_id, int user_id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + databaseprefix + "learn_test_config set " + strValue);
            // This is the same raw SET text as above, limited to rows that match both major_id and
            // user_id.
            strSql.Append(" where major_id=" + major_id.ToString() + " and user_id=" + user_id.ToString());
            DbHelperSQL.ExecuteSql(strSql.ToString());
        }
		/// <summary>
		/// 读取点击量
		/// </summary>
		public int GetClick(int id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select top 1 click from " + databaseprefix + "learn_test_config");
			strSql.Append(" where id=" + id.ToString());

			// Convert.ToString gives "" for both a missing row (null) and a NULL column (DBNull),
			// and both cases return 0.
			string _click = Convert.ToString(DbHelperSQL.GetSingle(strSql.ToString()));
			if (string.IsNullOrEmpty(_click))
			{
				return 0;
			}
			return Convert.ToInt32(_click);
		}

        /// <summary>
        /// 转化为XML格式
        /// </summary>
        /// <param name="strQuestionId"></param>
        /// <returns></returns>
        public string ToXML(string strQuestionId)
        {
            StringBuilder strSql = new StringBuilder();

            string[] _strQuestionId = Utils.SplitString(strQuestionId,",");

            // If Utils.SplitString yields 12 and 15 from "12,15", the result is <qs><q q_id="12"
            // q_sc="" /><q q_id="15" q_sc="" /></qs>. q_sc is always written empty.
            strSql.Append("<qs>");
            for (int i = 0; i < _strQuestionId.Length; i++)
            {
                strSql.Append("<q");
                strSql.AppendFormat(" q_id=\"{0}\"", _strQuestionId[i]);
                strSql.AppendFormat(" q_sc=\"{0}\"", string.Empty);
                strSql.Append(" />");
            }
            strSql.Append("</qs>");
            return strSql.ToString();
        }

        /// <summary>
        /// 计算数量
        /// </summary>
        public int Count(int user_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from   " + databaseprefix + "learn_test_config");
            strSql.Append(" where user_id=" + user_id.ToString());
            // The method fetches every id for the user and counts the rows in memory, not with
            // count(*); the result is 0 when the user has no rows.
            return DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows.Count;
        }

		/// <summary>
		/// 更新已完成的题目
		/// </summary>
		public void UpdateDone(int id, string strDanxuan, string strDuoxuan, string strPanduan, string strJiexi)
		{
			System.Text.StringBuilder sbDanxuan = new StringBuilder();
			System.Text.StringBuilder sbDuoxuan = new StringBuilder();
			System.Text.StringBuilder sbPanduan = new StringBuilder();
			System.Text.StringBuilder sbJiexi = new StringBuilder();

			SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
			// The row is read by id but written back through Update, which matches on plan_no, so
			// that plan_no must identify this same row.
			model = GetModel(id);


			// Each builder starts from the stored list as returned by Utils.DelLastComma, and new
			// ids are then appended as ",id".
			sbDanxuan.Append(Utils.DelLastComma(model.danxuan_done));
			sbDuoxuan.Append(Utils.DelLastComma(model.duoxuan_done));
			sbPanduan.Append(Utils.DelLastComma(model.panduan_done));
			sbJiexi.Append(Utils.DelLastComma(model.jiexi_done));
			if (strDanxuan != string.Empty)
			{
				string[] _danxuan = strDanxuan.Split(',');
				for (int i = 0; i < _danxuan.Length; i++)
				{
					// Each new id is checked only against the stored string, wrapped in commas.
					// With a stored ",3,7," and input "7,9", the 7 is skipped and ",9" is
					// appended. An id that appears twice in the input is appended both times,
					// because the builder is never checked.
					if (model.danxuan_done.IndexOf("," + _danxuan[i] + ",") < 0)
					{
						sbDanxuan.AppendFormat(",{0}", _danxuan[i]);
					}
				}
			}

			if (strDuoxuan != string.Empty)
			{
				string[] _duoxuan = strDuoxuan.Split(',');
				for (int i = 0; i < _duoxuan.Length; i++)
				{
					if (model.duoxuan_done.IndexOf("," + _duoxuan[i] + ",") < 0)
					{
						sbDuoxuan.AppendFormat(",{0}", _duoxuan[i]);
					}
				}
			}

			if (strPanduan != string.Empty)
			{
				string[] _panduan = strPanduan.Split(',');
				for (int i = 0; i < _panduan.Length; i++)
				{
					if (model.panduan_done.IndexOf("," + _panduan[i] + ",") < 0)
					{
						sbPanduan.AppendFormat(",{0}", _panduan[i]);
					}
				}
			}

			if (strJiexi != string.Empty)
			{
				string[] _jiexi = strJiexi.Split(',');
				for (int i = 0; i < _jiexi.Length; i++)
				{
					if (model.jiexi_done.IndexOf("," + _jiexi[i] + ",") < 0)
					{
						sbJiexi.AppendFormat(",{0}", _jiexi[i]);
					}
				}
			}

			// A non-empty list gets a closing comma so that every id, the last one included, is
			// wrapped in commas for the '%,id,%' search; an empty list stays "".
			if (sbDanxuan.Length > 0)
			{
				sbDanxuan.Append(",");
			}
			if (sbDuoxuan.Length > 0)
			{
				sbDuoxuan.Append(",");
			}
			if (sbPanduan.Length > 0)
			{
				sbPanduan.Append(",");
			}
			if (sbJiexi.Length > 0)
			{
				sbJiexi.Append(",");
			}

			model.danxuan_done = sbDanxuan.ToString();
			model.duoxuan_done = sbDuoxuan.ToString();
			model.panduan_done = sbPanduan.ToString();
			model.jiexi_done = sbJiexi.ToString();

			// The write goes through Update, whose boolean result is not checked here, so a row
			// that no longer matches by plan_no fails silently.
			this.Update(model);
			
		}
		#endregion  BasicMethod
	}
}
