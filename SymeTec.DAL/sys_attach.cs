/*
 * Reads and deletes attachment rows of one table, keyed by parent_id, the row they belong to. Both
 * GetList overloads and DeleteList turn result rows into models through ToList. DeleteList runs
 * its select and delete on the connection and transaction it is given, then removes the files of
 * the deleted rows; it commits nothing, so committing is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SymeTec.Common;
using MineVo.DBUtility;

namespace SymeTec.DAL
{
    /// <summary>
    /// 数据访问类:附件 (table prefix + table, e.g. net_learn_question_jiexi_attach)
    /// </summary>
    public class sys_attach
    {
        private string database;

        public sys_attach(string databaseprefix, string table)
        {
            database = databaseprefix + table;
        }
        /// <summary>
        /// 某条数据的附件
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(int parent_id)
        {
            // Returns the rows of one parent in id order; a parent with no attachments yields an
            // empty list.
            return ToList(DbHelperSQL.Query("select * from " + database + " where parent_id=@parent_id order by id",
                new SqlParameter("@parent_id", parent_id)).Tables[0]);
        }
        /// <summary>
        /// 按ID列表(如",1,2,")取附件
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(string idList)
        {
            StringBuilder ids = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // Each id becomes its own parameter, and the name is built before Add raises the
            // count. When the split yields 1 and 2, the clause becomes "in (@id0,@id1)" with
            // values 1 and 2. A part that is not a number makes int.Parse throw.
            foreach (string id in Utils.SplitString(Utils.DelFLComma(idList), ","))
            {
                ids.Append("@id" + pars.Count + ",");
                pars.Add(new SqlParameter("@id" + pars.Count, int.Parse(id)));
            }
            // With no ids the clause would be "in ()", which is not valid SQL, so an empty list is
            // returned without a query.
            if (ids.Length == 0)
            {
                return new List<SymeTec.Model.sys_attach>();
            }
            return ToList(DbHelperSQL.Query("select * from " + database + " where id in (" + ids.ToString().TrimEnd(',') + ") order by id", pars.ToArray()).Tables[0]);
        }
        /// <summary>
        /// 删除该数据下不在保留列表中的附件及其文件
        /// </summary>
        public void DeleteList(SqlConnection conn, SqlTransaction trans, List<SymeTec.Model.sys_attach> keepList, int parent_id)
        {
            StringBuilder keep = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // @parent_id always takes the first slot, so kept ids are numbered from @id1; kept ids
            // 7 and 9 give "not in (@id1,@id2)".
            pars.Add(new SqlParameter("@parent_id", parent_id));
            if (keepList != null)
            {
                foreach (SymeTec.Model.sys_attach model in keepList)
                {
                    // Ids of 0 or less are skipped, so models with no stored row never enter the
                    // keep clause.
                    if (model.id > 0)
                    {
                        keep.Append("@id" + pars.Count + ",");
                        pars.Add(new SqlParameter("@id" + pars.Count, model.id));
                    }
                }
            }
            // The select and the delete share this where clause and these parameters, so the rows
            // read are exactly the rows deleted. When nothing is kept (a null list or no positive
            // ids), every attachment of the parent goes.
            string where = " where parent_id=@parent_id" + (keep.Length > 0 ? " and id not in (" + keep.ToString().TrimEnd(',') + ")" : "");
            List<SymeTec.Model.sys_attach> removed = new List<SymeTec.Model.sys_attach>();
            using (SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("select * from " + database + where, conn, trans)))
            {
                da.SelectCommand.Parameters.AddRange(pars.ToArray());
                DataTable dt = new DataTable();
                da.Fill(dt);
                // A SqlParameter can belong to only one command's collection at a time, so
                // clearing it here lets the same objects be passed to the delete.
                da.SelectCommand.Parameters.Clear();
                removed = ToList(dt);
            }
            // Files are removed only after the delete statement has run, so a delete that throws
            // leaves the files on disk.
            DbHelperSQL.ExecuteSql(conn, trans, "delete from " + database + where, pars.ToArray());
            DeleteFile(removed);
        }
        /// <summary>
        /// 删除附件文件
        /// </summary>
        public void DeleteFile(List<SymeTec.Model.sys_attach> list)
        {
            foreach (SymeTec.Model.sys_attach model in list)
            {
                Utils.DeleteFile(model.file_path);
            }
        }

        /// <summary>
        /// Maps rows in table order; any NULL numeric column makes int.Parse throw.
        /// </summary>
        private static List<SymeTec.Model.sys_attach> ToList(DataTable dt)
        {
            List<SymeTec.Model.sys_attach> list = new List<SymeTec.Model.sys_attach>();
            foreach (DataRow row in dt.Rows)
            {
                SymeTec.Model.sys_attach model = new SymeTec.Model.sys_attach();
                model.id = int.Parse(row["id"].ToString());
                model.parent_id = int.Parse(row["parent_id"].ToString());
                model.file_name = row["file_name"].ToString();
                model.file_path = row["file_path"].ToString();
                model.file_size = int.Parse(row["file_size"].ToString());
                model.file_ext = row["file_ext"].ToString();
                model.down_num = int.Parse(row["down_num"].ToString());
                model.point = int.Parse(row["point"].ToString());
                list.Add(model);
            }
            return list;
        }
    }
}
