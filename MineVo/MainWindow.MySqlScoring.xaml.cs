/*
 * Scores a MySQL exercise by querying the local MySQL server and comparing what it finds with the
 * expected answers in a list of scoring points. DoMysqlScore first starts a background worker
 * whose handlers live in DataLoadHelper. For a MySQL question it then reads the points from the
 * question's JSON, finds the db_*.sql material folder to choose the database name, and points the
 * shared DbHelperMySQL connection string at that database. Each point is routed by its ClassName
 * and PropertyName to a query on information_schema, the mysql system tables or the data itself.
 * The result is flattened into a string in UserValue and compared with Value to set IsMatch.
 * Matched points then each get an equal share of the question's standard score, and the point list
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Xaml;
using System.Net.Cache;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using System.Data.SqlClient;
using MySql.Data;
using MySql.Data.MySqlClient;

using ICSharpCode.SharpZipLib.Zip;
using MineVo.DBUtility;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using System.Windows.Threading;
using System.ServiceProcess;
using Microsoft.Web.WebView2.Core;
using MaterialDesignThemes.Wpf;
using MineVo.SModel;
using SymeTec.API;
using MineVo.Common;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Collections;
using System.Windows.Xps.Packaging;
using System.Printing;
using Line = System.Windows.Shapes.Line;
using Path = System.IO.Path;

namespace MineVo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns listMTResult as passed in when the question is not a MySQL one, when the
        /// score-point JSON yields null, or when no db_*.sql material exists. Otherwise the
        /// deserialized point list, with UserValue, IsMatch, Remarks and Score filled in, replaces
        /// it as the return value. Every check runs synchronously on the calling thread. The method
        /// reads ltt.data as learn_question_jiexi_full and uses LoginUser for the working folder
        /// and the MySQL password.
        /// </summary>
        private List<match_table> DoMysqlScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            // The worker is created and started before any scoring. This method keeps no reference
            // to it after the call, never waits for it and never cancels it, so its DoWork,
            // ProgressChanged and Completed handlers in DataLoadHelper run alongside the scoring
            // below.
            BackgroundWorker sbw = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            sbw.DoWork += DataLoadHelper.StartMySQLWorker_DoWork;
            sbw.ProgressChanged += DataLoadHelper.StartMySQLWorker_ProgressChanged;
            sbw.RunWorkerCompleted += DataLoadHelper.StartMySQLWorker_Completed;
            // RunWorkerAsync returns at once. The rest of the method carries on without knowing
            // whether the worker has started, finished or failed.
            sbw.RunWorkerAsync();

            // ig holds the number of scoring points and v the score each matched point earns. Both
            // stay zero when the software is not MySQL, but v is only read inside the MySQL
            // branch.
            int ig = 0;
            float v = 0.0f;
            // The software name is compared in lower case, so "MySQL" and "mysql" both enter this
            // branch. Any other software skips scoring and returns the input list unchanged.
            if (ltt.software.ToLower() == "mysql")
            {
                // ltt.data must hold a learn_question_jiexi_full for a MySQL question. Any other
                // type makes this cast throw InvalidCastException out of the method.
                learn_question_jiexi_full mlfull = (learn_question_jiexi_full)ltt.data;
                // json_score_point is a JSON array of match_table points. Each point gives
                // ClassName, PropertyName, ObjectName, FieldName and the expected Value that the
                // checks below read.
                List<match_table> mList = JsonHelper.JSONToObject<List<match_table>>(mlfull.json_score_point);
                // When the JSON cannot be turned into a list, the caller's list is returned
                // untouched and no database work is done.
                if (mList == null)
                {
                    return listMTResult;
                }
                ig = mList.Count;
                // Every point is worth the same share of the standard score whatever it checks.
                // For example, a standard_score of 10 over 4 points gives v = 2.5, so 3 matched
                // points stamp 2.5 on each of three points. Because the cast to float happens
                // before the division, 10 over 3 points yields about 3.3333 and not an integer 3.
                // With an empty list the loop below never runs, so the input list is returned.
                v = (float)mlfull.standard_score / ig;

                // The material folder is built from the user's full path, current major index,
                // work path, the fixed "jiexi" folder and the question id. The trailing backslash
                // is needed because the sqlfile checks append item.ObjectName straight onto this
                // path to find their file.
                string sysTablePath = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + mlfull.id.ToString() + "\\";
                DirectoryInfo sqlFolder = new DirectoryInfo(sysTablePath);
                // Checking Exists first turns a missing folder into an empty file array instead of
                // a DirectoryNotFoundException from GetFiles. Both cases then reach the same
                // "material missing" message.
                var sqlFiles = sqlFolder.Exists ? sqlFolder.GetFiles("db_*.sql") : new FileInfo[0];
                // With no db_*.sql file there is no database name to connect to, so the user is
                // told and the caller's list is returned unscored. The background worker started
                // above keeps running.
                if (sqlFiles.Length == 0)
                {
                    System.Windows.MessageBox.Show("MySQL数据库素材不存在！");
                    return listMTResult;
                        
                }
                // The database name is the first matching file name without its extension. For
                // example, "db_shop.sql" becomes "db_shop". When several db_*.sql files exist,
                // only the first one in the array GetFiles returns is used.
                string defaultDB = sqlFiles[0].Name.Replace(".sql", "");
                // connectionString is a static field of DbHelperMySQL, so setting it here
                // redirects every later DbHelperMySQL call, in this method and elsewhere, to
                // localhost as root on the chosen database with the utf8 charset. It must be set
                // before any of the checks below query the server.
                DbHelperMySQL.connectionString = "Server=localhost;Database=" + defaultDB + ";Uid=root;Pwd=" + LoginUser.mysqlpwd + ";charset=utf8";

                // Points are checked in list order against the same live database. A "try" trigger
                // check or a procedure run can change data, and later points in the list then see
                // those changes.
                for (int ti = 0; ti < mList.Count; ti++)
                {
                    match_table item = mList[ti];
                    // ClassName is matched in lower case against table, view, trigger, procedure,
                    // sql, sqlfile and user. A point with any other ClassName is left as
                    // deserialized but still takes part in the score stamping at the end of the
                    // loop.
                    if (item.ClassName.ToLower() == "table")
                    {
                        // Table points are routed by PropertyName. Unlisted property names fall to
                        // the default case, which reads that name as a column of
                        // information_schema.columns.
                        switch (item.PropertyName.ToLower())
                        {
                            case "exists":
                                #region 表是否存在？
                                // With both a table and a field name this checks that the column
                                // exists. With only a table name the branch below checks that the
                                // table has any columns at all. When ObjectName is empty nothing
                                // is set, not even Remarks.
                                if (item.ObjectName != string.Empty && item.FieldName != string.Empty)
                                {
                                    string resultExists = string.Empty;
                                    StringBuilder strRst = new StringBuilder();
                                    StringBuilder strSql = new StringBuilder();
                                    // The lookup is limited to the chosen schema, so a table of
                                    // the same name in another database on the server does not
                                    // count.
                                    strSql.AppendFormat("select column_name from information_schema.columns where table_name='{0}' and column_name='{1}' and table_schema='{2}'", item.ObjectName, item.FieldName, defaultDB);
                                    try
                                    {
                                        // Any returned row means the column exists. UserValue
                                        // becomes the text "True" or "False" so it can be compared
                                        // with an expected Value such as "true" or "false".
                                        if (DbHelperMySQL.Query(strSql.ToString()).Tables[0].Rows.Count > 0)
                                        {
                                            resultExists = "True";
                                        }
                                        else
                                        {
                                            resultExists = "False";
                                        }
                                        item.UserValue = resultExists;
                                        // This comparison pattern repeats for every check: both
                                        // strings are lower-cased and passed to Utils.ComStr.
                                        // IsMatch becomes 1 or 0 from its result, and only IsMatch
                                        // = 1 earns the score. An empty catch around the query
                                        // leaves UserValue and IsMatch as they were deserialized.
                                        if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                        {
                                            item.IsMatch = 1;
                                        }
                                        else
                                        {
                                            item.IsMatch = 0;
                                        }
                                    }
                                    catch { 
                                    }
                                    // Remarks is set even when the query or the comparison threw,
                                    // so a failed check still carries its label.
                                    item.Remarks = "字段存在性";
                                }
                                else if (item.ObjectName != string.Empty)
                                {
                                    string resultExists = string.Empty;
                                    StringBuilder strRst = new StringBuilder();
                                    StringBuilder strSql = new StringBuilder();
                                    // Without a field filter, the table counts as existing when
                                    // information_schema lists at least one column for it in the
                                    // chosen schema. Views are listed there too, so a view of that
                                    // name also yields "True".
                                    strSql.AppendFormat("select column_name from information_schema.columns where table_name='{0}' and table_schema='{1}'", item.ObjectName, defaultDB);
                                    try
                                    {
                                        if (DbHelperMySQL.Query(strSql.ToString()).Tables[0].Rows.Count > 0)
                                        {
                                            resultExists = "True";
                                        }
                                        else
                                        {
                                            resultExists = "False";
                                        }
                                        item.UserValue = resultExists;
                                        if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                        {
                                            item.IsMatch = 1;
                                        }
                                        else
                                        {
                                            item.IsMatch = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    item.Remarks = "字段存在性";
                                }
                                break;
                            #endregion
                            case "columns":
                                #region 表中字段列表
                                StringBuilder columnList = new StringBuilder();
                                StringBuilder strWhere4 = new StringBuilder();
                                // DESC returns one row per column in definition order, and only
                                // its "Field" column is used. A table with id, name and price
                                // yields "id#name#price". A missing table makes DESC throw, which
                                // the empty catch absorbs without setting UserValue.
                                strWhere4.AppendFormat("desc {0}", item.ObjectName);
                                try
                                {
                                    DataTable dtColumns = DbHelperMySQL.Query(strWhere4.ToString()).Tables[0];
                                    if (dtColumns.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtColumns.Rows.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                columnList.Append(dtColumns.Rows[i]["Field"].ToString());
                                            }
                                            else
                                            {
                                                columnList.AppendFormat("#{0}", dtColumns.Rows[i]["Field"].ToString());
                                            }
                                        }
                                    }

                                    // An existing table always has at least one column, so an
                                    // empty string here only arises if the result has no rows. The
                                    // expected Value must list the columns in the same order and
                                    // joined by '#'.
                                    item.UserValue = columnList.ToString();
                                    if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                    {
                                        item.IsMatch = 1;
                                    }
                                    else
                                    {
                                        item.IsMatch = 0;
                                    }
                                }
                                catch
                                {
                                }
                                item.Remarks = "字段列表";
                                break;
                            #endregion
                            case "index":
                                #region 表中索引
                                // Index points need both a table and a column. Without a FieldName
                                // nothing is set for the point, not even Remarks.
                                if (item.ObjectName != string.Empty && item.FieldName != string.Empty)
                                {
                                    StringBuilder columnIndex = new StringBuilder();
                                    string result6 = String.Empty;
                                    StringBuilder strWhere6 = new StringBuilder();
                                    StringBuilder strListIndex = new StringBuilder();
                                    // SHOW INDEX returns one row per column per index. The rows
                                    // are then narrowed in memory to the requested column with
                                    // DataTable.Select.
                                    strListIndex.AppendFormat("show index from {0}", item.ObjectName);
                                    try
                                    {
                                        DataTable dtListIndex = DbHelperMySQL.Query(strListIndex.ToString()).Tables[0];
                                        strWhere6.Clear();
                                        strWhere6.AppendFormat("column_name='{0}'", item.FieldName.ToLower());
                                        // When the column is in no index, foundIndex is empty and
                                        // foundIndex[0] throws. The catch then leaves UserValue
                                        // and IsMatch unchanged. When the column belongs to
                                        // several indexes, only the first returned row is used.
                                        DataRow[] foundIndex = dtListIndex.Select(strWhere6.ToString());
                                        strWhere6.Clear();
                                        // The result is the index name and its non_unique flag.
                                        // For example, a unique index named idx_code gives
                                        // "idx_code#0", and an ordinary index idx_name gives
                                        // "idx_name#1".
                                        strWhere6.AppendFormat("{0}#{1}", foundIndex[0]["key_name"].ToString(), foundIndex[0]["non_unique"].ToString());
                                        item.UserValue = strWhere6.ToString();
                                        if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                        {
                                            item.IsMatch = 1;
                                        }
                                        else
                                        {
                                            item.IsMatch = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    item.Remarks = "索引";
                                }
                                break;
                            #endregion
                            case "auto_increment":
                                #region 表中自增字段的起始值
                                StringBuilder autoIncrement = new StringBuilder();
                                StringBuilder strWhere8 = new StringBuilder();
                                // SHOW TABLE STATUS treats the table name as a LIKE pattern, so
                                // '_' or '%' in the name can match several tables. That is why the
                                // loop joins one auto_increment value per returned row with '#'.
                                strWhere8.AppendFormat("show table status from {0} LIKE '{1}';", defaultDB, item.ObjectName);
                                try
                                {
                                    DataTable dtAutoIncrement = DbHelperMySQL.Query(strWhere8.ToString()).Tables[0];
                                    if (dtAutoIncrement.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtAutoIncrement.Rows.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                // For a table without an auto-increment column the
                                                // value comes back as DBNull, whose ToString is an
                                                // empty string. UserValue is then "" for that row.
                                                autoIncrement.Append(dtAutoIncrement.Rows[i]["auto_increment"].ToString());
                                            }
                                            else
                                            {
                                                autoIncrement.AppendFormat("#{0}", dtAutoIncrement.Rows[i]["auto_increment"].ToString());
                                            }
                                        }
                                    }

                                    item.UserValue = autoIncrement.ToString();
                                    if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                    {
                                        item.IsMatch = 1;
                                    }
                                    else
                                    {
                                        item.IsMatch = 0;
                                    }
                                }
                                catch
                                {
                                }
                                item.Remarks = "自增字段起始值";
                                break;
                            #endregion
                            case "constraint_name":
                                #region 外键约束名称
                                StringBuilder strKeyValue = new StringBuilder();
                                StringBuilder strWhere9 = new StringBuilder();
                                // key_column_usage lists every key constraint a column takes part
                                // in, including PRIMARY and unique keys as well as foreign keys. A
                                // column that is both primary key and foreign key can produce
                                // something like "PRIMARY#fk_order_user", in the order the server
                                // returns the rows.
                                strWhere9.AppendFormat("select constraint_name from information_schema.key_column_usage where table_schema='{0}' and table_name='{1}' and column_name='{2}';", defaultDB, item.ObjectName, item.FieldName);
                                try
                                {
                                    DataTable dtKeyValue = DbHelperMySQL.Query(strWhere9.ToString()).Tables[0];
                                    if (dtKeyValue.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtKeyValue.Rows.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                strKeyValue.Append(dtKeyValue.Rows[i]["constraint_name"].ToString());
                                            }
                                            else
                                            {
                                                strKeyValue.AppendFormat("#{0}", dtKeyValue.Rows[i]["constraint_name"].ToString());
                                            }
                                        }
                                    }

                                    item.UserValue = strKeyValue.ToString();
                                    if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                    {
                                        item.IsMatch = 1;
                                    }
                                    else
                                    {
                                        item.IsMatch = 0;
                                    }
                                }
                                catch
                                {
                                }
                                item.Remarks = "外键约束名";
                                break;
                            #endregion
                            default:
                                #region 表的具体信息数据获取设置
                                // The default case needs both a table and a column name. The
                                // PropertyName itself, such as column_type, is_nullable or
                                // column_default, is used as the column to select from
                                // information_schema.columns.
                                if (item.ObjectName != string.Empty && item.FieldName != string.Empty)
                                {
                                    StringBuilder tableInfoValue = new StringBuilder();
                                    StringBuilder strWhere5 = new StringBuilder();
                                    // The property name goes into the select list as written. A
                                    // PropertyName that is not a column of
                                    // information_schema.columns makes the query fail, and the
                                    // empty catch leaves UserValue unchanged.
                                    strWhere5.AppendFormat("select {0} from information_schema.columns where table_schema='{1}' and table_name='{2}' and column_name='{3}'", item.PropertyName.ToLower(), defaultDB, item.ObjectName, item.FieldName);
                                    try
                                    {
                                        DataTable dtTableInfo = DbHelperMySQL.Query(strWhere5.ToString()).Tables[0];
                                        if (dtTableInfo.Rows.Count > 0)
                                        {
                                            // Only row 0 is read, and every selected column is
                                            // joined with '#'. With a single selected column the
                                            // result is just that value. For example, column_type
                                            // on an int column yields something like "int(11)",
                                            // and is_nullable yields "YES" or "NO".
                                            for (int i = 0; i < dtTableInfo.Columns.Count; i++)
                                            {
                                                if (i == 0)
                                                {
                                                    tableInfoValue.AppendFormat(dtTableInfo.Rows[0][i].ToString());
                                                }
                                                else
                                                {
                                                    tableInfoValue.AppendFormat("#{0}", dtTableInfo.Rows[0][i].ToString());
                                                }
                                            }
                                        }

                                        item.UserValue = tableInfoValue.ToString();
                                        if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                        {
                                            item.IsMatch = 1;
                                        }
                                        else
                                        {
                                            item.IsMatch = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Only the six known property names get a Remarks label. Any
                                    // other property is still scored but keeps whatever Remarks it
                                    // was deserialized with.
                                    switch (item.PropertyName.ToLower())
                                    {
                                        case "column_type": item.Remarks = "字段类型"; break;
                                        case "column_default": item.Remarks = "字段默认值"; break;
                                        case "is_nullable": item.Remarks = "字段是否允许空"; break;
                                        case "column_comment": item.Remarks = "字段注释"; break;
                                        case "column_key": item.Remarks = "字段键类型"; break;
                                        case "extra": item.Remarks = "字段额外信息说明"; break;
                                        default: break;
                                    }
                                }
                                break;
                                #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "view")
                    {
                        string viewValue= string.Empty;
                        // View points are routed by PropertyName: "columns", "values" or "count".
                        // Any other property leaves the point as deserialized.
                        if (item.PropertyName.ToLower() == "columns")//视图的字段列表
                        {
                            #region 视图中的字段列表
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strViewColumn = new StringBuilder();
                                StringBuilder strViewColumn1 = new StringBuilder();
                                strViewColumn1.AppendFormat("select column_name from information_schema.columns where table_name='{0}' and table_schema='{1}'", item.ObjectName, defaultDB);
                                // Unlike most table checks, the view branches call Query with no
                                // try block, apart from the count branch. An exception from
                                // DbHelperMySQL.Query therefore leaves DoMysqlScore and skips all
                                // remaining points.
                                DataSet dsColumnInfo = DbHelperMySQL.Query(strViewColumn1.ToString());
                                if (dsColumnInfo.Tables.Count > 0)
                                {
                                    DataTable dtColumnInfo = dsColumnInfo.Tables[0];
                                    if (dtColumnInfo.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtColumnInfo.Rows.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                strViewColumn.AppendFormat(dtColumnInfo.Rows[i][0].ToString());
                                            }
                                            else
                                            {
                                                strViewColumn.AppendFormat("#{0}", dtColumnInfo.Rows[i][0].ToString());
                                            }
                                        }
                                    }
                                }
                                // Columns come back in the order information_schema returns them,
                                // joined by '#'. For example, a view over id and title gives
                                // "id#title". An unknown view yields "", which matches only an
                                // empty expected Value.
                                item.UserValue = strViewColumn.ToString();
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                                item.Remarks = "视图字段列表";
                            }
                            #endregion
                        }
                        else if (item.PropertyName.ToLower() == "values")
                        {
                            #region 视图的记录值
                            // Reads every row of the view. With a FieldName it collects only that
                            // column. Without one it collects whole rows.
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder sbValue = new StringBuilder();
                                StringBuilder strWhere5 = new StringBuilder();
                                strWhere5.AppendFormat("select * from {0}", item.ObjectName);
                                DataSet dsValue = DbHelperMySQL.Query(strWhere5.ToString());
                                if (dsValue.Tables.Count > 0)
                                {
                                    DataTable dtValue = dsValue.Tables[0];
                                    if (dtValue.Rows.Count > 0)
                                    {
                                        // In field mode each row's value is wrapped in brackets
                                        // with no separator between rows. Two rows holding 5 and 7
                                        // give "[5][7]".
                                        if (item.FieldName != string.Empty)
                                        {
                                            // When the view has no column named FieldName, nothing
                                            // is appended and viewValue ends up "". A view with no
                                            // rows also leaves viewValue as "".
                                            if (dtValue.Columns.Contains(item.FieldName))
                                            {
                                                for (int i = 0; i < dtValue.Rows.Count; i++)
                                                {
                                                    string valueText = dtValue.Rows[i][item.FieldName].ToString();
                                                    sbValue.AppendFormat("[{0}]", valueText);
                                                }
                                            }
                                            viewValue = sbValue.ToString();
                                        }
                                        else
                                        {
                                            // In whole-row mode each row is joined by '#' and
                                            // wrapped in brackets. Rows (1, a) and (2, b) give
                                            // "[1#a][2#b]". Row order is whatever the unordered
                                            // SELECT returns, and the expected Value must list
                                            // rows in that order.
                                            for (int i = 0; i < dtValue.Rows.Count; i++)
                                            {
                                                StringBuilder l = new StringBuilder();
                                                for (int j = 0; j < dtValue.Columns.Count; j++)
                                                {
                                                    if (j == 0)
                                                    {
                                                        l.Append(dtValue.Rows[i][j].ToString());
                                                    }
                                                    else
                                                    {
                                                        l.AppendFormat("#{0}", dtValue.Rows[i][j].ToString());
                                                    }
                                                }
                                                sbValue.AppendFormat("[{0}]", l.ToString());
                                            }
                                            viewValue = sbValue.ToString();
                                        }
                                    }
                                }
                                item.UserValue = viewValue;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                                item.Remarks = "视图记录值";
                            }
                            #endregion
                        }
                        else if (item.PropertyName.ToLower() == "count")
                        {
                            #region 视图中的记录总数
                            try
                            {
                                object iTotal4;
                                StringBuilder strWhere7 = new StringBuilder();
                                StringBuilder strSqlTotal4 = new StringBuilder();
                                // Counts the rows of the view. For example, 3 rows give UserValue
                                // "3". The whole count check, including the comparison, sits in
                                // one try block, so a missing view leaves UserValue and IsMatch
                                // unchanged while Remarks is still set.
                                strSqlTotal4.AppendFormat("select count(*) from {0}", item.ObjectName);
                                iTotal4 = DbHelperMySQL.GetSingle(strSqlTotal4.ToString());
                                // A null from GetSingle is treated as a count of zero, so
                                // UserValue becomes "0".
                                if (iTotal4 == null)
                                {
                                    viewValue = "0";
                                }
                                else
                                {
                                    viewValue = iTotal4.ToString();
                                }
                                item.UserValue = viewValue;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                            }
                            catch
                            {
                            }
                            item.Remarks = "视图记录总数";
                            #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "trigger")
                    {
                        string triggerValue = string.Empty;
                        StringBuilder sbTriggerValue = new StringBuilder();
                        if (item.PropertyName.ToLower() == "eventtiming")
                        {
                            #region 触发器触发条件和时机
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strWhere11 = new StringBuilder();
                                // The trigger is looked up by name alone, with no schema filter. A
                                // trigger of that name in any database on the server can satisfy
                                // it, and only the first returned row is read.
                                strWhere11.AppendFormat("select * from information_schema.triggers where trigger_name='{0}'", item.ObjectName);
                                DataSet dsTriggerDefinition = DbHelperMySQL.Query(strWhere11.ToString());
                                if (dsTriggerDefinition.Tables.Count > 0)
                                {
                                    DataTable dtTriggerDefinition = dsTriggerDefinition.Tables[0];
                                    if (dtTriggerDefinition.Rows.Count > 0)
                                    {
                                        // The event and timing are joined by ';' and lower-cased.
                                        // For example, a BEFORE INSERT trigger yields
                                        // "insert;before". A missing trigger or an empty
                                        // ObjectName yields "".
                                        sbTriggerValue.AppendFormat("{0};", dtTriggerDefinition.Rows[0]["EVENT_MANIPULATION"].ToString());
                                        sbTriggerValue.AppendFormat("{0}", dtTriggerDefinition.Rows[0]["ACTION_TIMING"].ToString());
                                    }
                                }
                            }
                            item.UserValue = sbTriggerValue.ToString().ToLower();
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "触发条件和时机";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("key"))
                        {
                            #region 触发器代码关键词
                            // The keyword list is packed in the PropertyName between its first '['
                            // and last ']'. For "key[insert into][new.id]" the substring is
                            // "insert into][new.id". Utils.SplitString then splits it on "][" into
                            // the keywords. PropertyName must contain both brackets, because there
                            // is no try block here to catch a failed Substring.
                            string item1 = item.PropertyName.ToLower();
                            string[] arrDefinitionKeys = Utils.SplitString(item1.Substring(item1.IndexOf('[') + 1, item1.LastIndexOf(']') - item1.IndexOf('[') - 1), "][");
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strSql = new StringBuilder();
                                strSql.AppendFormat("select * from information_schema.triggers where trigger_name='{0}'", item.ObjectName);
                                DataSet dsTD = DbHelperMySQL.Query(strSql.ToString());
                                if (dsTD.Tables.Count > 0)
                                {
                                    DataTable dtTD = dsTD.Tables[0];
                                    if (dtTD.Rows.Count > 0)
                                    {
                                        sbTriggerValue.AppendFormat("{0}", dtTD.Rows[0]["ACTION_STATEMENT"].ToString());
                                    }
                                }
                            }
                            int j;
                            // j stops at the first keyword missing from the trigger body, matched
                            // case-insensitively. If all keywords are present, j reaches the array
                            // length and the answer is "True". With keywords "insert" and "update"
                            // and a body containing only INSERT, j stops at 1 and the answer is
                            // "False". An empty keyword list gives "True".
                            for (j = 0; j < arrDefinitionKeys.Length; j++)
                            {
                                if (!sbTriggerValue.ToString().ToLower().Contains(arrDefinitionKeys[j].ToLower()))
                                {
                                    break;
                                }
                            }
                            if (j < arrDefinitionKeys.Length)
                            {
                                item.UserValue = "False";
                            }
                            else
                            {
                                item.UserValue = "True";
                            }
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "触发代码关键词";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("try"))
                        {
                            #region 触发代码是否正确执行
                            // A "try" property carries an SQL statement in brackets, for example
                            // "try[insert into t values(1)]". The statement is run only if the
                            // named trigger exists. When ObjectName is empty, UserValue is not set
                            // before the comparison below.
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strWhere10 = new StringBuilder();
                                strWhere10.AppendFormat("select * from information_schema.triggers where trigger_name='{0}'", item.ObjectName);
                                DataSet dsProcedureData = DbHelperMySQL.Query(strWhere10.ToString());
                                if (dsProcedureData.Tables.Count > 0)
                                {
                                    if (dsProcedureData.Tables[0].Rows.Count > 0)
                                    {
                                        try
                                        {
                                            string item1 = item.PropertyName.ToLower();
                                            // The statement is executed for real against the
                                            // database, so it fires the trigger and changes data
                                            // seen by later points. Because item1 was lower-cased,
                                            // any string literals in the statement are lower-cased
                                            // too. More than zero affected rows gives "True". Zero
                                            // rows or an exception gives "False".
                                            if (DbHelperMySQL.ExecuteSql(item1.Substring(item1.IndexOf('[') + 1, item1.LastIndexOf(']') - item1.IndexOf('[') - 1)) > 0)
                                            {
                                                item.UserValue = "True";
                                            }
                                            else
                                            {
                                                item.UserValue = "False";
                                            }
                                        }
                                        catch
                                        {
                                            item.UserValue = "False";
                                        }
                                    }
                                    else
                                    {
                                        item.UserValue = "False";
                                    }
                                }
                                else
                                {
                                    item.UserValue = "False";
                                }
                            }
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "触发是否正常";
                            #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "procedure")
                    {
                        string procedureValue = string.Empty;
                        StringBuilder sbProcedureValue = new StringBuilder();
                        if (item.PropertyName.ToLower() == "inorout")
                        {
                            #region 存储过程输入输出 
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strWhere11 = new StringBuilder();
                                // Parameters are sorted by mode and then by name, so the output
                                // does not depend on declaration order. Rows whose mode is neither
                                // IN nor OUT, such as INOUT parameters, are skipped.
                                strWhere11.AppendFormat("select * from information_schema.parameters where specific_schema='{0}' and specific_name='{1}' order by parameter_mode,parameter_name", defaultDB, item.ObjectName);
                                DataSet dsTriggerDefinition = DbHelperMySQL.Query(strWhere11.ToString());
                                if (dsTriggerDefinition.Tables.Count > 0 && dsTriggerDefinition.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow drIO in dsTriggerDefinition.Tables[0].Rows)
                                    {
                                        // Mode values are compared in upper case exactly as
                                        // information_schema reports them. Each kept name is
                                        // followed by ';', so IN parameters a and b give "a;b;"
                                        // before the trailing separator is passed to
                                        // Utils.DelLastChar.
                                        if (drIO["PARAMETER_MODE"].ToString() == "IN" || drIO["PARAMETER_MODE"].ToString() == "OUT")
                                        {
                                            sbProcedureValue.Append(drIO["PARAMETER_NAME"].ToString());
                                            sbProcedureValue.Append(";");
                                        }
                                    }
                                }
                            }
                            item.UserValue = Utils.DelLastChar(sbProcedureValue.ToString().ToLower(), ";");
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "存储过程输入输出";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("key"))
                        {
                            #region 存储过程代码关键词
                            string item1 = item.PropertyName.ToLower();
                            // As in the trigger key check, the "]["-separated keywords come from
                            // between the first '[' and last ']' of PropertyName. The text they
                            // are searched in is the routine body from
                            // information_schema.routines.
                            string[] arrDefinitionKeys = Utils.SplitString(item1.Substring(item1.IndexOf('[') + 1, item1.LastIndexOf(']') - item1.IndexOf('[') - 1), "][");
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strSql = new StringBuilder();
                                // The routine is looked up by name with no schema filter, and only
                                // the first returned row's ROUTINE_DEFINITION is searched. A
                                // missing routine leaves the text empty, so any keyword makes the
                                // answer "False".
                                strSql.AppendFormat("select * from information_schema.routines where routine_name='{0}'", item.ObjectName);
                                DataSet dsTD = DbHelperMySQL.Query(strSql.ToString());
                                if (dsTD.Tables.Count > 0)
                                {
                                    DataTable dtTD = dsTD.Tables[0];
                                    if (dtTD.Rows.Count > 0)
                                    {
                                        sbProcedureValue.AppendFormat("{0}", dtTD.Rows[0]["ROUTINE_DEFINITION"].ToString());
                                    }
                                }
                            }
                            int j;
                            for (j = 0; j < arrDefinitionKeys.Length; j++)
                            {
                                if (!sbProcedureValue.ToString().ToLower().Contains(arrDefinitionKeys[j].ToLower()))
                                {
                                    break;
                                }
                            }
                            if (j < arrDefinitionKeys.Length)
                            {
                                item.UserValue = "False";
                            }
                            else
                            {
                                item.UserValue = "True";
                            }
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "存储过程代码关键词";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("input"))
                        {
                            #region 存储过程运行结果
                            string item1 = item.PropertyName.ToLower();
                            // The bracket list holds the IN arguments in order. For
                            // "input[3][abc]" the first IN parameter receives "3" and the second
                            // receives "abc", both passed as strings.
                            string[] strRunKeyInput = Utils.SplitString(item1.Substring(item1.IndexOf('[') + 1, item1.LastIndexOf(']') - item1.IndexOf('[') - 1), "][");
                            if (item.ObjectName != string.Empty)
                            {
                                StringBuilder strWhere = new StringBuilder();
                                List<MySqlParameter> pm = new List<MySqlParameter>();
                                
                                // Parameters are read in ordinal_position order so that the n-th
                                // bracket value reaches the n-th IN parameter, matching the
                                // procedure's declared order.
                                strWhere.AppendFormat("select * from information_schema.parameters where specific_schema='{0}' and specific_name='{1}' order by ordinal_position", defaultDB, item.ObjectName);
                                DataSet dsTriggerDefinition = DbHelperMySQL.Query(strWhere.ToString());
                                if (dsTriggerDefinition.Tables.Count > 0 && dsTriggerDefinition.Tables[0].Rows.Count > 0)
                                {
                                    int n = 0;
                                    foreach (DataRow drIO in dsTriggerDefinition.Tables[0].Rows)
                                    {
                                        // Each parameter is built from its name and the
                                        // DTD_IDENTIFIER text taken from information_schema.
                                        MySqlParameter pma = new MySqlParameter(drIO["PARAMETER_NAME"].ToString(), drIO["DTD_IDENTIFIER"].ToString());
                                        if (drIO["PARAMETER_MODE"].ToString() == "IN")
                                        {
                                            // n counts only IN parameters, so OUT parameters do
                                            // not use up an argument. When fewer arguments than IN
                                            // parameters are given, the extra IN parameters
                                            // receive DBNull.Value.
                                            pma.Value = n < strRunKeyInput.Length ? (object)strRunKeyInput[n] : DBNull.Value;
                                            pma.Direction = System.Data.ParameterDirection.Input;
                                            n=n+1;
                                        }
                                        // OUT parameters are marked as Output so their values can
                                        // be read back after the call. A parameter whose mode is
                                        // neither IN nor OUT keeps the default direction.
                                        if (drIO["PARAMETER_MODE"].ToString() == "OUT")
                                        {
                                            pma.Direction = System.Data.ParameterDirection.Output;
                                        }
                                        pm.Add(pma);
                                    }
                                }

                                strWhere.Clear();
                                // The procedure is run only if information_schema.routines lists
                                // it in the chosen schema. Otherwise UserValue becomes "".
                                strWhere.AppendFormat("select * from information_schema.routines where routine_schema='{0}' and routine_name='{1}'", defaultDB, item.ObjectName);
                                {
                                    DataSet dsProcedureData = DbHelperMySQL.Query(strWhere.ToString());
                                    if (dsProcedureData.Tables.Count > 0)
                                    {
                                        if (dsProcedureData.Tables[0].Rows.Count > 0)
                                        {
                                            try
                                            {
                                                string item5 = item.ObjectName.ToLower();
                                                // The procedure is called by its lower-cased name
                                                // with all collected parameters, and any result set
                                                // lands in the returned DataSet.
                                                DataSet ds = DbHelperMySQL.RunProcedure(item5, pm.ToArray(), "dtResult");
                                                // When the procedure has an OUT parameter, the first
                                                // one found decides UserValue as a single value, and
                                                // any result set is ignored. If that value is null,
                                                // the ToString call throws and the catch below sets
                                                // UserValue to "".
                                                MySqlParameter pmOut = pm.Find(p => p.Direction == System.Data.ParameterDirection.Output);
                                                if (pmOut != null)
                                                {
                                                    item.UserValue = pmOut.Value.ToString();//返回单个值
                                                }
                                                else if (ds.Tables.Count > 0)
                                                {
                                                    StringBuilder sbResult = new StringBuilder();
                                                    // Without an OUT parameter, each row of the first
                                                    // result table is joined by '#' and wrapped in
                                                    // brackets. Rows (1, x) and (2, y) give
                                                    // "[1#x][2#y]". The trailing '#' added after each
                                                    // column is passed to Utils.DelLastChar.
                                                    foreach (DataRow dr in ds.Tables[0].Rows)
                                                    {
                                                        StringBuilder sbOne = new StringBuilder();
                                                        foreach (DataColumn dc in ds.Tables[0].Columns)
                                                        {
                                                            sbOne.AppendFormat("{0}#", dr[dc.ColumnName].ToString());
                                                        }
                                                        sbResult.AppendFormat("[{0}]", Utils.DelLastChar(sbOne.ToString(), "#"));
                                                    }
                                                    item.UserValue = sbResult.ToString();
                                                }
                                            }
                                            catch
                                            {
                                                // A failing procedure call, including a wrong
                                                // argument count or type, lands here.
                                                item.UserValue = "";//没有值：设置为“”，此时与标准值不匹配，会提示对应分数。
                                            }
                                        }
                                        else
                                        {
                                            item.UserValue = "";//没有值：设置为“”，此时与标准值不匹配，会提示对应分数。
                                        }
                                    }
                                    else
                                    {
                                        item.UserValue = "";//没有值：设置为“”，此时与标准值不匹配，会提示对应分数。
                                    }
                                }
                            }
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "存储过程运行结果";
                            #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "sql")
                    {
                        string sqlValue = string.Empty;
                        if (item.PropertyName.ToLower().Contains("values"))
                        {
                            #region sql语句查询记录值
                            try
                            {
                                StringBuilder sbValue = new StringBuilder();
                                // For sql points, ObjectName holds a complete SQL statement that
                                // is run as given against the chosen database.
                                DataSet dsValue = DbHelperMySQL.Query(item.ObjectName);
                                if (dsValue.Tables.Count > 0)
                                {
                                    DataTable dtValue = dsValue.Tables[0];
                                    if (dtValue.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtValue.Rows.Count; i++)
                                        {
                                            StringBuilder l = new StringBuilder();
                                            for (int j = 0; j < dtValue.Columns.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    l.Append(dtValue.Rows[i][j].ToString());
                                                }
                                                else
                                                {
                                                    l.AppendFormat("#{0}", dtValue.Rows[i][j].ToString());
                                                }
                                            }
                                            sbValue.AppendFormat("[{0}]", l.ToString());
                                        }
                                        // Rows are formatted as in the view "values" check:
                                        // "[v1#v2]" per row with no separator between rows. A
                                        // query that returns no rows leaves sqlValue as "".
                                        sqlValue = sbValue.ToString();
                                    }
                                }
                                item.UserValue = sqlValue;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                                // Remarks is set inside the try block here, so a failing statement
                                // leaves Remarks as deserialized as well as UserValue and IsMatch.
                                item.Remarks = "查询记录值";
                            }
                            catch
                            {
                            }
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("exists"))
                        {
                            #region sql语句查询结果是否有值
                            try
                            {
                                StringBuilder strWhere4 = new StringBuilder();
                                // The statement in ObjectName counts as having a result when its
                                // first table has at least one row, giving "True", and "False"
                                // when it has none.
                                DataSet dsValue = DbHelperMySQL.Query(item.ObjectName);
                                if (dsValue.Tables.Count > 0)
                                {
                                    if (dsValue.Tables[0].Rows.Count > 0)
                                    {
                                        sqlValue = "True";
                                    }
                                    else
                                    {
                                        sqlValue = "False";
                                    }
                                }
                                // If the statement returns no table at all, sqlValue stays "" and
                                // matches only an empty expected Value.
                                item.UserValue = sqlValue;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                            }
                            catch
                            {
                            }
                            item.Remarks = "查询结果是否有值";
                            #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "sqlfile")
                    {
                        string valueSqlFile = string.Empty;
                        StringBuilder sbValue = new StringBuilder();
                        // The file named by ObjectName is read from the material folder before the
                        // property is checked, and all three sqlfile checks reuse this text. The
                        // trailing backslash of sysTablePath is what separates folder and file
                        // name.
                        string fileContent = FileHelper.GetTxtFile(sysTablePath + item.ObjectName);
                        if (item.PropertyName.ToLower().Contains("values"))
                        {
                            #region sql文件查询记录值
                            try
                            {
                                // The file's whole text is sent as one query, and only the first
                                // result table is read, in the same "[v1#v2]" row format as the
                                // sql checks.
                                DataSet dsValue = DbHelperMySQL.Query(fileContent);
                                if (dsValue.Tables.Count > 0)
                                {
                                    DataTable dtValue = dsValue.Tables[0];
                                    if (dtValue.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtValue.Rows.Count; i++)
                                        {
                                            StringBuilder l = new StringBuilder();
                                            for (int j = 0; j < dtValue.Columns.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    l.Append(dtValue.Rows[i][j].ToString());
                                                }
                                                else
                                                {
                                                    l.AppendFormat("#{0}", dtValue.Rows[i][j].ToString());
                                                }
                                            }
                                            sbValue.AppendFormat("[{0}]", l.ToString());
                                        }
                                    }
                                }
                                valueSqlFile = sbValue.ToString();
                                item.UserValue = valueSqlFile;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                            }
                            catch { 
                            }
                            item.Remarks = "SQL语句查询记录值";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower().Contains("key"))
                        {
                            #region sql文件中作为测试查询语句中的关键词
                            try
                            {
                                string item1 = item.PropertyName.ToLower();
                                // Keywords come from between the first '[' and last ']' of the
                                // lower-cased PropertyName, split on "][". Because item1 is
                                // already lower-cased, each keyword is compared against the
                                // lower-cased file text directly.
                                string[] arrSqlValue = Utils.SplitString(item1.Substring(item1.IndexOf('[') + 1, item1.LastIndexOf(']') - item1.IndexOf('[') - 1), "][");
                                int n = 0;
                                for (int i = 0; i < arrSqlValue.Length; i++)
                                {
                                    // n counts how many keywords occur in the file. Unlike the
                                    // trigger and procedure keyword checks, the loop does not stop
                                    // at the first miss, but the outcome is the same: "True" only
                                    // when every keyword is present.
                                    if (fileContent.ToLower().Contains(arrSqlValue[i]))
                                    {
                                        n = n + 1;
                                    }
                                }
                                // For example, with keywords "select", "where" and "group by" and
                                // a file lacking "group by", n is 2 and the answer is "False". A
                                // malformed bracket list or a failed read lands in the catch and
                                // also gives "False".
                                if (n < arrSqlValue.Length)
                                {
                                    valueSqlFile = "False";
                                }
                                else
                                {
                                    valueSqlFile = "True";
                                }
                            }
                            catch
                            {
                                valueSqlFile = "False";
                            }
                            item.UserValue = valueSqlFile;
                            if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                            {
                                item.IsMatch = 1;
                            }
                            else
                            {
                                item.IsMatch = 0;
                            }
                            item.Remarks = "SQL语句关键词";
                            #endregion
                        }
                        else if (item.PropertyName.ToLower() == "columns")
                        {
                            #region sql文件查询结果字段列表
                            try
                            {
                                // Runs the file's query and reports the names of the result
                                // columns. This works even when the query returns no rows, because
                                // only the column schema is read.
                                DataSet dsValue = DbHelperMySQL.Query(fileContent);
                                if (dsValue.Tables.Count > 0)
                                {
                                    DataTable dtValue = dsValue.Tables[0];
                                    // Column names are joined by '#' in result order. For example,
                                    // "select id, name as n" gives "id#n", so the expected Value
                                    // has to use any aliases the query gives.
                                    if (dtValue.Columns.Count > 0)
                                    {
                                        for (int i = 0; i < dtValue.Columns.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                sbValue.Append(dtValue.Columns[i].ColumnName.ToString());
                                            }
                                            else
                                            {
                                                sbValue.AppendFormat("#{0}", dtValue.Columns[i].ColumnName.ToString());
                                            }
                                        }
                                    }
                                }
                                valueSqlFile = sbValue.ToString();
                                item.UserValue = valueSqlFile;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                            }
                            catch
                            {
                            }
                            item.Remarks = "SQL语句查询结果字段列表";
                            #endregion
                        }
                    }
                    else if (item.ClassName.ToLower() == "user")
                    {
                        // strRST is shared by the user sub-branches, but only one of them runs per
                        // point, so each starts from an empty builder. None of the user checks
                        // sets Remarks.
                        StringBuilder strRST = new StringBuilder();
                        if (item.PropertyName.ToLower() == "exists")
                        {
                            #region 用户是否存在
                            // Account existence needs both a user name in ObjectName and a host in
                            // FieldName. The same name with a different host, such as '%' instead
                            // of 'localhost', counts as absent.
                            if (item.ObjectName != string.Empty && item.FieldName!=string.Empty)
                            {
                                string result = string.Empty;
                                StringBuilder strWhere1 = new StringBuilder();
                                // This reads the mysql.user system table, so the root connection
                                // must be allowed to see it. There is no try block, so a failing
                                // query leaves the method.
                                strWhere1.AppendFormat("select user,host from mysql.user where user='{0}' and host='{1}'", item.ObjectName, item.FieldName);
                                DataSet dsUser = DbHelperMySQL.Query(strWhere1.ToString());
                                if (dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
                                {
                                    result = "True";
                                }
                                else
                                {
                                    result = "False";
                                }
                                item.UserValue = result;
                                if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                {
                                    item.IsMatch = 1;
                                }
                                else
                                {
                                    item.IsMatch = 0;
                                }
                            }
                            #endregion
                        }
                        else if(item.PropertyName.ToLower() == "table_priv")
                        {
                            #region 用户在特定表上的权限
                            if (item.ObjectName != string.Empty && item.FieldName!=string.Empty)
                            {
                                string result = string.Empty;
                                StringBuilder strWhere = new StringBuilder();
                                // Privileges are matched by user and table name only, without host
                                // or database. Rows for the same user on same-named tables in
                                // other databases also count.
                                strWhere.AppendFormat("select table_priv from mysql.tables_priv where user='{0}' and table_name='{1}'", item.ObjectName, item.FieldName);
                                try
                                {
                                    DataTable dtResult = DbHelperMySQL.Query(strWhere.ToString()).Tables[0];
                                    if (dtResult.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtResult.Rows.Count; i++)
                                        {
                                            StringBuilder l = new StringBuilder();
                                            for (int j = 0; j < dtResult.Columns.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    l.AppendFormat(dtResult.Rows[i][j].ToString());
                                                }
                                                else
                                                {
                                                    l.AppendFormat("#{0}", dtResult.Rows[i][j].ToString());
                                                }
                                            }
                                            // Rows are appended with no separator between them.
                                            // With the single selected column, two rows reading
                                            // "Select" and "Insert" become "SelectInsert". The
                                            // expected Value must follow that exact concatenation
                                            // and the order the server returns.
                                            strRST.AppendFormat("{0}", l.ToString());
                                        }
                                    }

                                    item.UserValue = strRST.ToString();
                                    if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                    {
                                        item.IsMatch = 1;
                                    }
                                    else
                                    {
                                        item.IsMatch = 0;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            #endregion
                        }
                        else if (item.PropertyName.ToLower() == "column_priv" && item.ObjectName != string.Empty && item.FieldName != string.Empty)
                        {
                            #region 用户在特定表字段上的权限
                            string result = string.Empty;
                            StringBuilder strWhere = new StringBuilder();
                            // FieldName must be written as table.column, for example
                            // "orders.price". It is lower-cased and split on '.'. Anything that
                            // does not split into exactly two parts skips the check and leaves the
                            // point as deserialized.
                            string[] strName = item.FieldName.ToLower().Split('.');
                            if (strName.Length == 2)
                            {
                                // The column privilege set is looked up by user, table and column,
                                // without host or database. The rows are then concatenated in the
                                // same way as the table privilege check.
                                strWhere.AppendFormat("select column_priv from mysql.columns_priv where user='{0}' and table_name='{1}' and column_name='{2}'", item.ObjectName, strName[0], strName[1]);
                                try
                                {
                                    DataTable dtResult = DbHelperMySQL.Query(strWhere.ToString()).Tables[0];
                                    if (dtResult.Rows.Count > 0)
                                    {
                                        for (int i = 0; i < dtResult.Rows.Count; i++)
                                        {
                                            StringBuilder l = new StringBuilder();
                                            for (int j = 0; j < dtResult.Columns.Count; j++)
                                            {
                                                if (j == 0)
                                                {
                                                    l.AppendFormat(dtResult.Rows[i][j].ToString());
                                                }
                                                else
                                                {
                                                    l.AppendFormat("#{0}", dtResult.Rows[i][j].ToString());
                                                }
                                            }
                                            strRST.AppendFormat("{0}", l.ToString());
                                        }
                                    }

                                    item.UserValue = strRST.ToString();
                                    if (Utils.ComStr(item.UserValue.ToLower(), item.Value.ToLower()))
                                    {
                                        item.IsMatch = 1;
                                    }
                                    else
                                    {
                                        item.IsMatch = 0;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            #endregion
                        }
                    }
                    // This stamping runs after every point, not once after the loop. It re-walks
                    // the whole list each time, and the list is the same object as mList. After
                    // the last point has been checked, every point with IsMatch = 1 holds v.
                    listMTResult = mList;
                    foreach (match_table mtable in listMTResult)
                    {
                        // Score is only ever assigned here, never reset. Points with IsMatch other
                        // than 1 keep the Score they were deserialized with, and the caller's
                        // total depends on that.
                        if (mtable.IsMatch == 1)
                        {
                            mtable.Score = v.ToString();
                        }
                    }                   
                }              
            }
            // For a MySQL question with at least one point, this is the scored point list. Every
            // early exit above returns the caller's original list instead.
            return listMTResult;
        }
    }
}
