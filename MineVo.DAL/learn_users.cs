/*
 * Reads and writes learner accounts in a SQL Server table named by the prefix plus "learn_users".
 * Single-record and list reads run against Select(), a joined view that adds class and
 * default-major columns. Add and Update generate their column and parameter lists from the fields
 * constant, and Parameters supplies one value for each name. Paged reads first count the filtered
 * view with PagingHelper and then fetch one page with the same parameters.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_users (校园服务器)
    /// </summary>
    public class learn_users
    {
        private string databaseprefix;
        /// <summary>
        /// The list starts with "id," (3 characters), which Add and Update cut off with
        /// Substring(3) so that id is never written. Every other name here needs a matching
        /// parameter in Parameters.
        /// </summary>
        private const string fields = "id,identity_id,major_id,class_id,candidate_no,name,sex,email,salt,password,user_id,default_major_id,add_time,update_time";

        public learn_users(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQL.Exists("select count(1) from " + databaseprefix + "learn_users where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 考号是否存在
        /// </summary>
        public bool Exists(string candidate_no)
        {
            return DbHelperSQL.Exists("select count(1) from " + databaseprefix + "learn_users where candidate_no=@candidate_no", new SqlParameter("@candidate_no", candidate_no));
        }
        /// <summary>
        /// 同一IP在regctrl小时内是否已注册
        /// </summary>
        public bool Exists(string reg_ip, int regctrl)
        {
            // Counts accounts registered from this IP within the last regctrl hours; regctrl=24
            // compares add_time against the current time minus 24 hours.
            return DbHelperSQL.Exists("select count(1) from " + databaseprefix + "learn_users where reg_ip=@reg_ip and add_time>@time",
                new SqlParameter("@reg_ip", reg_ip), new SqlParameter("@time", DateTime.Now.AddHours(-regctrl)));
        }
        /// <summary>
        /// 邮箱是否存在
        /// </summary>
        public bool ExistsEmail(string email)
        {
            return DbHelperSQL.Exists("select count(1) from " + databaseprefix + "learn_users where email=@email", new SqlParameter("@email", email));
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(MineVo.SModel.learn_users model)
        {
            string names = fields.Substring(3);
            // A column list of "identity_id,major_id" becomes values "@identity_id,@major_id".
            // SCOPE_IDENTITY then returns the identity value created by this insert.
            string sql = "insert into " + databaseprefix + "learn_users(" + names + ") values (@" + names.Replace(",", ",@") + ");select SCOPE_IDENTITY();";
            // Parameters also supplies @id, which the insert text does not use; a null result maps
            // to 0.
            object obj = DbHelperSQL.GetSingle(sql, Parameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(MineVo.SModel.learn_users model)
        {
            StringBuilder strSql = new StringBuilder("update " + databaseprefix + "learn_users set ");
            // Produces "identity_id=@identity_id," and so on for each column after id.
            foreach (string name in fields.Substring(3).Split(','))
            {
                strSql.Append(name + "=@" + name + ",");
            }
            // The trailing comma is trimmed before the key is added; the row is matched on
            // model.id through the same @id parameter.
            return DbHelperSQL.ExecuteSql(strSql.ToString().TrimEnd(',') + " where id=@id", Parameters(model)) > 0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return DbHelperSQL.ExecuteSql("delete from " + databaseprefix + "learn_users where id=@id", new SqlParameter("@id", id)) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_users GetModel(int id)
        {
            return FirstModel(" where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 考号和密码登录
        /// </summary>
        public MineVo.SModel.learn_users GetModel(string candidate_no, string password)
        {
            // The password is compared as given against the stored column, so it must be in the
            // same form as the stored value.
            return FirstModel(" where candidate_no=@candidate_no and password=@password",
                new SqlParameter("@candidate_no", candidate_no), new SqlParameter("@password", password));
        }
        /// <summary>
        /// 根据会员ID得到实体
        /// </summary>
        public MineVo.SModel.learn_users GetModelFromUserId(int user_id)
        {
            // Looks up the account by the user_id column, not by the table's own id.
            return FirstModel(" where user_id=@user_id", new SqlParameter("@user_id", user_id));
        }
        /// <summary>
        /// 取得加密盐值
        /// </summary>
        public string GetSalt(string candidate_no)
        {
            // Returns an empty string when no account has this candidate number.
            object obj = DbHelperSQL.GetSingle("select top 1 salt from " + databaseprefix + "learn_users where candidate_no=@candidate_no", new SqlParameter("@candidate_no", candidate_no));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // Wrapping Select() as subquery T lets strWhere and filedOrder use joined columns such
            // as class_title.
            StringBuilder strSql = new StringBuilder("select " + (Top > 0 ? "top " + Top + " " : "") + "* from (" + Select() + ") as T");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount, params SqlParameter[] parameters)
        {
            StringBuilder strSql = new StringBuilder("select * from (" + Select() + ") as U");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // The counting query and the page query receive the same parameters, so strWhere may
            // reference them.
            recordCount = Convert.ToInt32(DbHelperSQL.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString()), parameters));
            // recordCount is passed to CreatePagingSql together with the page size and index.
            return DbHelperSQL.Query(PagingHelper.CreatePagingSql(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder), parameters);
        }
        /// <summary>
        /// 获得某机构学生的分页数据
        /// </summary>
        public DataSet GetStuList(int org_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            // identity_id=1 limits the result to one identity group. class_list comes from the
            // joined class, and the comma-bounded pattern matches org_id at any level: org 7
            // matches ",3,7," but not ",17,".
            string where = "identity_id=1 and class_list like @class_list";
            // The caller's condition, if any, is added with "and" after the fixed filter.
            return GetList(pageSize, pageIndex, strWhere.Trim() == "" ? where : where + " and " + strWhere, filedOrder, out recordCount, new SqlParameter("@class_list", "%," + org_id + ",%"));
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            // strValue is a raw set clause; the return value is the count of affected rows.
            return DbHelperSQL.ExecuteSql("update " + databaseprefix + "learn_users set " + strValue + " where id=@id", new SqlParameter("@id", id));
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(string candidate_no, string strValue)
        {
            // Same as the id version, but every row with this candidate number is changed.
            return DbHelperSQL.ExecuteSql("update " + databaseprefix + "learn_users set " + strValue + " where candidate_no=@candidate_no", new SqlParameter("@candidate_no", candidate_no));
        }
        /// <summary>
        /// 用户总数
        /// </summary>
        public int Count()
        {
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from " + databaseprefix + "learn_users"));
        }

        /// <summary>
        /// Users with their class (title, class_list) and default major, as one table whose columns need no alias.
        /// </summary>
        private string Select()
        {
            // Left joins keep users with no class or no default major; the joined columns are then
            // null.
            return "select A.*,C.title as class_title,C.class_list,M.title as default_major_title,M.call_index as default_major_callindex from "
                + databaseprefix + "learn_users A left join " + databaseprefix + "learn_class C on C.id=A.class_id left join "
                + databaseprefix + "learn_major M on M.id=A.default_major_id";
        }

        private MineVo.SModel.learn_users FirstModel(string where, params SqlParameter[] parameters)
        {
            // The where text must start with a space. Because it runs against the joined view, it
            // can filter on the joined columns.
            DataTable dt = DbHelperSQL.Query("select top 1 * from (" + Select() + ") as T" + where, parameters).Tables[0];
            return dt.Rows.Count > 0 ? ModelRow.ToModel<MineVo.SModel.learn_users>(dt.Rows[0]) : null;
        }

        private static SqlParameter[] Parameters(MineVo.SModel.learn_users model)
        {
            return new SqlParameter[] {
                new SqlParameter("@id", model.id),
                new SqlParameter("@identity_id", model.identity_id),
                new SqlParameter("@major_id", model.major_id),
                new SqlParameter("@class_id", model.class_id),
                new SqlParameter("@candidate_no", model.candidate_no),
                new SqlParameter("@name", model.name),
                new SqlParameter("@sex", model.sex),
                new SqlParameter("@email", model.email),
                new SqlParameter("@salt", model.salt),
                new SqlParameter("@password", model.password),
                new SqlParameter("@user_id", model.user_id),
                new SqlParameter("@default_major_id", model.default_major_id),
                new SqlParameter("@add_time", model.add_time),
                new SqlParameter("@update_time", model.update_time) };
        }
    }
}
