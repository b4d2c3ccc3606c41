/*
 * Scores a finished test on a BackgroundWorker and then hands off to saving, upload, database
 * cleanup and a score window. For each entry in listLtt, DoWork picks a scorer by the entry's
 * lower-cased software name and runs it on the UI thread through the dispatcher. For the jiexi
 * group it sums the matched points into score_jiexi and score_total and writes them back to the
 * question. Most scorers load the question's match_table rows from JSON, fill UserValue from the
 * user's answer file and, for several software names, Value from a cached standard file. They set
 * IsMatch by comparing the two and give each matched row an equal share of the standard score.
 * When the run ends with no cancel and no error, the completion handler saves the result locally
 * or to the LAN server, starts the FTP upload and MySQL cleanup workers, and opens a ScoreWindow.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Spire.Doc.Documents;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.ServiceProcess;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using SymeTec.API;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.DBUtility;
using MineVo.UI;
using MineVo.WinForms;

namespace MineVo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        #region 评分方法

        #region DoScore

        /// <summary>
        /// Requests cancellation only when the worker allows it, and closes the progress alert at
        /// once. CancelAsync only raises CancellationPending, so DoWork stops at its next
        /// per-question check and never mid-question.
        /// </summary>
        void buttonCancel_button_Click(object sender, EventArgs e)
        {
            if (backgroundWorker_button.WorkerSupportsCancellation == true)
            {
                // Cancel the asynchronous operation.
                backgroundWorker_button.CancelAsync();
                alert.Close();
            }
        }


        /// <summary>
        /// Resets the five totals, then scores listLtt in order. Each question is scored inside
        /// Dispatcher.Invoke, which blocks this worker thread until that question is done, so
        /// progress is reported only after a question has fully finished.
        /// </summary>
        void backgroundWorker_button_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only score_jiexi and score_total are added to in this method; the other three just
            // start each run at zero.
            score_danxuan = 0;
            score_duoxuan = 0;
            score_panduan = 0;
            score_jiexi = 0;
            score_total = 0;

            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                // The counter is one-based so the last report is exactly 100; with 4 questions the
                // reports are 25, 50, 75 and 100.
                for (int i = 1; i <= listLtt.Count; i++)
                {
                    learn_test_treeview lttModel = listLtt[i - 1];

                    // Checked once per question before its scoring starts. Setting e.Cancel makes
                    // RunWorkerCompleted see Cancelled and skip all saving.
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        // Invoke, not BeginInvoke, runs the closure synchronously on the UI
                        // thread, so lttModel and listMT are finished with before the loop moves
                        // on.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            List<match_table> listMT = new List<match_table>();

                            // Lower-casing makes the case labels match regardless of how the
                            // software name was stored.
                            string software = lttModel.software.ToLower();
                            switch (software)
                            {
                                // Both Windows variants share DoWinScore, which reads only the
                                // user's answer file and no standard file.
                                case "win10":
                                case "win10net":
                                    listMT = DoWinScore(listMT, lttModel);
                                    break;
                                case "edge":
                                    listMT = DoEdgeScore(listMT, lttModel);
                                    break;
                                case "explorer":
                                    listMT = DoExplorerScore(listMT, lttModel);
                                    break;
                                case "winword":
                                    listMT= DoWordScore(listMT, lttModel);
                                    break;
                                case "excel":
                                    listMT = DoExcelScore(listMT, lttModel);
                                    break;
                                case "powerpnt":
                                    listMT = DoPptScore(listMT, lttModel);
                                    break;
                                case "msaccess":
                                    // Both Access passes run between daoDb.Create and daoDb.Quit.
                                    // DoAccdbScore fills the rows first, then DoAccdbScoreEx reads
                                    // the same rows again from the user and standard .accdb files.
                                    daoDb.Create();
                                    listMT = DoAccdbScore(listMT, lttModel);
                                    listMT = DoAccdbScoreEx(listMT, lttModel);
                                    daoDb.Quit();
                                    break;
                                case "photoshop":
                                    listMT = DoPsdScore(listMT, lttModel);
                                    break;
                                case "msdev":
                                    listMT = DoVcScore(listMT, lttModel);
                                    break;
                                case "python":
                                    listMT = DoPythonScore(listMT, lttModel);
                                    break;
                                case "mysql":
                                    listMT = DoMysqlScore(listMT, lttModel);
                                    break;
                                // The WPS document, sheet and slide types reuse the Word, Excel
                                // and PowerPoint scorers unchanged.
                                case "wpsdoc":
                                    listMT = DoWordScore(listMT, lttModel);
                                    break;
                                case "wpsxls":
                                    listMT = DoExcelScore(listMT, lttModel);
                                    break;
                                case "wpsppt":
                                    listMT = DoPptScore(listMT, lttModel);
                                    break;
                                default:
                                    // DoScore takes no list, so listMT stays empty here. For a
                                    // jiexi question this sums to 0, and its json_score_point is
                                    // replaced with the JSON of an empty list.
                                    DoScore(lttModel);
                                    break;
                            }

                            // Only jiexi-group questions are totalled and written back in this
                            // method; other groups add nothing to the totals here.
                            if (lttModel.group == "jiexi")
                            {
                                float fenshujiexi = 0;
                                foreach (match_table mt in listMT)
                                {
                                    // Rows with an empty Score, which the scorers leave that way
                                    // for unmatched points, are skipped. For example, three
                                    // matched rows of "2.5" sum to 7.5.
                                    if (mt.Score != string.Empty)
                                    {
                                        fenshujiexi = fenshujiexi + float.Parse(mt.Score.ToString());
                                    }
                                }
                                // The unrounded sum goes into the totals, while q.score gets the
                                // value after Utils.Round to zero places, so the two can differ by
                                // a fraction.
                                score_jiexi = score_jiexi + fenshujiexi;
                                score_total = score_total + fenshujiexi;

                                learn_question_jiexi_full q = (learn_question_jiexi_full)lttModel.data;
                                // Serializing listMT back onto the question keeps each point's
                                // UserValue, Value, IsMatch and Score with the saved question.
                                q.json_score_point = JsonHelper.ObjectToJSON(listMT);
                                q.score = (float)Utils.Round(fenshujiexi, 0);
                            }
                        }));
                    }

                    // Integer percentage, e.g. the first of 3 questions reports 33. UserState
                    // carries lttModel.m, which ProgressChanged shows as the question marker. A
                    // cancelled run breaks before reaching this line.
                    backgroundWorker_button.ReportProgress((i * 100) / listLtt.Count, lttModel.m.ToString());
                }
            }
            catch (System.Exception ex)
            {
                // The message is shown and the exception rethrown, so the BackgroundWorker stores
                // it in e.Error and RunWorkerCompleted skips saving.
                MessageBox.Show(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Raised by the BackgroundWorker on the context that started it. Updates the alert's text
        /// and progress bar from the marker and percentage passed by ReportProgress.
        /// </summary>
        void backgroundWorker_button_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            alert.Message = "第" + e.UserState.ToString() + "题自动评分中, 请稍等... " + e.ProgressPercentage.ToString() + "%";
            alert.ProgressValue = e.ProgressPercentage;
        }

        void backgroundWorker_button_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Acts only when the run was neither cancelled nor failed; otherwise nothing is saved
            // and this window stays open.
            if (!(e.Cancelled) && e.Error == null)
            {
                SymeTec.Model.learn_test_result results = new SymeTec.Model.learn_test_result();
                // For LAN users, a positive task_id saves with "Edit" and 2, and otherwise with
                // "Add" and 1. SaveLanResult returns the result id and fills results; for user
                // types other than these two, results stays a new empty learn_test_result.
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.局域网用户)
                {
                    if (task_id > 0)
                    {
                        result_id = SaveLanResult("Edit", "", 2, out results);
                    }
                    else
                    {
                        result_id = SaveLanResult("Add", "", 1, out results);
                    }
                    // The upload starts only after the save has returned, and runs on its own
                    // worker without being awaited before the window switch.
                    backgroundWorker_uploadToLanServer.RunWorkerAsync();
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.单机版用户)
                {
                    SaveLocalResult(out results);
                    // Reloads the local result table after saving so LoginUser.resultDT includes
                    // the result just written.
                    LoginUser.resultDT = DataLoadHelper.GetLocalTestResultData();
                }
                // MySQL cleanup starts for every user type, on its own worker, before the score
                // window opens.
                backgroundWorker_recycle.RunWorkerAsync();
                alert.Dispose();
                // The score window is made the application's main window and shown before CloseEx
                // closes this one.
                ScoreWindow mainwindow = new ScoreWindow(results);
                Application.Current.MainWindow = mainwindow;
                mainwindow.Show();
                CloseEx();
            }
        }

        /// <summary>
        /// Uploads the user's work folder for the current major to the LAN server's FTP path
        /// UserData/&lt;username&gt;/&lt;major&gt;/&lt;work path&gt;/, using the ftpuser and ftppwd
        /// app settings. The local folder is the same root that the scorers read answer files from.
        /// </summary>
        void backgroundWorker_uploadToLanServer_DoWork(object sender, DoWorkEventArgs e)
        {
            //学生端
            string fileinroot = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\";
            string fileinserver = "ftp://" + LoginUser.lanip + ":" + LoginUser.ftpport + "/UserData/" + LoginUser.username + "/" + LoginUser.cur_major_callindex + "/" + LoginUser.user_workpath + "/";
            FtpHelper.Upload(System.Configuration.ConfigurationManager.AppSettings["ftpuser"], System.Configuration.ConfigurationManager.AppSettings["ftppwd"], fileinroot, fileinserver);
        }

        /// <summary>
        /// Makes two passes over mysqlDbNameList. First every database named after a .sql file is
        /// dumped back into that file by BackupDB; then each one that still exists is dropped. The
        /// order matters, because dropping first would leave nothing to back up. For example, a
        /// file "shop.sql" maps to database "shop".
        /// </summary>
        void backgroundWorker_recycle_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < mysqlDbNameList.Count; i++)
            {
                string fileName = ((FileInfo)mysqlDbNameList[i]).FullName;
                string dbName = ((FileInfo)mysqlDbNameList[i]).Name.Replace(".sql", "");
                DbHelperMySQL.BackupDB("Server=localhost;Database=" + dbName + ";Uid=root;Pwd=" + LoginUser.mysqlpwd + ";charset=utf8",
                    fileName);
            }
            // Assigning the static connectionString, with no database named, affects every later
            // DbHelperMySQL call that uses it, not just the queries below.
            DbHelperMySQL.connectionString = "Server=localhost;Uid=root;Pwd=" + LoginUser.mysqlpwd + ";charset=utf8";
            for (int i = 0; i < mysqlDbNameList.Count; i++)
            {
                string dbName = ((FileInfo)mysqlDbNameList[i]).Name.Replace(".sql", "");
                // The name is escaped for the quoted LIKE string. In the drop statement backticks
                // are doubled, so the name stays a single quoted identifier.
                if (DbHelperMySQL.Query("show databases like '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(dbName) + "';").Tables[0].Rows.Count > 0)
                {
                    DbHelperMySQL.GetSingle("drop database `" + dbName.Replace("`", "``") + "`");
                }
            }
        }

        #endregion

        #region Win10 题型

        /// <summary>
        /// Splits standard_score equally over the distinct PropertyName values. For example, 10
        /// points with rows named A, A and B gives 2 names and 5 per matched row, so two matched A
        /// rows earn 10 between them. Only the user's samp1.x is read, through GetX.
        /// </summary>
        List<match_table> DoWinScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int standParCount = 0;
            float parValue = 0;
            // Any other software name returns the caller's list untouched.
            if (ltt.software.ToLower() == "win10" || ltt.software.ToLower() == "win10net")
            {
                learn_question_jiexi_full q = (learn_question_jiexi_full)ltt.data;
                List<match_table> list = JsonHelper.JSONToObject<List<match_table>>(q.json_score_point);
                // A null JSON result returns the list that was passed in, which is empty when
                // called from DoWork.
                if (list == null)
                {
                    return listMTResult;
                }
                ArrayList al = new ArrayList();
                FileInfo[] file;
                #region 
                // ArrayList.Contains uses case-sensitive string equality, so "Name" and "name"
                // count as two distinct names.
                foreach (match_table mt in list)
                {
                    if (!al.Contains(mt.PropertyName))
                    {
                        al.Add(mt.PropertyName);
                    }
                }
                #endregion

                standParCount = al.Count;
                parValue = (float)q.standard_score / standParCount;


                #region 答卷参考
                // The answer folder is user_fullpath, major, work path, "jiexi" and the question
                // id. A folder that does not exist makes GetFiles throw rather than return an
                // empty array.
                DirectoryInfo thisdir = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + q.id.ToString() + "\\");
                file = thisdir.GetFiles("samp1.x");
                if (file.Length == 0)
                {
                    // With no samp1.x the rows are scored as they came from the JSON, so any
                    // IsMatch already stored there still earns points below.
                    listMTResult = list;
                }
                else
                {
                    listMTResult = GetX(list, file, true);
                }
                #endregion
                // Score is set only on matched rows; the others keep whatever Score the JSON
                // carried.
                foreach (match_table mt in listMTResult)
                {
                    if (mt.IsMatch == 1)
                    {
                        mt.Score = parValue.ToString();
                    }
                }
            }
            return listMTResult;
        }

        #endregion

        #region Access 题型

        /// <summary>
        /// Runs two GetAccdbEx passes over the rows DoAccdbScore produced: the user's samp1.accdb
        /// first, then the standard &lt;id&gt;_sucaib_samp1.accdb under
        /// cache_path\major\test\parent_no. Each pass has its own cache folder for exported text.
        /// No Score is assigned here. If no user file is found, the first pass returns an empty
        /// list, so the standard pass has nothing to fill.
        /// </summary>
        List<match_table> DoAccdbScoreEx(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            if (ltt.software.ToLower() == "msaccess")
            {
                learn_question_jiexi_full q = (learn_question_jiexi_full)ltt.data;

                #region 答卷参考
                string userPath = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + q.id.ToString() + "\\";
                string userCachePath = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\cache\\" + q.id.ToString() + "\\";
                DirectoryInfo userDir = new DirectoryInfo(userPath);
                FileInfo[] userFiles = userDir.GetFiles("samp1.accdb");
                listMTResult = GetAccdbEx(listMTResult, userFiles, true, userCachePath, q.id);
                #endregion

                #region 标准答案
                string standPath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + ltt.parent_no + "\\";
                string standCachePath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + ltt.parent_no + "\\cache\\";
                DirectoryInfo standDir = new DirectoryInfo(standPath);
                FileInfo[] standFiles = standDir.GetFiles(q.id.ToString() + "_sucaib_samp1.accdb");
                listMTResult = GetAccdbEx(listMTResult, standFiles, false, standCachePath, q.id);
                #endregion
            }
            return listMTResult;
        }

        /// <summary>
        /// For each file, opens it through daoDb and resets the cache folder, then fills every
        /// row's UserValue (when IsUser) or Value. Rows whose ClassName is form, report or macro
        /// are exported as text and read as object properties. Rows whose ObjectName contains
        /// "form:", "report:" or "macro:" are read as control properties. Every row, including ones
        /// of other kinds left unchanged, is appended once per file.
        /// </summary>
        List<match_table> GetAccdbEx(List<match_table> listMT, FileInfo[] files, bool IsUser, string cachepath, int questionid)
        {
            List<match_table> listResult = new List<match_table>();
            // One AccessCode collects each exported text file through Add before any property is
            // read from it, across all rows and files.
            AccessCode accessCode = new AccessCode();
            foreach (FileInfo fi in files)
            {
                daoDb.OpenAccess(fi.FullName);
                // Before any export, the cache path is passed to DelDir when it exists and is
                // created when it does not.
                if (FileHelper.Exists(cachepath))
                {
                    FileHelper.DelDir(cachepath);
                }
                else
                {
                    FileHelper.CreateDirectory("", cachepath);
                }

                for (int i = 0; i < listMT.Count; i++)
                {
                    match_table mt = listMT[i];
                    string value = string.Empty;
                    string className = mt.ClassName.ToLower();
                    string objectName = mt.ObjectName.ToLower();
                    // The class check uses the lower-cased name, while SaveAsText and the property
                    // readers receive the row's original-case ClassName and ObjectName.
                    if (className == "form" || className == "report" || className == "macro")
                    {
                        string textFile = daoDb.SaveAsText(questionid, className, mt.ObjectName, cachepath);
                        // An empty path means nothing was exported. Only an "exists" row then gets
                        // "False"; other properties keep an empty value.
                        if (textFile != string.Empty)
                        {
                            accessCode.Add(textFile);
                            if (mt.PropertyName.ToLower() == "exists")
                            {
                                value = "True";
                            }
                            else if (className == "macro")
                            {
                                // Macros are read with the row's FieldName as well; forms and
                                // reports use only the property name.
                                value = accessCode.GetMacroProperty(questionid, mt.ClassName, mt.ObjectName, mt.FieldName, mt.PropertyName);
                            }
                            else
                            {
                                value = accessCode.GetProperty(questionid, mt.ClassName, mt.ObjectName, mt.PropertyName);
                            }
                        }
                        else if (mt.PropertyName.ToLower() == "exists")
                        {
                            value = "False";
                        }

                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            mt.Value = value;
                        }
                        // Object-level rows trim both sides before comparing; the control-level
                        // rows below only lower-case them.
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;
                    }
                    else if (objectName.Contains("form:") || objectName.Contains("report:") || objectName.Contains("macro:"))
                    {
                        // Control rows are chosen by the text in ObjectName, but the export still
                        // uses the row's ClassName, and GetCtrlProperty reads from the accumulated
                        // exports.
                        string textFile = daoDb.SaveAsText(questionid, className, mt.ObjectName, cachepath);
                        if (textFile != string.Empty)
                        {
                            accessCode.Add(textFile);
                            value = accessCode.GetCtrlProperty(questionid, mt.ClassName, mt.ObjectName, mt.PropertyName);
                        }

                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            mt.Value = value;
                        }
                        // Control-level checks recompute IsMatch on every pass, so the standard
                        // pass decides the final result.
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                    }
                    // Every row is appended, including ones matching neither branch, whose values
                    // and IsMatch stay as they were.
                    listResult.Add(mt);
                }
                // The database is closed after each file, so the next file's OpenAccess starts
                // from a fresh connection.
                daoDb.CloseAccess();
            }
            return listResult;
        }

        #endregion

        #region Photoshop 题型

        /// <summary>
        /// Unlike the Windows, C and Python scorers, this one splits standard_score over the total
        /// row count, e.g. 12 points over 4 rows gives 3 per matched row. It reads the user's
        /// samp1.psd and the standard &lt;id&gt;_sucaib_samp1.psd from
        /// cache_path\major\cur_test_source\tag through GetPsd, user pass first.
        /// </summary>
        List<match_table> DoPsdScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int standParCount = 0;
            float parValue = 0;
            if (ltt.software.ToLower() == "photoshop")
            {
                learn_question_jiexi_full q = (learn_question_jiexi_full)ltt.data;
                List<match_table> list = JsonHelper.JSONToObject<List<match_table>>(q.json_score_point);
                if (list == null)
                {
                    return listMTResult;
                }

                standParCount = list.Count;
                parValue = (float)q.standard_score / standParCount;

                #region 答卷参考
                DirectoryInfo thisdir = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + q.id.ToString() + "\\");
                FileInfo[] file = thisdir.GetFiles("samp1.psd");
                // A missing file only shows a warning; GetPsd still runs with an empty array.
                if (file.Length == 0)
                {
                    MessageBox.Show("考生答卷文件缺失，将导致评分失败！", "错误提示");
                }
                listMTResult = GetPsd(list, file, true);
                #endregion

                #region 标准答案
                // The standard folder here is keyed by ltt.tag, where the C and Python scorers use
                // parent_no.
                DirectoryInfo standdir = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_test_source + "\\" + ltt.tag.ToString() + "\\");
                FileInfo[] standfile = standdir.GetFiles(q.id.ToString() + "_sucaib_samp1.psd");
                if (standfile.Length == 0)
                {
                    MessageBox.Show("标准答案文件缺失，将导致评分失败！", "错误提示");
                }
                listMTResult = GetPsd(listMTResult, standfile, false);
                #endregion
            }
            // This loop sits outside the software check, so with any other name parValue stays 0
            // and matched rows get the score "0".
            foreach (match_table mt in listMTResult)
            {
                if (mt.IsMatch == 1)
                {
                    mt.Score = parValue.ToString();
                }
            }
            return listMTResult;
        }

        #endregion

        #region C 语言题型

        /// <summary>
        /// Uses the same distinct-PropertyName share as DoWinScore, then runs GetC on the user's
        /// samp1.c and on the standard &lt;id&gt;_sucaib_samp1.c under
        /// cache_path\major\cur_test_source\parent_no. The standard pass receives the rows returned
        /// by the user pass.
        /// </summary>
        List<match_table> DoVcScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int standParCount = 0;
            float parValue = 0;
            if (ltt.software.ToLower() == "msdev")
            {
                learn_question_jiexi_full q = (learn_question_jiexi_full)ltt.data;
                List<match_table> list = JsonHelper.JSONToObject<List<match_table>>(q.json_score_point);
                if (list == null)
                {
                    return listMTResult;
                }
                ArrayList al = new ArrayList();
                foreach (match_table mt in list)
                {
                    if (!al.Contains(mt.PropertyName))
                    {
                        al.Add(mt.PropertyName);
                    }
                }

                standParCount = al.Count;
                parValue = (float)q.standard_score / standParCount;

                #region 答卷参考
                DirectoryInfo thisdir = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + q.id.ToString() + "\\");
                FileInfo[] file = thisdir.GetFiles("samp1.c");
                // A missing answer only warns. GetC over an empty array returns an empty list, so
                // the standard pass then has no rows and the question earns nothing.
                if (file.Length == 0)
                {
                    MessageBox.Show("友情提示：考生答卷不存在！");
                }
                listMTResult = GetC(list, file, true);
                #endregion

                #region 标准答案
                DirectoryInfo standdir = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_test_source + "\\" + ltt.parent_no + "\\");
                FileInfo[] standfile = standdir.GetFiles(q.id.ToString() + "_sucaib_samp1.c");
                if (standfile.Length == 0)
                {
                    MessageBox.Show("友情提示：结果素材不存在！");
                }
                listMTResult = GetC(listMTResult, standfile, false);
                #endregion

                foreach (match_table mt in listMTResult)
                {
                    if (mt.IsMatch == 1)
                    {
                        mt.Score = parValue.ToString();
                    }
                }
            }
            return listMTResult;
        }

        /// <summary>
        /// Parses each file into CodeHelper chunks and counts only flag-2 chunks as answer code.
        /// The PropertyName decides the row kind, checked in order: a leading uppercase "B" marks a
        /// blank number; "compile" builds the file with tcc; "input" runs the built exe on
        /// bracketed inputs; "key" requires bracketed keywords. Other rows pass through unchanged.
        /// </summary>
        List<match_table> GetC(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            foreach (FileInfo fi in file)
            {
                string fileName = fi.FullName;
                List<CodeHelper> codeList = FileHelper.GetCFile(fileName);
                for (int i = 0; i < listMT.Count; i++)
                {
                    string value = string.Empty;
                    match_table mt = listMT[i];
                    // An empty PropertyName makes Substring throw here, before any other branch is
                    // tried.
                    if (mt.PropertyName.Substring(0, 1) == "B")
                    {
                        //第几处填空
                        int blankNo = int.Parse(mt.PropertyName.Substring(1));
                        // Counts down on each flag-2 chunk and takes the chunk where the count
                        // reaches zero. For "B2" with chunks flagged 1, 2, 1, 2 the count hits
                        // zero at the fourth chunk. With fewer flag-2 chunks than the number, the
                        // value stays empty.
                        foreach (CodeHelper ch in codeList)
                        {
                            if (ch.flag == 2)
                            {
                                blankNo--;
                            }
                            if (blankNo == 0)
                            {
                                value = ch.code;
                                break;
                            }
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            // On the standard pass, Value is rebuilt from the standard chunk
                            // through Utils.ReplaceStr with the "【?】" marker and the row's
                            // previous Value, so the Value stored in the JSON is an input here.
                            mt.Value = Utils.ReplaceStr(value, "【?】", mt.Value);
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;
                    }
                    else if (mt.PropertyName.ToLower() == "compile")
                    {
                        // Compiles only when at least one flag-2 chunk has non-blank code; an
                        // unfilled answer gives "" on both passes.
                        int codeCount = 0;
                        foreach (CodeHelper ch in codeList)
                        {
                            if (ch.flag == 2 && ch.code.Trim().Length > 0)
                            {
                                codeCount++;
                            }
                        }
                        if (codeCount > 0)
                        {
                            string exeName = fileName.Replace(".c", ".exe");
                            Process p = new Process();
                            // The old exe is deleted before tcc starts, so File.Exists afterwards
                            // reflects this compile only. Success is judged by whether the exe
                            // appears, not by the exit code.
                            p.StartInfo.FileName = LoginUser.root_path + "\\MineVoUserEx\\tcc\\tcc.exe";
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = true;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.RedirectStandardError = true;
                            p.StartInfo.CreateNoWindow = false;
                            p.StartInfo.Arguments = "\"" + fileName + "\" -o \"" + exeName + "\"";
                            File.Delete(exeName);
                            p.Start();
                            p.WaitForExit();
                            // The user side writes "True" or "", while the standard side writes
                            // "True" or "False". A failed user compile ("") therefore never
                            // matches a failed standard compile ("false").
                            if (IsUser)
                            {
                                value = File.Exists(exeName) ? "True" : "";
                            }
                            else
                            {
                                value = File.Exists(exeName).ToString();
                            }
                        }
                        else
                        {
                            value = "";
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            mt.Value = value;
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;
                        mt.Remarks = "编译是否通过";
                    }
                    else if (mt.PropertyName.ToLower().Contains("input"))
                    {
                        // Runs the exe left by an earlier compile row for the same file. If it
                        // does not exist, Start throws and the catch leaves the value empty.
                        try
                        {
                            string exeName = fileName.Replace(".c", ".exe");
                            Process p = new Process();
                            p.StartInfo.FileName = exeName;
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = true;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.RedirectStandardError = true;
                            p.StartInfo.CreateNoWindow = false;
                            p.StartInfo.Arguments = "";
                            p.Start();
                            StreamWriter input = p.StandardInput;
                            string propName = mt.PropertyName;
                            // Takes the text between the first '[' and the last ']' and writes
                            // each "]["-separated part as a line to stdin; "input[3][4]" sends "3"
                            // and then "4". Without brackets the length becomes negative,
                            // Substring throws, and the catch leaves the value empty.
                            string inputText = propName.Substring(propName.IndexOf('[') + 1, propName.LastIndexOf(']') - propName.IndexOf('[') - 1);
                            if (inputText.Length > 0)
                            {
                                string[] inputs = Utils.SplitString(inputText, "][");
                                for (int j = 0; j < inputs.Length; j++)
                                {
                                    input.WriteLine(inputs[j]);
                                }
                            }
                            // The whole standard output becomes the value; stdin is closed only
                            // after the output has been read.
                            value = p.StandardOutput.ReadToEnd();
                            input.Close();
                            p.WaitForExit();
                        }
                        catch
                        {
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            // Empty standard output becomes the "运行错误！" text, so an empty user
                            // output cannot match it. Both sides are compared without lower-casing
                            // or trimming, unlike blank and compile rows.
                            mt.Value = value.Trim() != string.Empty ? value : "运行错误！";
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue, mt.Value) ? 1 : 0;
                        mt.Remarks = "输出结果";
                    }
                    else if (mt.PropertyName.ToLower().Contains("key"))
                    {
                        string propName = mt.PropertyName;
                        // The keys keep their case, as the code chunks do, so a key matches code
                        // written in the same case.
                        string[] keys = Utils.SplitString(propName.Substring(propName.IndexOf('[') + 1, propName.LastIndexOf(']') - propName.IndexOf('[') - 1), "][");
                        // Each bracketed key must occur in at least one flag-2 chunk; the first
                        // key found nowhere ends the search as false. "key[printf][for]" needs
                        // both.
                        bool hasAllKeys = true;
                        for (int j = 0; j < keys.Length; j++)
                        {
                            int keyCount = 0;
                            foreach (CodeHelper ch in codeList)
                            {
                                if (ch.flag == 2 && ch.code.Contains(keys[j]))
                                {
                                    keyCount++;
                                }
                            }
                            if (keyCount == 0)
                            {
                                hasAllKeys = false;
                                break;
                            }
                        }
                        if (IsUser)
                        {
                            // User "True" or "" against standard "True" or "False" means a user
                            // file lacking a key never matches, even when the standard file lacks
                            // it too.
                            value = hasAllKeys ? "True" : "";
                            mt.UserValue = value;
                        }
                        else
                        {
                            value = hasAllKeys ? "True" : "False";
                            mt.Value = value;
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue, mt.Value) ? 1 : 0;
                        mt.Remarks = "是否含有必要关键字";
                    }
                    // Every row is appended; those matching no branch keep their values and
                    // IsMatch.
                    listResult.Add(mt);
                }
            }
            return listResult;
        }

        #endregion

        #region Python 题型

        /// <summary>
        /// Same shape as DoVcScore: the distinct-PropertyName share, then GetPython on the user's
        /// samp1.py and the standard &lt;id&gt;_sucaib_samp1.py under
        /// cache_path\major\cur_test_source\parent_no.
        /// </summary>
        List<match_table> DoPythonScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            int standParCount = 0;
            float parValue = 0;
            if (ltt.software.ToLower() == "python")
            {
                learn_question_jiexi_full q = (learn_question_jiexi_full)ltt.data;
                List<match_table> list = JsonHelper.JSONToObject<List<match_table>>(q.json_score_point);
                if (list == null)
                {
                    return listMTResult;
                }
                ArrayList al = new ArrayList();
                foreach (match_table mt in list)
                {
                    if (!al.Contains(mt.PropertyName))
                    {
                        al.Add(mt.PropertyName);
                    }
                }

                standParCount = al.Count;
                parValue = (float)q.standard_score / standParCount;

                #region 答卷参考
                DirectoryInfo thisdir = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + q.id.ToString() + "\\");
                FileInfo[] file = thisdir.GetFiles("samp1.py");
                // A missing answer only warns; GetPython then returns an empty list and the
                // question earns nothing.
                if (file.Length == 0)
                {
                    MessageBox.Show("友情提示：考生答卷不存在！");
                }
                listMTResult = GetPython(list, file, true);
                #endregion

                #region 标准答案
                DirectoryInfo standdir = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_test_source + "\\" + ltt.parent_no + "\\");
                FileInfo[] standfile = standdir.GetFiles(q.id.ToString() + "_sucaib_samp1.py");
                if (standfile.Length == 0)
                {
                    MessageBox.Show("友情提示：结果素材不存在！");
                }
                listMTResult = GetPython(listMTResult, standfile, false);
                #endregion

                foreach (match_table mt in listMTResult)
                {
                    if (mt.IsMatch == 1)
                    {
                        mt.Score = parValue.ToString();
                    }
                }
            }
            return listMTResult;
        }

        /// <summary>
        /// Uses the same row kinds and blank counting as GetC, but parses the file with
        /// GetPythonFile and runs it with the interpreter path from
        /// SoftwareOperator.TryGetSoftwarePath("PYTHON").
        /// </summary>
        List<match_table> GetPython(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listResult = new List<match_table>();
            foreach (FileInfo fi in file)
            {
                string fileName = fi.FullName;
                List<CodeHelper> codeList = FileHelper.GetPythonFile(fileName);
                for (int i = 0; i < listMT.Count; i++)
                {
                    string value = string.Empty;
                    match_table mt = listMT[i];
                    if (mt.PropertyName.Substring(0, 1) == "B")
                    {
                        //第几处填空
                        int blankNo = int.Parse(mt.PropertyName.Substring(1));
                        foreach (CodeHelper ch in codeList)
                        {
                            if (ch.flag == 2)
                            {
                                blankNo--;
                            }
                            if (blankNo == 0)
                            {
                                value = ch.code;
                                break;
                            }
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            mt.Value = Utils.ReplaceStr(value, "【?】", mt.Value);
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;
                    }
                    else if (mt.PropertyName.ToLower() == "compile")
                    {
                        int codeCount = 0;
                        foreach (CodeHelper ch in codeList)
                        {
                            if (ch.flag == 2 && ch.code.Trim().Length > 0)
                            {
                                codeCount++;
                            }
                        }
                        // Here "compile" runs the whole script and passes when nothing is written
                        // to stderr. Both passes store the bool as text, unlike GetC where a user
                        // failure is "".
                        if (codeCount > 0)
                        {
                            string pythonPath = string.Empty;
                            SoftwareOperator.TryGetSoftwarePath("PYTHON", out pythonPath);
                            Process p = new Process();
                            p.StartInfo.FileName = pythonPath;
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = true;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.RedirectStandardError = true;
                            p.StartInfo.CreateNoWindow = false;
                            p.StartInfo.Arguments = "\"" + fileName + "\"";
                            p.Start();
                            // Stderr is read to the end before waiting, so the check covers
                            // everything the script wrote there until it closed the stream.
                            string error = p.StandardError.ReadToEnd();
                            p.WaitForExit();
                            value = string.IsNullOrEmpty(error).ToString();
                        }
                        else
                        {
                            value = "";
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            mt.Value = value;
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower().Trim(), mt.Value.ToLower().Trim()) ? 1 : 0;
                        mt.Remarks = "语法检查是否通过";
                    }
                    else if (mt.PropertyName.ToLower().Contains("input"))
                    {
                        // Input rows run the script directly, so unlike GetC they need no earlier
                        // compile row. Inputs are taken from the brackets as in GetC, and any
                        // exception leaves the value empty.
                        try
                        {
                            string pythonPath = string.Empty;
                            SoftwareOperator.TryGetSoftwarePath("PYTHON", out pythonPath);
                            Process p = new Process();
                            p.StartInfo.FileName = pythonPath;
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = true;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.RedirectStandardError = true;
                            p.StartInfo.CreateNoWindow = false;
                            p.StartInfo.Arguments = "\"" + fileName + "\"";
                            p.Start();
                            StreamWriter input = p.StandardInput;
                            string propName = mt.PropertyName;
                            string inputText = propName.Substring(propName.IndexOf('[') + 1, propName.LastIndexOf(']') - propName.IndexOf('[') - 1);
                            if (inputText.Length > 0)
                            {
                                string[] inputs = Utils.SplitString(inputText, "][");
                                for (int j = 0; j < inputs.Length; j++)
                                {
                                    input.WriteLine(inputs[j]);
                                }
                            }
                            value = p.StandardOutput.ReadToEnd();
                            input.Close();
                            p.WaitForExit();
                        }
                        catch
                        {
                        }
                        if (IsUser)
                        {
                            mt.UserValue = value;
                        }
                        else
                        {
                            // Empty standard output becomes "运行错误！", and both sides are compared
                            // as read, without trimming or lower-casing.
                            mt.Value = value.Trim() != string.Empty ? value : "运行错误！";
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue, mt.Value) ? 1 : 0;
                        mt.Remarks = "输出结果";
                    }
                    else if (mt.PropertyName.ToLower().Contains("key"))
                    {
                        string propName = mt.PropertyName;
                        // Same key rule as GetC: each bracketed key, as written, must appear in
                        // some flag-2 chunk.
                        string[] keys = Utils.SplitString(propName.Substring(propName.IndexOf('[') + 1, propName.LastIndexOf(']') - propName.IndexOf('[') - 1), "][");
                        bool hasAllKeys = true;
                        for (int j = 0; j < keys.Length; j++)
                        {
                            int keyCount = 0;
                            foreach (CodeHelper ch in codeList)
                            {
                                if (ch.flag == 2 && ch.code.Contains(keys[j]))
                                {
                                    keyCount++;
                                }
                            }
                            if (keyCount == 0)
                            {
                                hasAllKeys = false;
                                break;
                            }
                        }
                        if (IsUser)
                        {
                            // User "True" or "" against standard "True" or "False", so a missing
                            // user key never matches.
                            value = hasAllKeys ? "True" : "";
                            mt.UserValue = value;
                        }
                        else
                        {
                            value = hasAllKeys ? "True" : "False";
                            mt.Value = value;
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue, mt.Value) ? 1 : 0;
                        mt.Remarks = "是否含有必要关键字";
                    }
                    // Every row is appended once per file, including rows of kinds not handled
                    // above.
                    listResult.Add(mt);
                }
            }
            return listResult;
        }

        #endregion

        #endregion
    }
}
