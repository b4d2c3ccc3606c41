/*
 * Reads and writes question rows in one table whose name is the constructor's prefix plus suffix,
 * together with its "_option" child table and the prefix's learn_albums table. Add and Update open
 * their own connection and run the main row and its child rows in one SqlTransaction. Delete
 * batches CommandInfo objects for DbHelperSQL.ExecuteSqlTran. The list methods build SQL text that
 * filters categories through learn_category.class_list, and hand paging to PagingHelper.
 * CreateTest deserializes a test configuration, draws random rows per entry through GetRndList,
 * and merges them into one table plus a comma-separated id string. Several methods branch on
 * whether the suffix is "learn_question_danxuan", "learn_question_duoxuan" or
 * "learn_question_panduan".
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;
using System.Collections.Generic;

namespace SymeTec.DAL
{
    /// <summary>
    /// 数据访问类:learn_question_xuan
    /// </summary>
    public class learn_question_xuan
    {
        /// <summary>
        /// Full table name used by most statements; it equals databaseprefix + databasesuffix.
        /// </summary>
        private string database;
        /// <summary>
        /// Prefix used on its own to reach sibling tables such as learn_albums and learn_category,
        /// and to build the option helper in GetModel.
        /// </summary>
        private string databaseprefix;
        /// <summary>
        /// Suffix compared against fixed strings to choose per-type branches (options, test totals)
        /// and to name the view in the exam filter query.
        /// </summary>
        private string databasesuffix;

        public learn_question_xuan(string _databaseprefix, string _databasesuffix)
        {
            // For example, prefix "p_" and suffix "learn_question_danxuan" give the table
            // "p_learn_question_danxuan", and the option table becomes
            // "p_learn_question_danxuan_option".
            database = _databaseprefix + _databasesuffix;
            databaseprefix = _databaseprefix;
            databasesuffix = _databasesuffix;
        }


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            StringBuilder strSql = new StringBuilder();
            // The id goes in as a typed parameter, and DbHelperSQL.Exists turns the count result
            // into the bool.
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
        public int Add(SymeTec.Model.learn_question_xuan model)
        {
            // A private connection is opened, rather than the helper's own calls being used, so
            // the main insert and every child insert share one transaction.
            using (SqlConnection conn = new SqlConnection(DbHelperSQL.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("insert into  " + database + "(");
                        strSql.Append("category_id,element_type,content,img_url,options_json,standard_answer,standard_score,details,answer,tags,source,score,is_correct,status,number,difficulty,sort_id,user_name,admin_name,fuhe_id,add_time,update_time");
                        strSql.Append(") values (");
                        strSql.Append("@category_id,@element_type,@content,@img_url,@options_json,@standard_answer,@standard_score,@details,@answer,@tags,@source,@score,@is_correct,@status,@number,@difficulty,@sort_id,@user_name,@admin_name,@fuhe_id,@add_time,@update_time");
                        strSql.Append(") ");
                        // "select @@IDENTITY" runs in the same batch, so GetSingle returns the
                        // identity value just generated on this connection. Child rows below need
                        // it as their question_id.
                        strSql.Append(";select @@IDENTITY");
                        // The order of this array must match the index assignments that follow (0
                        // = category_id ... 21 = update_time). Inserting a column in the middle
                        // shifts every index.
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
					        new SqlParameter("@tags", SqlDbType.NVarChar,500),
					        new SqlParameter("@source", SqlDbType.NVarChar,100),
					        new SqlParameter("@score", SqlDbType.Int,4),
					        new SqlParameter("@is_correct", SqlDbType.TinyInt,4),
					        new SqlParameter("@status", SqlDbType.TinyInt,4),
					        new SqlParameter("@number", SqlDbType.Int,4),
					        new SqlParameter("@difficulty", SqlDbType.TinyInt,4),
					        new SqlParameter("@sort_id", SqlDbType.Int,4),
					        new SqlParameter("@user_name", SqlDbType.NVarChar,100),
					        new SqlParameter("@admin_name", SqlDbType.NVarChar,100),
					        new SqlParameter("@fuhe_id", SqlDbType.Int,4),
					        new SqlParameter("@add_time", SqlDbType.DateTime),
					        new SqlParameter("@update_time", SqlDbType.DateTime)};
                        parameters[0].Value = model.category_id;
                        parameters[1].Value = model.element_type;
                        parameters[2].Value = model.content;
                        parameters[3].Value = model.img_url;
                        parameters[4].Value = model.options_json;
                        parameters[5].Value = model.standard_answer;
                        parameters[6].Value = model.standard_score;
                        parameters[7].Value = model.details;
                        parameters[8].Value = model.answer;
                        parameters[9].Value = model.tags;
                        parameters[10].Value = model.source;
                        parameters[11].Value = model.score;
                        parameters[12].Value = model.is_correct;
                        parameters[13].Value = model.status;
                        parameters[14].Value = model.number;
                        parameters[15].Value = model.difficulty;
                        parameters[16].Value = model.sort_id;
                        parameters[17].Value = model.user_name;
                        parameters[18].Value = model.admin_name;
                        parameters[19].Value = model.fuhe_id;
                        parameters[20].Value = model.add_time;
                        parameters[21].Value = model.update_time;

                        object obj = DbHelperSQL.GetSingle(conn, trans, strSql.ToString(), parameters);
                        // model.id is set here, before any child insert. If a later step throws,
                        // the method returns 0 even though model.id already holds this value.
                        model.id = Convert.ToInt32(obj);

                        // Each album becomes one learn_albums row keyed to the new question id.
                        // element_type is copied from the question, not from the album.
                        if (model.albums != null)
                        {
                            StringBuilder strSql2;
                            foreach (SymeTec.Model.sys_albums album in model.albums)
                            {
                                strSql2 = new StringBuilder();
                                strSql2.Append("insert into " + databaseprefix + "learn_albums(");
                                strSql2.Append("question_id,element_type,thumb_path,original_path,remark)");
                                strSql2.Append(" values (");
                                strSql2.Append("@question_id,@element_type,@thumb_path,@original_path,@remark)");
                                SqlParameter[] parameters2 = {
					                    new SqlParameter("@question_id", SqlDbType.Int,4),
					                    new SqlParameter("@element_type", SqlDbType.NVarChar,50),
					                    new SqlParameter("@thumb_path", SqlDbType.NVarChar,255),
					                    new SqlParameter("@original_path", SqlDbType.NVarChar,255),
					                    new SqlParameter("@remark", SqlDbType.NVarChar,500)};
                                parameters2[0].Value = model.id;
                                parameters2[1].Value = model.element_type;
                                parameters2[2].Value = album.thumb_path;
                                parameters2[3].Value = album.original_path;
                                parameters2[4].Value = album.remark;

                                // GetSingle runs the insert and its return value is ignored; the
                                // call only matters for its side effect inside the transaction.
                                DbHelperSQL.GetSingle(conn, trans, strSql2.ToString(), parameters2);
                            }

                        }

                        // 选项SQL
                        if (model.listOption != null)
                        {
                            StringBuilder strSql3;
                            // Each option is inserted with question_id taken from model.id, so any
                            // question_id already on the option object is ignored here.
                            foreach (SymeTec.Model.learn_question_xuan_option op in model.listOption)
                            {
                                strSql3 = new StringBuilder();
                                strSql3.Append("insert into " + database + "_option(");
                                strSql3.Append("question_id,title,sort_id,is_correct,is_del)");
                                strSql3.Append(" values (");
                                strSql3.Append("@question_id,@title,@sort_id,@is_correct,@is_del)");
                                SqlParameter[] parameters3 = {
					                    new SqlParameter("@question_id", SqlDbType.Int,4),
					                    new SqlParameter("@title", SqlDbType.NVarChar,100),
					                    new SqlParameter("@sort_id", SqlDbType.Int,4),
					                    new SqlParameter("@is_correct", SqlDbType.TinyInt,1),
					                    new SqlParameter("@is_del", SqlDbType.TinyInt,1)};
                                parameters3[0].Value = model.id;
                                parameters3[1].Value = op.title;
                                parameters3[2].Value = op.sort_id;
                                parameters3[3].Value = op.is_correct;
                                parameters3[4].Value = op.is_del;

                                DbHelperSQL.ExecuteSql(conn, trans, strSql3.ToString(), parameters3);
                            }

                        }

                        // The commit happens only after the main row, all albums and all options
                        // have been written, so they become visible together.
                        trans.Commit();
                    }
                    catch
                    {
                        // Leaving the using blocks disposes the uncommitted SqlTransaction, which
                        // rolls it back, so a return of 0 means none of the rows were kept.
                        return 0;
                    }
                }
            }
            return model.id;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_question_xuan model)
        {
            // Same pattern as Add: one private connection and one transaction cover the main
            // update and all option changes.
            using (SqlConnection conn = new SqlConnection(DbHelperSQL.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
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
                        strSql.Append("tags=@tags,");
                        strSql.Append("source=@source,");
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
                        strSql.Append("update_time=@update_time");
                        // @id is the last parameter (index 22), after the 22 column values in the
                        // same order as Add.
                        strSql.Append(" where id=@id");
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
					        new SqlParameter("@tags", SqlDbType.NVarChar,500),
					        new SqlParameter("@source", SqlDbType.NVarChar,100),
					        new SqlParameter("@score", SqlDbType.Int,4),
					        new SqlParameter("@is_correct", SqlDbType.TinyInt,4),
					        new SqlParameter("@status", SqlDbType.TinyInt,4),
					        new SqlParameter("@number", SqlDbType.Int,4),
					        new SqlParameter("@difficulty", SqlDbType.TinyInt,4),
					        new SqlParameter("@sort_id", SqlDbType.Int,4),
					        new SqlParameter("@user_name", SqlDbType.NVarChar,100),
					        new SqlParameter("@admin_name", SqlDbType.NVarChar,100),
					        new SqlParameter("@fuhe_id", SqlDbType.Int,4),
					        new SqlParameter("@add_time", SqlDbType.DateTime),
					        new SqlParameter("@update_time", SqlDbType.DateTime),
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
                        parameters[9].Value = model.tags;
                        parameters[10].Value = model.source;
                        parameters[11].Value = model.score;
                        parameters[12].Value = model.is_correct;
                        parameters[13].Value = model.status;
                        parameters[14].Value = model.number;
                        parameters[15].Value = model.difficulty;
                        parameters[16].Value = model.sort_id;
                        parameters[17].Value = model.user_name;
                        parameters[18].Value = model.admin_name;
                        parameters[19].Value = model.fuhe_id;
                        parameters[20].Value = model.add_time;
                        parameters[21].Value = model.update_time;
                        parameters[22].Value = model.id;

                        DbHelperSQL.ExecuteSql(conn, trans, strSql.ToString(), parameters);

                        // A null listOption leaves the option table untouched. A non-null list,
                        // even an empty one, first flags every existing option of this question as
                        // deleted.
                        if (model.listOption != null)
                        {
                            // This soft-deletes every option first. Options that come back in the
                            // list are rewritten below with their own is_del value, and options
                            // missing from the list stay at is_del=1. Example: existing options 5,
                            // 6, 7 and a list holding 5, 6 and a new one with option_id 0 leave 7
                            // flagged and insert one new row.
                            DbHelperSQL.ExecuteSql(conn, trans, "update " + database + "_option set is_del=1  where question_id=" + model.id);
                            StringBuilder strSql3;
                            foreach (SymeTec.Model.learn_question_xuan_option op in model.listOption)
                            {
                                strSql3 = new StringBuilder();
                                // A positive option_id marks an existing row to rewrite in place;
                                // zero or negative means a new option to insert.
                                if (op.option_id > 0)
                                {
                                    strSql3.Append("update " + database + "_option set ");
                                    strSql3.Append("question_id=@question_id,title=@title,sort_id=@sort_id,is_correct=@is_correct,is_del=@is_del ");
                                    strSql3.Append(" where option_id=@option_id");
                                    SqlParameter[] parameters3 = {
					                    new SqlParameter("@option_id", SqlDbType.Int,4),
					                    new SqlParameter("@question_id", SqlDbType.Int,4),
					                    new SqlParameter("@title", SqlDbType.NVarChar,100),
					                    new SqlParameter("@sort_id", SqlDbType.Int,4),
					                    new SqlParameter("@is_correct", SqlDbType.TinyInt,1),
					                    new SqlParameter("@is_del", SqlDbType.TinyInt,1)};
                                    parameters3[0].Value = op.option_id;
                                    // The update path writes op.question_id from the option
                                    // object, while the insert path below uses model.id.
                                    parameters3[1].Value = op.question_id;
                                    parameters3[2].Value = op.title;
                                    parameters3[3].Value = op.sort_id;
                                    parameters3[4].Value = op.is_correct;
                                    parameters3[5].Value = op.is_del;

                                    DbHelperSQL.GetSingle(conn, trans, strSql3.ToString(), parameters3);

                                }
                                else
                                {
                                    strSql3.Append("insert into " + database + "_option(");
                                    strSql3.Append("question_id,title,sort_id,is_correct,is_del)");
                                    strSql3.Append(" values (");
                                    strSql3.Append("@question_id,@title,@sort_id,@is_correct,@is_del)");
                                    SqlParameter[] parameters3 = {
					                    new SqlParameter("@question_id", SqlDbType.Int,4),
					                    new SqlParameter("@title", SqlDbType.NVarChar,100),
					                    new SqlParameter("@sort_id", SqlDbType.Int,4),
					                    new SqlParameter("@is_correct", SqlDbType.TinyInt,1),
					                    new SqlParameter("@is_del", SqlDbType.TinyInt,1)};
                                    parameters3[0].Value = model.id;
                                    parameters3[1].Value = op.title;
                                    parameters3[2].Value = op.sort_id;
                                    parameters3[3].Value = op.is_correct;
                                    parameters3[4].Value = op.is_del;

                                    DbHelperSQL.ExecuteSql(conn, trans, strSql3.ToString(), parameters3);
                                }
                            }
                        }


                        trans.Commit();
                    }
                    catch
                    {
                        // Any failure in the main update or in the option loop rolls back all of
                        // them, and the caller sees false.
                        trans.Rollback();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 删除审核id相等的数据
        /// </summary>
        public bool DeleteFuhe(int id)
        {
            // GetList(string) returns only the id column. Select("") yields every row, so each
            // question with this fuhe_id is deleted in turn.
            DataRow[] dr = GetList("fuhe_id=" + id).Tables[0].Select("");
            for (int i = 0; i < dr.Length; i++)
            {
                // Each Delete runs in its own transaction, and its result is not checked, so the
                // method reports true whatever the individual deletes returned.
                Delete(int.Parse(dr[i]["id"].ToString()));
            }
            return true;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            List<CommandInfo> list = new List<CommandInfo>();

            GetModel(id);


            CommandInfo cmd = new CommandInfo();
            // Only the two suffixes with option tables get the option delete. It is added to the
            // list before the main-row delete, and both run in one ExecuteSqlTran call.
            if (databasesuffix == "learn_question_danxuan" || databasesuffix == "learn_question_duoxuan")
            {
                // 选择题选项删除
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from " + databaseprefix + databasesuffix + "_option ");
                strSql.Append(" where question_id=@question_id ");
                SqlParameter[] parameters = {
					new SqlParameter("@question_id", SqlDbType.Int,4)			};
                parameters[0].Value = id;

                cmd = new CommandInfo(strSql.ToString(), parameters);
                list.Add(cmd);
            }

            // 选择题删除
            StringBuilder strSql1 = new StringBuilder();
            strSql1.Append("delete from  " + database);
            strSql1.Append(" where id=@id");
            SqlParameter[] parameters1 = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters1[0].Value = id;

            cmd = new CommandInfo(strSql1.ToString(), parameters1);
            list.Add(cmd);

            // The result is true only when ExecuteSqlTran reports a positive value for the batch.
            if (DbHelperSQL.ExecuteSqlTran(list) > 0)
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
            // ToIdList keeps only integer tokens, so "3, x,5" becomes "3,5". If no token survives,
            // the method returns false without touching the database.
            idlist = ToIdList(idlist);
            if (idlist == "")
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            // Only the main table is touched; option and album rows of these ids are not deleted
            // here.
            strSql.Append(" where ID in (" + idlist + ")  ");
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 得到审核状态
        /// </summary>
        public int GetStatus(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select status from  " + database);
            // id is an int, so the concatenated text is always a plain number.
            strSql.Append(" where id=" + id.ToString());
            // The single returned value is parsed as an int, so the status column's value must
            // convert to an integer.
            return int.Parse(DbHelperSQL.GetSingle(strSql.ToString()).ToString());
        }

        /// <summary>
        /// 得到element_type
        /// </summary>
        public string GetElementType(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select element_type from  " + database);
            strSql.Append(" where id=" + id.ToString());
            // Returns the element_type value of the row as text.
            return DbHelperSQL.GetSingle(strSql.ToString()).ToString();
        }



        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_question_xuan GetModel(int id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append("  from  " + database);
            strSql.Append(" where id=@id");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            SymeTec.Model.learn_question_xuan model = new SymeTec.Model.learn_question_xuan();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            // No matching row gives null. Callers such as GetQuestionList skip nulls, while ToJson
            // adds them to its list.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // A NULL column arrives as DBNull, whose ToString() is "", so each nullable
                // numeric or date column is skipped and keeps the model's default.
                if (ds.Tables[0].Rows[0]["id"].ToString() != "")
                {
                    model.id = int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                }
                if (ds.Tables[0].Rows[0]["category_id"].ToString() != "")
                {
                    model.category_id = int.Parse(ds.Tables[0].Rows[0]["category_id"].ToString());
                }
                // String columns are copied directly, so NULL becomes "".
                model.element_type = ds.Tables[0].Rows[0]["element_type"].ToString();
                model.content = ds.Tables[0].Rows[0]["content"].ToString();
                model.img_url = ds.Tables[0].Rows[0]["img_url"].ToString();
                model.options_json = ds.Tables[0].Rows[0]["options_json"].ToString();
                model.standard_answer = ds.Tables[0].Rows[0]["standard_answer"].ToString();
                if (ds.Tables[0].Rows[0]["standard_score"].ToString() != "")
                {
                    model.standard_score = int.Parse(ds.Tables[0].Rows[0]["standard_score"].ToString());
                }
                model.details = ds.Tables[0].Rows[0]["details"].ToString();
                model.answer = ds.Tables[0].Rows[0]["answer"].ToString();
                model.tags = ds.Tables[0].Rows[0]["tags"].ToString();
                model.source = ds.Tables[0].Rows[0]["source"].ToString();
                if (ds.Tables[0].Rows[0]["score"].ToString() != "")
                {
                    model.score = int.Parse(ds.Tables[0].Rows[0]["score"].ToString());
                }
                if (ds.Tables[0].Rows[0]["is_correct"].ToString() != "")
                {
                    model.is_correct = int.Parse(ds.Tables[0].Rows[0]["is_correct"].ToString());
                }
                if (ds.Tables[0].Rows[0]["status"].ToString() != "")
                {
                    model.status = int.Parse(ds.Tables[0].Rows[0]["status"].ToString());
                }
                if (ds.Tables[0].Rows[0]["number"].ToString() != "")
                {
                    model.number = int.Parse(ds.Tables[0].Rows[0]["number"].ToString());
                }
                if (ds.Tables[0].Rows[0]["difficulty"].ToString() != "")
                {
                    model.difficulty = int.Parse(ds.Tables[0].Rows[0]["difficulty"].ToString());
                }
                if (ds.Tables[0].Rows[0]["sort_id"].ToString() != "")
                {
                    model.sort_id = int.Parse(ds.Tables[0].Rows[0]["sort_id"].ToString());
                }
                model.user_name = ds.Tables[0].Rows[0]["user_name"].ToString();
                model.admin_name = ds.Tables[0].Rows[0]["admin_name"].ToString();
                if (ds.Tables[0].Rows[0]["fuhe_id"].ToString() != "")
                {
                    model.fuhe_id = int.Parse(ds.Tables[0].Rows[0]["fuhe_id"].ToString());
                }
                if (ds.Tables[0].Rows[0]["add_time"].ToString() != "")
                {
                    model.add_time = DateTime.Parse(ds.Tables[0].Rows[0]["add_time"].ToString());
                }
                if (ds.Tables[0].Rows[0]["update_time"].ToString() != "")
                {
                    model.update_time = DateTime.Parse(ds.Tables[0].Rows[0]["update_time"].ToString());
                }

                // 选择题选项读取
                if (databasesuffix == "learn_question_danxuan" || databasesuffix == "learn_question_duoxuan")
                {
                    learn_question_xuan_option op = new learn_question_xuan_option(databaseprefix, databasesuffix + "_option");
                    model.listOption = op.GetList(model.id);
                }
                else
                {
                    model.listOption = null;
                }

                return model;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        ///  根据试题id字符串id获取试题model列表
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan> GetQuestionList(string strQuestionId)
        {
            // Each token must be numeric, because Convert.ToInt32 throws on anything else. Ids
            // with no row are dropped, so the list can be shorter than the input.
            string[] result = Utils.SplitString(strQuestionId, ",");
            List<SymeTec.Model.learn_question_xuan> list = new List<SymeTec.Model.learn_question_xuan>();
            for (int i = 0; i < result.Length; i++)
            {
                SymeTec.Model.learn_question_xuan model = new SymeTec.Model.learn_question_xuan();
                // A new instance with the same prefix and suffix does the lookup, so each id goes
                // through GetModel, options included.
                model = new learn_question_xuan(databaseprefix, databasesuffix).GetModel(Convert.ToInt32(result[i]));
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
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Only the id column is selected. strWhere is appended as raw SQL and must not be
            // null, because Trim() is called on it.
            strSql.Append("select id from " + database);
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            // Top of zero or less leaves out the TOP clause and returns every matching row.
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
            // The ORDER BY clause is always appended, so filedOrder must hold a valid order
            // expression.
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + database);
            // Every query of this method is limited to rows whose fuhe_id is 0.
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                // Commas on both sides of the id make the LIKE match whole entries. Category 12
                // matches a class_list of ",3,12," but not ",112,".
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // The same base SQL is first wrapped for counting, and that count is then passed to
            // the paging wrapper along with page size, index and order.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        ///  考试筛选题库
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            // The source is the view "view_" + suffix, which provides the category_title and
            // class_list columns next to the question columns.
            strSql.Append("select id,category_id,element_type,content,img_url,options_json,standard_answer,details,source,status,difficulty,sort_id,user_name,admin_name,fuhe_id,category_title,class_list FROM view_" + databasesuffix + " where fuhe_id=0");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // A positive category_id takes priority and arrCategory is ignored. Otherwise
            // arrCategory must not be null, because its Length is read.
            if (category_id > 0)
            {
                strSql.Append(" and class_list like '%," + category_id.ToString() + ",%'");
            }
            else
            {
                // The entries are OR-ed inside one parenthesized group. {"4","9"} gives " and
                // (class_list like '%,4,%' or class_list like '%,9,%')". An empty array adds no
                // category condition.
                for (var i = 0; i < arrCategory.Length; i++)
                {
                    if (i == 0)
                    {
                        strSql.Append(" and (");
                    }
                    // A null entry becomes "", and single quotes are doubled so the value stays
                    // inside the SQL string literal.
                    strSql.Append("class_list like '%," + (arrCategory[i] ?? "").Replace("'", "''") + ",%'");
                    if (i != arrCategory.Length - 1)
                    {
                        strSql.Append(" or ");
                    }
                    else
                    {
                        strSql.Append(")");
                    }

                }
            }

            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }
        /// <summary>
        /// 获得列表（扩展字段）
        /// </summary>
        public DataTable GetListMini(int category_id, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            // Only a fixed subset of columns is returned, including is_show and the category title
            // and class_list from the joined table.
            strSql.Append(" A.id,A.element_type,A.content,A.category_id,B.title as category_title,B.class_list,A.difficulty,A.is_show,A.add_time,A.update_time ");
            // The left outer join keeps questions whose category_id has no learn_category row;
            // their category_title and class_list come back as NULL.
            strSql.Append(" FROM " + database + " as A left outer join " + databaseprefix + "learn_category as B on A.category_id=B.id");
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 获得列表（扩展字段）
        /// </summary>
        public DataTable GetListFull(int category_id, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" A.*,B.title as category_title,B.class_list ");
            strSql.Append(" FROM " + database + " as A left outer join " + databaseprefix + "learn_category as B on A.category_id=B.id");
            // "1=1" lets every later filter start with " and". Unlike the other list methods, no
            // fuhe_id filter is applied, so rows with any fuhe_id are returned.
            strSql.Append(" where 1=1");
            if (category_id > 0)
            {
                strSql.Append(" and A.category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }


        /// <summary>
        /// 根据考试设置获得随机试题列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, out string strXuan)
        {
            StringBuilder strSql = new StringBuilder();
            System.Collections.Generic.List<SymeTec.Model.learn_test_config_tx> list = new System.Collections.Generic.List<SymeTec.Model.learn_test_config_tx>();
            // config_json holds a list of learn_test_config_tx entries. It is converted to a
            // DataSet so that per-type totals and category_id can be read by column name.
            list = JsonHelper.JSONToObject<System.Collections.Generic.List<SymeTec.Model.learn_test_config_tx>>(model.config_json);
            DataRow[] dr_tx = JsonHelper.ListToDataSet<SymeTec.Model.learn_test_config_tx>(list).Tables[0].Select();

            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();
            // An empty configuration leaves dt1 as a table with no columns and strXuan as an empty
            // result.
            if (list.Count > 0)
            {
                for (int i = 0; i < dr_tx.Length; i++)
                {
                    int n = 0;
                    int danxuan_score = 0;
                    dt = new DataTable();
                    // The suffix picks which total column, score and done list apply. Any other
                    // suffix leaves dt as an empty, column-less table, which then adds no rows.
                    switch (databasesuffix)
                    {
                        case "learn_question_danxuan":
                            n = int.Parse(dr_tx[i]["danxuan_total"].ToString());
                            danxuan_score = model.danxuan_score;
                            // is_from is passed as GetRndList's from argument with an empty wrong
                            // list, so from = 1 adds no id restriction here.
                            dt = GetRndList(int.Parse(dr_tx[i]["category_id"].ToString()), model.danxuan_done, "", n, model.is_from).Tables[0];
                            break;
                        case "learn_question_duoxuan":
                            n = int.Parse(dr_tx[i]["duoxuan_total"].ToString());
                            danxuan_score = model.duoxuan_score;
                            dt = GetRndList(int.Parse(dr_tx[i]["category_id"].ToString()), model.duoxuan_done, "", n, model.is_from).Tables[0];
                            break;
                        case "learn_question_panduan":
                            n = int.Parse(dr_tx[i]["panduan_total"].ToString());
                            danxuan_score = model.panduan_score;
                            dt = GetRndList(int.Parse(dr_tx[i]["category_id"].ToString()), model.panduan_done, "", n, model.is_from).Tables[0];
                            break;
                    }

                    if (i == 0)
                    {
                        // The schema of the first entry's result becomes the shape of the merged
                        // table, and rows from every later entry are copied into it.
                        dt1 = dt.Clone();
                    }
                    DataRow[] drArr = dt.Select();
                    for (int j = 0; j < drArr.Length; j++)
                    {
                        DataRow dr = dt1.NewRow();
                        dr["id"] = int.Parse(drArr[j]["id"].ToString());
                        dr["category_id"] = int.Parse(drArr[j]["category_id"].ToString());
                        dr["element_type"] = drArr[j]["element_type"].ToString();
                        dr["content"] = drArr[j]["content"].ToString();
                        dr["img_url"] = drArr[j]["img_url"].ToString();
                        dr["options_json"] = drArr[j]["options_json"].ToString();
                        dr["standard_answer"] = drArr[j]["standard_answer"].ToString();
                        // Every copied row gets the configured per-type score in place of its
                        // stored standard_score.
                        dr["standard_score"] = danxuan_score;
                        dr["details"] = drArr[j]["details"].ToString();
                        dr["answer"] = drArr[j]["answer"].ToString();
                        dr["score"] = int.Parse(drArr[j]["score"].ToString());
                        dr["is_correct"] = int.Parse(drArr[j]["is_correct"].ToString());
                        dr["is_show"] = int.Parse(drArr[j]["is_show"].ToString());
                        dr["status"] = int.Parse(drArr[j]["status"].ToString());
                        dr["number"] = int.Parse(drArr[j]["number"].ToString());
                        dr["difficulty"] = int.Parse(drArr[j]["difficulty"].ToString());
                        dr["sort_id"] = int.Parse(drArr[j]["sort_id"].ToString());
                        dr["user_name"] = drArr[j]["user_name"].ToString();
                        dr["admin_name"] = drArr[j]["admin_name"].ToString();
                        dr["fuhe_id"] = int.Parse(drArr[j]["fuhe_id"].ToString());
                        dr["add_time"] = drArr[j]["add_time"].ToString();
                        dr["update_time"] = drArr[j]["update_time"].ToString();
                        dt1.Rows.Add(dr);
                        // Ids are collected in draw order with a trailing comma, so ids 12 and 15
                        // give "12,15,", which is then passed through Utils.DelLastComma.
                        strSql.AppendFormat("{0},", drArr[j]["id"].ToString());
                    }

                }
            }

            strXuan = Utils.DelLastComma(strSql.ToString());
            return dt1;
        }

        /// <summary>
        /// 获得随机列表
        ///  done:已做列表  wrong:错题列表
        ///  from 0:全部 1：错题反做
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, int from = 0)
        {
            // Both lists are reduced by ToIdList to comma-joined integers, which makes them usable
            // inside the IN lists below.
            string strDone = ToIdList(Utils.DelFLComma(done));
            string strWrong = ToIdList(Utils.DelFLComma(wrong));

            StringBuilder strSql = new StringBuilder();
            // n sets the TOP count, so n = 0 returns no rows.
            strSql.Append("select top " + n.ToString() + " * FROM " + database + " as A");
            strSql.Append(" where fuhe_id=0");
            if (category_id > 0)
            {
                strSql.Append(" and exists(select id from " + databaseprefix + "learn_category as B where class_list like '%," + category_id.ToString() + ",%' and A.category_id=B.id)");
            }
            // With from = 0, both the done and the wrong ids are excluded. With from = 1, only
            // wrong ids are allowed, or no restriction applies when the wrong list is empty. Any
            // other value applies no id filter.
            if (from == 0)
            {
                if (strDone != "" && strDone != null)
                {
                    strSql.Append(" and id not in(" + strDone + ")");
                }
                if (strWrong != "" && strWrong != null)
                {
                    strSql.Append(" and id not in(" + strWrong + ")");
                }
            }
            else if (from == 1)
            {
                if (strWrong != "" && strWrong != null)
                {
                    strSql.Append(" and id in(" + strWrong + ")");
                }
            }
            // ORDER BY newid() shuffles the rows on every call, so TOP n picks a random sample of
            // the matching rows.
            strSql.Append(" order by newid()");
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool item_idByDelete(int item_id)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + database);
            // Matches on the item_id column, so every row sharing that item_id is removed. The
            // result is true when ExecuteSql returns a positive value.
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
        /// 更改一列数据
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is inserted as a complete SET clause. For example, "status=1" with id 5
            // runs "update <table> set status=1 where id=5".
            strSql.Append("update " + database + " set " + strValue);
            strSql.Append(" where id=" + id.ToString());
            DbHelperSQL.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// Maps 1 to "radio" and 2 to "checkbox"; any other id gives an empty string.
        /// </summary>
        public string GetTypeTitle(int id)
        {
            string strTitle = "";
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
        /// Ids are parsed with int.Parse, so a non-numeric token throws. An id with no row adds a
        /// null element. An empty input yields string.Empty instead of a JSON array.
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            List<SymeTec.Model.learn_question_xuan> list = new List<SymeTec.Model.learn_question_xuan>();
            string[] result = Utils.SplitString(strQuestionId, ",");
            SymeTec.Model.learn_question_xuan model = new SymeTec.Model.learn_question_xuan();
            for (int i = 0; i < result.Length; i++)
            {
                model = GetModel(int.Parse(result[i]));
                list.Add(model);
            }
            if (list.Count > 0)
            {
                return SymeTec.Common.JsonHelper.ObjectToJSON(list);
            }
            else
            {
                return string.Empty;
            }
        }

        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id from  " + database);
            strSql.Append(" where fuhe_id=0");
            // Every id with fuhe_id 0 is fetched and the rows are counted in memory, rather than
            // counted in SQL.
            return DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows.Count;
        }


        public DataTable GetIdList(int category_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select A.id from  " + database + " as A");
            strSql.Append(" where fuhe_id=0");
            // There is no positive-id guard here, so category_id 0 filters on class_list
            // containing ",0,".
            strSql.Append(" and exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + category_id.ToString() + ",%' and A.category_id=B.id)");
            return DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// Turns free text into a list of integers. Example: " 7, a,08, " becomes "7,8", because
        /// non-numeric tokens are dropped and int.TryParse plus ToString turns "08" into "8". Null
        /// or empty input, or input with no numeric token, gives an empty string. Negative numbers
        /// are kept.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return string.Empty;
            }
            List<string> idList = new List<string>();
            foreach (string s in ids.Split(','))
            {
                int v;
                if (int.TryParse(s.Trim(), out v))
                {
                    idList.Add(v.ToString());
                }
            }
            return string.Join(",", idList);
        }

        private List<SymeTec.Model.learn_albums> ReSortList(List<SymeTec.Model.learn_albums> oldList, string strSort)
        {
            List<SymeTec.Model.learn_albums> newList = new List<SymeTec.Model.learn_albums>();
            string[] arrSort = strSort.Split(',');
            // The loop stops one short of the last token, so strSort is expected to end with a
            // comma. "4,2,9," splits to 4, 2, 9 and "" and yields the albums in order 4, 2, 9. Ids
            // with no match in oldList are skipped, and a non-numeric token throws in int.Parse.
            for (int i = 0; i < arrSort.Length - 1; i++)
            {
                foreach (SymeTec.Model.learn_albums model in oldList)
                {
                    if (model.id == int.Parse(arrSort[i]))
                    {
                        newList.Add(model);
                        break;
                    }
                }
            }
            return newList;
        }
    }
}
