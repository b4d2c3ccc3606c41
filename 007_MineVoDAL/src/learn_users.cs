using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using MineVo.DBUtility;
using SymeTec.Common;

namespace MineVo.DAL
{
    /// <summary>
    /// 数据访问类:learn_users
    /// </summary>
    public class learn_users
    {
        private string databaseprefix;
        private const string fields = "id,identity_id,major_id,class_id,candidate_no,name,sex,email,salt,password,user_id,default_major_id,add_time";

        public learn_users(string _databaseprefix)
        {
            databaseprefix = _databaseprefix;
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperSQLite.Exists("select count(1) from " + databaseprefix + "learn_users where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 考号是否存在
        /// </summary>
        public bool Exists(string candidate_no)
        {
            return DbHelperSQLite.Exists("select count(1) from " + databaseprefix + "learn_users where candidate_no=@candidate_no", new SQLiteParameter("@candidate_no", candidate_no));
        }
        /// <summary>
        /// 同一IP在regctrl小时内是否已注册
        /// </summary>
        public bool Exists(string reg_ip, int regctrl)
        {
            return DbHelperSQLite.Exists("select count(1) from " + databaseprefix + "learn_users where reg_ip=@reg_ip and add_time>@time",
                new SQLiteParameter("@reg_ip", reg_ip), new SQLiteParameter("@time", DateTime.Now.AddHours(-regctrl)));
        }
        /// <summary>
        /// 邮箱是否存在
        /// </summary>
        public bool ExistsEmail(string email)
        {
            return DbHelperSQLite.Exists("select count(1) from " + databaseprefix + "learn_users where email=@email", new SQLiteParameter("@email", email));
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(MineVo.SModel.learn_users model)
        {
            string names = fields.Substring(3);
            string sql = "insert into " + databaseprefix + "learn_users(" + names + ") values (@" + names.Replace(",", ",@") + ");select last_insert_rowid();";
            object obj = DbHelperSQLite.GetSingle(sql, Parameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(MineVo.SModel.learn_users model)
        {
            StringBuilder strSql = new StringBuilder("update " + databaseprefix + "learn_users set ");
            foreach (string name in fields.Substring(3).Split(','))
            {
                strSql.Append(name + "=@" + name + ",");
            }
            return DbHelperSQLite.ExecuteSql(strSql.ToString().TrimEnd(',') + " where id=@id", Parameters(model)) > 0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return DbHelperSQLite.ExecuteSql("delete from " + databaseprefix + "learn_users where id=@id", new SQLiteParameter("@id", id)) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_users GetModel(int id)
        {
            return FirstModel(" where A.id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 考号和密码登录
        /// </summary>
        public MineVo.SModel.learn_users GetModel(string candidate_no, string password)
        {
            return FirstModel(" where A.candidate_no=@candidate_no and A.password=@password",
                new SQLiteParameter("@candidate_no", candidate_no), new SQLiteParameter("@password", password));
        }
        /// <summary>
        /// 根据会员ID得到实体
        /// </summary>
        public MineVo.SModel.learn_users GetModelFromUserId(int user_id)
        {
            return FirstModel(" where A.user_id=@user_id", new SQLiteParameter("@user_id", user_id));
        }
        /// <summary>
        /// 取得加密盐值
        /// </summary>
        public string GetSalt(string candidate_no)
        {
            object obj = DbHelperSQLite.GetSingle("select salt from " + databaseprefix + "learn_users where candidate_no=@candidate_no", new SQLiteParameter("@candidate_no", candidate_no));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder(Select());
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得查询分页数据
        /// </summary>
        public DataSet GetList(int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            StringBuilder strSql = new StringBuilder(Select());
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            recordCount = Convert.ToInt32(DbHelperSQLite.GetSingle(PagingHelper.CreateCountingSql(strSql.ToString())));
            return DbHelperSQLite.Query(PagingHelper.CreatePagingSqlite(recordCount, pageSize, pageIndex, strSql.ToString(), filedOrder));
        }
        /// <summary>
        /// 获得某机构学生的分页数据
        /// </summary>
        public DataSet GetStuList(int org_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            string where = "A.identity_id=1 and C.class_list like '%," + org_id + ",%'";
            return GetList(pageSize, pageIndex, strWhere.Trim() == "" ? where : where + " and " + strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(int id, string strValue)
        {
            return DbHelperSQLite.ExecuteSql("update " + databaseprefix + "learn_users set " + strValue + " where id=@id", new SQLiteParameter("@id", id));
        }
        /// <summary>
        /// 修改一列数据
        /// </summary>
        public int UpdateField(string candidate_no, string strValue)
        {
            return DbHelperSQLite.ExecuteSql("update " + databaseprefix + "learn_users set " + strValue + " where candidate_no=@candidate_no", new SQLiteParameter("@candidate_no", candidate_no));
        }
        /// <summary>
        /// 用户总数
        /// </summary>
        public int Count()
        {
            return Convert.ToInt32(DbHelperSQLite.GetSingle("select count(1) from " + databaseprefix + "learn_users"));
        }

        private string Select()
        {
            return "select A.*,C.title as class_title,C.class_list,M.title as default_major_title,M.call_index as default_major_callindex from "
                + databaseprefix + "learn_users A left join " + databaseprefix + "learn_class C on C.id=A.class_id left join "
                + databaseprefix + "learn_major M on M.id=A.default_major_id";
        }

        private MineVo.SModel.learn_users FirstModel(string where, params SQLiteParameter[] parameters)
        {
            DataSet ds = DbHelperSQLite.Query(Select() + where + " limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            MineVo.SModel.learn_users model = new MineVo.SModel.learn_users();
            model.id = int.Parse(row["id"].ToString());
            model.identity_id = int.Parse(row["identity_id"].ToString());
            model.major_id = int.Parse(row["major_id"].ToString());
            model.class_id = int.Parse(row["class_id"].ToString());
            model.candidate_no = row["candidate_no"].ToString();
            model.name = row["name"].ToString();
            model.sex = row["sex"].ToString();
            model.email = row["email"].ToString();
            model.salt = row["salt"].ToString();
            model.password = row["password"].ToString();
            model.user_id = int.Parse(row["user_id"].ToString());
            model.add_time = DateTime.Parse(row["add_time"].ToString());
            model.class_title = row["class_title"].ToString();
            model.class_list = row["class_list"].ToString();
            model.default_major_id = int.Parse(row["default_major_id"].ToString());
            model.default_major_title = row["default_major_title"].ToString();
            model.default_major_callindex = row["default_major_callindex"].ToString();
            return model;
        }

        private static SQLiteParameter[] Parameters(MineVo.SModel.learn_users model)
        {
            return new SQLiteParameter[] {
                new SQLiteParameter("@id", model.id),
                new SQLiteParameter("@identity_id", model.identity_id),
                new SQLiteParameter("@major_id", model.major_id),
                new SQLiteParameter("@class_id", model.class_id),
                new SQLiteParameter("@candidate_no", model.candidate_no),
                new SQLiteParameter("@name", model.name),
                new SQLiteParameter("@sex", model.sex),
                new SQLiteParameter("@email", model.email),
                new SQLiteParameter("@salt", model.salt),
                new SQLiteParameter("@password", model.password),
                new SQLiteParameter("@user_id", model.user_id),
                new SQLiteParameter("@default_major_id", model.default_major_id),
                new SQLiteParameter("@add_time", model.add_time) };
        }
    }
}
