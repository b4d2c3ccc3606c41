using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// Writes a model's public scalar properties as the columns of the same names on SQL Server,
    /// as ModelRow does on SQLite; unset values (null, DateTime.MinValue) are left to the column default.
    /// </summary>
    internal static class SqlModelRow
    {
        /// <summary>
        /// insert of every set scalar property; withId keeps the model's id (identityInsert: into an IDENTITY column)
        /// and returns it, otherwise the new identity is returned.
        /// </summary>
        public static int Insert(string table, object model, bool withId, bool identityInsert = false)
        {
            StringBuilder names = new StringBuilder();
            StringBuilder values = new StringBuilder();
            List<SqlParameter> pars = Parameters(model, withId);
            foreach (SqlParameter par in pars)
            {
                names.Append(par.ParameterName.Substring(1) + ",");
                values.Append(par.ParameterName + ",");
            }
            string sql = "insert into " + table + "(" + names.ToString().TrimEnd(',') + ") values (" + values.ToString().TrimEnd(',') + ");";
            if (withId && identityInsert)
            {
                sql = "set identity_insert " + table + " on;" + sql + "set identity_insert " + table + " off;";
            }
            object obj = DbHelperSQL.GetSingle(sql + (withId ? "select @id;" : "select SCOPE_IDENTITY();"), pars.ToArray());
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// update of every set scalar property but id, where id is the given one.
        /// </summary>
        public static bool Update(string table, object model, int id)
        {
            StringBuilder sets = new StringBuilder();
            List<SqlParameter> pars = Parameters(model, false);
            foreach (SqlParameter par in pars)
            {
                sets.Append(par.ParameterName.Substring(1) + "=" + par.ParameterName + ",");
            }
            pars.Add(new SqlParameter("@id", id));
            return DbHelperSQL.ExecuteSql("update " + table + " set " + sets.ToString().TrimEnd(',') + " where id=@id", pars.ToArray()) > 0;
        }

        private static List<SqlParameter> Parameters(object model, bool withId)
        {
            List<SqlParameter> pars = new List<SqlParameter>();
            foreach (PropertyInfo item in model.GetType().GetProperties())
            {
                object value = item.GetValue(model, null);
                if ((withId || !item.Name.Equals("id")) && !typeof(IList).IsAssignableFrom(item.PropertyType)
                    && value != null && !(value is DateTime && (DateTime)value == DateTime.MinValue))
                {
                    pars.Add(new SqlParameter("@" + item.Name, value));
                }
            }
            return pars;
        }
    }
}
