/*
 * Maps data rows to model objects, and model objects to SQLite insert and update statements, by
 * reflection, matching public property names to column names. ToModel and ToList fill a new model
 * from whichever columns a row has. Insert and Update build their column lists from the same
 * private Parameters filter, so a property is written only when its value is non-null and its type
 * is not a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using System.Text;
using MineVo.DBUtility;

namespace MineVo.DAL
{
    /// <summary>
    /// Reads and writes a model's public scalar properties as the columns of the same names,
    /// as the Add/Update of the sqlite_* classes do.
    /// </summary>
    internal static class ModelRow
    {
        public static T ToModel<T>(DataRow row) where T : new()
        {
            T model = new T();
            foreach (PropertyInfo item in typeof(T).GetProperties())
            {
                // A property is filled only when the row has a same-named column with a non-null
                // value and the property is not a list type. Other properties keep the new
                // object's defaults, so a partial select still yields a model.
                if (row.Table.Columns.Contains(item.Name) && row[item.Name] != DBNull.Value && !typeof(IList).IsAssignableFrom(item.PropertyType))
                {
                    // Nullable properties are converted to their underlying type; for example, a
                    // long 5 in the column becomes int 5 for an int? property. A value out of the
                    // target range makes Convert.ChangeType throw.
                    Type type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType;
                    item.SetValue(model, Convert.ChangeType(row[item.Name], type), null);
                }
            }
            return model;
        }

        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(ToModel<T>(row));
            }
            return list;
        }

        /// <summary>
        /// insert of every set scalar property, id only when set (> 0, e.g. a synced server id); returns the rowid.
        /// </summary>
        public static int Insert(string table, object model)
        {
            StringBuilder names = new StringBuilder();
            StringBuilder values = new StringBuilder();
            List<SQLiteParameter> pars = Parameters(model, true);
            foreach (SQLiteParameter par in pars)
            {
                names.Append(par.ParameterName.Substring(1) + ",");
                values.Append(par.ParameterName + ",");
            }
            object obj = DbHelperSQLite.GetSingle("insert into " + table + "(" + names.ToString().TrimEnd(',') + ") values ("
                + values.ToString().TrimEnd(',') + ");select last_insert_rowid();", pars.ToArray());
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// update of every set scalar property but id, where id is the model's.
        /// </summary>
        public static bool Update(string table, object model, int id)
        {
            StringBuilder sets = new StringBuilder();
            List<SQLiteParameter> pars = Parameters(model, false);
            foreach (SQLiteParameter par in pars)
            {
                sets.Append(par.ParameterName.Substring(1) + "=" + par.ParameterName + ",");
            }
            pars.Add(new SQLiteParameter("@id", id));
            return DbHelperSQLite.ExecuteSql("update " + table + " set " + sets.ToString().TrimEnd(',') + " where id=@id", pars.ToArray()) > 0;
        }

        private static List<SQLiteParameter> Parameters(object model, bool setId)
        {
            List<SQLiteParameter> pars = new List<SQLiteParameter>();
            foreach (PropertyInfo item in model.GetType().GetProperties())
            {
                // The id value is read only for the id property and only when setId is set. An id
                // of 0 is left out so SQLite assigns the rowid, while an id of 42 is written as
                // given.
                if ((!item.Name.Equals("id") || (setId && Convert.ToInt32(item.GetValue(model, null)) > 0)) && !typeof(IList).IsAssignableFrom(item.PropertyType) && item.GetValue(model, null) != null)
                {
                    pars.Add(new SQLiteParameter("@" + item.Name, item.GetValue(model, null)));
                }
            }
            return pars;
        }
    }
}
