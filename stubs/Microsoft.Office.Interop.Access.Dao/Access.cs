// Stand-in for Microsoft Access and its DAO database engine, which are COM servers that need Windows and
// Office. It holds only what MineVo.DBUtility.DbHelperDao calls and opens nothing: every open and export
// fails with the COMException the real engine raises for a file it cannot open, so DbHelperDao takes its
// usual failure path.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access
{
    public enum AcObjectType
    {
        acQuery = 1,
        acForm = 2,
        acReport = 3,
        acMacro = 4
    }

    /// <summary>The Access application; no database can be current in the stand-in.</summary>
    public class Application
    {
        public void OpenCurrentDatabase(string filepath, bool Exclusive, string bstrPassword)
        {
            throw Dao.DBEngine.Error(7866, "Microsoft Access can't open the database '" + filepath + "': Access is not installed on this machine.");
        }

        public void CloseCurrentDatabase()
        {
            // No database is ever current here, so there is nothing to close.
        }

        public void Quit()
        {
            // No Access process is started here, so there is nothing to end.
        }

        public void SaveAsText(AcObjectType ObjectType, string ObjectName, string FileName)
        {
            throw Dao.DBEngine.Error(2489, "The object '" + ObjectName + "' can't be exported: no database is open, Access is not installed on this machine.");
        }
    }
}

namespace Microsoft.Office.Interop.Access.Dao
{
    public enum DataTypeEnum
    {
        dbText = 10
    }

    public enum WorkspaceTypeEnum
    {
        dbUseJet = 2
    }

    public class DBEngine
    {
        public Workspace CreateWorkspace(string Name, string UserName, string Password, object UseType)
        {
            return new Workspace();
        }

        // Access and DAO errors reach .NET as COMException with the error number in the low word.
        internal static COMException Error(int number, string message)
        {
            return new COMException(message, unchecked((int)0x800A0000) | number);
        }
    }

    public class Workspace
    {
        public Database OpenDatabase(string Name, object Options, object ReadOnly, object Connect)
        {
            throw DBEngine.Error(3343, "Unrecognized database format '" + Name + "': the Access database engine is not installed on this machine.");
        }
    }

    /// <summary>
    /// A DAO collection, looked up by index or by name. Nothing is ever read into one here, so it is
    /// empty: enumerating yields nothing and a lookup raises DAO's error 3265.
    /// </summary>
    public class DaoCollection<T> : IEnumerable<T>
    {
        public T this[object Item]
        {
            get { throw DBEngine.Error(3265, "Item not found in this collection."); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Fields : DaoCollection<Field>
    {
    }

    public interface Database
    {
        DaoCollection<TableDef> TableDefs { get; }
        DaoCollection<QueryDef> QueryDefs { get; }
        DaoCollection<Relation> Relations { get; }
        Recordset OpenRecordset(string Name);
        void Close();
    }

    public interface TableDef
    {
        string Name { get; }
        Fields Fields { get; }
        DaoCollection<Index> Indexes { get; }
        DaoCollection<Property> Properties { get; }
    }

    public interface Field
    {
        string Name { get; }
        string ForeignName { get; }
        dynamic Value { get; }
        DaoCollection<Property> Properties { get; }
    }

    public interface Index
    {
        string Name { get; }
        bool Primary { get; }
        bool Unique { get; }
        bool Foreign { get; }
        Fields Fields { get; }
        DaoCollection<Property> Properties { get; }
    }

    public interface Property
    {
        string Name { get; }
        dynamic Value { get; }
    }

    public interface Relation
    {
        string Name { get; }
        Fields Fields { get; }
        DaoCollection<Property> Properties { get; }
    }

    public interface Recordset
    {
        bool BOF { get; }
        bool EOF { get; }
        void MoveNext();
    }

    /// <summary>A new query definition: no name, no SQL, no fields or properties yet.</summary>
    public class QueryDef
    {
        public string Name { get; set; }
        public string SQL { get; set; }
        public Fields Fields { get; } = new Fields();
        public DaoCollection<Property> Properties { get; } = new DaoCollection<Property>();
    }
}
