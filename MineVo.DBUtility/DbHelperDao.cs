/*
 * Reads schema metadata from an Access database through DAO and the Access automation object, and
 * exports Access objects to text files. Create must run first: Open needs the workspace it builds,
 * and OpenAccess and the export methods need the Application it starts. Most lookups go through
 * the DAODatabase that Open sets. The readers either return one string, using "-----" (or "False"
 * or 0) when the lookup fails, or append match_table rows to the caller's list and return that
 * same list. Close releases the database, and Quit then releases the workspace, the engine and
 * Access.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using SymeTec.Common;
using SymeTec.Model;
using Microsoft.Office.Interop.Access;
using Microsoft.Office.Interop.Access.Dao;

namespace MineVo.DBUtility
{
    public class DbHelperDao
    {
        Microsoft.Office.Interop.Access.Dao.DataTypeEnum dbText = Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText;
        const int dbPropNotFound = 3270;
        /// <summary>
        /// The engine and workspace are built by Create and released by Quit. DAODatabase is set by
        /// Open and cleared by Close.
        /// </summary>
        private Microsoft.Office.Interop.Access.Dao.DBEngine DAODBEngine;
        private Microsoft.Office.Interop.Access.Dao.Workspace DAOWorkspace;
        private Microsoft.Office.Interop.Access.Dao.Database DAODatabase;
        /// <summary>
        /// Access automation instance. It is started by Create and used by OpenAccess, CloseAccess,
        /// SaveAsText and GetQuery.
        /// </summary>
        private Microsoft.Office.Interop.Access.Application App;

        public DbHelperDao()
        {
        }
        /// <summary>
        /// Each object is created only while its field is null, so a repeated call reuses what
        /// exists. The workspace is a Jet workspace for user "Admin" with an empty password, built
        /// from the engine created just above. Create must run before Open, OpenAccess or
        /// SaveAsText, or those calls hit a null field.
        /// </summary>
        public void Create()
        {
            if (this.App == null)
            {
                this.App = new Microsoft.Office.Interop.Access.Application();
            }
            if (this.DAODBEngine == null)
            {
                this.DAODBEngine = new Microsoft.Office.Interop.Access.Dao.DBEngine();
            }
            if (this.DAOWorkspace == null)
            {
                this.DAOWorkspace = this.DAODBEngine.CreateWorkspace("WorkSpace", "Admin", "", Microsoft.Office.Interop.Access.Dao.WorkspaceTypeEnum.dbUseJet);
            }
        }
        /// <summary>
        /// DAODatabase is left alone, so Close should run before this. App.Quit is called before
        /// ReleaseComObject because the release drops the reference the call needs. If Create never
        /// ran, ReleaseComObject gets null and throws ArgumentNullException.
        /// </summary>
        public void Quit()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.DAOWorkspace);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.DAODBEngine);
            this.App.Quit();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.App);
            this.DAOWorkspace = null;
            this.DAODBEngine = null;
            this.App = null;
        }
        public void Open(string dbName)
        {
            // Options false opens the file in shared mode, and ReadOnly false allows writes. Every
            // instance method that reads DAODatabase depends on this call.
            this.DAODatabase = this.DAOWorkspace.OpenDatabase(dbName, false, false, null);
        }
        /// <summary>
        /// Nulling the field after release means later lookups fail. The methods that use a try
        /// return their failure value, and the rest throw.
        /// </summary>
        public void Close()
        {
            this.DAODatabase.Close();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.DAODatabase);
            this.DAODatabase = null;
        }

        /// <summary>
        /// Opens the file in the Access instance, not exclusively, with no password. App.SaveAsText
        /// acts on this current database, so SaveAsText and GetQuery need it open.
        /// </summary>
        public void OpenAccess(string dbName)
        {
            this.App.OpenCurrentDatabase(dbName, false, "");
        }
        public void CloseAccess()
        {
            this.App.CloseCurrentDatabase();
        }

        /// <summary>
        /// These static helpers work on any Database or TableDef passed in, not on the instance's
        /// state. Indexing a DAO collection by a name it lacks throws.
        /// </summary>
        public static Microsoft.Office.Interop.Access.Dao.TableDef GetTable(Microsoft.Office.Interop.Access.Dao.Database db, string tablename)
        {
            return db.TableDefs[tablename];
        }
        /// <summary>
        /// Looks up by the given field's Name, so it returns the same-named field of the table
        /// passed in, even when the argument came from another table.
        /// </summary>
        public static Microsoft.Office.Interop.Access.Dao.Field GetField(Microsoft.Office.Interop.Access.Dao.TableDef tablename, Microsoft.Office.Interop.Access.Dao.Field fieldname)
        {
            return tablename.Fields[fieldname.Name];
        }
        /// <summary>
        /// A null Value throws on ToString. That and any COM error are caught and turned into an
        /// empty string.
        /// </summary>
        public static string GetFieldValue(Microsoft.Office.Interop.Access.Dao.Property p)
        {
            string value = string.Empty;
            try
            {
                value = p.Value.ToString();
            }
            catch
            {
                value = "";
            }
            return value;
        }
        /// <summary>
        /// An unknown field name or a null value both give an empty string, so an empty result
        /// can't tell a missing field from an empty one.
        /// </summary>
        public static string GetFieldValue(Microsoft.Office.Interop.Access.Dao.Fields fs, string name)
        {
            string value = string.Empty;
            try
            {
                value = fs[name].Value.ToString();
            }
            catch
            {
                value = "";
            }
            return value;
        }
        /// <summary>
        /// Reads one property of one field. A missing table, field or property, or a null value,
        /// gives "-----".
        /// </summary>
        public string GetFieldValue(string tablename, string fieldname, string propertyname)
        {
            string value;
            Microsoft.Office.Interop.Access.Dao.Field fpField;
            try
            {
                fpField = DAODatabase.TableDefs[tablename].Fields[fieldname];
                value = fpField.Properties[propertyname].Value.ToString();
            }
            catch
            {
                value = "-----";
            }
            finally
            {
                // Runs pending finalizers and then forces a full collection on every call, which
                // adds cost when this is called in a loop.
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
            fpField = null;
            return value;
        }
        /// <summary>
        /// Same as the field version, but reads a property of the table definition itself.
        /// </summary>
        public string GetValue(string tablename, string propertyname)
        {
            string value;
            Microsoft.Office.Interop.Access.Dao.TableDef fpField;
            try
            {
                fpField = DAODatabase.TableDefs[tablename];
                value = fpField.Properties[propertyname].Value.ToString();
            }
            catch
            {
                value = "-----";
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
            fpField = null;
            return value;
        }
        /// <summary>
        /// Appends one row per table property, with ClassName "Table" and an empty FieldName. The
        /// table lookup is outside the try, so an unknown table name throws to the caller. Only a
        /// failing value read is turned into "-----".
        /// </summary>
        public List<match_table> GetTableProperty(List<match_table> listMT, string tablename)
        {
            foreach (Microsoft.Office.Interop.Access.Dao.Property p in DAODatabase.TableDefs[tablename].Properties)
            {
                match_table mt = new match_table();
                mt.ClassName = "Table";
                mt.ObjectName = tablename;
                mt.FieldName = string.Empty;
                mt.PropertyName = p.Name;
                try
                {
                    mt.Value = p.Value.ToString();
                }
                catch
                {
                    mt.Value = "-----";
                }
                listMT.Add(mt);
            }
            return listMT;
        }
        /// <summary>
        /// Same as GetTableProperty, but for one field's properties, with FieldName filled in. An
        /// unknown table or field throws to the caller.
        /// </summary>
        public List<match_table> GetAllProperty(List<match_table> listMT, string tablename, string fieldname)
        {
            foreach (Microsoft.Office.Interop.Access.Dao.Property p in DAODatabase.TableDefs[tablename].Fields[fieldname].Properties)
            {
                match_table mt = new match_table();
                mt.ClassName = "Table";
                mt.ObjectName = tablename;
                mt.FieldName = fieldname;
                mt.PropertyName = p.Name;
                try
                {
                    mt.Value = p.Value.ToString();
                }
                catch
                {
                    mt.Value = "-----";
                }
                listMT.Add(mt);
            }
            return listMT;
        }
        /// <summary>
        /// True only when the field lookup succeeds. Any exception, including a null DAODatabase,
        /// makes it false.
        /// </summary>
        public bool IsExists(string tablename, string fieldname)
        {
            bool exists = true;
            try
            {
                Microsoft.Office.Interop.Access.Dao.Field fpField = DAODatabase.TableDefs[tablename].Fields[fieldname];
            }
            catch
            {
                exists = false;
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            return exists;
        }
        /// <summary>
        /// fieldname may list several fields joined by "!" to name a composite key. For each
        /// primary index, a field whose name equals the whole fieldname sets the result at once.
        /// Otherwise the index's field names are joined as "A!B!", the trailing "!" is dropped, and
        /// the text is compared with fieldname after both pass through Utils.ReSort. Once the
        /// result is true, only an exception resets it.
        /// </summary>
        public bool IsPrimaryKey(string tablename, string fieldname)
        {
            string[] fields = Utils.SplitString(fieldname, "!");
            bool exists = false;
            try
            {
                foreach (Microsoft.Office.Interop.Access.Dao.Index index in DAODatabase.TableDefs[tablename].Indexes)
                {
                    if (index.Primary)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (Microsoft.Office.Interop.Access.Dao.Field field in index.Fields)
                        {
                            if (field.Name == fieldname)
                            {
                                exists = true;
                                break;
                            }
                            sb.AppendFormat("{0}!", field.Name);
                        }
                        if (Utils.ReSort(Utils.DelLastChar(sb.ToString(), "!"), "!") == Utils.ReSort(fieldname, "!"))
                        {
                            exists = true;
                        }
                    }
                }
            }
            catch
            {
                exists = false;
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            return exists;
        }
        /// <summary>
        /// Matches on index name, not field name. The result string starts from "False", and any
        /// exception returns "False".
        /// </summary>
        public string IsIndex(string tablename, string fieldname)
        {
            StringBuilder sb = new StringBuilder();
            string[] fields = Utils.SplitString(fieldname, "!");
            string value = string.Empty;
            try
            {
                Microsoft.Office.Interop.Access.Dao.TableDef tableDef = DAODatabase.TableDefs[tablename];
                sb.Append("False");
                foreach (Microsoft.Office.Interop.Access.Dao.Index index in tableDef.Indexes)
                {
                    if (index.Name == fieldname)
                    {
                        sb.Append("True");
                        if (index.Unique)
                        {
                            sb.Append("!Unique:true");
                        }
                        else
                        {
                            sb.Append("!Unique:false");
                        }
                        break;
                    }
                }
                value = sb.ToString();
            }
            catch
            {
                value = "False";
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            return value;
        }
        /// <summary>
        /// With a fieldname, only the index whose name equals it is used. It gets an IsIndex row,
        /// plus IsPrimaryKey and IsForeignKey rows when those flags are set. With an empty
        /// fieldname, every index gets an IsIndex row, a row per index property, and a row per
        /// index field.
        /// </summary>
        public List<match_table> GetIndex(List<match_table> listMT, string tablename, string fieldname = "")
        {
            Microsoft.Office.Interop.Access.Dao.TableDef tableDef;
            try
            {
                tableDef = DAODatabase.TableDefs[tablename];
                foreach (Microsoft.Office.Interop.Access.Dao.Index index in tableDef.Indexes)
                {
                    if (fieldname != string.Empty)
                    {
                        if (index.Name == fieldname)
                        {
                            match_table mt = new match_table();
                            mt.ClassName = "Table";
                            mt.ObjectName = tableDef.Name;
                            mt.FieldName = fieldname;
                            mt.PropertyName = "IsIndex";
                            mt.Value = "True";
                            listMT.Add(mt);
                        }
                        if (index.Name == fieldname)
                        {
                            if (index.Primary)
                            {
                                match_table mt = new match_table();
                                mt.ClassName = "Table";
                                mt.ObjectName = tableDef.Name;
                                mt.FieldName = fieldname;
                                mt.PropertyName = "IsPrimaryKey";
                                mt.Value = "True";
                                listMT.Add(mt);
                            }
                        }
                        if (index.Name == fieldname)
                        {
                            if (index.Foreign)
                            {
                                match_table mt = new match_table();
                                mt.ClassName = "Table";
                                mt.ObjectName = tableDef.Name;
                                mt.FieldName = fieldname;
                                mt.PropertyName = "IsForeignKey";
                                mt.Value = "True";
                                listMT.Add(mt);
                            }
                        }
                    }
                    else
                    {
                        match_table mt = new match_table();
                        mt.ClassName = "Table";
                        mt.ObjectName = tableDef.Name;
                        mt.FieldName = index.Name;
                        mt.PropertyName = "IsIndex";
                        mt.Value = "True";
                        listMT.Add(mt);
                        foreach (Microsoft.Office.Interop.Access.Dao.Property p in index.Properties)
                        {
                            match_table mt2 = new match_table();
                            mt2.ClassName = "Table";
                            mt2.ObjectName = tableDef.Name;
                            mt2.FieldName = index.Name;
                            mt2.PropertyName = p.Name;
                            try
                            {
                                mt2.Value = p.Value;
                            }
                            catch
                            {
                                mt2.Value = "-----";
                            }
                            listMT.Add(mt2);
                        }
                        foreach (Microsoft.Office.Interop.Access.Dao.Field field in index.Fields)
                        {
                            Microsoft.Office.Interop.Access.Dao.Field field2 = field;
                            match_table mt2 = new match_table();
                            mt2.ClassName = "Table";
                            mt2.ObjectName = tableDef.Name;
                            mt2.FieldName = index.Name;
                            // For index field rows, PropertyName holds the field's name and Value
                            // the field's Value, not a property pair.
                            mt2.PropertyName = field2.Name;
                            try
                            {
                                mt2.Value = field2.Value;
                            }
                            catch
                            {
                                mt2.Value = "-----";
                            }
                            listMT.Add(mt2);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            tableDef = null;
            return listMT;
        }
        /// <summary>
        /// Appends a row per property of every relation whose name doesn't contain "MSys".
        /// FieldName uses only the first field pair, as "Name|ForeignName". For example, a relation
        /// from CustomerID to CustID gives "CustomerID|CustID". There is no try, so a null property
        /// value or a relation with no fields throws out of the method.
        /// </summary>
        public List<match_table> GetRelation(List<match_table> listMT)
        {
            foreach (Microsoft.Office.Interop.Access.Dao.Relation relation in DAODatabase.Relations)
            {
                if (!relation.Name.Contains("MSys"))
                {
                    foreach (Microsoft.Office.Interop.Access.Dao.Property p in relation.Properties)
                    {
                        match_table mt = new match_table();
                        mt.ClassName = "Relation";
                        mt.ObjectName = relation.Name;
                        mt.FieldName = relation.Fields[0].Name + "|" + relation.Fields[0].ForeignName;
                        mt.PropertyName = p.Name;
                        mt.Value = p.Value.ToString();
                        listMT.Add(mt);
                    }
                }

            }
            return listMT;
        }
        /// <summary>
        /// propertyname is matched without regard to case. "fieldslist" returns the query's output
        /// field names joined by "!". Any name other than "fieldslist" and "sql" returns an empty
        /// string, and a missing query returns "-----".
        /// </summary>
        public string GetQueryValue(string objectname, string propertyname, string tabname = "")
        {
            string value = string.Empty;
            Microsoft.Office.Interop.Access.Dao.QueryDef queryDef = new Microsoft.Office.Interop.Access.Dao.QueryDef();
            try
            {
                queryDef = DAODatabase.QueryDefs[objectname];
                if (propertyname.ToLower() == "fieldslist")
                {
                    ArrayList arrlist = new ArrayList();
                    foreach (Microsoft.Office.Interop.Access.Dao.Field f in queryDef.Fields)
                    {
                        arrlist.Add(f.Name);
                    }
                    value = string.Join("!", (string[])arrlist.ToArray(typeof(string)));
                }
                else if (propertyname.ToLower() == "sql")
                {
                    value = queryDef.SQL;
                    // Semicolons are removed and the text is lowercased, and then a line break
                    // goes before each " set". For example, "UPDATE T SET a=1;" becomes "update
                    // t", a line break, then "set a=1". Because of the lowercasing, tabname
                    // lookups below run against lowercased SQL.
                    value = value.Replace(";", "").ToLower();
                    value = value.Replace(" set", "\r\nset");
                    if (tabname != "")
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        // Office.GetSqlTag splits the SQL into a dictionary, and the entry keyed
                        // by tabname is returned. A missing key gives "-----".
                        dict = Office.GetSqlTag(value, tabname);
                        try
                        {
                            value = dict[tabname];
                        }
                        catch
                        {
                            value = "-----";
                        }
                    }
                }
            }
            catch
            {
                value = "-----";
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
            queryDef = null;
            return value;
        }
        /// <summary>
        /// objectname must be "table!condition" with exactly two parts. For example,
        /// "Orders!Qty&gt;5" runs "select * from Orders where Qty&gt;5". The result counts rows by
        /// walking the recordset to EOF. A return of 0 means no rows, a malformed objectname, or a
        /// failed query; propertyname is not read.
        /// </summary>
        public int GetRecordSet(string objectname, string propertyname)
        {
            int value = 0;
            string[] _temp = Utils.SplitString(objectname, "!");
            if (_temp.Length != 2)
            {
                return (value = 0);
            }
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("select * from ");
                sb.Append(_temp[0]);
                sb.Append(" where ");
                sb.Append(_temp[1]);
                Microsoft.Office.Interop.Access.Dao.Recordset rs = DAODatabase.OpenRecordset(sb.ToString());
                // BOF and EOF are both true only for an empty recordset, so the count stays 0
                // without any move.
                if (rs.BOF && rs.EOF)
                {
                    value = 0;
                }
                else
                {
                    while (!rs.EOF)
                    {
                        value++;
                        rs.MoveNext();
                    }
                }

            }
            catch
            {
                value = 0;
            }
            return value;
        }
        public string GetRelationValue(string relationname, string propertyname)
        {
            string value;
            Microsoft.Office.Interop.Access.Dao.Relation fpField;
            try
            {
                fpField = DAODatabase.Relations[relationname];
                value = fpField.Properties[propertyname].Value.ToString();
            }
            catch
            {
                value = "-----";
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
            fpField = null;
            return value;
        }
        /// <summary>
        /// For "query", "form", "report" or "macro", objectname names the object directly. For any
        /// other classname, objectname must look like "class:object!...". For example,
        /// "form:Orders!Caption" gives class "form" and object "Orders", and any other shape
        /// returns an empty string. The export needs the database opened with OpenAccess.
        /// </summary>
        public string SaveAsText(int questionid, string classname, string objectname, string path)
        {
            string pathRoot = System.IO.Directory.GetCurrentDirectory();
            string returnPath = string.Empty;
            if (classname.ToLower() != "query" && classname.ToLower() != "form" && classname.ToLower() != "report" && classname.ToLower() != "macro")
            {
                if (objectname.Contains("!"))
                {
                    string[] parts = Utils.SplitString(objectname, "!");
                    if (parts[0].Contains(":"))
                    {
                        string[] classAndObject = Utils.SplitString(parts[0], ":");
                        classname = classAndObject[0];
                        objectname = classAndObject[1];
                    }
                    else
                    {
                        return returnPath;
                    }
                }
                else
                {
                    return returnPath;
                }
            }
            if (!FileHelper.Exists(path))
            {
                // The folder is created when path doesn't exist. path is joined to the file name
                // with no separator, so it must end in one.
                FileHelper.CreateDirectory("", path);
            }
            switch (classname.ToLower())
            {
                case "query":
                    // The file name is path, then the id, class and object joined by "_", with
                    // ".txt". For example, path "out\\", id 12, form "Orders" gives
                    // "out\\12_form_orders.txt". An existing file is reused rather than exported
                    // again.
                    if (!Utils.FileExists(path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt"))
                    {
                        try
                        {
                            App.SaveAsText(AcObjectType.acQuery, objectname, path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt");
                        }
                        catch
                        {
                            // A failed export returns an empty string, which callers can tell
                            // apart from a path.
                            return returnPath;
                        }
                    }
                    break;
                case "form":
                    if (!Utils.FileExists(path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt"))
                    {
                        try
                        {
                            App.SaveAsText(AcObjectType.acForm, objectname, path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt");
                        }
                        catch
                        {
                            return returnPath;
                        }
                    }
                    break;
                case "report":
                    if (!Utils.FileExists(path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt"))
                    {
                        try
                        {
                            App.SaveAsText(AcObjectType.acReport, objectname, path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt");
                        }
                        catch
                        {
                            return returnPath;
                        }
                    }
                    break;
                case "macro":
                    if (!Utils.FileExists(path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt"))
                    {
                        try
                        {
                            App.SaveAsText(AcObjectType.acMacro, objectname, path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt");
                        }
                        catch
                        {
                            return returnPath;
                        }
                    }
                    break;
            }
            returnPath = path + questionid.ToString() + "_" + classname.ToLower() + "_" + objectname.ToLower() + ".txt";
            return returnPath;
        }
        public string GetFormValue(List<CodeHelper> codeList, string classname, string objectname, string propertyname)
        {
            string value = string.Empty;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (objectname.Contains("!"))
            {
                string[] temp = Utils.SplitString(objectname, "!");
            }
            try
            {
                value = dict[propertyname];
            }
            catch
            {
                value = "-----";
            }
            finally
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();

            }
            return value;
        }
        /// <summary>
        /// For every query, the text export is written to the current working directory as the
        /// query name plus ".txt". A row per query property is added with ClassName "Query". Export
        /// errors are not caught and stop the loop. The export needs OpenAccess, and the loop needs
        /// Open.
        /// </summary>
        public List<match_table> GetQuery(List<match_table> listMT)
        {
            string path = System.IO.Directory.GetCurrentDirectory() + "\\";
            foreach (Microsoft.Office.Interop.Access.Dao.QueryDef queryDef in DAODatabase.QueryDefs)
            {
                App.SaveAsText(AcObjectType.acQuery, queryDef.Name, path + queryDef.Name + ".txt");
                foreach (Microsoft.Office.Interop.Access.Dao.Property p in queryDef.Properties)
                {
                    match_table mt = new match_table();
                    mt.ClassName = "Query";
                    mt.ObjectName = queryDef.Name;
                    mt.FieldName = "";
                    mt.PropertyName = p.Name;
                    try
                    {
                        mt.Value = p.Value.ToString();
                    }
                    catch
                    {
                        mt.Value = "-----";
                    }
                    listMT.Add(mt);
                }
            }
            return listMT;
        }
    }

}
