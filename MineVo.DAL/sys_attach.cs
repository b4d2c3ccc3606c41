/*
 * Reads attachment rows from a SQLite table named by the constructor's prefix and suffix, and
 * downloads the files they point to. Rows can be looked up by their own id, by the parent record's
 * id, or by a comma-separated id list that is expanded into one numbered parameter per id.
 * DownAttach uses the id-list lookup, fetches each file over HTTP into a folder, can copy it to a
 * backup folder, and then raises its download count through UpdateField. The only state is the
 * table name fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:附件 (table prefix + suffix, e.g. net_learn_question_jiexi_attach)
    /// </summary>
    public class sys_attach
    {
        /// <summary>
        /// Full table name. Table names cannot be bound as parameters, so this is concatenated into
        /// every query text.
        /// </summary>
        private string database;

        public sys_attach(string _databaseprefix, string _databasesuffix)
        {
            database = _databaseprefix + _databasesuffix;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQLite.Exists("select count(1) from " + database + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 下载次数
        /// </summary>
        public int GetDownNum(int id)
        {
            object obj = DbHelperSQLite.GetSingle("select down_num from " + database + " where id=@id", new SQLiteParameter("@id", id));
            // When GetSingle gives null, for example because no row has this id, the count reads
            // as 0 instead of failing in Convert.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 某条数据的附件个数
        /// </summary>
        public int GetCountNum(int parent_id)
        {
            return Convert.ToInt32(DbHelperSQLite.GetSingle("select count(1) from " + database + " where parent_id=@parent_id", new SQLiteParameter("@parent_id", parent_id)));
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            // strValue is a raw SET clause such as "down_num=down_num+1", as DownAttach passes it.
            // Only the id is bound as a parameter.
            DbHelperSQLite.ExecuteSql("update " + database + " set " + strValue + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.sys_attach GetModel(int id)
        {
            DataTable dt = DbHelperSQLite.Query("select * from " + database + " where id=@id", new SQLiteParameter("@id", id)).Tables[0];
            // With no matching row the result is null, not an empty model.
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.sys_attach>(dt.Rows[0]) : null;
        }
        /// <summary>
        /// 某条数据的附件
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(int parent_id)
        {
            return ModelRow.ToList<SymeTec.Model.sys_attach>(DbHelperSQLite.Query("select * from " + database
                + " where parent_id=@parent_id order by id", new SQLiteParameter("@parent_id", parent_id)).Tables[0]);
        }
        /// <summary>
        /// 按ID列表(如",1,2,")取附件
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(string strId)
        {
            List<SQLiteParameter> pars = new List<SQLiteParameter>();
            // Each piece goes through int.Parse, so a non-numeric piece throws FormatException.
            // Parameter names come from pars.Count before each Add, so three ids give @id0, @id1
            // and @id2.
            foreach (string id in Utils.SplitString(Utils.DelFLComma(strId), ","))
            {
                pars.Add(new SQLiteParameter("@id" + pars.Count, int.Parse(id)));
            }
            // Returning early avoids building an empty "in ()" list.
            if (pars.Count == 0)
            {
                return new List<SymeTec.Model.sys_attach>();
            }
            StringBuilder names = new StringBuilder();
            foreach (SQLiteParameter par in pars)
            {
                names.Append(par.ParameterName + ",");
            }
            // For ids 9 and 5 the text reads "where id in (@id0,@id1) order by id". Rows come back
            // sorted by id, not in the order given, and a repeated id still yields its row once.
            return ModelRow.ToList<SymeTec.Model.sys_attach>(DbHelperSQLite.Query("select * from " + database
                + " where id in (" + names.ToString().TrimEnd(',') + ") order by id", pars.ToArray()).Tables[0]);
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // "where 1=1" lets each optional filter be appended the same way, with " and ...".
            StringBuilder strSql = new StringBuilder("select * from " + database + " where 1=1");
            if (category_id > 0)
            {
                strSql.Append(" and parent_id=@parent_id");
            }
            if (strWhere.Trim() != "")
            {
                strSql.Append(" and " + strWhere);
            }
            // The parameter is passed even when category_id is 0 and the text has no @parent_id.
            // The same object goes to both the count query and the page query.
            SQLiteParameter parent_id = new SQLiteParameter("@parent_id", category_id);
            // The total is counted first because CreatePagingSqlite takes recordCount as an input.
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString()), parent_id));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder), parent_id);
        }
        /// <summary>
        /// 下载附件到path(及备份目录pathbak),文件名为附件名;全部下载成功时返回true
        /// </summary>
        public bool DownAttach(string domain, string strId, string path, string pathbak = "")
        {
            List<SymeTec.Model.sys_attach> list = GetList(strId);
            using (WebClient client = new WebClient())
            {
                foreach (SymeTec.Model.sys_attach model in list)
                {
                    try
                    {
                        client.DownloadFile(domain.TrimEnd('/') + "/" + model.file_path.TrimStart('/'), Path.Combine(path, model.file_name));
                        if (pathbak != "")
                        {
                            // The third argument (true) lets the backup copy replace a file of the
                            // same name.
                            File.Copy(Path.Combine(path, model.file_name), Path.Combine(pathbak, model.file_name), true);
                        }
                        // The counter rises only after the download, and any backup copy, have
                        // succeeded.
                        UpdateField(model.id, "down_num=down_num+1");
                    }
                    catch (WebException)
                    {
                        // The first WebException ends the loop with false. Files fetched before it
                        // stay on disk with their counts already raised. Other exceptions, such as
                        // one from File.Copy, reach the caller.
                        return false;
                    }
                }
            }
            // An empty id string, or one that matches no rows, gives false even though nothing
            // failed.
            return list.Count > 0;
        }
    }
}
