/*
 * Keeps a category tree in a SQLite table named by prefix plus suffix, and role access rows in the
 * same name plus "_role". Each row stores class_list, a comma-bounded chain of ancestor ids ending
 * with its own id, and class_layer, its depth, both written by Add after the insert. Deletion,
 * subtree lists and question counts match ",id," inside class_list, and tree-order lists sort by
 * class_list. The private Query applies an optional channel filter and that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:类别树 (table prefix + suffix, e.g. spt_learn_class); role access in the table suffix + "_role"
    /// </summary>
    public class sqlite_sys_category
    {
        private string databaseprefix;
        private string database;

        public sqlite_sys_category(string _databaseprefix, string _databasesuffix)
        {
            databaseprefix = _databaseprefix;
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
        /// 取得类别标题
        /// </summary>
        public string GetTitle(int id)
        {
            object obj = DbHelperSQLite.GetSingle("select title from " + database + " where id=@id", new SQLiteParameter("@id", id));
            return obj == null ? "" : obj.ToString();
        }
        /// <summary>
        /// 增加一条数据,并写入所在层次和class_list(",父列表,id,")
        /// </summary>
        public int Add(SymeTec.Model.sys_category model)
        {
            // The insert comes first because the new id is needed to build class_list.
            int id = ModelRow.Insert(database, model);
            SymeTec.Model.sys_category parent = GetModel(model.parent_id);
            // A parent with class_list ",1,4," and new id 9 gives ",1,4,9,". With no parent row,
            // for example parent_id 0, the result is ",9,".
            string class_list = (parent == null ? "," : parent.class_list) + id + ",";
            // class_layer is the parent's layer plus 1, or 1 for a root.
            DbHelperSQLite.ExecuteSql("update " + database + " set class_list=@class_list,class_layer=@class_layer where id=@id", new SQLiteParameter("@class_list", class_list),
                new SQLiteParameter("@class_layer", parent == null ? 1 : parent.class_layer + 1), new SQLiteParameter("@id", id));
            return id;
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            DbHelperSQLite.ExecuteSql("update " + database + " set " + strValue + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SymeTec.Model.sys_category model)
        {
            return ModelRow.Update(database, model, model.id);
        }
        /// <summary>
        /// 删除该类别及其子类别
        /// </summary>
        public void Delete(int id)
        {
            // Every row whose class_list contains ",id," is deleted: the category itself and all
            // its descendants.
            DbHelperSQLite.ExecuteSql("delete from " + database + " where class_list like @class_list", new SQLiteParameter("@class_list", "%," + id + ",%"));
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.sys_category GetModel(int id)
        {
            DataTable dt = DbHelperSQLite.Query("select * from " + database + " where id=@id", new SQLiteParameter("@id", id)).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<SymeTec.Model.sys_category>(dt.Rows[0]) : null;
        }
        /// <summary>
        /// 班级权限
        /// </summary>
        public bool IsAccess(int role_id, int category_id)
        {
            // Access is granted when the role table holds a row pairing this role and category.
            return DbHelperSQLite.Exists("select count(1) from " + database + "_role where role_id=@role_id and category_id=@category_id",
                new SQLiteParameter("@role_id", role_id), new SQLiteParameter("@category_id", category_id));
        }
        /// <summary>
        /// 班级权限
        /// </summary>
        public string[] GetCategoryArr(int role_id)
        {
            DataTable dt = DbHelperSQLite.Query("select category_id from " + database + "_role where role_id=@role_id", new SQLiteParameter("@role_id", role_id)).Tables[0];
            string[] arr = new string[dt.Rows.Count];
            for (int i = 0; i < arr.Length; i++)
            {
                // Ids are returned as strings, in query order; a role with no rows gets an empty
                // array.
                arr[i] = dt.Rows[i][0].ToString();
            }
            return arr;
        }
        /// <summary>
        /// 获得子类数据列表
        /// </summary>
        public DataTable GetChildList(int parent_id, int channel_id)
        {
            return Query("parent_id=@parent_id", channel_id, new SQLiteParameter("@parent_id", parent_id));
        }
        /// <summary>
        /// 获得某层数据列表
        /// </summary>
        public DataTable GetLayerList(int channel_id, int class_layer)
        {
            return Query("class_layer=@class_layer", channel_id, new SQLiteParameter("@class_layer", class_layer));
        }
        /// <summary>
        /// 获得该类别下的全部数据列表(树形顺序)
        /// </summary>
        public DataTable GetList(int parent_id, int channel_id)
        {
            // A positive parent_id lists all descendants but not the parent itself; otherwise
            // every row is listed. Both parameters are always passed.
            return Query(parent_id > 0 ? "class_list like @class_list and id<>@parent_id" : "1=1", channel_id,
                new SQLiteParameter("@class_list", "%," + parent_id + ",%"), new SQLiteParameter("@parent_id", parent_id));
        }
        /// <summary>
        /// 获得全部数据列表
        /// </summary>
        public DataTable GetAllList()
        {
            // Text order on class_list puts a parent before its descendants, because a prefix
            // sorts first; siblings follow text order.
            return DbHelperSQLite.Query("select * from " + database + " order by class_list,id").Tables[0];
        }
        /// <summary>
        /// 获得未被专业包引用的类别
        /// </summary>
        public DataTable GetListNotInPackageOrder()
        {
            // A category is kept when no major's package_list contains ",id,"; || is SQLite string
            // concatenation.
            return DbHelperSQLite.Query("select * from " + database + " where not exists (select 1 from " + databaseprefix
                + "learn_major as M where M.package_list like '%,' || " + database + ".id || ',%') order by class_list,id").Tables[0];
        }
        /// <summary>
        /// 取得父类ID
        /// </summary>
        public int GetParentId(int id)
        {
            object obj = DbHelperSQLite.GetSingle("select parent_id from " + database + " where id=@id", new SQLiteParameter("@id", id));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 初始化各类别的题目统计:num为dt中属于该类别(含子类)的题数,total为总数
        /// </summary>
        public List<SymeTec.Model.learn_category_total> InitTotal(string strElementType, List<SymeTec.Model.sys_category> list, DataTable dt, int rCount)
        {
            List<SymeTec.Model.learn_category_total> listTotal = new List<SymeTec.Model.learn_category_total>();
            foreach (SymeTec.Model.sys_category category in list)
            {
                SymeTec.Model.learn_category_total m_total = new SymeTec.Model.learn_category_total();
                m_total.category_id = category.id;
                m_total.category_title = category.title;
                m_total.element_type = strElementType;
                // Counts rows of dt in this category or its subcategories, using a DataTable
                // filter on the same comma-bounded pattern.
                m_total.num = dt.Select("class_list like '%," + category.id + ",%'").Length;
                // Every entry receives the same total, rCount.
                m_total.total = rCount;
                listTotal.Add(m_total);
            }
            return listTotal;
        }
        /// <summary>
        /// 某题型在该类别(含子类)下的题数
        /// </summary>
        public int Count(string tx, int category_id)
        {
            // The table name is the prefix plus "learn_question_" plus tx.
            return Convert.ToInt32(DbHelperSQLite.GetSingle("select count(1) from " + databaseprefix + "learn_question_" + tx
                + " where class_list like @class_list", new SQLiteParameter("@class_list", "%," + category_id + ",%")));
        }

        private DataTable Query(string strWhere, int channel_id, params SQLiteParameter[] parameters)
        {
            // strWhere is always placed after "where", so it must be a non-empty condition.
            StringBuilder strSql = new StringBuilder("select * from " + database + " where " + strWhere);
            if (channel_id > 0)
            {
                strSql.Append(" and channel_id=@channel_id");
            }
            strSql.Append(" order by class_list,id");
            // @channel_id is always added, but the SQL uses it only when channel_id is above 0.
            return DbHelperSQLite.Query(strSql.ToString(), new List<SQLiteParameter>(parameters) { new SQLiteParameter("@channel_id", channel_id) }.ToArray()).Tables[0];
        }
    }
}
