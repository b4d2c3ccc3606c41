/*
 * Reads and writes rows of the learn_question_jiexi table in SQLite. Each method builds SQL text
 * with StringBuilder and runs it through DbHelperSQLite. Every table name gets the prefix passed
 * to the constructor, so one instance serves one set of tables. Add and Update map the properties
 * of learn_question_jiexi_full to columns by reflection, while GetModel maps one row back by hand
 * and turns its score-point JSON into a list. The list methods append caller-supplied where and
 * order fragments, and the paged ones count the rows first and pass that count to PagingHelper.
 * CreateTest calls GetRndList once per configured group to build a random exam table.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.DBUtility;
using System.Collections.Generic;
using System.Reflection;//反射机制，实现Model类赋值到SQL参数中

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_question_jiexi
    /// </summary>
    public class sqlite_learn_question_jiexi
    {
        /// <summary>
        /// Prefix placed before every table name this class uses, including the learn_category
        /// table in the subqueries. It is set once in the constructor and never changes.
        /// </summary>
        private string databaseprefix; //数据库表名前缀
        public sqlite_learn_question_jiexi(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }

        #region 基本方法============

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            // Counts the rows with this id. DbHelperSQLite.Exists turns the count into the
            // boolean.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where ");
            strSql.Append(" id = @id  ");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)};
            parameters[0].Value = id;

            return DbHelperSQLite.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string tx, int question_id, int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_question_jiexi");
            // Only the danxuan column is tested. The question id is wrapped in commas inside the
            // pattern, so 12 matches ",3,12," but not ",112,".
            strSql.Append(" where danxuan like '%," + question_id + ",%'");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)};
            parameters[0].Value = id;

            return DbHelperSQLite.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_question_jiexi_full model)
        {
            // strSql1 collects the column list and strSql2 collects the matching parameter names.
            // Both are filled in the same loop, so columns and values stay in the same order.
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            //反射机制，实现Model类赋值到SQL参数中
            Type t = model.GetType();
            PropertyInfo[] pi = t.GetProperties();
            List<SQLiteParameter> list = new List<SQLiteParameter>();

            strSql.Append("insert into " + databaseprefix + "learn_question_jiexi(");
            foreach (PropertyInfo item in pi)
            {
                // List-typed properties such as listMT and properties holding null are skipped, so
                // those columns take their database defaults. Value-type properties box to
                // non-null objects, so they are always written. Each property name is used both as
                // the column name and as the parameter name, so property names must match column
                // names.
                if (!typeof(System.Collections.IList).IsAssignableFrom(item.PropertyType) && item.GetValue(model, null) != null)
                {
                    strSql1.Append(item.Name + ",");
                    strSql2.Append("@" + item.Name + ",");
                    list.Add(new SQLiteParameter("@" + item.Name, item.GetValue(model, null)));
                }
            }
            // Each pass of the loop appends a trailing comma. Trimming removes the last one, so
            // "a,b," becomes "a,b".
            strSql.Append(strSql1.ToString().Trim(new char[] { ',' }));
            strSql.Append(") values (");
            strSql.Append(strSql2.ToString().Trim(new char[] { ',' }));
            strSql.Append(") ");
            // The second statement returns the rowid of the row just inserted. GetSingle returns
            // it as the new id, and a null result becomes 0.
            strSql.Append(";select last_insert_rowid() newid;");

            object obj = DbHelperSQLite.GetSingle(strSql.ToString(), list.ToArray());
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
        public bool Update(SymeTec.Model.learn_question_jiexi_full model)
        {
            // Opens its own connection and transaction instead of using the helper's shared path.
            // The update is therefore committed or rolled back as one unit.
            using (SQLiteConnection conn = new SQLiteConnection(DbHelperSQLite.connectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        StringBuilder strSql = new StringBuilder();
                        StringBuilder strSql1 = new StringBuilder();
                        //反射机制，实现Model类赋值到SQL参数中
                        Type t = model.GetType();
                        PropertyInfo[] pi = t.GetProperties();
                        List<SQLiteParameter> list = new List<SQLiteParameter>();

                        strSql.Append("update " + databaseprefix + "learn_question_jiexi set ");
                        foreach (PropertyInfo item in pi)
                        {
                            // The primary key is left out of the SET list and is used only in the
                            // WHERE clause. The same null and list filters as in Add apply, so
                            // null properties keep their stored values instead of being cleared.
                            if ((!item.Name.Equals("id")) && (!typeof(System.Collections.IList).IsAssignableFrom(item.PropertyType)) && item.GetValue(model, null) != null) //主键不设置更新
                            {
                                strSql1.Append(item.Name + "=@" + item.Name + ",");
                                list.Add(new SQLiteParameter("@" + item.Name, item.GetValue(model, null)));
                            }
                        }
                        strSql.Append(strSql1.ToString().Trim(new char[] { ',' }));
                        strSql.Append(" where id=@id ");
                        list.Add(new SQLiteParameter("@id", model.id));
                        // Any exception from building or running the statement goes to the catch
                        // block, which rolls back and returns false. True is returned only after
                        // Commit succeeds.
                        DbHelperSQLite.ExecuteSql(conn, trans, strSql.ToString(), list.ToArray());
                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            try
            {
                //该表无任何引用
                List<CommandInfo> sqllist = new List<CommandInfo>();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from  " + databaseprefix + "learn_question_jiexi ");
                strSql.Append(" where id=@id");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)};
                parameters[0].Value = id;
                CommandInfo cmd1 = new CommandInfo(strSql.ToString(), parameters);
                sqllist.Add(cmd1);
                // True only when the helper reports a result greater than zero. Any exception is
                // caught and returns false, so callers cannot tell an error from a missing row.
                if (DbHelperSQLite.ExecuteSqlTran(sqllist) > 0) //修改成CommandInfo to List方式
                    return true;
                else
                    return false;
            }
            catch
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
            strSql.Append("delete from  " + databaseprefix + "learn_question_jiexi ");
            // ToIdList parses each element with int.Parse. Only integers reach the IN list, and a
            // non-numeric element throws before any SQL runs.
            strSql.Append(" where ID in (" + ToIdList(idlist) + ")  ");
            if (DbHelperSQLite.ExecuteSql(strSql.ToString()) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获得更新时间
        /// </summary>
        public DateTime? GetUpdateTime(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select update_time");
            strSql.Append("  from  " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)};
            parameters[0].Value = id;

            // The scalar is unboxed straight to DateTime?, so a null result gives null.
            return (DateTime?)DbHelperSQLite.GetSingle(strSql.ToString(), parameters);
        }
        #endregion  基本方法

        #region  扩展方法

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_question_jiexi_full GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select *");
            strSql.Append("  from  " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where id=@id");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@id", DbType.Int32,4)};
            parameters[0].Value = id;
            SymeTec.Model.learn_question_jiexi_full model = new SymeTec.Model.learn_question_jiexi_full();
            // Only the first row is read, because the query filters on the unique id.
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Numeric columns are parsed only when their text is not empty. A NULL converts to
                // "" through ToString and leaves the model's default value. Text columns are
                // copied as they are, with NULL becoming "".
                if (ds.Tables[0].Rows[0]["id"].ToString() != "")
                {
                    model.id = int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                }
                if (ds.Tables[0].Rows[0]["category_id"].ToString() != "")
                {
                    model.category_id = int.Parse(ds.Tables[0].Rows[0]["category_id"].ToString());
                }
                model.content = ds.Tables[0].Rows[0]["content"].ToString();
                model.content_details = ds.Tables[0].Rows[0]["content_details"].ToString();
                model.element_type = ds.Tables[0].Rows[0]["element_type"].ToString();
                model.software = ds.Tables[0].Rows[0]["software"].ToString();
                model.su_cai_a = ds.Tables[0].Rows[0]["su_cai_a"].ToString();
                model.su_cai_b = ds.Tables[0].Rows[0]["su_cai_b"].ToString();
                model.yang_zhang = ds.Tables[0].Rows[0]["yang_zhang"].ToString();
                model.json_score_point = ds.Tables[0].Rows[0]["json_score_point"].ToString();
                model.answer = ds.Tables[0].Rows[0]["answer"].ToString();
                if (ds.Tables[0].Rows[0]["standard_score"].ToString() != "")
                {
                    model.standard_score = int.Parse(ds.Tables[0].Rows[0]["standard_score"].ToString());
                }
                if (ds.Tables[0].Rows[0]["score"].ToString() != "")
                {
                    model.score = int.Parse(ds.Tables[0].Rows[0]["score"].ToString());
                }
                if (ds.Tables[0].Rows[0]["is_show"].ToString() != "")
                {
                    // Normalizes is_show to 1 or 0. The text "1" and any casing of "true" give 1,
                    // and any other non-empty value gives 0. This lets integer and boolean storage
                    // both work.
                    if ((ds.Tables[0].Rows[0]["is_show"].ToString() == "1") || (ds.Tables[0].Rows[0]["is_show"].ToString().ToLower() == "true"))
                    {
                        model.is_show = 1;
                    }
                    else
                    {
                        model.is_show = 0;
                    }
                }
                if (ds.Tables[0].Rows[0]["status"].ToString() != "")
                {
                    model.status = int.Parse(ds.Tables[0].Rows[0]["status"].ToString());
                }
                if (ds.Tables[0].Rows[0]["sort_id"].ToString() != "")
                {
                    model.sort_id = int.Parse(ds.Tables[0].Rows[0]["sort_id"].ToString());
                }
                model.user_name = ds.Tables[0].Rows[0]["user_name"].ToString();
                model.admin_name = ds.Tables[0].Rows[0]["admin_name"].ToString();
                if (ds.Tables[0].Rows[0]["add_time"].ToString() != "")
                {
                    model.add_time = DateTime.Parse(ds.Tables[0].Rows[0]["add_time"].ToString());
                }
                if (ds.Tables[0].Rows[0]["update_time"].ToString() != "")
                {
                    model.update_time = DateTime.Parse(ds.Tables[0].Rows[0]["update_time"].ToString());
                }

                // category_title and class_list are read from this table's own row, not from a
                // join with learn_category.
                model.category_title = ds.Tables[0].Rows[0]["category_title"].ToString();
                model.class_list = ds.Tables[0].Rows[0]["class_list"].ToString();

                // The score-point JSON is also turned into listMT as a list of match_table, so
                // callers get both the raw text and the parsed list.
                if (model.json_score_point != String.Empty && model.json_score_point != null)
                {
                    model.listMT = JsonHelper.JSONToObject<List<match_table>>(model.json_score_point);
                }

                return model;
            }
            else
            {
                // A missing id gives null, not an empty model. GetQuestionList and ToJson rely on
                // this to skip ids that are not found.
                return null;
            }
        }

        /// <summary>
        /// 根据试题ID列表"10086,1002"，取若干试题
        /// </summary>
        /// <param name="strQuestionId">试题ID列表</param>
        /// <returns></returns>
        public List<SymeTec.Model.learn_question_jiexi_full> GetQuestionList(string strQuestionId)
        {
            // Example: "10086,1002" loads at most two models, in that order. Ids with no row are
            // left out, and a non-numeric element makes Convert.ToInt32 throw.
            string[] strIdList = Utils.SplitString(strQuestionId, ",");
            List<SymeTec.Model.learn_question_jiexi_full> list = new List<SymeTec.Model.learn_question_jiexi_full>();
            for (int i = 0; i < strIdList.Length; i++)
            {
                SymeTec.Model.learn_question_jiexi_full model = new SymeTec.Model.learn_question_jiexi_full();
                // Uses a fresh instance with the same prefix. The result is the same as calling
                // GetModel on this instance.
                model = new sqlite_learn_question_jiexi(databaseprefix).GetModel(Convert.ToInt32(strIdList[i]));
                if (model != null)
                {
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(String strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_question_jiexi ");
            // strWhere is added to the SQL as given and must not be null, because Trim is called
            // on it. An empty or blank value means no filter.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int category_id, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            strSql.Append(" * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_question_jiexi ");
            // The always-true "id>0" lets each optional condition below start with "and" whatever
            // else is present.
            strSql.Append(" where id>0 ");
            if (category_id > 0)
            {
                // Picks the questions in any category whose class_list contains the id wrapped in
                // commas. For example, category 3 matches a category with class_list ",1,3,8,".
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // filedOrder is always added, so callers must pass a non-empty ORDER BY expression.
            // Top of zero or less leaves out the limit clause.
            strSql.Append(" order by " + filedOrder);
            if (Top > 0)
            {
                strSql.Append(" limit " + Top.ToString());
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }

        /// <summary>
        /// 列表数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select * ");
            builder.Append("FROM " + databaseprefix + "learn_question_jiexi");
            // No "id>0" base here, so the connector depends on what came before. If the category
            // clause was added, strWhere follows with "and", otherwise with "where".
            if (category_id > 0)
            {
                builder.Append(" where category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                if (category_id > 0)
                {
                    builder.Append(" and " + strWhere);
                }
                else
                {
                    builder.Append(" where " + strWhere);
                }
            }
            // The count must come first, because the paging SQL built from the same base query
            // needs recordCount to work out the requested page.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(builder.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, builder.ToString(), filedOrder));
        }

        /// <summary>
        /// 列表数据-联合多个栏目查询，静态解析列表用到此方法
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder builder = new StringBuilder();
            // Tables are aliased A and B so the EXISTS subqueries can tie A.category_id to the
            // matched category id.
            builder.Append("select A.* FROM " + databaseprefix + "learn_question_jiexi as A where A.id>0");
            if (strWhere.Trim() != "")
            {
                builder.Append(" and " + strWhere);
            }
            if (category_id > 0)
            {
                builder.Append(" and exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + category_id.ToString() + ",%' and A.category_id=B.id)");
            }
            else //联合多个栏目查询
            {
                // With no single category, each entry of arrCategory adds a branch. The first
                // branch extends the base query with "and exists(...)". Later ones add "union"
                // plus a full copy of the select with strWhere repeated. Example {"3","5"}:
                // "...where A.id>0 and exists(...'%,3,%'...) union select A.* ... where A.id>0 and
                // exists(...'%,5,%'...)". An empty array leaves only the base query.
                for (int i = 0; i < arrCategory.Length; i++)
                {
                    if (i == 0)
                    {
                        builder.Append(" and");
                    }
                    else
                    {
                        builder.Append(" union");
                        builder.Append(" select A.* FROM " + databaseprefix + "learn_question_jiexi as A where A.id>0 and");
                        if (strWhere.Trim() != "")
                        {
                            builder.Append(" " + strWhere + " and");
                        }
                    }
                    // Single quotes in each category string are doubled before it goes into the
                    // LIKE pattern. Null entries are passed on unchanged.
                    string strCategory = arrCategory[i] == null ? arrCategory[i] : arrCategory[i].Replace("'", "''");
                    builder.Append(" exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + strCategory + ",%' and A.category_id=B.id)");
                }
            }

            // Counting and paging are done over the whole union, so recordCount includes every
            // branch.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(builder.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, builder.ToString(), filedOrder));
        }

        /// <summary>
        /// 前台精简查询
        /// </summary>
        public DataTable GetListMini(int category_id, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            // Only a small set of columns is read. category_title and class_list come from the
            // joined learn_category row (B), not from the question row.
            strSql.Append(" A.id,A.element_type,A.content,A.category_id,B.title as category_title,B.class_list,A.difficulty,A.add_time,A.update_time ");
            // The left outer join keeps questions whose category_id has no matching category.
            // Their B columns come back null.
            strSql.Append(" FROM " + databaseprefix + "learn_question_jiexi as A left outer join " + databaseprefix + "learn_category as B on A.category_id=B.id");
            strSql.Append(" where A.id>0");
            if (category_id > 0)
            {
                strSql.Append(" and A.category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            if (Top > 0)
            {
                strSql.Append(" limit " + Top.ToString());
            }
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 后台分页-全字段查询
        /// </summary>
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select ");
            builder.Append("* FROM " + databaseprefix + "learn_question_jiexi");
            if (category_id > 0)
            {
                // Filters on the question row's own class_list column, not on a learn_category
                // subquery as the paged GetList does.
                builder.Append(" where class_list like '%," + category_id.ToString() + ",%'");
                if (strWhere.Trim() != "")
                {
                    builder.Append(" and " + strWhere);
                }
            }
            else
            {
                if (strWhere.Trim() != "")
                {
                    builder.Append(" where " + strWhere);
                }
            }

            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(builder.ToString())));
            // Uses PagingHelper.CreatePagingSqlite here, while the GetList overloads use
            // CreatePagingSql, and returns only the first table.
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, builder.ToString(), filedOrder)).Tables[0];
        }

        /// <summary>
        /// 组卷-生成试题
        /// </summary>
        /// <param name="where">根据学校部门权限生成where查询语句</param>
        /// <returns></returns>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, out string strXuan, out int jiexi_standard_score)
        {
            // strXuanid collects the picked question ids, and sum_xuan_jiexi_standard_score adds
            // up their configured scores. Both go back to the caller through the out parameters.
            StringBuilder strXuanid = new StringBuilder();
            int sum_xuan_jiexi_standard_score = 0;
            //按照题型配置结构取题组合成试卷

            //定义题型项结构集合
            List<learn_test_config_tx> lcTCTx = new List<learn_test_config_tx>();
            //清空"考题大全"
            DataTable dt1 = new DataTable();
            //读出JSON到lcTCTx结构集合中
            lcTCTx = JsonHelper.JSONToObject<List<learn_test_config_tx>>(model.config_json);
            // The parsed group list is turned into a DataTable so each group can be read by column
            // name: category_id, jiexi_total and jiexi_standard_score.
            DataTable dt2 = SymeTec.Common.JsonHelper.ListToDataSet(lcTCTx).Tables[0];
            DataRow[] drCT = dt2.Select();

            if (lcTCTx.Count > 0)
            {
                for (int drCTi = 0; drCTi < drCT.Length; drCTi++)
                {
                    int category_id = 0;//分类id
                    int n = 0; //n为题数
                    int standard_score = 0; //每题标准分

                    category_id = int.Parse(drCT[drCTi]["category_id"].ToString());
                    n = int.Parse(drCT[drCTi]["jiexi_total"].ToString());
                    standard_score = int.Parse(drCT[drCTi]["jiexi_standard_score"].ToString());
                    // Draws n random questions for the group. It passes the test's jiexi_done list
                    // and an empty wrong list, so in is_from mode 0 only the done ids are left
                    // out.
                    DataTable new_dt = GetRndList(category_id, model.jiexi_done, "", n, where, model.is_from).Tables[0];

                    if (drCTi == 0)
                    {
                        // The result table takes its columns from the first group's query. All
                        // groups run the same select, so later rows fit this schema.
                        dt1 = new_dt.Clone();
                    }

                    DataRow[] xuan_new_dt = new_dt.Select();

                    for (int iXT = 0; iXT < xuan_new_dt.Length; iXT++)
                    {
                        DataRow drTemp = dt1.NewRow();

                        drTemp["id"] = int.Parse(xuan_new_dt[iXT]["id"].ToString());
                        drTemp["category_id"] = int.Parse(xuan_new_dt[iXT]["category_id"].ToString());
                        drTemp["content"] = xuan_new_dt[iXT]["content"].ToString();
                        // content_details is decrypted with DESEncrypt.Decrypt while it is copied,
                        // so the exam table holds readable details while the stored rows keep the
                        // encrypted text.
                        drTemp["content_details"] = DESEncrypt.Decrypt(xuan_new_dt[iXT]["content_details"].ToString());
                        drTemp["element_type"] = xuan_new_dt[iXT]["element_type"].ToString();
                        drTemp["software"] = xuan_new_dt[iXT]["software"].ToString();
                        drTemp["su_cai_a"] = xuan_new_dt[iXT]["su_cai_a"].ToString();
                        drTemp["su_cai_b"] = xuan_new_dt[iXT]["su_cai_b"].ToString();
                        drTemp["yang_zhang"] = xuan_new_dt[iXT]["yang_zhang"].ToString();
                        drTemp["json_score_point"] = xuan_new_dt[iXT]["json_score_point"].ToString();
                        drTemp["answer"] = xuan_new_dt[iXT]["answer"].ToString();
                        // The stored standard_score is replaced by the group's configured
                        // per-question score.
                        drTemp["standard_score"] = standard_score;
                        drTemp["score"] = int.Parse(xuan_new_dt[iXT]["score"].ToString());
                        drTemp["status"] = int.Parse(xuan_new_dt[iXT]["status"].ToString());
                        drTemp["is_show"] = int.Parse(xuan_new_dt[iXT]["is_show"].ToString());
                        drTemp["difficulty"] = int.Parse(xuan_new_dt[iXT]["difficulty"].ToString());
                        drTemp["sort_id"] = int.Parse(xuan_new_dt[iXT]["sort_id"].ToString());
                        drTemp["user_name"] = xuan_new_dt[iXT]["user_name"].ToString();
                        drTemp["admin_name"] = xuan_new_dt[iXT]["admin_name"].ToString();
                        drTemp["add_time"] = xuan_new_dt[iXT]["add_time"].ToString();
                        drTemp["update_time"] = xuan_new_dt[iXT]["update_time"].ToString();
                        drTemp["category_title"] = xuan_new_dt[iXT]["category_title"].ToString();
                        drTemp["class_list"] = xuan_new_dt[iXT]["class_list"].ToString();
                        dt1.Rows.Add(drTemp);
                        // Example: groups of 5 questions at 4 points and 2 at 10 give a total of
                        // 5*4+2*10 = 40. The sum uses the rows actually returned, so a category
                        // short of questions gives a smaller total.
                        strXuanid.AppendFormat("{0},", xuan_new_dt[iXT]["id"].ToString());
                        //将本题的解析标准分加入总分
                        sum_xuan_jiexi_standard_score += standard_score;
                    }
                }
            }
            // The trailing comma left by the loop goes through Utils.DelLastComma. With no groups
            // or no rows, the builder is empty and dt1 is a table with no columns.
            strXuan = Utils.DelLastComma(strXuanid.ToString());
            jiexi_standard_score = sum_xuan_jiexi_standard_score;
            return dt1;
        }

        /// <summary>
        /// 随机取N条数据--'未做题目'优先 done:已做。 wrong:已做
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from = 0)//from fromtype
        {
            // Both id lists go through Utils.DelFLComma and then ToIdList. ToIdList drops empty
            // items and re-parses each one as an integer, so " 3, '8' " becomes "3,8".
            string str_done = ToIdList(Utils.DelFLComma(done));
            string str_wrong = ToIdList(Utils.DelFLComma(wrong));

            StringBuilder strSql = new StringBuilder();
            // Columns are listed in the order that CreateTest copies them. category_title and
            // class_list are read from this table directly.
            strSql.Append("select id,content,category_id,content_details,element_type,software,su_cai_a,su_cai_b,yang_zhang,json_score_point,answer,standard_score,score,status,is_show,difficulty,sort_id,user_name,admin_name,add_time,update_time,category_title,class_list ");
            strSql.Append("FROM " + databaseprefix + "learn_question_jiexi as A");
            strSql.Append(" where id>0");
            if (category_id > 0)
            {
                //修改成"大类题库"也可以作为数据源
                strSql.Append(" and class_list like '%," + category_id.ToString() + ",%'");
            }
            //from=0没做 1错题 2指定试卷
            if (from == 0)
            {
                if ((str_done != "") && (str_done != null))
                {
                    strSql.Append(" and id not in(" + str_done + ")");
                }
                if ((str_wrong != "") && (str_wrong != null))
                {
                    strSql.Append(" and id not in(" + str_wrong + ")");
                }
            }//end from=0 		 
            else if (from == 1)
            {

                if ((str_wrong != "") && (str_wrong != null))
                {
                    strSql.Append(" and id in(" + str_wrong + ")");
                }
            }
            if (where != "")
            {
                // The extra condition is wrapped in parentheses, so an "or" inside it cannot
                // escape the surrounding "and" terms.
                strSql.Append(" and (" + where + ")");
            }

            // random() reorders the matching rows, and the limit keeps at most n of them. Fewer
            // matching rows means fewer returned, and rows can differ on every call.
            strSql.Append(" order by random() limit " + n);
            return DbHelperSQLite.Query(strSql.ToString());
        }
        /// <summary>
        /// 更新一个字段的值
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is a complete SET fragment, not a single value. For example,
            // "click=click+1" gives "update ...learn_question_jiexi set click=click+1 where id=5".
            strSql.Append("update " + databaseprefix + "learn_question_jiexi set " + strValue);
            strSql.Append(" where id=" + id.ToString());
            DbHelperSQLite.ExecuteSql(strSql.ToString());
        }
        /// <summary>
        /// 获得点击数
        /// </summary>
        public int GetClick(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select click from " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where id=" + id.ToString() + " limit 1");
            // Convert.ToString turns a null scalar into an empty string, so a missing row gives 0
            // instead of throwing.
            string strClick = Convert.ToString(DbHelperSQLite.GetSingle(strSql.ToString()));
            if (string.IsNullOrEmpty(strClick))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(strClick);
            }
        }

        /// <summary>
        /// Loads each listed id with GetModel and serializes the models found as a JSON array. An
        /// empty string is returned when no id matched. A non-numeric element makes int.Parse
        /// throw.
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            List<SymeTec.Model.learn_question_jiexi_full> list = new List<SymeTec.Model.learn_question_jiexi_full>();
            string[] strTempId = Utils.SplitString(strQuestionId, ",");
            SymeTec.Model.learn_question_jiexi_full model = new SymeTec.Model.learn_question_jiexi_full();
            for (int i = 0; i < strTempId.Length; i++)
            {
                model = GetModel(int.Parse(strTempId[i]));
                if (model != null)
                {
                    list.Add(model);
                }
            }
            if (list.Count > 0)
            {
                return JsonHelper.ObjectToJSON(list);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 数据量
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from " + databaseprefix + "learn_question_jiexi");
            // Every id is fetched and the rows are counted in memory. The result is the row count
            // of the first table.
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0].Rows.Count;
        }

        /// <summary>
        /// 分类下的ID列表
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from " + databaseprefix + "learn_question_jiexi");
            // Matches on the question row's own class_list column, using the same comma-wrapped
            // pattern as the other category filters.
            strSql.Append(" where class_list like '%," + category_id.ToString() + ",%'");
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        #endregion  扩展方法

        #region 其他扩展方法

        /// <summary>
        /// 得到最大的更新时间
        /// </summary>
        public DateTime MaxDateTime()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select max(update_time) from  " + databaseprefix + "learn_question_jiexi");

            // Convert.ToDateTime gives DateTime.MinValue when the scalar is null.
            return Convert.ToDateTime(DbHelperSQLite.GetSingle(strSql.ToString()));
        }

        /// <summary>
        /// 将逗号分隔的ID列表整理为整数列表
        /// </summary>
        private static string ToIdList(string ids)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }
            List<string> result = new List<string>();
            foreach (string item in ids.Split(','))
            {
                // Each item loses surrounding spaces and single quotes, empty items are skipped,
                // and int.Parse rewrites the rest. Example: "'12', 5,,'007'" becomes "12,5,7". A
                // non-numeric item throws FormatException and a value outside the Int32 range
                // throws OverflowException.
                string s = item.Trim().Trim('\'');
                if (s.Length > 0)
                {
                    result.Add(int.Parse(s).ToString());
                }
            }
            return string.Join(",", result.ToArray());
        }
        #endregion 其他扩展方法
    }
}
