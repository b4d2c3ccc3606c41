/*
 * Keeps a category tree in a SQL Server table named by the constructor's prefix and suffix. Each
 * row stores its depth in class_layer and its ancestor path in class_list, a comma-framed list of
 * ids from the root down to itself. Add and Update first write the row, then SetClassList derives
 * both values from the parent's stored ones. Reads return one row by id or call_index, the
 * children of a parent, or every row at one depth. List reads can be limited to a channel and are
 * ordered by class_list, then id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:类别树 (校园服务器;表名 prefix + suffix, 如 spt_learn_class)
    /// </summary>
    public class sys_category
    {
        /// <summary>
        /// Table name concatenated into every statement.
        /// </summary>
        private string database;

        public sys_category(string _databaseprefix, string _databasesuffix)
        {
            database = _databaseprefix + _databasesuffix;
        }
        /// <summary>
        /// 增加一条数据,并写入所在层次和class_list(",父列表,id,")
        /// </summary>
        public int Add(SymeTec.Model.sys_category model)
        {
            // The path has to contain the new row's own id, so it is written in a second statement
            // after Insert returns that id.
            int id = SqlModelRow.Insert(database, model, false);
            SetClassList(id, model.parent_id);
            return id;
        }
        /// <summary>
        /// 更新一条数据,所在层次和class_list按(新的)父类重写
        /// </summary>
        public bool Update(SymeTec.Model.sys_category model)
        {
            // Because && short-circuits, class_list and class_layer are rewritten only when the
            // row update reports success. Only this row is rewritten, not its descendants.
            return SqlModelRow.Update(database, model, model.id) && SetClassList(model.id, model.parent_id);
        }

        private bool SetClassList(int id, int parent_id)
        {
            // A parent_id of 0, or an id with no row, gives null. The row is then treated as a
            // root.
            SymeTec.Model.sys_category parent = GetModel(parent_id);
            // A root with id 3 gets ",3," and layer 1. Id 7 under that parent gets ",3,7," and
            // layer 2. The result is true when a row was changed.
            return DbHelperSQL.ExecuteSql("update " + database + " set class_list=@class_list,class_layer=@class_layer where id=@id",
                new SqlParameter("@class_list", (parent == null ? "," : parent.class_list) + id + ","),
                new SqlParameter("@class_layer", parent == null ? 1 : parent.class_layer + 1), new SqlParameter("@id", id)) > 0;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.sys_category GetModel(int id)
        {
            return FirstModel(" where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 按调用标识(班级识别码)得到一个对象实体
        /// </summary>
        public SymeTec.Model.sys_category GetModel(string call_index)
        {
            return FirstModel(" where call_index=@call_index", new SqlParameter("@call_index", call_index));
        }
        /// <summary>
        /// 获得子类数据列表
        /// </summary>
        public DataTable GetChildList(int parent_id, int channel_id)
        {
            return Query("parent_id=@value", parent_id, channel_id);
        }
        /// <summary>
        /// 获得某层数据列表
        /// </summary>
        public DataTable GetLayerList(int channel_id, int class_layer)
        {
            return Query("class_layer=@value", class_layer, channel_id);
        }
        /// <summary>
        /// 类别标题列表(ids:逗号分隔的类别ID),以逗号分隔
        /// </summary>
        public string GetTitleList(string ids)
        {
            List<string> titles = new List<string>();
            // Titles keep the input order, and ids with no row are skipped: for "1,99,2" with 99
            // missing, the result is "title1,title2". Each piece goes through int.Parse.
            foreach (string id in Utils.SplitString(ids, ","))
            {
                object obj = DbHelperSQL.GetSingle("select title from " + database + " where id=@id", new SqlParameter("@id", int.Parse(id)));
                if (obj != null)
                {
                    titles.Add(obj.ToString());
                }
            }
            return string.Join(",", titles.ToArray());
        }

        private DataTable Query(string where, int value, int channel_id)
        {
            // The where fragment must use the @value placeholder, which is bound below.
            StringBuilder strSql = new StringBuilder("select * from " + database + " where " + where);
            if (channel_id > 0)
            {
                strSql.Append(" and channel_id=@channel_id");
            }
            strSql.Append(" order by class_list,id");
            // @channel_id is always bound, even when channel_id is 0 and the text does not use it.
            return DbHelperSQL.Query(strSql.ToString(), new SqlParameter("@value", value), new SqlParameter("@channel_id", channel_id)).Tables[0];
        }

        private SymeTec.Model.sys_category FirstModel(string where, params SqlParameter[] parameters)
        {
            // "top 1" is SQL Server syntax. The where fragment must begin with a space, as both
            // callers supply it.
            DataTable dt = DbHelperSQL.Query("select top 1 * from " + database + where, parameters).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.sys_category>(dt.Rows[0]) : null;
        }
    }
}
