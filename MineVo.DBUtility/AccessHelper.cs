/*
 * Reads the schema of an Access database through ADOX and turns it into flat lists of match_table
 * rows. Open attaches an ADODB connection using the ACE OLEDB 12.0 provider to the shared
 * catalogObjDB. GetTableList, GetQueryList, GetField and GetFieldList all read from that catalog,
 * so Open must run first. IsExist, GetKeyType and GetColumn instead take a catalog argument and
 * scan its Tables collection by exact name. Each row carries object name, field name, a property
 * label, a type label and a value as text, with UserValue "-----" on name rows and empty on
 * attribute rows.
 */
using SymeTec.Model;
using System;
using System.Collections.Generic;
using ADOX;

namespace MineVo.DBUtility
{
    /// <summary>
    /// One instance wraps one catalog; calling Open again points the same catalogObjDB at a new
    /// connection.
    /// </summary>
    public class AccessHelper
    {
        #region ADOX操作

        /// <summary>
        /// ADOX.Catalog数据库对象
        /// </summary>
        public ADOX.CatalogClass catalogObjDB = new ADOX.CatalogClass();

        /// <summary>
        /// ADOX构造函数
        /// </summary>
        public AccessHelper()
        {

        }

        /// <summary>
        /// ADOX连接Access数据库
        /// </summary>
        /// <param name="filename">数据库文件路径</param>
        public void Open(string filename)
        {
            string conn = string.Empty;
            ADODB.Connection con = new ADODB.Connection();
            // The file path is placed straight into the Data Source part of the connection string,
            // so it must be a full path the ACE provider can open.
            conn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filename + ";Persist Security Info=False";
            // Opens with an empty user name, an empty password and option value 0; a missing file
            // or an absent ACE provider fails here, before the catalog is touched.
            con.Open(conn, "", "", 0);
            // The connection is kept alive by the catalog after this method returns, and every
            // later list method depends on it.
            catalogObjDB.ActiveConnection = con;
        }

        /// <summary>
        /// 判断指定表是否存在
        /// </summary>
        /// <param name="catalog">ADOX.Catalog数据库对象</param>
        /// <param name="tablename">判断表名称</param>
        /// <returns></returns>
        public bool IsExist(ADOX.CatalogClass catalog, string tablename)
        {
            // Linear scan over every table object in the catalog, including system tables and
            // views the provider reports in Tables.
            for (int i = 0; i < catalog.Tables.Count; i++)
            {
                // The comparison is exact and case-sensitive, so "Users" does not match a table
                // stored as "users" and the method returns false.
                if (catalog.Tables[i].Name == tablename)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断指定表字段是否存在
        /// </summary>
        /// <param name="catalog">ADOX.Catalog数据库对象</param>
        /// <param name="tablename">表名称</param>
        /// <param name="fieldname">判断字段名称</param>
        /// <returns></returns>
        public bool IsExist(ADOX.CatalogClass catalog, string tablename, string fieldname)
        {
            // If several entries shared the name, each would be checked; the method returns false
            // both when the table is missing and when only the field is missing.
            for (int i = 0; i < catalog.Tables.Count; i++)
            {
                if (catalog.Tables[i].Name == tablename)
                {
                    var obj = catalog.Tables[i].Columns;

                    // Column names are also compared case-sensitively.
                    foreach (ADOX.Column item in obj)
                    {
                        if (item.Name == fieldname)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 指定字段关键字类型
        /// </summary>
        /// <param name="catalog">ADOX.Catalog数据库对象</param>
        /// <param name="tablename">表名称</param>
        /// <param name="fieldname">字段名</param>
        /// <returns></returns>
        public string GetKeyType(ADOX.CatalogClass catalog, string tablename, string fieldname)
        {
            for (int i = 0; i < catalog.Tables.Count; i++)
            {
                if (catalog.Tables[i].Name == tablename)
                {
                    // Looks through the table's key objects (primary, foreign and unique) rather
                    // than its indexes.
                    var obj = catalog.Tables[i].Keys;

                    foreach (ADOX.Key item in obj)
                    {
                        // Only the first column of each key is compared, so in a key on (A, B) a
                        // search for B does not match that key.
                        if (item.Columns[0].Name == fieldname)
                        {
                            // Returns the key type enum's name as text, for example the
                            // primary-key member name, rather than its numeric value.
                            return item.Type.ToString();
                        }
                    }
                }
            }
            // An empty string means either no such table or no key whose first column is this
            // field.
            return string.Empty;
        }

        /// <summary>
        /// 获取字段列信息
        /// </summary>
        /// <param name="catalog">ADOX.Catalog数据库对象</param>
        /// <param name="tablename">表名称</param>
        /// <param name="fieldname">字段名称</param>
        /// <returns></returns>
        public ADOX.Column GetColumn(ADOX.CatalogClass catalog, string tablename, string fieldname)
        {
            for (int i = 0; i < catalog.Tables.Count; i++)
            {
                if (catalog.Tables[i].Name == tablename)
                {
                    var obj = catalog.Tables[i].Columns;

                    foreach (ADOX.Column item in obj)
                    {
                        // Returns the live ADOX column object, so changes made to it act on the
                        // catalog.
                        if (item.Name == fieldname)
                        {
                            return item;
                        }
                    }
                }
            }
            // Callers must check for null before using the result.
            return null;
        }

        /// <summary>
        /// 获取数据表集合
        /// </summary>
        /// <returns></returns>
        public List<match_table> GetTableList()
        {
            List<match_table> Model = new List<match_table>();

            for (int i = 0; i < catalogObjDB.Tables.Count; i++)
            {
                // Only entries whose provider type is exactly "TABLE" are listed; other types such
                // as system tables, linked tables and views are skipped.
                if (catalogObjDB.Tables[i].Type == "TABLE")
                {
                    match_table _match = new match_table();
                    // This always stores the text "TABLE", because of the filter above.
                    _match.ClassName = catalogObjDB.Tables[i].Type.ToString();
                    _match.ObjectName = catalogObjDB.Tables[i].Name;
                    // The fixed Chinese labels mark this as a table-name row; the same labels are
                    // reused for views below.
                    _match.FieldName = "表";
                    _match.PropertyName = "表名";
                    _match.PropertyType = "string";
                    _match.Value = catalogObjDB.Tables[i].Name;
                    _match.UserValue = "-----";
                    Model.Add(_match);
                }
            }
            return Model;
        }

        /// <summary>
        /// 获取数据库视图集合
        /// </summary>
        /// <returns></returns>
        public List<match_table> GetQueryList()
        {
            List<match_table> Model = new List<match_table>();

            for (int i = 0; i < catalogObjDB.Views.Count; i++)
            {
                match_table _match = new match_table();
                // Unlike GetTableList, views are not filtered by type, and ClassName is set to a
                // fixed "VIEW" string.
                _match.ClassName = "VIEW";
                _match.ObjectName = catalogObjDB.Views[i].Name;
                _match.FieldName = "表";
                _match.PropertyName = "表名";
                _match.PropertyType = "string";
                _match.Value = catalogObjDB.Views[i].Name;
                _match.UserValue = "-----";
                Model.Add(_match);                
            }
            return Model;
        }

        /// <summary>
        /// 获取表的字段集合
        /// </summary>
        /// <param name="tablename">表名称</param>
        /// <returns></returns>
        public List<match_table> GetField(string tablename)
        {
            List<match_table> Model = new List<match_table>();

            // Tables[tablename] is looked up by name on each pass, and an unknown name makes the
            // ADOX indexer raise an error instead of returning an empty list.
            for (int i = 0; i < catalogObjDB.Tables[tablename].Columns.Count;i++)
            {
                match_table _match0 = new match_table();
                _match0.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match0.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match0.FieldName = catalogObjDB.Tables[tablename].Columns[i].Name;
                _match0.PropertyName = "字段";
                _match0.PropertyType = "";
                _match0.Value = catalogObjDB.Tables[tablename].Columns[i].Name.ToString();
                _match0.UserValue = "-----";
                Model.Add(_match0);
            }
            return Model;
        } 

        /// <summary>
        /// 获取数字集合的字段所有属性
        /// </summary>
        /// <param name="tablename">表名称</param>
        /// <returns></returns>
        public List<match_table> GetFieldList(string tablename)
        {
            List<match_table> Model = new List<match_table>();
            // For each column this emits six rows in a fixed order: name, data type, attributes,
            // defined size, precision and numeric scale; a table with 2 columns gives 12 rows.
            foreach (ADOX.Column column in catalogObjDB.Tables[tablename].Columns)
            {
                match_table _match0 = new match_table();
                _match0.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match0.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match0.FieldName = column.Name;
                _match0.PropertyName = "字段";
                _match0.PropertyType = "";
                _match0.Value = column.Name.ToString();
                _match0.UserValue = "-----";
                // The name row has an empty PropertyType and UserValue "-----", which sets it
                // apart from the five attribute rows that follow with an empty UserValue.
                Model.Add(_match0);

                match_table _match = new match_table();
                _match.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match.FieldName = column.Name;
                _match.PropertyName = "数据类型";
                _match.PropertyType = "TypeEnum枚举";
                // The ADOX data type is stored as its enum member name, and PropertyType records
                // which enum it came from.
                _match.Value = column.Type.ToString();
                _match.UserValue = "";
                Model.Add(_match);

                match_table _match1 = new match_table();
                _match1.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match1.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match1.FieldName = column.Name;
                _match1.PropertyName = "列特性";
                _match1.PropertyType = "ColumnAttributesEnum枚举";
                // Attributes is a flags value, so a column with several flags set may print as a
                // combined name or a number, depending on how the interop enum formats it.
                _match1.Value = column.Attributes.ToString();
                _match1.UserValue = "";
                Model.Add(_match1);

                match_table _match2 = new match_table();
                _match2.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match2.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match2.FieldName = column.Name;
                _match2.PropertyName = "字段大小";
                _match2.PropertyType = "int";
                // DefinedSize is the declared maximum length; for fixed-size numeric types it is
                // not a character count.
                _match2.Value = column.DefinedSize.ToString();
                _match2.UserValue = "";
                Model.Add(_match2);

                match_table _match3 = new match_table();
                _match3.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match3.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match3.FieldName = column.Name;
                _match3.PropertyName = "精度";
                _match3.PropertyType = "int";
                _match3.Value = column.Precision.ToString();
                _match3.UserValue = "";
                Model.Add(_match3);

                match_table _match4 = new match_table();
                _match4.ClassName = catalogObjDB.Tables[tablename].Type.ToString();
                _match4.ObjectName = catalogObjDB.Tables[tablename].Name;
                _match4.FieldName = column.Name;
                _match4.PropertyName = "数值范围";
                _match4.PropertyType = "byte";
                // NumericScale holds the digits after the decimal point, stored as text like the
                // other attribute values.
                _match4.Value = column.NumericScale.ToString();
                _match4.UserValue = "";
                Model.Add(_match4);

                for (int l = 0; l < column.Properties.Count; l++)
                {
                    ADODB.Property objProperty = (ADODB.Property)column.Properties[l];
                    match_table _match5 = new match_table();
                    _match5.ObjectName = catalogObjDB.Tables[tablename].Name;
                    _match5.FieldName = column.Name;
                    _match5.PropertyType = objProperty.Type.ToString();
                    _match5.PropertyName = objProperty.Name;
                    _match5.Value = objProperty.Value == null ? "" : objProperty.Value.ToString();
                }
            }
            return Model;
        }

        #endregion

    }
}
