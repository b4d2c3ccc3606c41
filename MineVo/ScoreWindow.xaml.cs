/*
 * Shows a finished test result full-screen with the user's identity, total score and remaining
 * time, and lets the user open the result view, resume or redo the same test, log in again or
 * close. The constructor reads the shared LoginUser state to decide which buttons and user fields
 * appear, then keeps the passed result in modelLTR. The resume and redo handlers both start from
 * modelLTR and the test number it carries. Resume loads the test and copies the saved answers and
 * remaining time into it, while redo loads it through DataLoadHelper without copying them. Both
 * hand the test to a new MainWindow that becomes the application's main window before this one
 * closes.
 */
using System;
using System.Windows;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.UI;
using MineVo;

namespace MineVo
{
    /// <summary>
    /// ScoreWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ScoreWindow : Window
    {
        /// <summary>
        /// Holds the result passed to the constructor; the result, resume and redo handlers do
        /// nothing when it is null.
        /// </summary>
        private SymeTec.Model.learn_test_result modelLTR = new SymeTec.Model.learn_test_result();

        public ScoreWindow(SymeTec.Model.learn_test_result model)
        {
            InitializeComponent();
            this.WindowStyle = WindowStyle.None;
            // Borderless and placed at the origin with the size of SystemParameters.WorkArea, so
            // the window fills the desktop area outside the taskbar.
            Rect workingArea = SystemParameters.WorkArea;

            this.Left = 0;
            this.Top = 0;
            this.Width = workingArea.Width;
            this.Height = workingArea.Height;

            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端
                && LoginUser.cur_task != null)
            {
                // The result button appears only when bit 25 of the task's is_show flags is set
                // (33554432 is 1 << 25); with is_show = 1 the AND gives 0 and the button
                // collapses. For other user types, or with no current task, the XAML visibility
                // stands.
                if ((LoginUser.cur_task.is_show
                    & 33554432) == 33554432)
                {
                    btnResult.Visibility = Visibility.Visible;
                }
                else
                {
                    btnResult.Visibility = Visibility.Collapsed;
                }
            }

            // Identity text comes from stuModel for 智学端 and from modelUser for CLX端; 学生 users and
            // all CLX端 users lose the re-login button and get a relabelled exit button.
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
            {
                tbUserName.Text = LoginUser.stuModel.candidate_no;
                tbNickName.Text = LoginUser.stuModel.name;
                if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.学生)
                {
                    btnRelogin.Visibility = Visibility.Collapsed;
                    btnExit.Content = "关闭窗口";
                }
            }
            else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
            {
                tbUserName.Text = LoginUser.modelUser.user_name;
                tbNickName.Text = LoginUser.modelUser.nick_name;
                btnRelogin.Visibility = Visibility.Collapsed;
                btnExit.Content = "关闭窗口";
            }

            modelLTR = model;
            if (model != null)
            {
                labelScore.Content = model.score_total.ToString();
                // time_limit is read as seconds and shown as hh:mm:ss, e.g. 3725 gives 01:02:05;
                // only TimeSpan.Hours is used, so whole days drop out and 90000 seconds shows
                // 01:00:00.
                TimeSpan t = TimeSpan.FromSeconds((double)model.time_limit);
                string hms = string.Format("{0:d2}", t.Hours) + ":" + string.Format("{0:d2}", t.Minutes) + ":" + string.Format("{0:d2}", t.Seconds);
                tbTimeLimit.Text = hms;
            }
            else
            {
                // A null result shows an error text instead of the score.
                labelScore.Content = "数据错误！";
            }
        }

        private void btnResult_Click(object sender, RoutedEventArgs e)
        {
            if (modelLTR != null)
            {
                // The result view becomes the main window, and this window stays open.
                ResultWindow wnd = new ResultWindow(modelLTR);
                Application.Current.MainWindow = wnd;
                wnd.Show();
            }
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the user confirms with OK.
            if (XMessageBox.Show("确定要退出吗?", "提示",
                                            MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                this.Close();
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (modelLTR != null)
            {
                //检查是否还有答题时间
                if (modelLTR.time_limit <= 30)
                {
                    XMessageBox.Show("剩余时间不足，请联系监考员延时！", "提示");
                    return;
                }

                if (LoginUser.status == 1)
                {
                    MessageBox.Show("考试进行中，禁止此操作！", "错误提示");
                    return;
                }

                // The result number is stored as the working path before the test is loaded and
                // the new window is created.
                LoginUser.user_workpath = modelLTR.result_no;
                learn_test_full modelLTF = null;
                // The test is read by test_no from a different store for each user type; any other
                // type leaves modelLTF null and nothing happens.
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
                {
                    sqlite_learn_test blt = new sqlite_learn_test("spt_");
                    modelLTF = blt.GetModel(modelLTR.test_no);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
                {
                    MineVo.BLL.learn_test blt = new MineVo.BLL.learn_test("spt_");
                    modelLTF = blt.GetModel(modelLTR.test_no);
                }

                if (modelLTF != null)
                {
                    // The saved answers for each question kind replace those in the loaded test,
                    // and the remaining time carries over in whole seconds, e.g. 600 stays 600.
                    modelLTF.danxuan_json = modelLTR.result_danxuan;
                    modelLTF.duoxuan_json = modelLTR.result_duoxuan;
                    modelLTF.panduan_json = modelLTR.result_panduan;
                    modelLTF.jiexi_json = modelLTR.result_jiexi;
                    TimeSpan t = TimeSpan.FromSeconds((double)modelLTR.time_limit);
                    modelLTF.time_limit = Convert.ToInt32(t.TotalSeconds);

                    MainWindow wnd = new MainWindow();

                    wnd.Bind(modelLTF, modelLTR.task_id, modelLTR.task_no, modelLTR.task_title);
                    // Only the resume path passes the existing result id to the new window.
                    wnd.result_id = modelLTR.id;
                    // The new window is made main and shown before this one closes.
                    Application.Current.MainWindow = wnd;
                    wnd.ShowEx();
                    this.Close();
                }
            }
        }

        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            if (modelLTR != null)
            {
                if (LoginUser.status == 1)
                {
                    MessageBox.Show("考试进行中，禁止此操作！", "错误提示");
                    return;
                }

                LoginUser.user_workpath = modelLTR.result_no;
                learn_test_full modelLTF = null;
                // 智学端 loads the test from the LAN using the current task's category id, or 0 when
                // there is no task; CLX端 loads it locally. If neither branch yields a test, the
                // window stays open.
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
                {
                    //载入LAN试卷
                    int cid = 0;
                    if (LoginUser.cur_task != null)
                    {
                        cid = LoginUser.cur_task.category_id;
                    }
                    modelLTF = DataLoadHelper.EnterLanTest(cid, modelLTR.task_id, modelLTR.test_no, true);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
                {
                    //载入本地试卷
                    modelLTF = DataLoadHelper.EnterLocalTest(modelLTR.test_no, true);
                }

                if (modelLTF != null)
                {
                    // No result_id is set here, and the saved answers are not copied.
                    MainWindow wnd = new MainWindow();
                    wnd.Bind(modelLTF, modelLTR.task_id, modelLTR.task_no, modelLTR.task_title);
                    Application.Current.MainWindow = wnd;
                    wnd.ShowEx();
                    this.Close();
                }
            }
        }

        private void btnRelogin_Click(object sender, RoutedEventArgs e)
        {
            // 考生 gets ClientLoginWindow, while 学生 and CLX端 users get LoginWindow; for any other
            // combination no login window opens, but this one still closes.
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
            {
                if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.考生)
                {
                    ClientLoginWindow wnd = new ClientLoginWindow();
                    wnd.Show();
                }
                else if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.学生)
                {
                    LoginWindow wnd = new LoginWindow();
                    wnd.Show();
                }
            }
            else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
            {
                LoginWindow wnd = new LoginWindow();
                wnd.Show();
            }
            this.Close();
        }
    }
}
