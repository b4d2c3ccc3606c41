/*
 * Reads and writes rows of a SQLite table named by the constructor's prefix followed by
 * learn_test_config, through the static DbHelperSQLite helpers. Inserts and updates are built by
 * reflection over the model's public properties, and every single-row read turns its first DataRow
 * into a model through DataRowToModel. The list, update-field and delete-list methods put
 * caller-supplied text (where, order by, set clauses and id lists) straight into the SQL, so
 * callers must pass valid SQLite fragments. UpdateDone chains GetModel, a merge of comma-delimited
 * id lists, and Update, which finds the row again by its plan_no.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SymeTec.Common;
using System.Text;
using MineVo.DBUtility;
using System.Data.SQLite;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_test_config
    /// </summary>
    public class sqlite_learn_test_config
    {
        /// <summary>
        /// Stores the table-name prefix used by every query; a prefix of "dt_" makes each statement
        /// target dt_learn_test_config.
        /// </summary>
        public sqlite_learn_test_config(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }
        #region  BasicMethod
        /// <summary>
        /// Concatenated directly before "learn_test_config" with no separator, so any separator has
        /// to be part of the prefix itself.
        /// </summary>
        private string databaseprefix; //数据库表名前缀


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            // Counts matching rows and lets DbHelperSQLite.Exists turn the count into a bool.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
            strSql.Append(" where ");
            strSql.Append(" id = @id  ");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
            parameters[0].Value = id;

            return DbHelperSQLite.Exists(strSql.ToString(), parameters);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id, int user_id)
        {
            // Same count query as the single-key overload, but the row must also belong to
            // user_id, so an id owned by another user reports false.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
            strSql.Append(" where ");
            strSql.Append(" id = @id and user_id=@user_id ");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4),
                    new SQLiteParameter("@user_id", DbType.Int32,4)			};
            parameters[0].Value = id;
            parameters[1].Value = user_id;

            return DbHelperSQLite.Exists(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string tx, int question_id, int id)
        {
            // Checks whether question_id is already recorded in one of the comma-delimited *_done
            // columns of row id.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_config");
            // The column name is tx plus "_done", so tx "danxuan" with question_id 7 gives
            // danxuan_done like '%,7,%'; the commas on both sides keep 7 from matching 17 or 70,
            // but the id is only found if the stored list has a comma before it as well as after
            // it.
            strSql.Append(" where id=@id and " + tx + "_done like '%," + question_id.ToString() + ",%'");

            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};

            parameters[0].Value = id;


            return DbHelperSQLite.Exists(strSql.ToString(), parameters);
        }




        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_test_config model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strField = new StringBuilder();
            StringBuilder strValue = new StringBuilder();

            // Builds the column and value lists from the model's public properties in the order
            // reflection returns them.
            System.Reflection.PropertyInfo[] properties = model.GetType().GetProperties();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            strSql.Append("insert into " + databaseprefix + "learn_test_config(");
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                // Properties named sptid and properties whose type implements IList are never
                // written as columns.
                if (property.Name.Equals("sptid") || typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }

                // Null-valued properties are left out, so the database default applies to those
                // columns.
                if (property.GetValue(model, null) != null)
                {
                    strField.Append(property.Name + ",");
                    strValue.Append("@" + property.Name + ",");
                    parameters.Add(new SQLiteParameter("@" + property.Name, property.GetValue(model, null)));
                }
            }

            // Trim(',') removes the trailing comma left by the loop; with only title="A" and
            // user_id=5 set, the statement reads insert into ...(title,user_id) values
            // (@title,@user_id).
            strSql.Append(strField.ToString().Trim(',') + ") values (");
            strSql.Append(strValue.ToString().Trim(',') + ") ");
            // The second statement in the same batch returns the rowid SQLite just assigned, so
            // GetSingle yields the new id.
            strSql.Append(";select last_insert_rowid() newid;");
            object obj = DbHelperSQLite.GetSingle(strSql.ToString(), parameters.ToArray());
            // A null scalar is reported as 0, so callers treat 0 as "no id returned".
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
            StringBuilder value = new StringBuilder();

            // The row is found by plan_no, not by id, so the model's plan_no must match an
            // existing row for anything to change.
            System.Reflection.PropertyInfo[] properties = model.GetType().GetProperties();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            strSql.Append("update " + databaseprefix + "learn_test_config set ");
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                // plan_no is left out of the SET list because it is the WHERE key added after the
                // loop.
                if (property.Name.Equals("plan_no"))
                {
                    continue;
                }

                // Unlike Add, this loop skips no sptid or IList properties; every non-null
                // property, id included, becomes a SET assignment.
                if (property.GetValue(model, null) != null)
                {
                    value.Append(property.Name + "=@" + property.Name + ",");
                    parameters.Add(new SQLiteParameter("@" + property.Name, property.GetValue(model, null)));
                }
            }
            strSql.Append(value.ToString().Trim(','));
            strSql.Append(" where plan_no=@plan_no ");

            // Added after the loop, so @plan_no is the last parameter in the list.
            parameters.Add(new SQLiteParameter("@plan_no", model.plan_no));

            // Returns true only when at least one row was changed.
            return DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
            parameters[0].Value = id;

            // True when at least one row with this id was deleted, false when none matched.
            if (DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters) > 0)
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
        public bool Delete(int user_id, string plan_no)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
            // Deletes only rows that match both the user and the plan number.
            strSql.Append(" where user_id=@user_id and plan_no=@plan_no");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@user_id", DbType.Int32,4),
                    new SQLiteParameter("@plan_no", DbType.String)			};
            parameters[0].Value = user_id;
            parameters[1].Value = plan_no;

            if (DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters) > 0)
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
        public bool DeleteList(string idlist)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_config ");
            // idlist is inserted as-is between the parentheses, so it must already be a
            // comma-separated list such as "1,2,3".
            strSql.Append(" where ID in (" + idlist + ")  ");
            if (DbHelperSQLite.ExecuteSql(strSql.ToString()) > 0)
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

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from  " + databaseprefix + "learn_test_config ");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
            parameters[0].Value = id;

            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            // When several rows match, only the first returned row is converted.
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // A missing row gives null rather than an empty model, so callers must check
                // before reading fields.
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
            // plan_no is the same key that Update uses to find its row.
            strSql.Append(" where plan_no=@plan_no");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@plan_no",DbType.String)			};
            parameters[0].Value = plan_no;

            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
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
        /// 获得默认方案
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int user_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + databaseprefix + "learn_test_config ");
            // is_default is always bound to 1, so only the row flagged as the user's default is
            // returned.
            strSql.Append(" where is_default=@is_default and user_id=@user_id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@is_default", DbType.Int32,4),
                    new SQLiteParameter("@user_id", DbType.Int32,4)};
            parameters[0].Value = 1;
            parameters[1].Value = user_id;

            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // If more than one row carries the default flag, whichever row SQLite returns
                // first is used.
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获得默认方案
        /// </summary>
        public SymeTec.Model.learn_test_config GetModelDefault(int major_id, int user_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + databaseprefix + "learn_test_config ");
            // Narrows the default lookup to a single major_id for the user; the first matching row
            // is returned, or null.
            strSql.Append(" where is_default=@is_default and major_id=@major_id and user_id=@user_id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@is_default", DbType.Int32,4),
                    new SQLiteParameter("@major_id", DbType.Int32,4),
                    new SQLiteParameter("@user_id", DbType.Int32,4)};
            parameters[0].Value = 1;
            parameters[1].Value = major_id;
            parameters[2].Value = user_id;

            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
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
            // A null row yields a model with only its default field values.
            SymeTec.Model.learn_test_config model = new SymeTec.Model.learn_test_config();
            if (row != null)
            {
                // DBNull prints as an empty string, so each numeric column is parsed only when it
                // holds a value; non-numeric text makes int.Parse throw.
                if (row["id"].ToString() != "")
                {
                    model.id = int.Parse(row["id"].ToString());
                }
                // Text columns are copied through ToString, so a NULL in the database becomes an
                // empty string, never null.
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
                // These four comma-delimited lists are always non-null after conversion, which
                // UpdateDone relies on when it calls IndexOf on them.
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
                    // Parsed with DateTime.Parse, so the stored text must be in a format the
                    // current culture accepts.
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
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_test_config ");
            // An empty or blank filter returns every row; a null strWhere throws on Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            strSql.Append(" * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_test_config ");
            if (strWhere.Trim() != "")
            {
                // The preceding text already ends in a space, so the missing leading space here
                // still yields valid SQL.
                strSql.Append("where " + strWhere);
            }
            // order by is always appended, so filedOrder must be a valid ordering expression even
            // when Top is 0.
            strSql.Append(" order by " + filedOrder);
            // Top of 0 or less returns all matching rows; Top 10 adds "limit 10".
            if (Top > 0)
            {
                strSql.Append(" limit " + Top.ToString());
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + databaseprefix + "learn_test_config ");
            if (strWhere.Trim() != "")
            {
                strSql.Append("where " + strWhere);
            }
            // Runs a count over the filtered query first; that total is returned in recordCount
            // and is also passed to the paging SQL builder.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            // PagingHelper builds the page query from the count, page size, page index, base query
            // and ordering.
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }


        /// <summary>
        /// 设置试卷字段
        /// </summary>
        public void UpdateField(int user_id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is a raw SET clause such as "is_default=0", and it is applied to every row
            // the user owns.
            strSql.Append("update " + databaseprefix + "learn_test_config set " + strValue);
            strSql.Append(" where user_id=" + user_id.ToString());
            DbHelperSQLite.ExecuteSql(strSql.ToString());
        }


        /// <summary>
        /// 设置试卷默认字段
        /// </summary>
        public void UpdateField(int major_id, int user_id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + databaseprefix + "learn_test_config set " + strValue);
            // Same raw SET clause as the two-argument overload, but only for the user's rows under
            // one major_id.
            strSql.Append(" where major_id=" + major_id.ToString() + " and user_id=" + user_id.ToString());
            DbHelperSQLite.ExecuteSql(strSql.ToString());
        }
        /// <summary>
        /// 获取浏览数
        /// </summary>
        public int GetClick(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select click from " + databaseprefix + "learn_test_config");
            strSql.Append(" where id=" + id.ToString() + " limit 1");
            // Convert.ToString turns a null scalar into an empty string, so a missing row or a
            // NULL click reads as 0.
            string click = Convert.ToString(DbHelperSQLite.GetSingle(strSql.ToString()));
            if (string.IsNullOrEmpty(click))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(click);
            }

        }

        /// <summary>
        /// 转变xml
        /// </summary>
        /// <param name="strQuestionId">问题ID</param>
        public string ToXML(string strQuestionId)
        {
            StringBuilder sb = new StringBuilder();
            // The id list is split with Utils.SplitString, and each piece becomes one q element.
            string[] ids = Utils.SplitString(strQuestionId, ",");

            sb.Append("<qs>");
            for (int i = 0; i < ids.Length; i++)
            {
                sb.Append("<q");
                sb.AppendFormat(" q_id=\"{0}\"", ids[i]);
                // q_sc is always written as an empty attribute; if the ids split into "3" and "5",
                // the result is <qs><q q_id="3" q_sc="" /><q q_id="5" q_sc="" /></qs>.
                sb.AppendFormat(" q_sc=\"{0}\"", "");

                sb.Append(" />");


            }

            sb.Append("</qs>");
            return sb.ToString();

        }


        /// <summary>
        /// 统计个数
        /// </summary>
        public int Count(int user_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Fetches the id of every row the user owns and counts the rows in memory instead of
            // running count(1).
            strSql.Append("select id from   " + databaseprefix + "learn_test_config");
            strSql.Append(" where user_id=" + user_id.ToString());
            DataSet ds = DbHelperSQLite.Query(strSql.ToString());
            return ds.Tables[0].Rows.Count;

        }

        /// <summary>
        /// 更新做题数
        /// </summary>

        public void UpdateDone(int id, string strDanxuan, string strDuoxuan, string strPanduan, string strJiexi)
        {

            StringBuilder strDanxuanQuestion = new StringBuilder();
            StringBuilder strDuoxuanQuestion = new StringBuilder();
            StringBuilder strPanduanQuestion = new StringBuilder();
            StringBuilder strJiexiQuestion = new StringBuilder();

            SymeTec.Model.learn_test_config model = new  SymeTec.Model.learn_test_config();
            // Requires a row with this id to exist; GetModel returns null otherwise and the field
            // accesses below would throw.
            model = GetModel(id);
            // Each builder starts from the stored list after Utils.DelLastComma, and new ids are
            // then appended, each with a comma in front.
            strDanxuanQuestion.Append(Utils.DelLastComma(model.danxuan_done));
            strDuoxuanQuestion.Append(Utils.DelLastComma(model.duoxuan_done));
            strPanduanQuestion.Append(Utils.DelLastComma(model.panduan_done));
            strJiexiQuestion.Append(Utils.DelLastComma(model.jiexi_done));
            // Empty arguments leave the matching list unchanged.
            if (strDanxuan != string.Empty)
            {
                string[] ids = strDanxuan.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    // The duplicate check looks at the stored value read before the loop, not at
                    // ids added during this call, and it needs commas on both sides of an id to
                    // find it.
                    if (model.danxuan_done.IndexOf("," + ids[i] + ",") < 0)
                    {
                        strDanxuanQuestion.AppendFormat(",{0}", ids[i]);
                    }
                }
            }

            if (strDuoxuan != string.Empty)
            {
                string[] ids = strDuoxuan.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    if (model.duoxuan_done.IndexOf("," + ids[i] + ",") < 0)
                    {
                        strDuoxuanQuestion.AppendFormat(",{0}", ids[i]);
                    }
                }
            }


            if (strPanduan != string.Empty)
            {
                string[] ids = strPanduan.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    if (model.panduan_done.IndexOf("," + ids[i] + ",") < 0)
                    {
                        strPanduanQuestion.AppendFormat(",{0}", ids[i]);
                    }
                }
            }


            if (strJiexi != string.Empty)
            {
                string[] ids = strJiexi.Split(',');
                for (int i = 0; i < ids.Length; i++)
                {
                    if (model.jiexi_done.IndexOf("," + ids[i] + ",") < 0)
                    {
                        strJiexiQuestion.AppendFormat(",{0}", ids[i]);
                    }

                }
            }

            // Closes each non-empty list with a comma; starting from an empty builder with new id
            // 7 gives ",7" and then ",7,", the form the LIKE check in Exists matches.
            if (strDanxuanQuestion.Length > 0)
            {
                strDanxuanQuestion.Append(",");
            }
            if (strDuoxuanQuestion.Length > 0)
            {
                strDuoxuanQuestion.Append(",");
            }
            if (strPanduanQuestion.Length > 0)
            {
                strPanduanQuestion.Append(",");
            }

            if (strJiexiQuestion.Length > 0)
            {
                strJiexiQuestion.Append(",");
            }

            model.danxuan_done = strDanxuanQuestion.ToString();
            model.duoxuan_done = strDuoxuanQuestion.ToString();
            model.panduan_done = strPanduanQuestion.ToString();
            model.jiexi_done = strJiexiQuestion.ToString();
            // Update finds the row by the plan_no loaded with the model, so the write goes to the
            // row that GetModel read.
            Update(model);

        }


        #endregion  BasicMethod
    }
}
