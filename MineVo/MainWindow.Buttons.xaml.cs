/*
 * Handles the exam window's question-level buttons and part of the grading. Each question's status
 * holds two bit flags, 1 for answered and 2 for marked. The mark and answer handlers set these
 * flags, repaint the current navigation button and call TotalAnswerStatus, which refreshes the
 * counters that the submit prompt later reads. The answer and Navicat handlers open the tool for
 * the current question from its material folder, rebuilding any MySQL databases first, then hide
 * this window behind a topmost MiniWindow. DoScore grades choice questions into running score
 * fields, and DoAccdbScore runs GetAccdb twice, first on the examinee's Access file and then on
 * the reference file, to fill and compare each scoring point.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.DBUtility;
using MineVo.UI;
using MineVo.WinForms;
using System.Windows.Media.Animation;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Threading;

namespace MineVo
{
    public partial class MainWindow : Window
    {
        #region 按钮事件

        /// <summary>
        /// Toggles the marked flag (bit 2) of the current question and shows it on its navigation
        /// button: bold red when marked, normal black otherwise. The button caption switches to the
        /// opposite action. The bit test guards both the add and the subtract, so status never
        /// gains or loses 2 twice. With status 1 (answered), marking gives 3 and unmarking returns
        /// it to 1.
        /// </summary>
        private void btnMark_Click(object sender, RoutedEventArgs e)
        {
            if ((curQuestion.status & 2) != 2)
            {
                curQuestion.status += 2;
                curQuestionNavButton.FontWeight = FontWeights.Black;
                curQuestionNavButton.Foreground = (SolidColorBrush)Brushes.Red;
                btnMark.Content = "取消标记(F3)";
            }
            else
            {
                curQuestion.status -= 2;
                curQuestionNavButton.FontWeight = FontWeights.Normal;
                curQuestionNavButton.Foreground = (SolidColorBrush)Brushes.Black;
                btnMark.Content = "标记(F3)";
            }
            // Recounts from the whole list instead of adjusting one counter, so the totals stay
            // consistent whichever flag changed.
            TotalAnswerStatus();
        }

        /// <summary>
        /// Rebuilds the three counters over every question in listLtt and writes them to the status
        /// text blocks. A question counts as done when bit 1 is set and as not done otherwise, so
        /// total_yes plus total_no always equals the list's count. Marked questions are counted
        /// separately. For statuses 0, 1, 2 and 3 the result is yes 2, no 2, mark 2. An empty list
        /// shows zeros.
        /// </summary>
        private void TotalAnswerStatus()
        {
            // The counters are fields, so they must be reset here or the previous call's counts
            // would carry over.
            total_yes = 0;
            total_no = 0;
            total_mark = 0;
            foreach (learn_test_treeview ltt in listLtt)
            {
                if ((ltt.status & 1) == 1)
                {
                    total_yes++;
                }
                else
                {
                    total_no++;
                }
                if ((ltt.status & 2) == 2)
                {
                    total_mark++;
                }
            }
            tbTotalYes.Text = total_yes.ToString();
            tbTotalNo.Text = total_no.ToString();
            tbTotalMark.Text = total_mark.ToString();
        }

        /// <summary>
        /// Finds the navigation button whose tagged question has the same n as curQuestion, stores
        /// it in curQuestionNavButton and gives it keyboard focus. All nine panels are scanned in
        /// full with no early exit, so if several buttons carry the same n, the last one found
        /// wins. Every child of these panels must be a Button tagged with a learn_test_treeview;
        /// any other child makes the foreach cast or the tag lookup throw. If nothing matches,
        /// curQuestionNavButton keeps its earlier value.
        /// </summary>
        private void FocusQuestionNavButton()
        {
            foreach (Button btn in wpDanxuan.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }
            foreach (Button btn in wpDuoxuan.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }
            foreach (Button btn in wpPanduan.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpWindows.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpNetwork.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpWPS.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpC.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpMySQL.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }

            foreach (Button btn in wpPhotoshop.Children)
            {
                if ((btn.Tag as learn_test_treeview).n == curQuestion.n)
                {
                    curQuestionNavButton = btn;
                    btn.Focus();
                }
            }
        }

        /// <summary>
        /// 答案按钮事件
        /// </summary>
        public void btnAnswer_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the current software name. Win10 and Edge start a simulator on samp1.x
            // from the material folder. EXPLORER opens the folder itself. MYSQL rebuilds the
            // databases and opens the command-line client. Every other name starts the configured
            // program once per material file with the question's extension. Any exception reaches
            // the single catch and its message; in every case the finally block marks the question
            // answered.
            try
            {
                if (software == "Win10")
                {
                    // Environment.CurrentDirectory is the process working directory, not
                    // necessarily the executable's folder, so these simulator paths follow
                    // wherever the process was started from.
                    string exePath = System.Environment.CurrentDirectory + "\\Simulator\\XWin10.exe";
                    string path = sucaia_path + "\\samp1.x";
                    Process.Start(exePath, path);
                }
                else if (software == "Edge")
                {
                    string exePath = System.Environment.CurrentDirectory + "\\Simulator\\XEdge.exe";
                    string path = sucaia_path + "\\samp1.x";
                    Process.Start(exePath, path);
                }
                else if (software == "EXPLORER")
                {
                    Process.Start("explorer.exe", sucaia_path);
                }
                else if (software == "MYSQL")
                {
                    DirectoryInfo di = new DirectoryInfo(sucaia_path);
                    // Only files named db_*.sql count as database scripts. With none, the else
                    // branch reports missing material and returns, and the finally block still
                    // marks the question answered.
                    FileInfo[] fis = di.GetFiles("db_*.sql");
                    if (fis.Length > 0)
                    {
                        // The database name is the file name without its extension. The name is
                        // escaped twice: once as a backquoted identifier for DDL, and once as a
                        // string literal for SHOW DATABASES ... LIKE. Each db_*.sql file gives the
                        // name used for its own drop check and import in the loop below.
                        string dbname = fis[0].Name.Replace(fis[0].Extension, "");
                        // For a name such as a`b the identifier becomes `a``b`. For the literal,
                        // each quote and each backslash is doubled, so o'k becomes o''k.
                        string dbident = "`" + dbname.Replace("`", "``") + "`";
                        string dbliteral = dbname.Replace("\\", "\\\\").Replace("'", "''");
                        // Only the first script found is recorded in mysqlDbNameList, even when
                        // the loop below imports several.
                        if (!mysqlDbNameList.Contains(fis[0]))
                        {
                            mysqlDbNameList.Add(fis[0]);
                        }
                        try
                        {
                            // Derives my.ini from the data path by collapsing the "\Data\"
                            // segment. For example, D:\db\Data\ becomes D:\db\, giving
                            // D:\db\my.ini.
                            string mysqlmyiniPath = LoginUser.mysqldatapath.Replace("\\Data\\", "\\") + "my.ini";
                            // The worker runs DataLoadHelper's MySQL start-up handlers.
                            // RunWorkerAsync returns at once, and the import below runs on this
                            // thread without waiting for the worker to finish.
                            BackgroundWorker backgroundWorker = new BackgroundWorker();
                            backgroundWorker.WorkerReportsProgress = true;
                            backgroundWorker.WorkerSupportsCancellation = true;
                            backgroundWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.StartMySQLWorker_DoWork);
                            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.StartMySQLWorker_ProgressChanged);
                            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.StartMySQLWorker_Completed);
                            backgroundWorker.RunWorkerAsync();
                            if (fis.Length > 0)
                            {
                                // The static connection string is overwritten here and stays set
                                // for later DbHelperMySQL calls. It names no database, so the drop
                                // and create statements can run as root on localhost.
                                DbHelperMySQL.connectionString = "Server=localhost;Uid=root;Pwd=" + LoginUser.mysqlpwd + ";charset=utf8";
                                // Each script rebuilds its database from nothing: an existing
                                // database of that name is dropped, then the database is created,
                                // selected with use and filled by the script text in one batch.
                                foreach (FileInfo fi in fis)
                                {
                                    StringBuilder strBuilder = new StringBuilder();
                                    string Createsql = FileHelper.GetTxtFile(fi.FullName);
                                    // The names are recomputed from each file, replacing the
                                    // values taken from fis[0] above.
                                    dbname = fi.Name.Replace(fi.Extension, "");
                                    dbident = "`" + dbname.Replace("`", "``") + "`";
                                    dbliteral = dbname.Replace("\\", "\\\\").Replace("'", "''");
                                    // Any row returned means a database by that name is present,
                                    // which triggers the drop.
                                    if (DbHelperMySQL.Query("show databases like '" + dbliteral + "';").Tables[0].Rows.Count > 0)
                                    {
                                        DbHelperMySQL.GetSingle("drop database " + dbident);
                                    }
                                    strBuilder.Append("create database " + dbident + ";");
                                    strBuilder.Append("use " + dbident + ";");
                                    strBuilder.Append(Createsql);
                                    // A dedicated connection runs the create, use and script batch
                                    // inside one transaction. On any error the rollback runs and
                                    // the exception is swallowed, so the loop moves on to the next
                                    // file without a message.
                                    using (MySql.Data.MySqlClient.MySqlConnection connection = new MySql.Data.MySqlClient.MySqlConnection(DbHelperMySQL.connectionString))
                                    {
                                        connection.Open();
                                        using (var mytransaction = connection.BeginTransaction())
                                        {
                                            try
                                            {
                                                DbHelperMySQL.ExecuteSql(connection, mytransaction, strBuilder.ToString());
                                                mytransaction.Commit();
                                            }
                                            catch
                                            {
                                                mytransaction.Rollback();
                                            }
                                        }
                                    }
                                }
                            }
                            // Opens the mysql client with the derived my.ini as its defaults file,
                            // the root user and utf8. The bare -p makes the client prompt for the
                            // password.
                            Process.Start("\"" + LoginUser.mysqlpath + "\\mysql.exe\"", "\"--defaults-file=" + mysqlmyiniPath + "\" \"-uroot\" \"-p\" \"--default-character-set=utf8\"");
                        }
                        catch (Exception ex)
                        {
                            // Errors in the worker setup, in opening an import connection or in
                            // starting the client land here; the outer finally still runs.
                            System.Windows.MessageBox.Show("启动MySQL失败，原因：" + ex.Message, "错误提示");
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("未发现任何素材，请确定试题完整性！", "错误提示");
                        return;
                    }
                }
                else
                {
                    // Every file in the material folder ending in file_ext is opened, one process
                    // per file. An empty file_ext gives the pattern "*", which matches every file.
                    DirectoryInfo di = new DirectoryInfo(sucaia_path);
                    FileInfo[] fis = di.GetFiles("*" + file_ext);
                    foreach (FileInfo fi in fis)
                    {
                        string filename = fi.Name;
                        string filepath = fi.FullName;
                        string software_path = string.Empty;
                        // A C question is opened through its project file instead of the source.
                        // cplatform "0" switches to samp1.dev with DEVCPP, and "1" switches to
                        // samp1.sln with VCExpress. Any other value keeps samp1.c and the current
                        // software. The software field itself is changed, so later handlers also
                        // see the new name.
                        if (fi.Name == "samp1.c")
                        {
                            if (LoginUser.cplatform == "0")
                            {
                                filepath = filepath.Replace("samp1.c", "samp1.dev");
                                software = "DEVCPP";
                            }
                            else if (LoginUser.cplatform == "1")
                            {
                                filepath = filepath.Replace("samp1.c", "samp1.sln");
                                software = "VCExpress";
                            }
                        }
                        // The path is quoted so that spaces keep it as one argument. For samp1.py
                        // the quoted path is preceded by -m idlelib.idle, giving arguments such as
                        // -m idlelib.idle "X:\work\samp1.py".
                        filepath = "\"" + filepath + "\"";
                        if (fi.Name == "samp1.py")
                        {
                            filepath = "-m idlelib.idle " + filepath;
                        }
                        // The executable comes from SoftwareOperator. For WPS, the launcher path
                        // under office6 is appended to the returned folder.
                        SoftwareOperator.TryGetSoftwarePath(software, out software_path);
                        if (software == "WPS")
                        {
                            software_path += "\\office6\\ksolaunch.exe";
                        }
                        // With UseShellExecute false, FileName must name an executable rather than
                        // a document. CreateNoWindow only affects console programs.
                        ProcessStartInfo psi = new ProcessStartInfo()
                        {
                            FileName = software_path,
                            Arguments = filepath,
                            UseShellExecute = false,
                            CreateNoWindow = true,
                        };
                        Process.Start(psi);
                    }
                }
                // The main window is collapsed, and a topmost MiniWindow, given a reference to
                // this window, takes its place while the examinee works.
                Visibility = Visibility.Collapsed;
                MiniWindow miniWin = new MiniWindow(this);
                miniWin.Topmost = true;
                miniWin.Show();
            }
            catch
            {
                System.Windows.MessageBox.Show("答题失败！请检查软件环境是否配置正确。", "错误提示");
            }
            finally
            {
                // This runs even after a failed launch or the no-material return, so clicking the
                // answer button always sets the answered flag. The bit test stops status from
                // gaining 1 twice, and the button turns green (50, 205, 50).
                if ((curQuestion.status & 1) == 0)
                {
                    curQuestion.status += 1;
                    curQuestionNavButton.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
                }
                TotalAnswerStatus();
            }
        }

        /// <summary>
        /// navicat按钮事件
        /// </summary>
        private void btnNavicat_Click(object sender, RoutedEventArgs e)
        {
            // Performs the same database rebuild as the MYSQL branch of btnAnswer_Click, then
            // starts Navicat instead of the mysql client. Unlike that handler it has no finally,
            // so it never sets the answered flag or recounts. With no db_*.sql files it returns
            // before hiding the window.
            try
            {                
                DirectoryInfo di = new DirectoryInfo(sucaia_path);
                FileInfo[] fis = di.GetFiles("db_*.sql");
                if (fis.Length > 0)
                {
                    string dbname = fis[0].Name.Replace(fis[0].Extension, "");
                    string dbident = "`" + dbname.Replace("`", "``") + "`";
                    string dbliteral = dbname.Replace("\\", "\\\\").Replace("'", "''");
                    if (!mysqlDbNameList.Contains(fis[0]))
                    {
                        mysqlDbNameList.Add(fis[0]);
                    }
                    try
                    {
                        string mysqlmyiniPath = LoginUser.mysqldatapath.Replace("\\Data\\", "\\") + "my.ini";
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.WorkerReportsProgress = true;
                        backgroundWorker.WorkerSupportsCancellation = true;
                        backgroundWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.StartMySQLWorker_DoWork);
                        backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.StartMySQLWorker_ProgressChanged);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.StartMySQLWorker_Completed);
                        backgroundWorker.RunWorkerAsync();
                        if (fis.Length > 0)
                        {
                            // The static connection string is replaced in the same way as in
                            // btnAnswer_Click and stays set afterwards.
                            DbHelperMySQL.connectionString = "Server=localhost;Uid=root;Pwd=" + LoginUser.mysqlpwd + ";charset=utf8";
                            foreach (FileInfo fi in fis)
                            {
                                StringBuilder strBuilder = new StringBuilder();
                                string Createsql = FileHelper.GetTxtFile(fi.FullName);
                                dbname = fi.Name.Replace(fi.Extension, "");
                                dbident = "`" + dbname.Replace("`", "``") + "`";
                                dbliteral = dbname.Replace("\\", "\\\\").Replace("'", "''");
                                // Each database is dropped when present and then recreated from
                                // its script in one transaction. A failing script is rolled back
                                // silently.
                                if (DbHelperMySQL.Query("show databases like '" + dbliteral + "';").Tables[0].Rows.Count > 0)
                                {
                                    DbHelperMySQL.GetSingle("drop database " + dbident);
                                }
                                strBuilder.Append("create database " + dbident + ";");
                                strBuilder.Append("use " + dbident + ";");
                                strBuilder.Append(Createsql);
                                using (MySql.Data.MySqlClient.MySqlConnection connection = new MySql.Data.MySqlClient.MySqlConnection(DbHelperMySQL.connectionString))
                                {
                                    connection.Open();
                                    using (var mytransaction = connection.BeginTransaction())
                                    {
                                        try
                                        {
                                            DbHelperMySQL.ExecuteSql(connection, mytransaction, strBuilder.ToString());
                                            mytransaction.Commit();
                                        }
                                        catch
                                        {
                                            mytransaction.Rollback();
                                        }
                                    }
                                }
                            }
                        }
                        // Navicat starts only if navicat.exe exists under navicatpath. Otherwise a
                        // message is shown, but the window is still hidden below.
                        if (File.Exists(LoginUser.navicatpath + "\\navicat.exe"))
                        {
                            Process.Start("\"" + LoginUser.navicatpath + "\\navicat.exe\"", "");
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Navicat程序不存在！");
                        }                        
                    }
                    catch (Exception ex)
                    {
                        // After this message the handler carries on and still hides the window and
                        // shows MiniWindow.
                        System.Windows.MessageBox.Show("启动MySQL失败，原因：" + ex.Message, "错误提示");
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("未发现任何素材，请确定试题完整性！", "错误提示");
                    return;
                }
                // Uses Hidden here, where btnAnswer_Click uses Collapsed; both take the window out
                // of view.
                Visibility = Visibility.Hidden;
                MiniWindow miniWin = new MiniWindow(this);
                miniWin.Topmost = true;
                miniWin.Show();
            }
            catch(Exception ex)
            {
                // Errors from reading the material folder, such as a missing directory, land here.
                System.Windows.MessageBox.Show(ex.Message, "提示");
            }
        }

        /// <summary>
        /// folder按钮事件
        /// </summary>
        private void btnFolder_Click(object sender, RoutedEventArgs e)
        {
            string path = sucaia_path;
            try
            {
                // Existence is checked first so that a missing folder gets its own message; errors
                // from starting Explorer go to the catch.
                if (Directory.Exists(path))
                {
                    Process.Start("explorer.exe", path);
                }
                else
                {
                    System.Windows.MessageBox.Show("试题文件夹不存在，打开失败！", "错误提示");
                    return;
                }
            }
            catch
            {
                System.Windows.MessageBox.Show("试题文件夹打开失败！", "错误提示");
            }
        }

        /// <summary>
        /// 重做按钮事件
        /// </summary>
        private void btnRepeat_Click(object sender, RoutedEventArgs e)
        {
            // Restores the current question's working folder from the cached test material so it
            // can be answered again. Each cached file for curquestion_id is copied over the copy
            // in jiexi\<id>\. A samp1.zip is expanded and removed, and for C questions the project
            // template is unpacked beside the source. Any failure stops the loop and shows the
            // failure message.
            try
            {
                string path = sucaia_path;
                DirectoryInfo di = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\");
                // Material files are named "id_sucaia_file". Splitting on "_" gives the question
                // id at index 0; the target file name is all that follows "id_sucaia_", so a name
                // such as db_school.sql keeps its own "_".
                FileInfo[] fis = di.GetFiles(curquestion_id.ToString() + "_sucaia_*.*");
                if (fis.Length > 0)
                {
                    // A folder named by test_id is created under user_fullpath when material
                    // exists. The copies below go to a different path built from
                    // cur_major_callindex and user_workpath.
                    if (FileHelper.Exists(LoginUser.user_fullpath + test_id.ToString() + "\\") == false)
                    {
                        FileHelper.CreateDirectory(LoginUser.user_fullpath, (test_id.ToString() + "\\"));
                    }
                }
                foreach (FileInfo fi in fis)
                {
                    string filename = fi.Name;
                    string filepath = fi.FullName;
                    string[] name = filename.Split('_');
                    if (FileHelper.Exists(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + name[0] + "\\") == false)
                    {
                        FileHelper.CreateDirectory(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\", (LoginUser.user_workpath + "\\jiexi\\" + name[0] + "\\"));
                    }
                    // Overwrite is true, so redoing replaces the examinee's work. The target name
                    // drops the id and the 8 characters of "_sucaia_": for 12_sucaia_samp1.docx,
                    // name[0] is "12", 2 + 8 = 10, and Substring(10) gives samp1.docx.
                    File.Copy(filepath, LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + name[0] + "\\" + filename.Substring(name[0].Length + 8), true);

                    // 解压文件夹中的压缩文档
                    string zippath = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + name[0] + "\\";
                    // The archive is expanded into the same folder and then deleted, leaving only
                    // its contents.
                    if (File.Exists(zippath + "samp1.zip"))
                    {
                        string zipedDir = zippath + "samp1.zip";
                        string extractDir = zippath;
                        FastZip fastZip = new FastZip();
                        fastZip.ExtractZip(zipedDir, extractDir, "");
                        //删除压缩文档
                        File.Delete(zippath + "samp1.zip");
                    }

                    // C语言试题，解压项目模板
                    if (File.Exists(zippath + "samp1.c"))
                    {
                        // The template follows cplatform, as the project switch in btnAnswer_Click
                        // does: "0" takes devc.zip and "1" takes c.zip, both from Templates under
                        // the current directory.
                        string pPath = Environment.CurrentDirectory;
                        string zipedDir = string.Empty;
                        if (LoginUser.cplatform == "0")
                        {
                            zipedDir = pPath + "\\Templates\\devc.zip";
                        }
                        else if (LoginUser.cplatform == "1")
                        {
                            zipedDir = pPath + "\\Templates\\c.zip";
                        }
                        string extractDir = zippath;
                        FastZip fastZip = new FastZip();
                        fastZip.ExtractZip(zipedDir, extractDir, "");
                    }
                }
            }
            catch
            {
                System.Windows.MessageBox.Show("重做准备失败！", "提示");
                return;
            }
            // Reached whenever nothing threw, including when no cached files were found and the
            // loop did nothing.
            System.Windows.MessageBox.Show("重做准备成功，可以答题啦！", "提示");
        }
        
        /// <summary>
        /// exit按钮事件
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Starts the recycle worker, then deletes this attempt's work folder when task_id is
            // 0, no spt_ result row has this result_no, and no .t file sits beside the folder.
            // Errors are shown but do not stop the close: the timer is stopped and CloseEx runs
            // either way.
            try
            {
                backgroundWorker_recycle.RunWorkerAsync();
                // The work path is used inside a SQL string literal, so quotes are doubled and a
                // null path becomes empty; o'k gives result_no='o''k'.
                if (task_id == 0 && new sqlite_learn_test_result("spt_").Exists("result_no='" + (LoginUser.user_workpath ?? string.Empty).Replace("'", "''") + "'") == false)
                {
                    if (File.Exists(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + ".t") == false)
                    { 
                        FileHelper.DelDir(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "错误提示");
            }
            ShowTimer.Stop();
            CloseEx();
        }

        /// <summary>
        /// The prompt shows total_no as last computed by TotalAnswerStatus. Only OK goes on to
        /// HandIn; Cancel leaves the exam running.
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("您当前还有{0}道题目未做，确定交卷吗?", total_no.ToString());
            MessageBoxResult msg_result = XMessageBox.Show(sb.ToString(), "交卷", MessageBoxButton.OKCancel);
            if (msg_result == MessageBoxResult.OK)
            {
                HandIn();
            }
        }

        /// <summary>
        /// Stops the display timer and keeps a centred WinForms AlertForm in the alert field, with
        /// its Canceled event routed to buttonCancel_button_Click. Then it starts
        /// backgroundWorker_button.
        /// </summary>
        private void HandIn()
        {
            ShowTimer.Stop();
            alert = new AlertForm();
            alert.Canceled += new EventHandler<EventArgs>(this.buttonCancel_button_Click);
            alert.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            alert.Show();
            backgroundWorker_button.RunWorkerAsync();
        }
        #endregion

        #region 答案比对
        /// <summary>
        /// Grades one choice question by exact string equality of answer and standard_answer, so
        /// order and case count exactly as written. A match earns the full standard_score, which is
        /// added to the group's subtotal (danxuan, duoxuan or panduan) and to score_total; any
        /// other group adds only to the total. A mismatch sets the score to 0 and adds nothing. The
        /// sums are fields that only grow here, so each question must pass through once per grading
        /// run.
        /// </summary>
        private void DoScore(learn_test_treeview lttModel)
        {
            #region 获取类型
            // The cast requires data to hold a learn_question_xuan_full; any other type throws
            // InvalidCastException.
            learn_question_xuan_full model = (learn_question_xuan_full)lttModel.data;
            #endregion

            #region 选择题评分
            if (model.answer == model.standard_answer)
            {
                model.score = model.standard_score;
                model.is_correct = 1;
                if (lttModel.group == "danxuan")
                {
                    score_danxuan += model.score;
                }
                if (lttModel.group == "duoxuan")
                {
                    score_duoxuan += model.score;
                }
                if (lttModel.group == "panduan")
                {
                    score_panduan += model.score;
                }
                score_total += model.score;
            }
            else
            {
                model.score = 0;
                model.is_correct = 0;
            }
            #endregion
        }

        /// <summary>
        /// Access数据库评分
        /// </summary>
        /// <param name="listMTResult">评分结果</param>
        /// <param name="ltt">试题</param>
        /// <returns></returns>
        private List<match_table> DoAccdbScore(List<match_table> listMTResult, learn_test_treeview ltt)
        {
            // Scores one Access question by its JSON list of checkpoints, each worth an equal
            // share. GetAccdb first reads the examinee's samp1.accdb to fill UserValue, then reads
            // the reference file <id>_sucaib_samp1.accdb to fill Value and settle IsMatch. Only
            // matched checkpoints get the share written to Score. A question whose software is not
            // msaccess returns the input list unchanged.
            int pointcount = 0;
            float pointscore = 0;
            if (ltt.software.ToLower() == "msaccess")
            {
                learn_question_jiexi_full model = (learn_question_jiexi_full)ltt.data;
                List<match_table> modelList = JsonHelper.JSONToObject<List<match_table>>(model.json_score_point);
                // A null parse result returns the caller's list untouched.
                if (modelList == default(List<match_table>))
                {
                    return listMTResult;
                }
                pointcount = modelList.Count;
                // The cast to float comes before the division, so fractions are kept: a
                // standard_score of 10 over 4 points gives 2.5.
                pointscore = (float)model.standard_score / pointcount;

                DirectoryInfo dirUser = new DirectoryInfo(LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\jiexi\\" + model.id.ToString() + "\\");
                FileInfo[] fiUsers = dirUser.GetFiles("samp1.accdb");
                // A missing file only shows a notice. GetAccdb then gets an empty array and
                // returns an empty list, so the reference pass sees no checkpoints and the result
                // is empty.
                if (fiUsers.Length == 0)
                {
                    System.Windows.MessageBox.Show("友情提示：考生答卷不存在！");
                }
                listMTResult = GetAccdb(modelList, fiUsers, true);
                //调取标准答案的文件并获取相应的值
                DirectoryInfo dirResult = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_test_source + "\\" + ltt.parent_no + "\\");
                FileInfo[] fiResults = dirResult.GetFiles(model.id.ToString() + "_sucaib_samp1.accdb");
                // If the reference file is missing, the second pass returns an empty list and
                // nothing is scored.
                if (fiResults.Length == 0)
                {
                    System.Windows.MessageBox.Show("友情提示：结果素材不存在！");
                }
                // The second pass works on the same match_table objects as the first, so UserValue
                // from the first pass survives and the IsMatch set here is final.
                listMTResult = GetAccdb(listMTResult, fiResults, false);

                foreach (match_table mt in listMTResult)
                {
                    if (mt.IsMatch == 1)
                    {
                        // Score is stored as the text of the float share, for example "2.5".
                        // Unmatched checkpoints keep whatever Score they were parsed with.
                        mt.Score = pointscore.ToString();
                    }
                }
            }
            return listMTResult;
        }

        /// <summary>
        /// Opens each given Access file through daoDb and evaluates every checkpoint by its
        /// ClassName (table, relation, query or recordset) and PropertyName. The reading is written
        /// to UserValue when IsUser is true and to Value otherwise, then IsMatch compares the two.
        /// Checkpoints are changed in place and appended to a new list for each file, so several
        /// files would list each object more than once. An empty file array returns an empty list.
        /// </summary>
        private List<match_table> GetAccdb(List<match_table> listMT, FileInfo[] file, bool IsUser)
        {
            List<match_table> listMTResult = new List<match_table>();
            foreach (FileInfo fi in file)
            {
                string filename = fi.Name;
                string filepath = fi.FullName;
                // daoDb is a shared field. Each file is opened, scanned and closed before the next
                // one, so only one file is open at a time.
                daoDb.Open(filepath);
                for (int i = 0; i < listMT.Count; i++)
                {
                    match_table mt = listMT[i];
                    if (mt.ClassName.ToLower() == "table")
                    {
                        // The exists, isprimarykey and index checks ask daoDb about ObjectName and
                        // FieldName, turn the answer into text with ToString, and compare both
                        // sides lowercased through Utils.ComStr.
                        if (mt.PropertyName.ToLower() == "exists")
                        {
                            Utils.ChangeUTF8Space(mt.Value);
                            string tmpResult = daoDb.IsExists(mt.ObjectName, mt.FieldName).ToString();
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "isprimarykey")
                        {
                            Utils.ChangeUTF8Space(mt.Value);
                            string tmpResult = daoDb.IsPrimaryKey(mt.ObjectName, mt.FieldName).ToString();
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "index")
                        {
                            Utils.ChangeUTF8Space(mt.Value);
                            string tmpResult = daoDb.IsIndex(mt.ObjectName, mt.FieldName).ToString();
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else
                        {
                            // Any other table property reads a field-level value when FieldName is
                            // set, or a table-level value otherwise.
                            if (mt.FieldName != string.Empty)
                            {
                                string tmpResult = daoDb.GetFieldValue(mt.ObjectName, mt.FieldName, mt.PropertyName);
                                // When FieldName is defaultvalue, a leading "=" is stripped, so
                                // "=0" compares as "0".
                                if (mt.FieldName.ToLower() == "defaultvalue")
                                {
                                    if (tmpResult.Substring(0, 1) == "=")
                                    {
                                        tmpResult = tmpResult.Substring(1);
                                    }
                                }                                
                                if (IsUser)
                                {                                    
                                    mt.UserValue = tmpResult;
                                }
                                else
                                {
                                    mt.Value = tmpResult;
                                }
                                mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                            }
                            else
                            {
                                string tmpResult = daoDb.GetValue(mt.ObjectName, mt.PropertyName);
                                if (IsUser)
                                {
                                    mt.UserValue = tmpResult;
                                }
                                else
                                {
                                    mt.Value = tmpResult;
                                }
                                mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                            }
                        }
                    }
                    else if (mt.ClassName.ToLower() == "relation")
                    {
                        // Relation checks read the named property of a relation and compare it
                        // whole.
                        Utils.ChangeUTF8Space(mt.Value);
                        string tmpResult = daoDb.GetRelationValue(mt.ObjectName, mt.PropertyName);
                        if (IsUser)
                        {
                            mt.UserValue = tmpResult;
                        }
                        else
                        {
                            mt.Value = tmpResult;
                        }
                        mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                    }
                    else if (mt.ClassName.ToLower() == "query")
                    {
                        // Computed before any branch writes Value. The sql and inselect checks use
                        // it for containment, and fieldslist compares it after ReSort.
                        string tmpValue = Utils.ChangeUTF8Space(mt.Value);
                        string tmpResult = string.Empty;
                        if (mt.PropertyName.ToLower() == "sql")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", string.Empty);
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            // Query SQL is checked by containment, not equality. It matches when
                            // the file's SQL includes the expected fragment taken from the
                            // original Value, compared case-insensitively. IsMatch is taken from
                            // the candidate's SQL on each pass.
                            mt.IsMatch = mt.UserValue.ToLower().Contains(tmpValue.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "fieldslist")
                        {
                            // Both the expected list and the file's list go through Utils.ReSort
                            // with "!" as separator before ComStr compares them.
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "fieldslist", string.Empty);
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(Utils.ReSort(tmpValue, "!"), Utils.ReSort(mt.UserValue, "!").ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "insertinto")
                        {
                            // This branch and the clause checks after it each read one named part
                            // of the query's SQL (insertinto, select, update, set, delete, from,
                            // where, orderby, groupby, having, transform, pivot) and compare it
                            // whole with the other side.
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "insertinto");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "select")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "select");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "inselect")
                        {
                            // Reads the select clause as the select check does, but matches by
                            // containment of the expected fragment, like the sql check.
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "select");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = mt.UserValue.ToLower().Contains(tmpValue.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "update")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "update");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "set")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "set");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "delete")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "delete");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "from")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "from");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "where")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "where");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "orderby")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "orderby");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "groupby")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "groupby");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "having")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "having");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "transform")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "transform");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                        else if (mt.PropertyName.ToLower() == "pivot")
                        {
                            tmpResult = daoDb.GetQueryValue(mt.ObjectName, "sql", "pivot");
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                    }
                    else if (mt.ClassName.ToLower() == "recordset")
                    {
                        string tmpResult = string.Empty;
                        if (mt.PropertyName.ToLower() == "recordcount")
                        {
                            // The object name passes through ChangeUTF8Space before lookup, and
                            // the count is compared as text, for example "12" against "12".
                            tmpResult = daoDb.GetRecordSet(Utils.ChangeUTF8Space(mt.ObjectName), mt.PropertyName).ToString();
                            if (IsUser)
                            {
                                mt.UserValue = tmpResult;
                            }
                            else
                            {
                                mt.Value = tmpResult;
                            }
                            mt.IsMatch = Utils.ComStr(mt.UserValue.ToLower(), mt.Value.ToLower()) ? 1 : 0;
                        }
                    }
                    // Every checkpoint is added, whether or not a branch handled it; a class or
                    // property not listed above is added unchanged.
                    listMTResult.Add(mt);              
                }
                // Closed before the next file is opened.
                daoDb.Close();
            }
            return listMTResult;
        }
        #endregion
    }
}
