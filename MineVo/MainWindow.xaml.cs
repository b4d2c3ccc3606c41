/*
 * Runs one test in a window. Bind loads a test model's four JSON question lists into listLtt, adds
 * a numbered button for each question to a panel chosen by question type or software, and builds
 * one tree node per group. It also copies each hands-on task's materials into that question's own
 * work folder. ShowEx shows the window, opens the first question through btnNext_Click and starts
 * the countdown when the test has a time limit. Button, tree, 上一题 and 下一题 navigation all set
 * curQuestion and call ShowQuestion, which rebuilds txtContent and works out preQuestion and
 * nextQuestion. Choice clicks write the answer and score into the question object itself, set bit
 * 1 of its status, recolor its button and recompute the totals.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Spire.Doc;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.Common;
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
        #region 试卷
        public int result_id = 0;
        int task_id = 0;
        string task_no = string.Empty;
        string task_title = string.Empty;
        /// <summary>
        /// Bind replaces this; the initial empty model only keeps the field non-null until then.
        /// </summary>
        learn_test_full testModel = new learn_test_full();
        /// <summary>
        /// Bind sets this from testModel.test_no. It names the cache folder
        /// cache\专业\test\&lt;test_no&gt;\ that CopySucai and the question images read from, and is
        /// stored as parent_no and tag on every listLtt entry.
        /// </summary>
        public string test_no = string.Empty;
        int test_id = 0;
        /// <summary>
        /// 答卷文件夹: user_fullpath\专业\user_workpath\, each hands-on task in jiexi\题目id\.
        /// </summary>
        string test_path = string.Empty;
        /// <summary>
        /// Bit flags copied from testModel.is_show. ShowQuestion tests only bit 32 of it, and only
        /// for teachers, to decide whether btnViewStandardAnswer shows.
        /// </summary>
        public int testIsShow = 0;
        /// <summary>
        /// ShowQuestion sets this to the current hands-on question's work folder, test_path plus
        /// jiexi\&lt;id&gt;\. It is public, so it can be read from outside the window.
        /// </summary>
        public string sucaia_path = string.Empty;
        public int curquestion_id = 0;
        /// <summary>
        /// Holds q.details for a choice question and q.answer for a hands-on question, for
        /// whichever question ShowQuestion displayed last.
        /// </summary>
        public string curStandardAnswer = string.Empty;
        /// <summary>
        /// The extension ShowQuestion picks for the current hands-on software, such as .xlsx for
        /// both EXCEL and WPSXLS, or .exe for MYSQL, EXPLORER, EDGE and the two WIN10 kinds.
        /// </summary>
        public string file_ext = string.Empty;
        /// <summary>
        /// The db_*.sql files (FileInfo) whose databases were made for MySQL tasks; the recycle
        /// worker writes them back and drops the databases.
        /// </summary>
        public ArrayList mysqlDbNameList = new ArrayList();

        /// <summary>
        /// Holds every question in the order Bind adds them: 单选, 多选, 判断, then 操作. Its index order
        /// drives 上一题 and 下一题, and each entry's n is its 1-based position in this list.
        /// </summary>
        List<learn_test_treeview> listLtt = new List<learn_test_treeview>();
        learn_test_treeview curQuestion;
        /// <summary>
        /// ShowQuestion recomputes preQuestion and nextQuestion around curQuestion. At the first or
        /// last question the missing neighbor is curQuestion itself, so 上一题 or 下一题 stays on the
        /// same question.
        /// </summary>
        learn_test_treeview preQuestion;
        learn_test_treeview nextQuestion;
        /// <summary>
        /// The choice handlers color this button green when the current question is first answered.
        /// </summary>
        Button curQuestionNavButton;
        /// <summary>
        /// The tree item of the question last reached, set both by tree selection and by the
        /// 上一题/下一题 loops.
        /// </summary>
        TreeViewItem treeValue;
        /// <summary>
        /// Bind fills these lists from the test's JSON. The answer and score fields of these
        /// objects are written in place as the user answers, so the lists themselves hold the live
        /// answer sheet.
        /// </summary>
        List<learn_question_xuan_full> listDanxuan = new List<learn_question_xuan_full>();
        List<learn_question_xuan_full> listDuoxuan = new List<learn_question_xuan_full>();
        List<learn_question_xuan_full> listPanduan = new List<learn_question_xuan_full>();
        List<learn_question_jiexi_full> listJiexi = new List<learn_question_jiexi_full>();
        List<string> listyzPath = new List<string>();
        /// <summary>
        /// The per-group counts and score totals feed the labelTx header. For example, 10 questions
        /// of 2 points each give 单选题 - 第2题 - 2分（共10题，共20分）.
        /// </summary>
        int count_danxuan = 0, count_duoxuan = 0, count_panduan = 0, count_jiexi = 0;
        decimal total_score_danxuan = 0, total_score_duoxuan = 0, total_score_panduan = 0, total_score_jiexi = 0;
        int total_yes = 0, total_no = 0, total_mark = 0;
        float score_danxuan = 0, score_duoxuan = 0, score_panduan = 0, score_jiexi = 0, score_total = 0;
        #endregion

        #region 计时与评分
        /// <summary>
        /// 剩余时间: counts down from the test's time_limit (seconds); the saved results keep what
        /// is left, so a resumed test goes on from there.
        /// </summary>
        TimeSpan timeSpan = TimeSpan.Zero;
        DispatcherTimer ShowTimer = new DispatcherTimer();
        AlertForm alert;
        /// <summary>
        /// This is the only worker here set up to report progress and accept cancellation. Its
        /// three handlers are hooked in the constructor.
        /// </summary>
        BackgroundWorker backgroundWorker_button = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        BackgroundWorker backgroundWorker_recycle = new BackgroundWorker();
        BackgroundWorker backgroundWorker_uploadToLanServer = new BackgroundWorker();
        XSpireDoc word = new XSpireDoc();
        XSpireDoc mm1word = new XSpireDoc();
        XSpireDoc mm2word = new XSpireDoc();
        XSpirePpt ppt = new XSpirePpt();
        VelnoRexPSDHelper psd = new VelnoRexPSDHelper();
        DbHelperDao daoDb = new DbHelperDao();
        #endregion

        /// <summary>
        /// Hooks each worker and timer handler exactly once, so each worker run or timer tick
        /// raises a single call. The window starts with no test: Bind loads one and ShowEx shows
        /// it.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            ConnectLayout();
            excel = new XSpireXls();
            backgroundWorker_button.DoWork += backgroundWorker_button_DoWork;
            backgroundWorker_button.ProgressChanged += backgroundWorker_button_ProgressChanged;
            backgroundWorker_button.RunWorkerCompleted += backgroundWorker_button_RunWorkerCompleted;
            backgroundWorker_recycle.DoWork += backgroundWorker_recycle_DoWork;
            backgroundWorker_uploadToLanServer.DoWork += backgroundWorker_uploadToLanServer_DoWork;
            // One-second ticks match ShowTimer_Tick, which takes exactly one second off timeSpan
            // per tick.
            ShowTimer.Interval = TimeSpan.FromSeconds(1);
            ShowTimer.Tick += ShowTimer_Tick;
        }

        /// <summary>
        /// 载入试卷: the questions of the four *_json lists (a resumed result carries the answers
        /// in them), their buttons and tree, the counts and totals, and the work folder with each
        /// hands-on task's materials (copied once, so a resumed test keeps the work done).
        /// </summary>
        public void Bind(learn_test_full testModel, int task_id, string task_no, string task_title)
        {
            this.testModel = testModel;
            this.task_id = task_id;
            this.task_no = task_no;
            this.task_title = task_title;
            test_id = testModel.id;
            test_no = testModel.test_no;
            testIsShow = testModel.is_show;
            // time_limit is in seconds. A limit of 0 leaves timeSpan at zero, and ShowEx then
            // never starts the timer.
            timeSpan = TimeSpan.FromSeconds(testModel.time_limit);
            Title = testModel.title;
            // The parts are joined with no separator after user_fullpath, so user_fullpath is
            // expected to end in a backslash.
            test_path = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + LoginUser.user_workpath + "\\";

            // A saved result leaves out the lists of types the test does not have.
            if (!string.IsNullOrEmpty(testModel.danxuan_json))
            {
                // A list with empty JSON keeps the empty List from its field initializer. Its
                // count below is then 0, and its group gets no tree node.
                listDanxuan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testModel.danxuan_json);
            }
            if (!string.IsNullOrEmpty(testModel.duoxuan_json))
            {
                listDuoxuan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testModel.duoxuan_json);
            }
            if (!string.IsNullOrEmpty(testModel.panduan_json))
            {
                listPanduan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testModel.panduan_json);
            }
            if (!string.IsNullOrEmpty(testModel.jiexi_json))
            {
                listJiexi = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(testModel.jiexi_json);
            }
            count_danxuan = listDanxuan.Count;
            count_duoxuan = listDuoxuan.Count;
            count_panduan = listPanduan.Count;
            count_jiexi = listJiexi.Count;

            // The three choice groups are added first and in this order. Their buttons, tree nodes
            // and listLtt positions therefore come before every hands-on question.
            BindGroup("danxuan", "单选题", listDanxuan, ref total_score_danxuan);
            BindGroup("duoxuan", "多选题", listDuoxuan, ref total_score_duoxuan);
            BindGroup("panduan", "判断题", listPanduan, ref total_score_panduan);
            // The header carries the task count, for example 操作题（3题）.
            TreeViewItem node = new TreeViewItem() { Header = "操作题（" + count_jiexi + "题）", IsExpanded = true };
            foreach (learn_question_jiexi_full q in listJiexi)
            {
                // The totals are added to, not reset, and start from the fields' initial zero.
                total_score_jiexi += q.standard_score;
                // Any software not listed below, such as WIN10 or EXPLORER, keeps the wpWindows
                // panel. The match ignores case because of ToUpper.
                WrapPanel panel = wpWindows;
                switch (q.software.ToUpper())
                {
                    case "WIN10NET":
                    case "EDGE":
                        panel = wpNetwork;
                        break;
                    case "WINWORD":
                    case "EXCEL":
                    case "POWERPNT":
                    case "WPSDOC":
                    case "WPSXLS":
                    case "WPSPPT":
                        panel = wpWPS;
                        break;
                    case "MSDEV":
                    case "PYTHON":
                        panel = wpC;
                        break;
                    case "MYSQL":
                    case "MSACCESS":
                        panel = wpMySQL;
                        break;
                    case "PHOTOSHOP":
                        panel = wpPhotoshop;
                        break;
                }
                // answered is false for every hands-on question, so its button starts uncolored
                // whatever the saved result holds.
                node.Items.Add(AddQuestion("jiexi", q.software, q, false, panel));
                // The check is made per question. A work folder that no longer exists gets fresh
                // materials on the next Bind, and an existing one is left as it is.
                if (!Directory.Exists(test_path + "jiexi\\" + q.id.ToString() + "\\"))
                {
                    CopySucai(q.id);
                }
            }
            // Unlike BindGroup, this node is built before the loop, so it is added to the tree
            // only when there is at least one task.
            if (count_jiexi > 0)
            {
                testTree.Items.Add(node);
            }
            TotalAnswerStatus();
        }

        /// <summary>
        /// Runs the same steps for each choice group. The group string picks the panel, and any
        /// value other than danxuan or duoxuan lands on wpPanduan. total_score is passed by ref
        /// because each group's decimal total is a separate field. A question counts as answered
        /// when its saved answer is non-empty; its button is then colored green and its status set
        /// to 1.
        /// </summary>
        private void BindGroup(string group, string title, List<learn_question_xuan_full> list, ref decimal total_score)
        {
            WrapPanel panel = group == "danxuan" ? wpDanxuan : (group == "duoxuan" ? wpDuoxuan : wpPanduan);
            TreeViewItem node = new TreeViewItem() { Header = title + "（" + list.Count + "题）", IsExpanded = true };
            foreach (learn_question_xuan_full q in list)
            {
                total_score += q.standard_score;
                node.Items.Add(AddQuestion(group, string.Empty, q, !string.IsNullOrEmpty(q.answer), panel));
            }
            if (list.Count > 0)
            {
                testTree.Items.Add(node);
            }
        }

        /// <summary>
        /// Adds the question to listLtt (m its number in the group, n in the test) with its button,
        /// and returns its tree item; both carry it in Tag.
        /// </summary>
        private TreeViewItem AddQuestion(string group, string software, object data, bool answered, WrapPanel panel)
        {
            learn_test_treeview ltt = new learn_test_treeview();
            ltt.group = group;
            ltt.software = software;
            ltt.data = data;
            // Example: with 10 单选 already loaded, the first 多选 gets m = 1 (0 earlier entries in
            // its group, plus 1) and n = 11 (listLtt.Count of 10, plus 1). Its button shows 11 and
            // its tree item 第1题.
            ltt.m = listLtt.FindAll(p => p.group == group).Count + 1;
            ltt.n = listLtt.Count + 1;
            ltt.parent_no = test_no;
            ltt.tag = test_no;
            // status is a bit set. Value 1 means answered, and value 2 is the bit ShowQuestion
            // reads to word btnMark as 标记 or 取消标记.
            ltt.status = answered ? 1 : 0;
            listLtt.Add(ltt);

            Button btn = new Button();
            btn.Content = ltt.n.ToString();
            btn.Tag = ltt;
            btn.Width = 36;
            btn.Height = 30;
            btn.Margin = new Thickness(2);
            if (answered)
            {
                // The same green the choice handlers use when a question is first answered.
                btn.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
            }
            btn.Click += btnQuestion_Click;
            panel.Children.Add(btn);
            return new TreeViewItem() { Header = "第" + ltt.m + "题", Tag = ltt };
        }

        /// <summary>
        /// 复制素材: the files cache\专业\test\试卷编号\<id>_sucaia_<name> into the task's work
        /// folder as <name>; samp1.zip is unpacked, and a C task gets its project template.
        /// </summary>
        private void CopySucai(int id)
        {
            string path = test_path + "jiexi\\" + id.ToString() + "\\";
            // The work folder is created even when the cache folder is missing, and in that case
            // the task starts with an empty folder.
            Directory.CreateDirectory(path);
            DirectoryInfo di = new DirectoryInfo(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\");
            if (!di.Exists)
            {
                return;
            }
            // Example: for id 12, the cached file 12_sucaia_samp1.docx is copied as samp1.docx,
            // overwriting any file of that name.
            string prefix = id.ToString() + "_sucaia_";
            foreach (FileInfo fi in di.GetFiles(prefix + "*.*"))
            {
                File.Copy(fi.FullName, path + fi.Name.Substring(prefix.Length), true);
            }
            FastZip fastZip = new FastZip();
            // An archive named samp1.zip is unpacked into the same folder and then deleted, so
            // only its contents remain.
            if (File.Exists(path + "samp1.zip"))
            {
                fastZip.ExtractZip(path + "samp1.zip", path, "");
                File.Delete(path + "samp1.zip");
            }
            // LoginUser.cplatform picks the template: 0 uses Templates\devc.zip, 1 uses
            // Templates\c.zip, and any other value adds none. Both paths are taken relative to the
            // process's current directory.
            if (File.Exists(path + "samp1.c") && (LoginUser.cplatform == "0" || LoginUser.cplatform == "1"))
            {
                fastZip.ExtractZip(Environment.CurrentDirectory + (LoginUser.cplatform == "0" ? "\\Templates\\devc.zip" : "\\Templates\\c.zip"), path, "");
            }
        }

        /// <summary>
        /// 开始答题: shows the window with the first question and starts the time limit; while it
        /// is open LoginUser.status is 1 (考试进行中).
        /// </summary>
        public void ShowEx()
        {
            LoginUser.status = 1;
            WindowState = WindowState.Maximized;
            Show();
            if (listLtt.Count > 0)
            {
                // The first question opens through btnNext_Click by pointing nextQuestion at it,
                // which also selects its tree item.
                nextQuestion = listLtt[0];
                btnNext_Click(btnNext, null);
            }
            // With a time limit of 0 or less no timer runs, and the title stays testModel.title.
            if (testModel.time_limit > 0)
            {
                ShowTimer.Start();
            }
        }

        /// <summary>
        /// 结束答题
        /// </summary>
        private void CloseEx()
        {
            // Closing goes through Close, so OnClosed stops the timer and resets LoginUser.status.
            Close();
        }

        /// <summary>
        /// However the window is closed, the time limit stops and LoginUser.status is 0 again.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            ShowTimer.Stop();
            LoginUser.status = 0;
            base.OnClosed(e);
        }

        /// <summary>
        /// One second less; the title shows the time left, and at 0 the test is handed in as by
        /// 交卷.
        /// </summary>
        private void ShowTimer_Tick(object sender, EventArgs e)
        {
            // Example: a time_limit of 3600 shows 00:59:59 after the first tick. HandIn is reached
            // on the tick that brings the time to zero.
            timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
            Title = testModel.title + " - 剩余时间 " + timeSpan.ToString(@"hh\:mm\:ss");
            if (timeSpan.TotalSeconds <= 0)
            {
                HandIn();
            }
        }

        /// <summary>
        /// 显示题干
        /// </summary>
        private void ShowPara(RichTextBox rtb, string text)
        {
            // Replaces the whole document with one plain paragraph, so nothing from the previous
            // question remains before the new one is built.
            Paragraph para = new Paragraph();
            para.Inlines.Add(new Run(text));
            rtb.Document.Blocks.Clear();
            rtb.Document.Blocks.Add(para);
        }

        private void btnQuestion_Click(object sender, RoutedEventArgs e)
        {
            // Going to a question by its button works as 下一题 to that question.
            nextQuestion = (learn_test_treeview)((Button)sender).Tag;
            btnNext_Click(sender, e);
        }

        private void testTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Moving by button selects the question's item too; that question already shows.
            TreeViewItem tvi = e.NewValue as TreeViewItem;
            // tvi.Tag != curQuestion is a reference check. When the 上一题/下一题 loops set IsSelected
            // on the current question's item, this handler returns without redrawing. Group
            // headers have no Tag and are skipped.
            if (tvi != null && tvi.Tag is learn_test_treeview && tvi.Tag != curQuestion)
            {
                treeValue = tvi;
                curQuestion = (learn_test_treeview)tvi.Tag;
                ShowQuestion();
                FocusQuestionNavButton();
            }
        }

        /// <summary>
        /// 当前题型内容赋值
        /// </summary>
        private void ShowQuestion()
        {
            // The user type decides whether btnViewStandardAnswer shows. Teachers need bit 32 of
            // the test's is_show, and students need bit 16777216 of the current task's is_show.
            // Hands-on questions never get the button, and any other user type leaves it as it
            // was.
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
            {
                if ((testIsShow & 32) == 32 && curQuestion.group != "jiexi")
                {
                    btnViewStandardAnswer.Visibility = Visibility.Visible;
                }
                else
                {
                    btnViewStandardAnswer.Visibility = Visibility.Collapsed;
                }
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student && LoginUser.cur_task != null)
            {
                if (((LoginUser.cur_task.is_show & 16777216) == 16777216) && curQuestion.group != "jiexi")
                {
                    btnViewStandardAnswer.Visibility = Visibility.Visible;
                }
                else
                {
                    btnViewStandardAnswer.Visibility = Visibility.Collapsed;
                }
            }
            if (curQuestion != null)
            {
                // Only bit 2 of status decides the mark button's wording; the answered bit 1 does
                // not affect it.
                if ((curQuestion.status & 2) != 2)
                {
                    btnMark.Content = "标记(F3)";
                }
                else
                {
                    btnMark.Content = "取消标记(F3)";
                }
                // Each group branch clears txtContent and writes the stem, an optional image, the
                // option texts, a gray prompt and one row of answer controls. It then hides the
                // buttons used only for hands-on tasks.
                if (curQuestion.group == "danxuan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    labelTx.Content = "单选题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_danxuan.ToString() + "题，共" + total_score_danxuan.ToString() + "分）";
                    ShowPara(txtContent, q.content);
                    // img_url is expected to be non-null; an empty string means the question has
                    // no image.
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                              
                            cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;
                             }

                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            // The image is shown at most 300 high: a 450-high bitmap is shrunk to
                            // 300, and a 200-high one keeps 200. Any error while loading or sizing
                            // falls into the empty catch below, and the question then shows
                            // without its image.
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }

                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");
                    // One parsed list drives both the option texts and the answer buttons, so the
                    // two stay in the same order.
                    List<option_keys> optionlist = SymeTec.Common.JsonHelper.JSONToObject<List<option_keys>>(q.options_json);

                    foreach (option_keys item in optionlist)
                    {
                        txtContent.AppendText(SymeTec.Common.Utils.ToTxt(item.t));
                        txtContent.AppendText("\n");

                    }

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    foreach (option_keys item in optionlist)
                    {

                        XRadioButton btn = new XRadioButton();
                        btn.IsEnabled = true;
                        btn.Width = 50;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        // The saved answer is compared as text with o_i. For example, a resumed
                        // answer of "3" checks the button named o_id_3.
                        if (q.answer == item.o_i.ToString())
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        // Radio buttons that share a GroupName uncheck each other.
                        btn.GroupName = "q_id_" + item.q_i.ToString();
                        btn.Name = "o_id_" + item.o_i.ToString();
                        // The label is the first character left after parentheses are removed:
                        // "(B) 内容" becomes "B".
                        btn.Content = item.t.Replace("(", "").Replace(")", "").Substring(0, 1);
                        // The handler is on Click, not Checked, so setting IsChecked above while
                        // rebuilding does not run it. Only a user click counts as answering.
                        btn.Click += Danxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    curStandardAnswer = q.details;
                }


                // The 多选 branch follows the same layout with check boxes. The group values are
                // exclusive, so only one of these separate if blocks runs.
                if (curQuestion.group == "duoxuan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    labelTx.Content = "多选题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_duoxuan.ToString() + "题，共" + total_score_duoxuan.ToString() + "分）";
                    Run r = new Run(q.content);

                    Paragraph para = new Paragraph();

                    para.Inlines.Add(r);
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                             cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;

                             }
                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }

                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");
                    List<option_keys> optionlist = SymeTec.Common.JsonHelper.JSONToObject<List<option_keys>>(q.options_json);

                    foreach (option_keys item in optionlist)
                    {
                        txtContent.AppendText(SymeTec.Common.Utils.ToTxt(item.t));
                        txtContent.AppendText("\n");

                    }

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    foreach (option_keys item in optionlist)
                    {

                        XCheckBox btn = new XCheckBox();
                        btn.IsEnabled = true;
                        btn.Width = 50;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        // FindFrom checks whether o_i is among the saved answer's entries, so
                        // several boxes can start checked.
                        if (SymeTec.Common.Utils.FindFrom(q.answer, item.o_i.ToString()))
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        btn.Name = "o_id_" + item.o_i.ToString();
                        btn.Content = item.t.Replace("(", "").Replace(")", "").Substring(0, 1);
                        btn.Click += Duoxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    curStandardAnswer = q.details;
                }


                // 判断 has no options_json; two fixed buttons are built instead.
                if (curQuestion.group == "panduan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    labelTx.Content = "判断题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_panduan.ToString() + "题，共" + total_score_panduan.ToString() + "分）";
                    Run r = new Run(q.content);

                    Paragraph para = new Paragraph();

                    para.Inlines.Add(r);
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                             cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;

                             }
                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }
                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    // i runs 1 then 0, so o_id_1 is 正确 and o_id_0 is 错误. The stored answer is
                    // therefore "1" or "0", and Danxuan_Checked compares it with standard_answer
                    // as text.
                    for (int i = 1; i >= 0; i--)
                    {

                        XRadioButton btn = new XRadioButton();
                        btn.IsEnabled = true;
                        btn.Width = 80;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        if (q.answer == i.ToString())
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        btn.GroupName = "q_id_" + q.id;
                        btn.Name = "o_id_" + i.ToString();
                        if (i > 0)
                        {
                            btn.Content = "正确";
                        }
                        else
                        {
                            btn.Content = "错误";
                        }
                        // Shares Danxuan_Checked, which handles panduan the same way as danxuan.
                        btn.Click += Danxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    curStandardAnswer = q.details;
                }

                // A hands-on task has no answer controls; its stem goes through ShowLatex. The
                // fields set below tell the rest of the window which folder, question id, software
                // and file type to work with.
                if (curQuestion.group == "jiexi")
                {
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Visible;
                    SymeTec.Model.learn_question_jiexi_full q = (SymeTec.Model.learn_question_jiexi_full)curQuestion.data;
                    Run r = new Run(SymeTec.Common.Utils.ShowLatex(q.content_details));
                    Paragraph para = new Paragraph();
                    para.Inlines.Add(r);
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    labelTx.Content = "操作题- 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_jiexi.ToString() + "题，共" + total_score_jiexi.ToString() + "分）";
                    curStandardAnswer = q.answer;
                    sucaia_path = test_path + "jiexi\\" + q.id.ToString() + "\\";
                    curquestion_id = q.id;
                    // The three WPS kinds share software "WPS" and differ only in file_ext. WIN10
                    // and WIN10NET both map to "Win10".
                    switch (curQuestion.software)
                    {
                        case "EXCEL":
                            software = "EXCEL";
                            file_ext = ".xlsx";
                            break;
                        case "WINWORD":
                            software = "WINWORD";
                            file_ext = ".docx";
                            break;
                        case "MYSQL":
                            software = "MYSQL";
                            file_ext = ".exe";
                            btnNavicat.Visibility = Visibility.Visible;
                            // The Navicat button stays visible but is disabled when navicat.exe is
                            // missing from LoginUser.navicatpath.
                            if (!System.IO.File.Exists(LoginUser.navicatpath + "\\navicat.exe"))
                            {
                                btnNavicat.IsEnabled = false;
                            }
                            break;
                        case "POWERPNT":
                            software = "POWERPNT";
                            file_ext = ".pptx";
                            break;
                        case "WPSDOC":
                            software = "WPS";
                            file_ext = ".docx";
                            break;
                        case "WPSXLS":
                            software = "WPS";
                            file_ext = ".xlsx";
                            break;
                        case "WPSPPT":
                            software = "WPS";
                            file_ext = ".pptx";
                            break;
                        case "MSDEV":
                            software = "MSDEV";
                            file_ext = ".c";
                            break;
                        case "PYTHON":
                            software = "PYTHON";
                            file_ext = ".py";
                            break;
                        case "PHOTOSHOP":
                            software = "PHOTOSHOP";
                            file_ext = ".psd";
                            break;
                        case "EXPLORER":
                            software = "EXPLORER";
                            file_ext = ".exe";
                            break;
                        case "MSACCESS":
                            software = "MSACCESS";
                            file_ext = ".accdb";
                            break;
                        case "EDGE":
                            software = "Edge";
                            file_ext = ".exe";
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        case "WIN10":
                            software = "Win10";
                            file_ext = ".exe";
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        case "WIN10NET":
                            software = "Win10";
                            file_ext = ".exe";
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }

                    btnAnswer.Visibility = Visibility.Visible;
                    btnFolder.Visibility = Visibility.Visible;
                }
            }

            // IndexOf is a reference search. Example: with 25 questions, at index 0 preQuestion
            // stays curQuestion and nextQuestion is index 1; at index 24 nextQuestion stays
            // curQuestion.
            int cur_i = listLtt.IndexOf(curQuestion);

            int count_i = listLtt.Count;
            if (cur_i > 0)
            {
                preQuestion = listLtt[cur_i - 1];
            }
            else
            {
                preQuestion = curQuestion;
            }

            if (cur_i + 1 < count_i)
            {
                nextQuestion = listLtt[cur_i + 1];
            }
            else
            {
                nextQuestion = curQuestion;
            }


            ResetYangZhang();
        }



        /// <summary>
        /// Handles clicks on both 单选 and 判断 buttons. The answer is the button name after the
        /// five-character o_id_ prefix. The score is all or nothing, from comparing standard_answer
        /// with the answer as strings. Adding 1 only while bit 1 is clear marks the question
        /// answered once: a marked question (status 2) becomes 3, and later clicks leave it there.
        /// TotalScore and TotalAnswerStatus run on every click.
        /// </summary>
        private void Danxuan_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            string group_name = rb.Tag.ToString();
            if (group_name == "danxuan" || group_name == "panduan")
            {
                SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;
                // Example: a click on o_id_3 stores "3".
                q.answer = rb.Name.Substring(5);

                if (q.standard_answer == q.answer)
                {
                    q.score = q.standard_score;
                }
                else
                {
                    q.score = 0;//选择题给0分
                }
            }


            if ((curQuestion.status & 1) == 0)
            {
                curQuestion.status = curQuestion.status + 1;
                curQuestionNavButton.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
            }

            TotalScore();
            TotalAnswerStatus();

        }

        /// <summary>
        /// The clicked box's new state decides between adding and removing its value. A checked
        /// value not yet in the answer is added, and an unchecked value that is present is removed.
        /// Either way, the result is passed through ReSort with "," as the separator. No score is
        /// set here. The first click sets the answered bit even if it leaves the answer empty, and
        /// the totals are recomputed after every click.
        /// </summary>
        private void Duoxuan_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox rb = sender as CheckBox;
            string group_name = rb.Tag.ToString();
            if (group_name == "duoxuan")
            {
                SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;
                string op = rb.Name.Substring(5);
                if (rb.IsChecked == true)
                {
                    if (!SymeTec.Common.Utils.FindFrom(q.answer, op))
                    {//选上
                        q.answer = SymeTec.Common.Utils.ReSort(SymeTec.Common.Utils.AddFrom(q.answer, op), ",");
                    }
                }
                else
                {
                    if (SymeTec.Common.Utils.FindFrom(q.answer, op))
                    {//选下
                        q.answer = SymeTec.Common.Utils.ReSort(SymeTec.Common.Utils.DelFrom(q.answer, op), ",");
                    }
                }
            }
            if ((curQuestion.status & 1) == 0)
            {
                curQuestion.status = curQuestion.status + 1;
                curQuestionNavButton.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
            }

            TotalScore();
            TotalAnswerStatus();

        }




        /// <summary>
        /// Moves to preQuestion, then walks the two-level tree and selects the item whose n
        /// matches. That selection raises testTree_SelectedItemChanged, which does not redraw
        /// because the item's Tag is already curQuestion.
        /// </summary>
        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            curQuestion = preQuestion;
            ShowQuestion();
            for (int i = 0; i < testTree.Items.Count; i++)
            {
                TreeViewItem tvi = (TreeViewItem)testTree.Items[i];
                for (int j = 0; j < tvi.Items.Count; j++)
                {
                    TreeViewItem tvij = (TreeViewItem)tvi.Items[j];
                    // Every child item comes from AddQuestion, so its Tag is a learn_test_treeview
                    // and the cast holds.
                    if (((learn_test_treeview)tvij.Tag).n == curQuestion.n)
                    {
                        tvij.IsSelected = true;
                        treeValue = tvij;
                    }
                }
            }

            FocusQuestionNavButton();
        }

        /// <summary>
        /// Takes the same steps as btnPre_Click, toward nextQuestion. ShowEx and btnQuestion_Click
        /// also come through here after setting nextQuestion, so every button-driven move to a
        /// question uses this path.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            curQuestion = nextQuestion;
            ShowQuestion();
            for (int i = 0; i < testTree.Items.Count; i++)
            {
                TreeViewItem tvi = (TreeViewItem)testTree.Items[i];
                for (int j = 0; j < tvi.Items.Count; j++)
                {
                    TreeViewItem tvij = (TreeViewItem)tvi.Items[j];
                    // Matching by n finds the item because n is the question's unique position in
                    // listLtt.
                    if (((learn_test_treeview)tvij.Tag).n == curQuestion.n)
                    {
                        tvij.IsSelected = true;
                        treeValue = tvij;
                    }
                }
            }

            FocusQuestionNavButton();
        }
    }
}
