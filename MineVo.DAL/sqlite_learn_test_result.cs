/*
 * Reads and writes rows of the learn_test_result table in a SQLite database through the static
 * DbHelperSQLite helpers, and turns rows into SymeTec.Model.learn_test_result objects. The only
 * state is the table-name prefix given to the constructor, which every query prepends to its table
 * names. Add and Update build their column lists by reflection over the model, and GetModel relies
 * on DataRowToModel to map a full row. Two paged queries count their matches first and then fetch
 * one page through PagingHelper. XmlToList, InitTotal and ReTotal run no SQL and work only on
 * answer XML and per-question tallies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SQLite;
using System.Xml;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_test_result
    /// </summary>
    public class sqlite_learn_test_result
    {
        /// <summary>
        /// Prepended to every table name, so a prefix of "x_" makes the queries use
        /// x_learn_test_result, x_learn_test and x_users.
        /// </summary>
        private string databaseprefix;

        public sqlite_learn_test_result(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) returns a single number, and DbHelperSQLite.Exists turns it into the
            // boolean result.
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_result");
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
        public bool Exists(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_test_result");
            strSql.Append(" where ");
            // strWhere is appended as raw SQL after "where", so it must be a complete, non-empty
            // condition.
            strSql.Append(strWhere);
            return DbHelperSQLite.Exists(strSql.ToString());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_test_result model)
        {
            StringBuilder str1 = new StringBuilder();
            StringBuilder str2 = new StringBuilder();
            StringBuilder str3 = new StringBuilder();

            // GetProperties returns the public properties, so every public property of the model
            // is a candidate column.
            System.Reflection.PropertyInfo[] properties = model.GetType().GetProperties();

            List<System.Data.SQLite.SQLiteParameter> pars = new List<SQLiteParameter>();

            str1.Append("insert into " + databaseprefix + "learn_test_result(");

            foreach (System.Reflection.PropertyInfo item in properties)
            {
                // A property is skipped when it is id (assigned by the database), when its type
                // implements IList (not a column), or when its value is null, which leaves that
                // column to its table default.
                if (!item.Name.Equals("id") && !typeof(IList).IsAssignableFrom(item.PropertyType) && item.GetValue(model, null) != null)
                {
                    str2.Append(item.Name + ",");
                    str3.Append("@" + item.Name + ",");
                    // The parameter name matches the column name, so the same text serves as both
                    // column and placeholder.
                    pars.Add(new System.Data.SQLite.SQLiteParameter("@" + item.Name, item.GetValue(model, null)));
                }
            }

            // Trim(',') strips the trailing comma the loop leaves. If only result_no and user_id
            // pass the filter, the statement becomes "insert into
            // {prefix}learn_test_result(result_no,user_id) values (@result_no,@user_id) ;select
            // last_insert_rowid() newid;".
            str1.Append(str2.ToString().Trim(','));
            str1.Append(") values (");
            str1.Append(str3.ToString().Trim(','));
            str1.Append(") ");
            // The second statement runs on the same command and connection, so last_insert_rowid()
            // yields the id of the row just inserted.
            str1.Append(";select last_insert_rowid() newid;");

            object obj = DbHelperSQLite.GetSingle(str1.ToString(), pars.ToArray());
            if (obj == null)
            {
                // A null scalar is reported as 0, so callers can treat 0 as "no id obtained".
                return 0;
            }
            return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_test_result model)
        {
            StringBuilder str1 = new StringBuilder();
            StringBuilder str2 = new StringBuilder();

            System.Reflection.PropertyInfo[] properties = model.GetType().GetProperties();

            List<System.Data.SQLite.SQLiteParameter> pars = new List<SQLiteParameter>();
            str1.Append("update " + databaseprefix + "learn_test_result set ");

            foreach (System.Reflection.PropertyInfo item in properties)
            {
                // Uses the same filter as Add, so a property left null is not written and its
                // stored value stays unchanged.
                if (!item.Name.Equals("id") && !typeof(IList).IsAssignableFrom(item.PropertyType) && item.GetValue(model, null) != null)
                {
                    str2.Append(item.Name + "=@" + item.Name + ",");
                    pars.Add(new System.Data.SQLite.SQLiteParameter("@" + item.Name, item.GetValue(model, null)));
                }
            }

            str1.Append(str2.ToString().Trim(','));
            str1.Append(" where id=@id ");
            // @id is added after the loop because the loop skips the id property. The row is
            // therefore matched by model.id and never updated by it.
            pars.Add(new System.Data.SQLite.SQLiteParameter("@id", model.id));

            // Returns true only when at least one row matched, so an id that does not exist gives
            // false.
            return DbHelperSQLite.ExecuteSql(str1.ToString(), pars.ToArray()) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_result ");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
            parameters[0].Value = id;

            // Returns false when no row matched the id.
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
        /// 根据考试编码删除一条数据
        /// </summary>
        public bool Delete(string result_no)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_result ");
            strSql.Append(" where result_no=@result_no");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@result_no", DbType.String,20)			};
            parameters[0].Value = result_no;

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
        /// 用户删除一条数据
        /// </summary>
        public bool Delete(int id, int user_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_result ");
            // Both conditions must match, so a user can delete only a record whose user_id is
            // their own. Another user's id gives false.
            strSql.Append(" where id=@id and user_id=@user_id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4),
					new SQLiteParameter("@user_id", DbType.Int32,4)			};
            parameters[0].Value = id;
            parameters[1].Value = user_id;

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
        /// 删除某试卷的全部考试记录
        /// </summary>
        public bool DeleteTestResult(int test_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_test_result ");
            // Removes every result row for the given test_id. It returns true if any row was
            // deleted and false when the test had none.
            strSql.Append(" where test_id=@test_id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@test_id", DbType.Int32,4)			};
            parameters[0].Value = test_id;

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
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_test_result GetModel(int id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from  " + databaseprefix + "learn_test_result ");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)			};
            parameters[0].Value = id;

            SymeTec.Model.learn_test_result model = new SymeTec.Model.learn_test_result();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
            // Only the first row is mapped. If no row matches, the method returns null, so callers
            // must check for null.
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
        public SymeTec.Model.learn_test_result GetModel(string result_no)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from  " + databaseprefix + "learn_test_result ");
            strSql.Append(" where result_no=@result_no");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@result_no", DbType.String,20)			};
            parameters[0].Value = result_no;

            SymeTec.Model.learn_test_result model = new SymeTec.Model.learn_test_result();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Returns the first row whose result_no matches, or null when there is none.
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
        public SymeTec.Model.learn_test_result DataRowToModel(DataRow row)
        {
            // The row must contain every column read below, because DataRow throws for an unknown
            // column name. Rows from select * qualify, but the narrower column lists of
            // GetList(user_id, …) and GetRankList do not.
            SymeTec.Model.learn_test_result model = new SymeTec.Model.learn_test_result();
            // A database NULL arrives as DBNull, whose ToString() is "", so a NULL leaves the
            // numeric field at its default value instead of reaching int.Parse.
            if (row["id"].ToString() != "")
            {
                model.id = int.Parse(row["id"].ToString());
            }
            // String columns are copied directly, so a NULL here becomes "" rather than null.
            model.result_no = row["result_no"].ToString();
            if (row["task_id"].ToString() != "")
            {
                model.task_id = int.Parse(row["task_id"].ToString());
            }
            if (row["test_id"].ToString() != "")
            {
                model.test_id = int.Parse(row["test_id"].ToString());
            }
            model.test_no = row["test_no"].ToString();
            model.test_title = row["test_title"].ToString();
            model.content = row["content"].ToString();
            model.result_danxuan = row["result_danxuan"].ToString();
            model.result_duoxuan = row["result_duoxuan"].ToString();
            model.result_panduan = row["result_panduan"].ToString();
            model.result_tiankong = row["result_tiankong"].ToString();
            model.result_jieda = row["result_jieda"].ToString();
            model.result_jiexi = row["result_jiexi"].ToString();
            if (row["score_danxuan"].ToString() != "")
            {
                // int.Parse throws FormatException for text that is not an integer. For example, a
                // stored "12.5" fails here.
                model.score_danxuan = int.Parse(row["score_danxuan"].ToString());
            }
            if (row["score_duoxuan"].ToString() != "")
            {
                model.score_duoxuan = int.Parse(row["score_duoxuan"].ToString());
            }
            if (row["score_panduan"].ToString() != "")
            {
                model.score_panduan = int.Parse(row["score_panduan"].ToString());
            }
            if (row["score_tiankong"].ToString() != "")
            {
                model.score_tiankong = int.Parse(row["score_tiankong"].ToString());
            }
            if (row["score_jieda"].ToString() != "")
            {
                model.score_jieda = int.Parse(row["score_jieda"].ToString());
            }
            if (row["score_jiexi"].ToString() != "")
            {
                model.score_jiexi = int.Parse(row["score_jiexi"].ToString());
            }
            if (row["score_total"].ToString() != "")
            {
                // score_total is parsed as float, unlike the integer section scores above, so a
                // value such as "87.5" is kept.
                model.score_total = float.Parse(row["score_total"].ToString());
            }
            if (row["status"].ToString() != "")
            {
                model.status = int.Parse(row["status"].ToString());
            }
            if (row["user_id"].ToString() != "")
            {
                model.user_id = int.Parse(row["user_id"].ToString());
            }
            if (row["add_time"].ToString() != "")
            {
                // DateTime.Parse uses the current culture, so the stored text must be in a format
                // that culture accepts.
                model.add_time = DateTime.Parse(row["add_time"].ToString());
            }
            if (row["time_limit"].ToString() != "")
            {
                model.time_limit = int.Parse(row["time_limit"].ToString());
            }
            model.task_no = row["task_no"].ToString();
            model.task_title = row["task_title"].ToString();
            if (row["update_time"].ToString() != "")
            {
                model.update_time = DateTime.Parse(row["update_time"].ToString());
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
            strSql.Append(" FROM  " + databaseprefix + "learn_test_result ");
            // strWhere must not be null, since Trim() is called on it. Empty or whitespace-only
            // text returns the whole table.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得用户的考试列表
        /// </summary>
        public DataSet GetList(int user_id, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            // The left join brings in the title of the test from learn_test. A result whose
            // test_id has no match is still listed, with a null title.
            strSql.Append("select A.id,A.test_id,A.user_id,A.score_danxuan,A.score_duoxuan,A.score_panduan,A.score_total,A.add_time,B.title from " + databaseprefix + "learn_test_result as A left join " + databaseprefix + "learn_test as B on A.test_id=B.id ");
            // user_id is an int, so it is concatenated into the SQL directly as digits.
            strSql.Append(" where A.user_id=" + user_id.ToString());
            if (filedOrder.Trim() != "")
            {
                // filedOrder is inserted after "order by" as raw SQL, such as "A.add_time desc".
                strSql.Append(" order by " + filedOrder);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得用户的考试列表
        /// </summary>
        public DataSet GetList(int user_id,int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select A.id,A.test_id,A.user_id,A.score_danxuan,A.score_duoxuan,A.score_panduan,A.score_total,A.add_time,B.title from " + databaseprefix + "learn_test_result as A left join " + databaseprefix + "learn_test as B on A.test_id=B.id ");
            strSql.Append(" where A.user_id=" + user_id.ToString());

            if (strWhere.Trim() != "")
            {
                // Here strWhere is joined with "and", because the user filter already opened the
                // where clause. It must be a bare condition without "where".
                strSql.Append(" and " + strWhere);
            }
            if (filedOrder.Trim() != "")
            {
                strSql.Append(" order by " + filedOrder);
            }
            // The total is counted before the page is fetched, because CreatePagingSql takes
            // recordCount together with pageSize, pageIndex and filedOrder. The out value is the
            // full match count, not the size of the page.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex,  strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 获得排行榜
        /// </summary>
        public DataSet GetRankList( int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            // Starts from users and left-joins results. A user with no result appears once with a
            // null score_total, and a user with several results appears once per result.
            strSql.Append("select A.id,A.user_name,A.org,B.score_total from " + databaseprefix + "users as A left join " + databaseprefix + "learn_test_result as B on A.id=B.user_id ");

            if (strWhere.Trim() != "")
            {
                // Unlike the paged GetList, strWhere here opens the where clause itself.
                strSql.Append(" where " + strWhere);
            }
            if (filedOrder.Trim() != "")
            {
                strSql.Append(" order by " + filedOrder);
            }
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 将答题结果XML转为List
        /// </summary>
        public List<SymeTec.Model.q_answer> XmlToList(string strResultXML)
        {
            List<SymeTec.Model.q_answer> list = new List<SymeTec.Model.q_answer>();
            // Null or empty input skips parsing and returns null.
            if (strResultXML != null && strResultXML != "")
            {
                XmlDocument XmlResult = new XmlDocument();
                // The answers are read from the child nodes of the element named qs.
                XmlNode qs_result = XmlHelper.LoadXml(strResultXML).SelectSingleNode("qs");
                XmlNodeList xmlNodeList = qs_result.ChildNodes;
                if (xmlNodeList.Count > 0)
                {
                    for (int i = 0; i < xmlNodeList.Count; i++)
                    {
                        // Every child of qs is cast to XmlElement, so a comment or text node
                        // between elements throws InvalidCastException.
                        XmlElement xmlNode = (XmlElement)qs_result.ChildNodes.Item(i);
                        SymeTec.Model.q_answer m_q_answer = new SymeTec.Model.q_answer();
                        // All seven attributes must be present, because a missing one makes
                        // Attributes[...] null and .Value throws. q_id and q_s must be integer
                        // text. For example, q_id="3" and q_s="5" give q_id 3 and q_s 5.
                        m_q_answer.q_id = int.Parse(xmlNode.Attributes["q_id"].Value);
                        m_q_answer.q_e = xmlNode.Attributes["q_e"].Value;
                        m_q_answer.q_sa = xmlNode.Attributes["q_sa"].Value;
                        m_q_answer.q_sc = xmlNode.Attributes["q_sc"].Value;
                        m_q_answer.q_a = xmlNode.Attributes["q_a"].Value;
                        m_q_answer.q_c = xmlNode.Attributes["q_c"].Value;
                        m_q_answer.q_s = int.Parse(xmlNode.Attributes["q_s"].Value);
                        list.Add(m_q_answer);
                    }
                    return list;
                }
            }
            // Also reached when qs has no children, so callers get null rather than an empty list
            // in that case too.
            return null;
        }
        /// <summary>
        /// 初始化总得分表
        /// </summary>
        public List<SymeTec.Model.learn_test_total> InitTotal(string strElementType, List<SymeTec.Model.learn_question_xuan> list, int rCount)
        {
            // Produces one tally row per question, in the order of list. Each row gets the same
            // q_e and the same q_n equal to rCount, with q_n_r and q_per_r starting at zero.
            List<SymeTec.Model.learn_test_total> listTotal = new List<SymeTec.Model.learn_test_total>();
            for (int i = 0; i < list.Count; i++)
            {
                SymeTec.Model.learn_test_total m_total = new SymeTec.Model.learn_test_total();
                m_total.q_id = list[i].id;
                m_total.q_t = list[i].content;
                m_total.q_e = strElementType;
                m_total.q_n_r = 0;
                // rCount is the divisor ReTotal later uses for every row, so q_n_r must be filled
                // in between InitTotal and ReTotal. Called straight after InitTotal, ReTotal gives
                // 0 for every row.
                m_total.q_n = rCount;
                m_total.q_per_r = 0.00;
                listTotal.Add(m_total);
            }
            return listTotal;
        }
        /// <summary>
        /// 计算总得分表
        /// </summary>
        /// <param name="listTotal">总得分表list</param>
        /// <returns>完成得分表list</returns>
        public List<SymeTec.Model.learn_test_total> ReTotal(List<SymeTec.Model.learn_test_total> listTotal)
        {
            //计算List每一行数据
            for (int k = 0; k < listTotal.Count; k++)
            {
                // The ratio is computed in floating point and rounded to two places, with halves
                // rounded away from zero. For example, q_n_r 3 and q_n 8 give 0.375, which becomes
                // 0.38. When q_n is 0 the division yields Infinity, or NaN for 0/0, instead of
                // throwing.
                listTotal[k].q_per_r = System.Math.Round(Convert.ToDouble((Convert.ToDouble(listTotal[k].q_n_r) / listTotal[k].q_n)), 2, MidpointRounding.AwayFromZero);
            }
            // The rows are changed in place, and the same list object is returned.
            return listTotal;
        }

        /// <summary>
        /// 统计考试总人数
        /// </summary>
        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            // Every id is loaded and the rows are counted in memory. The result is the number of
            // result records, so a user with several records is counted several times.
            strSql.Append("select id from   " + databaseprefix + "learn_test_result");
            DataSet ds = DbHelperSQLite.Query(strSql.ToString());
            return ds.Tables[0].Rows.Count;
        }
    }
}
