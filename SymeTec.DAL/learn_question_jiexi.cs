/*
 * Reads and writes rows of the prefixed learn_question_jiexi table and its
 * learn_question_jiexi_attach child table by building SQL text and running it through DbHelperSQL.
 * Add and Update build their column lists by reflection over the model's non-null, non-list
 * properties other than id, and they write attachments on the same connection and transaction as
 * the main row. Delete queues the attachment delete and the main-row delete as one CommandInfo
 * batch, and it removes the stored files through sys_attach only after that batch reports affected
 * rows. GetModel loads one row together with its attachment lists and its parsed score-point JSON,
 * and GetQuestionList and ToJson call it once for each comma-separated id. The list, paging and
 * random-draw queries share a category filter that matches learn_category rows whose class_list
 * contains the id wrapped in commas, and CreateTest merges random draws for each configured
 * category into one table.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using SymeTec.Common;
using MineVo.DBUtility;
using SymeTec.Model;

namespace SymeTec.DAL
{
    /// <summary>
    /// 解析题
    /// </summary>
    public class learn_question_jiexi
    {
        /// <summary>
        /// Prepended as plain text to every table name, including learn_category in the category
        /// filters, so all queries of one instance target the same set of prefixed tables.
        /// </summary>
        string databaseprefix;

        /// <summary>
        /// 解析题
        /// </summary>
        /// <param name="_databaseprefix">表前缀</param>
        public learn_question_jiexi(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            // Counts the rows with the given id; the id is bound as a 4-byte Int parameter rather
            // than being concatenated into the text, and the count query is handed to
            // DbHelperSQL.Exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where ");
            strSql.Append(" id = @id  ");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            return MineVo.DBUtility.DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string tx, int question_id, int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from  " + databaseprefix + "learn_question_jiexi");
            // Matches danxuan values that contain question_id surrounded by commas. For example,
            // question_id 7 matches ',3,7,9,' but does not match ',17,' or a bare '7'.
            strSql.Append(" where danxuan like '%," + question_id + ",%'");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            return MineVo.DBUtility.DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SymeTec.Model.learn_question_jiexi model)
        {
            // Opens a dedicated connection and transaction, so the main insert and every
            // attachment insert take effect together at the single Commit after the attachment
            // loop.
            using (SqlConnection conn = new SqlConnection(MineVo.DBUtility.DbHelperSQL.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        StringBuilder strSql = new StringBuilder();
                        StringBuilder strSql1 = new StringBuilder();
                        StringBuilder strSql2 = new StringBuilder();
                        // Reflection drives the column list: every public property of the model is
                        // a candidate, so each property name that passes the filter below is used
                        // directly as a column name and must exist in the table.
                        System.Reflection.PropertyInfo[] propertys = model.GetType().GetProperties();
                        List<SqlParameter> param = new List<SqlParameter>();
                        strSql.Append("insert into " + databaseprefix + "learn_question_jiexi(");
                        foreach (System.Reflection.PropertyInfo pi in propertys)
                        {
                            // id is left to the database identity. List-typed properties are
                            // skipped because IsAssignableFrom is true for any IList, so the
                            // attach collection, which GetModel fills with a List, is never
                            // written as a column here.
                            if (!pi.Name.Equals("id") && !typeof(System.Collections.IList).IsAssignableFrom(pi.PropertyType)) //不是id，不是集合
                            {
                                // Null properties are left out of both the column list and the
                                // value list, so those columns get their database default;
                                // non-nullable value-type properties are never null once boxed and
                                // are therefore always included.
                                if (pi.GetValue(model, null) != null)//不是空
                                {
                                    strSql1.Append("" + pi.Name + ",");
                                    strSql2.Append("@" + pi.Name + ",");
                                    // Each value is passed as an untyped SqlParameter, so its SQL
                                    // type is inferred from the runtime type of the value, for
                                    // example an int becomes Int and a string becomes NVarChar.
                                    param.Add(new SqlParameter("@" + pi.Name, pi.GetValue(model, null)));
                                }
                            }
                        }
                        // Trim removes the trailing comma the loop leaves behind, for example
                        // 'content,tags,' becomes 'content,tags'; the value list is trimmed the
                        // same way, so both lists keep the same order and length.
                        strSql.Append(strSql1.ToString().Trim(new char[] { ',' }));
                        strSql.Append(") values (");
                        strSql.Append(strSql2.ToString().Trim(new char[] { ',' }));
                        strSql.Append(") ");
                        // @@IDENTITY returns the last identity value generated in this session;
                        // GetSingle hands it back, and it becomes both the model's id and the
                        // parent_id of every attachment row inserted below.
                        strSql.Append(";select @@IDENTITY;");
                        object obj = MineVo.DBUtility.DbHelperSQL.GetSingle(conn, trans, strSql.ToString(), param.ToArray());
                        // @@IDENTITY yields a numeric value, which Convert.ToInt32 turns into the
                        // int id that is written back onto the passed model.
                        model.id = Convert.ToInt32(obj);

                        //添加附件
                        if (model.attach != null)
                        {
                            // Each attachment row is written on the same connection and
                            // transaction as the main row, so an exception in any one of them
                            // prevents the Commit below.
                            foreach (SymeTec.Model.sys_attach ma in model.attach)
                            {
                                strSql = new StringBuilder();
                                strSql.Append("insert into " + databaseprefix + "learn_question_jiexi_attach(");
                                strSql.Append("parent_id,file_name,file_path,file_size,file_ext,down_num,point)");
                                strSql.Append(" values (");
                                strSql.Append("@parent_id,@file_name,@file_path,@file_size,@file_ext,@down_num,@point)");
                                SqlParameter[] parameters = {
					                new SqlParameter("@parent_id", SqlDbType.Int,4),
					                new SqlParameter("@file_name", SqlDbType.NVarChar,100),
					                new SqlParameter("@file_path", SqlDbType.NVarChar,255),
					                new SqlParameter("@file_size", SqlDbType.Int,4),
					                new SqlParameter("@file_ext", SqlDbType.NVarChar,20),
					                new SqlParameter("@down_num", SqlDbType.Int,4),
					                new SqlParameter("@point", SqlDbType.Int,4)};
                                // parent_id is taken from the newly generated model.id, not from
                                // the attachment's own parent_id, because a new question has no id
                                // until the insert above returns it.
                                parameters[0].Value = model.id;
                                parameters[1].Value = ma.file_name;
                                parameters[2].Value = ma.file_path;
                                parameters[3].Value = ma.file_size;
                                parameters[4].Value = ma.file_ext;
                                parameters[5].Value = ma.down_num;
                                parameters[6].Value = ma.point;
                                // GetSingle is used here only to run the insert; its return value
                                // is discarded.
                                MineVo.DBUtility.DbHelperSQL.GetSingle(conn, trans, strSql.ToString(), parameters);
                            }
                        }

                        // Reached only when the main insert and every attachment insert returned
                        // without throwing.
                        trans.Commit();
                        return model.id;
                    }
                    catch
                    {
                        // Any exception yields 0 instead of an id; the uncommitted transaction is
                        // rolled back when the using block disposes it.
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.learn_question_jiexi model)
        {
            // One connection and one transaction cover the main update, the attachment delete and
            // the attachment rewrites, so either all of them take effect or, on an exception,
            // Rollback undoes all of them.
            using (SqlConnection conn = new SqlConnection(MineVo.DBUtility.DbHelperSQL.connectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        StringBuilder strSql = new StringBuilder();
                        StringBuilder strSql1 = new StringBuilder();
                        System.Reflection.PropertyInfo[] propertys = model.GetType().GetProperties();
                        List<SqlParameter> param = new List<SqlParameter>();
                        //更新数据
                        strSql.Append("update " + databaseprefix + "learn_question_jiexi set ");
                        // Uses the same property filter as Add: a null property leaves its column
                        // unchanged, while a non-nullable value-type property is always written,
                        // even when it holds its default such as 0.
                        foreach (System.Reflection.PropertyInfo pi in propertys)
                        {
                            //只更新有值的数据，不是id,不是集合
                            if (!pi.Name.Equals("id") && !typeof(System.Collections.IList).IsAssignableFrom(pi.PropertyType))
                            {
                                //不是空
                                if (pi.GetValue(model, null) != null)
                                {
                                    // Each qualifying property adds a ' name=@name,' pair, and its
                                    // parameter is named to match, for example ' tags=@tags,'.
                                    strSql1.Append(" " + pi.Name + "=@" + pi.Name + ",");
                                    param.Add(new SqlParameter("@" + pi.Name, pi.GetValue(model, null)));
                                }
                            }
                        }

                        // Trim strips the final comma, for example ' content=@content,
                        // tags=@tags,' becomes ' content=@content, tags=@tags'.
                        strSql.Append(strSql1.ToString().Trim(new char[] { ',' }));
                        strSql.Append(" where id=@id ");
                        // @id is added after the loop; the loop excludes id from the set list, so
                        // the key appears only in the where clause.
                        param.Add(new SqlParameter("@id", model.id));
                        MineVo.DBUtility.DbHelperSQL.ExecuteSql(conn, trans, strSql.ToString(), param.ToArray());

                        //先删后加
                        new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").DeleteList(conn, trans, model.attach, model.id);

                        //重新添加
                        if (model.attach != null)
                        {
                            // Attachments run after sys_attach.DeleteList has been given the
                            // current list and id on the same transaction. In both branches
                            // parent_id comes from the attachment object itself, unlike Add, which
                            // uses the new model id.
                            foreach (SymeTec.Model.sys_attach ma in model.attach)
                            {
                                strSql = new StringBuilder();
                                // A positive id marks an attachment row that already exists and is
                                // updated in place. An id of 0 or below marks a new row that is
                                // inserted.
                                if (ma.id > 0)
                                {
                                    // The in-place update rewrites every attachment column except
                                    // down_num, so the stored download count survives an edit of
                                    // the question.
                                    strSql.Append("update " + databaseprefix + "learn_question_jiexi_attach set ");
                                    strSql.Append("parent_id=@parent_id,");
                                    strSql.Append("file_name=@file_name,");
                                    strSql.Append("file_path=@file_path,");
                                    strSql.Append("file_size=@file_size,");
                                    strSql.Append("file_ext=@file_ext,");
                                    strSql.Append("point=@point");
                                    strSql.Append(" where id=@id");
                                    SqlParameter[] parameters = {
					                    new SqlParameter("@parent_id", SqlDbType.Int,4),
					                    new SqlParameter("@file_name", SqlDbType.NVarChar,100),
					                    new SqlParameter("@file_path", SqlDbType.NVarChar,255),
					                    new SqlParameter("@file_size", SqlDbType.Int,4),
					                    new SqlParameter("@file_ext", SqlDbType.NVarChar,20),
					                    new SqlParameter("@point", SqlDbType.Int,4),
					                    new SqlParameter("@id", SqlDbType.Int,4)};
                                    parameters[0].Value = ma.parent_id;
                                    parameters[1].Value = ma.file_name;
                                    parameters[2].Value = ma.file_path;
                                    parameters[3].Value = ma.file_size;
                                    parameters[4].Value = ma.file_ext;
                                    parameters[5].Value = ma.point;
                                    parameters[6].Value = ma.id;
                                    MineVo.DBUtility.DbHelperSQL.ExecuteSql(conn, trans, strSql.ToString(), parameters);
                                }
                                else
                                {
                                    // New attachments are inserted with all seven columns,
                                    // including the down_num value carried on the attachment
                                    // object.
                                    strSql.Append("insert into " + databaseprefix + "learn_question_jiexi_attach(");
                                    strSql.Append("parent_id,file_name,file_path,file_size,file_ext,down_num,point)");
                                    strSql.Append(" values (");
                                    strSql.Append("@parent_id,@file_name,@file_path,@file_size,@file_ext,@down_num,@point)");
                                    SqlParameter[] parameters = {
					                    new SqlParameter("@parent_id", SqlDbType.Int,4),
					                    new SqlParameter("@file_name", SqlDbType.NVarChar,100),
					                    new SqlParameter("@file_path", SqlDbType.NVarChar,255),
					                    new SqlParameter("@file_size", SqlDbType.Int,4),
					                    new SqlParameter("@file_ext", SqlDbType.NVarChar,20),
					                    new SqlParameter("@down_num", SqlDbType.Int,4),
					                    new SqlParameter("@point", SqlDbType.Int,4)};
                                    parameters[0].Value = ma.parent_id;
                                    parameters[1].Value = ma.file_name;
                                    parameters[2].Value = ma.file_path;
                                    parameters[3].Value = ma.file_size;
                                    parameters[4].Value = ma.file_ext;
                                    parameters[5].Value = ma.down_num;
                                    parameters[6].Value = ma.point;
                                    MineVo.DBUtility.DbHelperSQL.ExecuteSql(conn, trans, strSql.ToString(), parameters);
                                }
                            }
                        }
                        // Reached only when the main update, the attachment delete and every
                        // attachment write returned without throwing.
                        trans.Commit();
                        return true;
                    }
                    catch
                    {
                        // Rollback discards every statement already run on this transaction, so a
                        // failure in an attachment write also undoes the main-row update.
                        trans.Rollback();
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            try
            {
                // The attachment list is read before anything is deleted, so that the stored files
                // can still be located after their rows are gone.
                List<SymeTec.Model.sys_attach> modelfile = new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").GetList(id);

                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from " + databaseprefix + "learn_question_jiexi_attach ");
                strSql.Append(" where parent_id=@parent_id ");
                // Child attachment rows are queued first and the main row second; both commands go
                // into one CommandInfo list that ExecuteSqlTran runs as a single batch.
                SqlParameter[] parameters = {
					    new SqlParameter("@parent_id", SqlDbType.Int,4)			};
                parameters[0].Value = id;
                List<CommandInfo> sqllist = new List<CommandInfo>();
                CommandInfo cmd = new CommandInfo(strSql.ToString(), parameters);
                sqllist.Add(cmd);


                strSql = new StringBuilder();
                strSql.Append("delete from  " + databaseprefix + "learn_question_jiexi ");
                strSql.Append(" where id=@id");
                SqlParameter[] parameters2 = {
					    new SqlParameter("@id", SqlDbType.Int,4)			};
                parameters2[0].Value = id;
                cmd = new CommandInfo(strSql.ToString(), parameters2);
                sqllist.Add(cmd);


                // Stored files are removed only after the batch reports a result above 0. If the
                // batch or the file deletion throws, the catch returns false.
                if (MineVo.DBUtility.DbHelperSQL.ExecuteSqlTran(sqllist) > 0)
                {
                    new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").DeleteFile(modelfile);
                    return true;
                }
                else
                {
                    return false;
                }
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
            // SafeIdList keeps only integer items, for example '3, 5,x,,7' becomes '3,5,7'. Null
            // input, or input in which no item survives, returns false without touching the
            // database.
            idlist = SafeIdList(idlist);
            if (string.IsNullOrEmpty(idlist))
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from  " + databaseprefix + "learn_question_jiexi ");
            // The filtered list contains only integers and commas, so it can be placed directly
            // inside in(...).
            strSql.Append(" where ID in (" + idlist + ")  ");
            int rows = MineVo.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            // True when at least one listed id matched a row; if none of the ids exist, no rows
            // are deleted and the result is false.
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
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.learn_question_jiexi GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            // select * is used, so every column read by name below must exist in the table, or the
            // indexer throws.
            strSql.Append("select *");
            strSql.Append("  from  " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where id=@id");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,4)			};
            parameters[0].Value = id;

            SymeTec.Model.learn_question_jiexi model = new SymeTec.Model.learn_question_jiexi();
            DataSet ds = MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString(), parameters);
            // A missing row returns null rather than an empty model, and every caller in this
            // class checks for that or passes it through.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Numeric and date columns are parsed only when their text is non-empty, because a
                // DBNull reads as '' through ToString; otherwise the property keeps its default.
                if (ds.Tables[0].Rows[0]["id"].ToString() != "")
                {
                    model.id = int.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                }
                if (ds.Tables[0].Rows[0]["category_id"].ToString() != "")
                {
                    model.category_id = int.Parse(ds.Tables[0].Rows[0]["category_id"].ToString());
                }
                // String columns are copied as text, so a NULL column becomes an empty string
                // rather than null.
                model.content = ds.Tables[0].Rows[0]["content"].ToString();
                model.content_details = ds.Tables[0].Rows[0]["content_details"].ToString();
                model.tags = ds.Tables[0].Rows[0]["tags"].ToString();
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
                    model.is_show = int.Parse(ds.Tables[0].Rows[0]["is_show"].ToString());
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
                    // The date is parsed back from its ToString text, which round-trips as long as
                    // both calls run under the same culture.
                    model.add_time = DateTime.Parse(ds.Tables[0].Rows[0]["add_time"].ToString());
                }
                if (ds.Tables[0].Rows[0]["update_time"].ToString() != "")
                {
                    model.update_time = DateTime.Parse(ds.Tables[0].Rows[0]["update_time"].ToString());
                }

                //附件
                model.attach = new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").GetList(id);
                //素材关联
                if (model.su_cai_a != string.Empty)
                {
                    // Each non-empty su_cai_a, su_cai_b and yang_zhang value is passed to the
                    // string overload of sys_attach.GetList to fill its own attachment list; an
                    // empty value leaves that list unassigned.
                    model.attach_su_cai_a = new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").GetList(model.su_cai_a);
                }
                if (model.su_cai_b != string.Empty)
                {
                    model.attach_su_cai_b = new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").GetList(model.su_cai_b);
                }
                if (model.yang_zhang != string.Empty)
                {
                    model.attach_yang_zhang = new SymeTec.DAL.sys_attach(databaseprefix, "learn_question_jiexi_attach").GetList(model.yang_zhang);
                }
                if (model.json_score_point != string.Empty && model.json_score_point != null)
                {
                    // The score-point JSON is deserialised into a list of match_table only when
                    // its text is non-empty.
                    model.listMT = JsonHelper.JSONToObject<List<match_table>>(model.json_score_point);
                }
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 得到题列表，按ID连接字符，并且按ID顺序返回列表
        /// </summary>
        /// <param name="strQuestionId">题ID链接字符串</param>
        /// <returns>列表</returns>
        public List<SymeTec.Model.learn_question_jiexi> GetQuestionList(string strQuestionId)
        {
            // Ids are looked up one at a time, in the order given, so '9,2,5' returns the models
            // for 9, 2 and 5 in that order; ids with no row are skipped by the null check below.
            string[] arr = Utils.SplitString(strQuestionId, ",");
            List<SymeTec.Model.learn_question_jiexi> mlist = new List<SymeTec.Model.learn_question_jiexi>();
            for (int i = 0; i < arr.Length; i++)
            {
                SymeTec.Model.learn_question_jiexi m = new SymeTec.Model.learn_question_jiexi();
                // Convert.ToInt32 throws on an item that is not an integer, so the string must
                // hold only integer ids.
                m = new SymeTec.DAL.learn_question_jiexi(databaseprefix).GetModel(Convert.ToInt32(arr[i]));
                if (m != null)
                {
                    mlist.Add(m);
                }
            }
            return mlist;
        }

        #endregion  BasicMethod

        #region  ExtensionMethod

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended as raw SQL after where and must not be null, since Trim is
            // called on it; a blank or whitespace-only value returns the whole table.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_question_jiexi ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(int category_id, int Top, string strWhere, string filedOrder)
        {
            // A Top of 0 or less omits the top clause, so every match is returned. The fixed
            // 'where id>0' lets each later filter start with 'and'. filedOrder is always appended,
            // so it must be a valid order-by list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" * ");
            strSql.Append(" FROM  " + databaseprefix + "learn_question_jiexi ");
            strSql.Append(" where id>0 ");
            if (category_id > 0)
            {
                // Category filter: a learn_category row qualifies when its class_list contains the
                // id wrapped in commas, so category 4 matches class_list ',1,4,12,' but not
                // ',14,'.
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);

            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // There is no 'where id>0' anchor here, so strWhere follows 'and' when the category
            // clause was added and follows 'where' when it was not.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM " + databaseprefix + "learn_question_jiexi");
            if (category_id > 0)
            {
                strSql.Append(" where category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                if (category_id > 0)
                {
                    strSql.Append(" and " + strWhere);
                }
                else
                {
                    strSql.Append(" where " + strWhere);
                }
            }
            // The same filtered query is wrapped once by CreateCountingSql to get recordCount, and
            // then by CreatePagingSql, which receives that count, the page size and index, and the
            // order.
            recordCount = Convert.ToInt32(MineVo.DBUtility.DbHelperSQL.GetSingle(SymeTec.Common.PagingHelper.CreateCountingSql(strSql.ToString())));
            return MineVo.DBUtility.DbHelperSQL.Query(SymeTec.Common.PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int category_id, string[] arrCategory, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder();
            // The fixed 'A.id>0' lets strWhere and the category clause each begin with 'and'.
            strSql.Append("select A.* FROM " + databaseprefix + "learn_question_jiexi as A where A.id>0");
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
                // With category_id 0, arrCategory entries are combined with union. The first entry
                // extends the first select, and each later entry starts a new select that repeats
                // strWhere. For example, entries '3' and '8' give select ... exists(... ',3,' ...)
                // union select ... exists(... ',8,' ...). Union removes duplicate rows, and an
                // empty array adds no category filter.
                for (int i = 0; i < arrCategory.Length; i++)
                {
                    if (i == 0)
                    {
                        strSql.Append(" and");
                    }
                    else
                    {
                        strSql.Append(" union");
                        strSql.Append(" select A.* FROM " + databaseprefix + "learn_question_jiexi as A where A.id>0 and");
                        if (strWhere.Trim() != "")
                        {
                            strSql.Append(" " + strWhere + " and");
                        }
                    }
                    // Each entry passes through SafeIdList, so only its integer parts reach the
                    // like pattern; for example, ' 8 ' becomes '8'.
                    strSql.Append(" exists(select B.id from " + databaseprefix + "learn_category as B where B.class_list like '%," + SafeIdList(arrCategory[i]) + ",%' and A.category_id=B.id)");
                }
            }

            // Counting and paging wrap the whole union text, so recordCount and the page come from
            // the combined result.
            recordCount = Convert.ToInt32(MineVo.DBUtility.DbHelperSQL.GetSingle(SymeTec.Common.PagingHelper.CreateCountingSql(strSql.ToString())));
            return MineVo.DBUtility.DbHelperSQL.Query(SymeTec.Common.PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetListMini(int category_id, int Top, string strWhere, string filedOrder)
        {
            // Returns a reduced column set joined to learn_category for category_title and
            // class_list. The left outer join keeps questions whose category_id has no matching
            // category, and those two columns are then null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" A.id,A.element_type,A.content,A.category_id,B.title as category_title,B.class_list,A.difficulty,A.is_show,A.add_time,A.update_time ");
            strSql.Append(" FROM " + databaseprefix + "learn_question_jiexi as A left outer join " + databaseprefix + "learn_category as B on A.category_id=B.id where A.id>0");
            if (category_id > 0)
            {
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            // Only the first result table of the DataSet is returned.
            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetListFull(int category_id, int Top, string strWhere, string filedOrder)
        {
            // Applies the same filters as GetListMini but returns every question column plus
            // category_title and class_list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" A.*,B.title as category_title,B.class_list ");
            strSql.Append(" FROM " + databaseprefix + "learn_question_jiexi as A left outer join " + databaseprefix + "learn_category as B on A.category_id=B.id where A.id>0");
            if (category_id > 0)
            {
                strSql.Append(" and category_id in(select id from " + databaseprefix + "learn_category where class_list like '%," + category_id.ToString() + ",%')");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 创建解析题
        /// </summary>
        /// <param name="model">解析题组卷模型</param>
        /// <param name="strXuan">非确定性质的选项</param>
        /// <returns>表</returns>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, out string strXuan)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            List<SymeTec.Model.learn_test_config_tx> lt = new List<SymeTec.Model.learn_test_config_tx>();
            // config_json is deserialised to a list of learn_test_config_tx, and ListToDataSet
            // turns that list into rows, so each entry's category_id and jiexi_total can be read
            // by column name.
            lt = JsonHelper.JSONToObject<List<SymeTec.Model.learn_test_config_tx>>(model.config_json);
            DataRow[] dr = SymeTec.Common.JsonHelper.ListToDataSet(lt).Tables[0].Select();
            // With an empty config, the loop is skipped and dt stays the column-less table created
            // above.
            if (lt.Count > 0)
            {
                for (int i = 0; i < dr.Length; i++)
                {
                    int num = 0;//题目数
                    int score = 0;//题目分数
                    // jiexi_total sets how many questions are drawn for that entry. Every question
                    // gets the same model.jiexi_score as standard_score, which replaces the stored
                    // value.
                    num = int.Parse(dr[i]["jiexi_total"].ToString());//每种题型题目数量
                    score = model.jiexi_score;//每种题型单题分值

                    // Each draw excludes the ids in model.jiexi_done, passes an empty wrong list,
                    // and lets model.is_from select the range in GetRndList.
                    DataTable temp = GetRndList(int.Parse(dr[i]["category_id"].ToString()), model.jiexi_done, string.Empty, num, model.is_from).Tables[0];
                    if (i == 0)
                    {
                        // The schema is cloned from the first draw only. Later draws fit it
                        // because each one is select * from the same table.
                        dt = temp.Clone();
                    }
                    DataRow[] dr2 = temp.Select();
                    for (int m = 0; m < dr2.Length; m++)
                    {
                        // Rows are copied field by field into dt. Columns not listed here, such as
                        // add_time and update_time, stay DBNull in the copy.
                        DataRow dr1 = dt.NewRow();

                        dr1["id"] = int.Parse(dr2[m]["id"].ToString());
                        dr1["category_id"] = int.Parse(dr2[m]["category_id"].ToString());
                        dr1["content"] = dr2[m]["content"].ToString();
                        dr1["content_details"] = dr2[m]["content_details"].ToString();
                        dr1["element_type"] = dr2[m]["element_type"].ToString();
                        dr1["software"] = dr2[m]["software"].ToString();
                        dr1["su_cai_a"] = dr2[m]["su_cai_a"].ToString();
                        dr1["su_cai_b"] = dr2[m]["su_cai_b"].ToString();
                        dr1["yang_zhang"] = dr2[m]["yang_zhang"].ToString();
                        dr1["json_score_point"] = dr2[m]["json_score_point"].ToString();
                        dr1["answer"] = dr2[m]["answer"].ToString();
                        dr1["standard_score"] = score;
                        // int.Parse on score, status, is_show and sort_id throws a FormatException
                        // when any of them is NULL in the drawn row, because DBNull reads as ''.
                        dr1["score"] = int.Parse(dr2[m]["score"].ToString());
                        dr1["status"] = int.Parse(dr2[m]["status"].ToString());
                        dr1["is_show"] = int.Parse(dr2[m]["is_show"].ToString());
                        dr1["sort_id"] = int.Parse(dr2[m]["sort_id"].ToString());
                        dr1["user_name"] = dr2[m]["user_name"].ToString();
                        dr1["admin_name"] = dr2[m]["admin_name"].ToString();

                        dt.Rows.Add(dr1);
                        // Each drawn id is appended with a trailing comma, for example '12,5,30,',
                        // and DelLastComma is applied before the string is handed back through
                        // strXuan.
                        sb.AppendFormat("{0},", dr2[m]["id"].ToString());
                    }
                }
            }
            strXuan = Utils.DelLastComma(sb.ToString());
            return dt;
        }

        /// <summary>
        /// 对多张表随机查询行数据
        /// </summary>
        /// <param name="category_id">专业ID</param>
        /// <param name="done">已做题目id以逗号分隔</param>
        /// <param name="wrong">错误的id以逗号分割</param>
        /// <param name="n">显示行数</param>
        /// <param name="from">抽选范围，0=普通范围，1=错题库</param>
        /// <returns>表</returns>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, int from = 0)
        {
            // done and wrong pass through DelFLComma and then SafeIdList, so only integer items
            // can reach the in and not in lists below.
            string doneArr = SafeIdList(Utils.DelFLComma(done));
            string wrongArr = SafeIdList(Utils.DelFLComma(wrong));
            StringBuilder strSql = new StringBuilder();
            // n is written into top n; order by newid() gives each matching row a random sort key,
            // so the call returns a random selection of at most n rows.
            strSql.Append("select top " + n + " * FROM " + databaseprefix + "learn_question_jiexi as A");
            strSql.Append(" where id>0");
            if (category_id > 0)
            {
                strSql.Append(" and exists(select id from " + databaseprefix + "learn_category as B where class_list like '%," + category_id + ",%' and A.category_id=B.id)");
            }
            // from 0 excludes both the done ids and the wrong ids. from 1 restricts the draw to
            // the wrong ids and ignores done. Any other value applies neither, and from 1 with an
            // empty wrong list applies no id filter.
            if (from == 0)
            {
                if (doneArr != "" && doneArr != null)//排除已做题
                {
                    strSql.Append(" and id not in(" + doneArr + ")");
                }
                if (wrongArr != "" && wrongArr != null)//排除错题库
                {
                    strSql.Append(" and id not in(" + wrongArr + ")");
                }
            }
            else if (from == 1)
            {
                if (wrongArr != "" && wrongArr != null)//错题库
                {
                    strSql.Append(" and id in(" + wrongArr + ")");
                }
            }
            strSql.Append(" order by newid()");
            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            StringBuilder strSql = new StringBuilder();
            // strValue is inserted verbatim as the set clause, for example 'is_show=0' or
            // 'sort_id=sort_id+1', and the integer id selects the row.
            strSql.Append("update " + databaseprefix + "learn_question_jiexi set " + strValue);
            strSql.Append(" where id=" + id);
            MineVo.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 获得点击量
        /// </summary>
        public int GetClick(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 click from " + databaseprefix + "learn_question_jiexi");
            strSql.Append(" where id=" + id);
            // A missing row or a NULL click both arrive as an empty string through
            // Convert.ToString, which maps to 0 below.
            string obj = Convert.ToString(MineVo.DBUtility.DbHelperSQL.GetSingle(strSql.ToString()));
            if (string.IsNullOrEmpty(obj))
            {
                return 0;
            }

            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 转json格式
        /// </summary>
        public string ToJson(string strQuestionId)
        {
            // Unlike GetQuestionList, the result of GetModel is added without a null check, so an
            // id with no row appears as a null entry in the JSON array.
            List<SymeTec.Model.learn_question_jiexi> lm = new List<SymeTec.Model.learn_question_jiexi>();
            string[] arrId = Utils.SplitString(strQuestionId, ",");
            SymeTec.Model.learn_question_jiexi model = new SymeTec.Model.learn_question_jiexi();
            for (int i = 0; i < arrId.Length; i++)
            {
                // int.Parse throws on an item that is not an integer, which ends the whole call.
                model = GetModel(int.Parse(arrId[i]));
                lm.Add(model);
            }
            // lm is empty only when the id string splits into no items, and then string.Empty is
            // returned instead of '[]'.
            if (lm.Count > 0)
            {
                return JsonHelper.ObjectToJSON(lm);
            }
            else {
                return string.Empty;
            }

        }

        /// <summary>
        /// 统计解析题数量
        /// </summary>
        /// <returns>数量</returns>
        public int Count()
        {
            StringBuilder strSql = new StringBuilder();
            // The count is taken by loading every id into a DataSet and reading its row count.
            strSql.Append("select id from   " + databaseprefix + "learn_question_jiexi");


            return MineVo.DBUtility.DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows.Count;
        }

        /// <summary>
        /// 只保留逗号分隔的整数ID
        /// </summary>
        private static string SafeIdList(string idlist)
        {
            // Null or empty input is returned unchanged, which is how DeleteList and GetRndList
            // detect that there is no list.
            if (string.IsNullOrEmpty(idlist))
            {
                return idlist;
            }
            List<string> ids = new List<string>();
            foreach (string item in idlist.Split(','))
            {
                int value;
                // Each item is trimmed and kept only when int.TryParse accepts it. For example, '
                // 007,-3,abc,2147483648' becomes '7,-3', because 'abc' is not a number and
                // 2147483648 overflows int.
                if (int.TryParse(item.Trim(), out value))
                {
                    // The parsed number is written rather than the original text, so leading zeros
                    // and spaces are removed.
                    ids.Add(value.ToString());
                }
            }
            // If no item survives, Join returns an empty string.
            return string.Join(",", ids.ToArray());
        }

        #endregion  ExtensionMethod
    }
}
