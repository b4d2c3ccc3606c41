/*
 * A companion window for MainWindow that shows the current question's text and starts the tools
 * used to answer it. The constructor reads test_no, curquestion_id, testIsShow and software from
 * the parent window. It uses them to place the window near the bottom of the primary screen,
 * collect the image files that exist into listyzPath, copy the question as plain text, and show or
 * hide buttons. The click handlers start external programs chosen by parentWindow.software and
 * sucaia_path. btnReturnMain_Click kills those processes, shows the parent again and closes this
 * window. The system-menu Close item, Alt+F4 and Alt+Space are blocked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using SymeTec.Common;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// MiniWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MiniWindow : Window
    {
        /// <summary>
        /// This is the Win32 command id of Close in the window menu; Window_Loaded removes it.
        /// </summary>
        private const uint SC_CLOSE = 0xF060;
        /// <summary>
        /// This flag makes RemoveMenu read the position argument as a command id rather than a menu
        /// index.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x00000000;
        /// <summary>
        /// The constructor replaces this with its argument, and every handler reads question state
        /// through this reference.
        /// </summary>
        MainWindow parentWindow = new MainWindow();
        /// <summary>
        /// Holds paths of the image files that exist for the current question, in the order base,
        /// 01, 02; it is handed to YangZhangWindow.
        /// </summary>
        List<string> listyzPath = new List<string>();

        /// <summary>
        /// Passing bRevert 0 returns the window's current system menu instead of resetting it.
        /// </summary>
        [DllImport("USER32.DLL", CharSet=CharSet.Unicode)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd,uint bRevert);

        [DllImport("USER32.DLL ", CharSet=CharSet.Unicode)]
        private static extern uint RemoveMenu(IntPtr hMenu,uint nPosition,uint wFlags);
        public MiniWindow(MainWindow parentWindow)
        {
            InitializeComponent();
            this.SizeChanged += MiniWindow_Resize;
            this.parentWindow = parentWindow;
            double widthscreen = SystemParameters.PrimaryScreenWidth;
            double heightscreen = SystemParameters.PrimaryScreenHeight;
            // On a 1920x1080 screen this gives Left 768, Top 730 and Width 1152, so the window
            // spans the right 60% of the screen and starts 350 above the bottom edge.
            this.Left = widthscreen * 0.4;
            this.Top = heightscreen - 350;
            this.Width = widthscreen * 0.6;
            this.MinWidth = widthscreen * 0.6;
            // Equal min and max heights pin the height at 310, so resizing can only change the
            // width.
            this.MaxHeight = 310.0;
            this.MinHeight = 310.0;
            // The text box is kept 36 narrower than the window, the same offset MiniWindow_Resize
            // reapplies.
            this.txtContent.Width = this.Width - 36;
            this.txtContent.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            
            // Each name combines cache path, major index, test number and question id; question id
            // 5 gives ...\test\<test_no>\5_yangzhang.jpg, then 5_yangzhang01.jpg and
            // 5_yangzhang02.jpg.
            string yzp = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + parentWindow.test_no + "\\" + parentWindow.curquestion_id + "_yangzhang.jpg";
            string yzp01 = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + parentWindow.test_no + "\\" + parentWindow.curquestion_id + "_yangzhang01.jpg";
            string yzp02 = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + parentWindow.test_no + "\\" + parentWindow.curquestion_id + "_yangzhang02.jpg";

            if (File.Exists(yzp)) {
                listyzPath.Add(yzp);
            }
            if (File.Exists(yzp01)) {
                listyzPath.Add(yzp01);
            }
            if (File.Exists(yzp02)) {
                listyzPath.Add(yzp02);
            }
            // With no file found the viewer button is hidden, so the image window is not offered
            // an empty list from here.
            if (listyzPath.Count == 0) {
                this.btnViewYangZhang.Visibility = Visibility.Hidden;
            }
            // labelTx.Content must be non-null at this point, or the constructor throws.
            base.Title = parentWindow.labelTx.Content.ToString();

            // TextRange.Text flattens the parent's whole document to plain text, so formatting and
            // embedded objects are dropped and the copy becomes a single run in one paragraph.
            TextRange textRange = new TextRange(parentWindow.txtContent.Document.ContentStart, parentWindow.txtContent.Document.ContentEnd);
            Run run1 = new Run(textRange.Text);
            Paragraph p = new Paragraph();
            p.Inlines.Add(run1);
            // Clearing first replaces any content the XAML placed in the box instead of appending
            // after it.
            txtContent.Document.Blocks.Clear();
            txtContent.Document.Blocks.Add(p);

            // Only bit 24 of testIsShow decides the standard-answer button; for example 0x1000003
            // shows it and 0x0000003 hides it.
            if ((parentWindow.testIsShow & 0x1000000) == 16777216) {
                btnViewStandardAnswer.Visibility = Visibility.Visible;
            } else {
                btnViewStandardAnswer.Visibility = Visibility.Hidden;
            }
            // This comparison is case-sensitive, while btnReturnMain_Click lowercases software
            // before comparing.
            if (parentWindow.software != "MYSQL") {
                this.btnNavicat.Visibility = Visibility.Hidden;
            } else {
                // When the executable is absent under navicatpath, the button stays visible but
                // disabled.
                if (!File.Exists(LoginUser.navicatpath+"\\navicat.exe")) {
                    this.btnNavicat.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// For the 310 height set in the constructor, this makes the text box 210 high and 36
        /// narrower than the window.
        /// </summary>
        private void MiniWindow_Resize(Object sender, EventArgs e)
        {
            this.txtContent.Width = this.Width - 36;
            this.txtContent.Height = this.Height - 100;
        }
        
        /// <summary>
        /// The native handle exists only once the window is shown, so the system menu cannot be
        /// edited in the constructor. Removing SC_CLOSE also greys out the title-bar close button.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RemoveMenu(GetSystemMenu(new WindowInteropHelper(this).Handle,0), SC_CLOSE, MF_BYCOMMAND);
        }

        /// <summary>
        /// Close sits inside the try, so if killing a process throws, the message is shown and this
        /// window stays open with the parent still hidden.
        /// </summary>
        private void btnReturnMain_Click(object sender, RoutedEventArgs e)
        {
            try {
                SymeTec.Common.SoftwareOperator.KillProcess(parentWindow.software);
                if (parentWindow.software.ToLower() == "mysql") {
                    SymeTec.Common.SoftwareOperator.KillProcess("navicat");
                }
                parentWindow.Visibility = Visibility.Visible;
                this.Close();

            }catch(Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Alt+Space and Alt+F4 arrive as system keys with Alt held, and marking them handled stops
        /// the window from acting on them. Modifiers must be exactly Alt, so combinations that add
        /// another modifier reach the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Alt &&  (e.SystemKey==Key.Space)) {
                e.Handled = true;
            } else if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4) {
                e.Handled = true;
            } else {                
                base.OnKeyDown(e);
                
            }
        }

        #region 操作按钮
        /// <summary>
        /// The branch depends on parentWindow.software: Win10 and Edge run a simulator on samp1.x,
        /// EXPLORER opens the folder, MYSQL starts a worker and the command-line client, and any
        /// other value launches a program per file matching file_ext. An exception outside the
        /// inner MYSQL try produces one generic failure message.
        /// </summary>
        private void btnAnswer_Click(object sender, RoutedEventArgs e)
        {
            try {
                if (parentWindow.software == "Win10") {
                    // The path is built from the current directory, so the simulator is found only
                    // when the process runs from the application folder.
                    string processfile = Environment.CurrentDirectory + "\\Simulator\\XWin10.exe";
                    string parameter = parentWindow.sucaia_path + "\\samp1.x";
                    System.Diagnostics.Process.Start(processfile, parameter);
                } else if (parentWindow.software == "Edge") {
                    string processfile = Environment.CurrentDirectory + "\\Simulator\\XEdge.exe";
                    string parameter = parentWindow.sucaia_path + "\\samp1.x";
                    System.Diagnostics.Process.Start(processfile, parameter);
                } else if (parentWindow.software == "EXPLORER") {
                    
                    System.Diagnostics.Process.Start("explorer.exe", parentWindow.sucaia_path);
                } else if (parentWindow.software == "MYSQL") {
                    // 获取素材目录下所有sql文件
                    DirectoryInfo fileDirectoryInfo = new DirectoryInfo(parentWindow.sucaia_path);
                    // Only the first db_*.sql match is used; it is added to mysqlDbNameList unless
                    // Contains already finds it.
                    FileInfo[] file = fileDirectoryInfo.GetFiles("db_*.sql");
                    if (file.Length > 0) {
                        // 获取素材目录下的文件信息
                        string dbname = file[0].Name.Replace(file[0].Extension, "");
                        if (!parentWindow.mysqlDbNameList.Contains(file[0])) {
                            parentWindow.mysqlDbNameList.Add(file[0]);
                        }
                        // 启动MYSQL程序
                        try {
                            // The config path comes from the data path with the Data folder
                            // dropped, so D:\m\Data\ becomes D:\m\my.ini.
                            string program = LoginUser.mysqldatapath.Replace("\\Data\\", "\\") + "my.ini";
                            BackgroundWorker backgroundWorker = new BackgroundWorker();
                            backgroundWorker.WorkerReportsProgress = true;
                            backgroundWorker.WorkerSupportsCancellation = true;
                            backgroundWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.StartMySQLWorker_DoWork);
                            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.StartMySQLWorker_ProgressChanged);
                            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.StartMySQLWorker_Completed);
                            // RunWorkerAsync returns at once, so the client below starts without
                            // waiting for the DataLoadHelper worker.
                            backgroundWorker.RunWorkerAsync();
                            // The paths are quoted to allow spaces, and -p with no value makes the
                            // client prompt for a password.
                            System.Diagnostics.Process.Start("\"" + LoginUser.mysqlpath + "\\mysql.exe\"", "\"--defaults-file=" + program + "\" \"-uroot\" \"-p\" \"--default-character-set=utf8\"");

                        } catch (Exception ex) {
                            System.Windows.MessageBox.Show("启动MySQL失败，原因：" + ex.Message, "错误提示");
                        }

                    } else {
                        System.Windows.MessageBox.Show("未发现任何素材，请确定试题完整性！", "错误提示");
                        return;
                    }
                } else {
                    DirectoryInfo fileDirectoryInfo = new DirectoryInfo(parentWindow.sucaia_path);
                    // Each matching file is handled in turn, and a later file is refused when the
                    // process check below already finds the program running.
                    FileInfo[] allfiles = fileDirectoryInfo.GetFiles("*" + parentWindow.file_ext);
                    foreach (FileInfo info in allfiles)
                    {
                        string filename = info.Name;
                        string processfile = "\"" + info.FullName + "\"";
                        string filepath = string.Empty;
                        // For samp1.c the argument switches to a project file and
                        // parentWindow.software changes to the matching tool, depending on
                        // cplatform "0" or "1"; any other value keeps the .c file. The changed
                        // software value persists, so btnReturnMain_Click later kills the project
                        // tool by that name.
                        if (info.Name == "samp1.c") {
                            if (LoginUser.cplatform == "0") {
                                processfile = processfile.Replace("samp1.c", "samp1.dev");
                                parentWindow.software = "DEVCPP";
                            } else if (LoginUser.cplatform == "1") {
                                processfile = processfile.Replace("samp1.c", "samp1.sln");
                                parentWindow.software = "VCExpress";
                            }
                        }
                        if (info.Name == "samp1.py") {
                            // A Python file is opened through the idle module of the interpreter
                            // found for software, with the quoted path after it.
                            processfile = "-m idlelib.idle " + processfile;
                        }
                        SymeTec.Common.SoftwareOperator.TryGetSoftwarePath(parentWindow.software, out filepath);
                        if (parentWindow.software == "WPS") {
                            // For this software value the found path is extended with the launcher
                            // under office6.
                            filepath += "\\office6\\ksolaunch.exe";
                            
                        }
                        // Running processes are matched by the software string, so an instance
                        // that is already open blocks a second start.
                        if (Process.GetProcessesByName(parentWindow.software).Length > 0) {
                            System.Windows.MessageBox.Show("正在答题中...，无法重复执行！", "错误提示");
                        } else {
                            // With UseShellExecute false, FileName must be an executable rather
                            // than a document to open.
                            Process.Start(new ProcessStartInfo {
                                FileName = filepath,
                                Arguments = processfile,
                                UseShellExecute = false,
                                CreateNoWindow = true
                            });
                        }
                    }
                }
            } catch {
                MessageBox.Show("答题失败！请检查软件环境是否配置正确。", "错误提示");
            }
        }

        /// <summary>
        /// This repeats the MYSQL start sequence of btnAnswer_Click but opens the executable in
        /// navicatpath instead of the command-line client. A missing executable is reported only
        /// after the worker has already started.
        /// </summary>
        private void btnNavicat_Click(object sender, RoutedEventArgs e)
        {
            // 获取素材目录下所有sql文件
            DirectoryInfo fileDirectoryInfo = new DirectoryInfo(parentWindow.sucaia_path);
            FileInfo[] file = fileDirectoryInfo.GetFiles("db_*.sql");
            if (file.Length > 0) {
                // 获取素材目录下的文件信息
                string dbname = file[0].Name.Replace(file[0].Extension, "");
                if (!parentWindow.mysqlDbNameList.Contains(file[0])) {
                    parentWindow.mysqlDbNameList.Add(file[0]);
                }
                // 启动MYSQL程序
                try {
                    string program = LoginUser.mysqldatapath.Replace("\\Data\\", "\\") + "my.ini";
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.WorkerReportsProgress = true;
                    backgroundWorker.WorkerSupportsCancellation = true;
                    backgroundWorker.DoWork += new DoWorkEventHandler(DataLoadHelper.StartMySQLWorker_DoWork);
                    backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(DataLoadHelper.StartMySQLWorker_ProgressChanged);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataLoadHelper.StartMySQLWorker_Completed);
                    backgroundWorker.RunWorkerAsync();
                    if (File.Exists(LoginUser.navicatpath + "\\navicat.exe")) {

                        Process.Start("\"" + LoginUser.navicatpath + "\\navicat.exe\"", "");
                    } else {
                        System.Windows.MessageBox.Show("Navicat程序不存在！");
                    }

                    
                } catch (Exception ex) {
                    System.Windows.MessageBox.Show("启动MySQL失败，原因：" + ex.Message, "错误提示");
                }

            } else {
                System.Windows.MessageBox.Show("未发现任何素材，请确定试题完整性！", "错误提示");
                return;
            }
        }

        /// <summary>
        /// Checking the folder first means a missing folder gets its own message and only a failed
        /// start falls to the generic one.
        /// </summary>
        private void btnFolder_Click(object sender, RoutedEventArgs e)
        {

            string sucaia_path = parentWindow.sucaia_path;
            try{
                if (Directory.Exists(sucaia_path)) {
                    Process.Start("explorer.exe", sucaia_path);
                } else {
                    MessageBox.Show("试题文件夹不存在，打开失败！", "错误提示");
                }                
            }catch{
                MessageBox.Show("试题文件夹打开失败！", "错误提示");
            }
        }

        /// <summary>
        /// ShowDialog blocks this window until the answer window closes, and Topmost keeps the
        /// answer window above launched programs.
        /// </summary>
        private void btnViewStandardAnswer_Click(object sender, RoutedEventArgs e)
        {
            StandardAnswerWindow standardView = new StandardAnswerWindow(parentWindow.curStandardAnswer);
            standardView.Topmost = true;
            standardView.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Answers false and marks the query handled for any command bound to it, so the query does
        /// not reach outer bindings and the command stays unavailable.
        /// </summary>
        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Show is modeless, unlike the standard-answer dialog, so this window stays usable while
        /// the images are open.
        /// </summary>
        private void btnViewYangZhang_Click(object sender, RoutedEventArgs e)
        {
            YangZhangWindow yzWin = new YangZhangWindow(listyzPath);
            yzWin.Topmost = true;
            yzWin.Show();
        }

    }
}
