/*
 * Starts the WPF application: OnStartup opens the log, records the executable's version, prepares
 * login data and picks a launch path from the first command-line argument. Both launch paths set
 * the user type, show a splash window and run a timed series of status messages on a background
 * task. They then create a login window that fades the splash out once it has loaded. If the
 * server answers, the login window goes to an update check; otherwise it is shown directly. The
 * online path first brings an existing local SQLite database up to the expected schema.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using SymeTec.Common;
using MineVo.Common;
using MineVo.DBUtility;

namespace MineVo
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Assigned by a launch path before any status update runs; while it is still null, the
        /// update helpers do nothing.
        /// </summary>
        private SplashWindow _splashWindow;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Created first because the version line below and both launch paths write to this
            // log.
            AppConfigModel.AppLog = new Logging("applog.txt");

            // Reads the version from MineVo.exe in the current working directory, not from the
            // assembly's own location, so the result depends on where the process was started.
            LoginUser.cur_version = SymeTec.Common.FileHelper.GetVersion(System.IO.Directory.GetCurrentDirectory() + @"\MineVo.exe");
            AppConfigModel.AppLog.Log("程序版本：MineVo V"+ LoginUser.cur_version);

            // Runs before the launch mode is chosen, so both the client and online paths start
            // from the same prepared login state.
            DataLoadHelper.PrepareForLogin();

            try
            {
                // Starts empty so that a run with no arguments falls through to the online path.
                string str_model = "";
                if (e.Args.Length > 0)
                {
                    str_model = e.Args[0];
                }
                // The check ignores case, so "Client" or "CLIENT" as the first argument also
                // selects the campus path; any other value selects the online path.
                if (str_model.ToLower() == "client")
                {
                    // Both launch methods are async void, so only exceptions thrown before their
                    // first await can reach the catch below; later failures are handled by each
                    // method's own try/catch.
                    LaunchLan(e);
                }
                else
                {
                    LaunchOnline(e);
                }
            }
            catch (Exception ex)
            {
                // Shows the failure and then ends the application, because no window has been
                // opened for the user.
                MessageBox.Show($"应用程序启动失败: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown();
            }
        }

        /// <summary>
        /// Simulates start-up stages: six 500 ms delays around five status messages, so the splash
        /// stays up for about 3 seconds. The argument is accepted but not read.
        /// </summary>
        private async Task InitializeApplicationAsync(StartupEventArgs e)
        {
            // Runs on a thread-pool thread, which is why each status update below has to be
            // marshalled back to the splash window's dispatcher.
            await Task.Run(async () =>
            {
                await Task.Delay(500);
                UpdateSplashStatus("正在加载配置文件...");
                await Task.Delay(500);
                UpdateSplashStatus("正在初始化数据库...");
                await Task.Delay(500);
                UpdateSplashStatus("正在准备数据...");
                await Task.Delay(500);
                UpdateSplashStatus("正在加载资源...");
                await Task.Delay(500);
                UpdateSplashStatus("初始化完成，正在启动...");
                await Task.Delay(500);
            });
        }

        /// <summary>
        /// Forwards a status message to the splash window synchronously through its Dispatcher, so
        /// this can be called from any thread.
        /// </summary>
        private void UpdateSplashStatus(string message)
        {
            if (_splashWindow != null)
            {
                _splashWindow.Dispatcher.Invoke(() =>
                {
                    _splashWindow.UpdateStatus(message);
                });
            }
        }

        /// <summary>
        /// Same marshalling pattern as UpdateSplashStatus, but for the progress value.
        /// </summary>
        private void UpdateSplashProgress(int progress)
        {
            if (_splashWindow != null)
            {
                _splashWindow.Dispatcher.Invoke(() =>
                {
                    _splashWindow.UpdateProgress(progress);
                });
            }
        }
        /// <summary>
        /// Brings an existing local SQLite database up to the current schema. It runs only if the
        /// versioned database file already exists under root_path. Each column is added only when
        /// ColumnExists reports it missing, so running this on every start is harmless. Any
        /// exception is swallowed, and start-up goes on whatever the schema state.
        /// </summary>
        private void Init()
        {
            try
            {
                if (System.IO.File.Exists(LoginUser.root_path + "\\MineVoUserData\\AppData\\db_spt_1_0_0_27.db"))
                {
                    if (!DbHelperSQLite.ColumnExists("spt_learn_major", "category_id"))
                    {
                        // Numeric columns are added with a default of 0, and text columns with an
                        // empty-string literal '' passed as the default.
                        DbHelperSQLite.ColumnAdd("spt_learn_major", "category_id", "integer", 0);
                    }
                    if (!DbHelperSQLite.ColumnExists("spt_learn_major", "sub_title"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_major", "sub_title", "nvarchar", "''");
                    }
                    if (!DbHelperSQLite.ColumnExists("spt_learn_major", "call_index"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_major", "call_index", "nvarchar", "''");
                    }
                    if (!DbHelperSQLite.ColumnExists("spt_learn_major", "package_list"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_major", "package_list", "nvarchar", "''");
                    }
                    if (!DbHelperSQLite.ColumnExists("spt_learn_major", "is_default"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_major", "is_default", "integer", 0);
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "major_id"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "major_id", "integer", 0);
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "tiankong"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "tiankong", "varchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "jieda"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "jieda", "varchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "tiankong_json"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "tiankong_json", "nvarchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "jieda_json"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "jieda_json", "nvarchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test", "time_limit"))
                    {
                        // Existing spt_learn_test rows get 120 for time_limit here; the result and
                        // config tables use other defaults further down.
                        DbHelperSQLite.ColumnAdd("spt_learn_test", "time_limit", "integer", 120);
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "result_no"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "result_no", "nvarchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "result_tiankong"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "result_tiankong", "nvarchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "result_jieda"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "result_jieda", "nvarchar", "''");
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "score_tiankong"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "score_tiankong", "integer", 0);
                    }
                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "score_jieda"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "score_jieda", "integer", 0);
                    }

                    if (!DbHelperSQLite.ColumnExists("spt_learn_test_result", "time_limit"))
                    {
                        DbHelperSQLite.ColumnAdd("spt_learn_test_result", "time_limit", "integer", 0);
                    }

                    // If the table is absent it is created whole, already including time_limit and
                    // update_time. Only older copies of the table reach the else branch, which
                    // adds those two columns.
                    if (!MineVo.DBUtility.DbHelperSQLite.TableExists("spt_learn_test_config"))
                    {
                        System.Text.StringBuilder strSql = new System.Text.StringBuilder();
                        strSql.Append("create table spt_learn_test_config(");
                        strSql.Append("sptid integer not null primary key autoincrement,");
                        strSql.Append("id integer default 0,");
                        strSql.Append("plan_no nvarchar,");
                        strSql.Append("user_id integer default 0,");
                        strSql.Append("title nvarchar,");
                        strSql.Append("config_json nvarchar,");
                        strSql.Append("danxuan_count integer default 0,");
                        strSql.Append("duoxuan_count integer default 0,");
                        strSql.Append("panduan_count integer default 0,");
                        strSql.Append("jiexi_count integer default 0,");
                        strSql.Append("danxuan_score integer default 0,");
                        strSql.Append("duoxuan_score integer default 0,");
                        strSql.Append("panduan_score integer default 0,");
                        strSql.Append("jiexi_score integer default 0,");
                        strSql.Append("danxuan_done nvarchar,");
                        strSql.Append("duoxuan_done nvarchar,");
                        strSql.Append("panduan_done nvarchar,");
                        strSql.Append("jiexi_done nvarchar,");
                        strSql.Append("is_from integer default 0,");
                        strSql.Append("is_sys integer default 0,");
                        strSql.Append("is_default integer default 0,");
                        strSql.Append("major_id integer default 0,");
                        strSql.Append("time_limit integer default 120,");
                        strSql.Append("update_time datetime,");
                        // add_time defaults to the local time of insertion through SQLite's
                        // datetime('now','localtime').
                        strSql.Append("add_time datetime default (datetime('now','localtime')))");
                        MineVo.DBUtility.DbHelperSQLite.ExecuteSql(strSql.ToString());
                    }
                    else
                    {
                        // 添加 time_limit 列（如果不存在）
                        if (!DbHelperSQLite.ColumnExists("spt_learn_test_config", "time_limit"))
                        {
                            DbHelperSQLite.ColumnAdd("spt_learn_test_config", "time_limit", "integer", 0);
                        }

                        if (!DbHelperSQLite.ColumnExists("spt_learn_test_config", "update_time"))
                        {
                            // Passes null as the default, so the new update_time column is added
                            // without a default value.
                            DbHelperSQLite.ColumnAdd("spt_learn_test_config", "update_time", "datetime", null);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Online (personal edition) start: it runs the schema update, shows the splash, waits for
        /// the timed start-up sequence, then shows the login window or passes it to the update
        /// check.
        /// </summary>
        private async void LaunchOnline(StartupEventArgs e)
        {
            // Set before anything else so that later code sees the personal user type.
            LoginUser.sysUserType = SymeTec.Common.XNetEnums.LearnUserTypeEnum.Person;//系统用户类型
            try
            {
                // Run before the splash appears, so the database is updated before any window
                // opens; the campus path never calls it.
                Init();

                _splashWindow = new SplashWindow("全景学练考个人版");
                _splashWindow.Show();

                // 初始化启动任务
                await InitializeApplicationAsync(e);

                // The splash stays on screen until this window fires Loaded. Then the splash fades
                // from opacity 1 to 0 over 0.5 s and is closed when the animation completes.
                LoginWindow log = new LoginWindow();
                // 订阅 Loaded 事件
                log.Loaded += (s, args) =>
                {
                    // 登录窗口加载完成后执行渐隐动画
                    DoubleAnimation fadeOut = new DoubleAnimation
                    {
                        From = 1,
                        To = 0,
                        Duration = TimeSpan.FromSeconds(0.5)
                    };

                    fadeOut.Completed += (sender, eventArgs) =>
                    {
                        _splashWindow.Close();
                    };

                    _splashWindow.BeginAnimation(UIElement.OpacityProperty, fadeOut);
                };

                // When the update server cannot be reached, the login window becomes the main
                // window and is shown at once, and the update check is skipped.
                if (!XNetRequest.CheckUrlVisit("www.app-updates.example"))//测试服务器是否可以访问
                {
                    Application.Current.MainWindow = log;
                    log.Show();
                    return;
                }
                AppConfigModel.AppLog.Log("运行状态：个人版检查更新...");

                // The login window is not shown here; it is passed to UpdateCheck together with
                // the query address and the package base address.
                DataLoadHelper.UpdateCheck(@"http://www.app-updates.example/tools/app_ajax.ashx?action=incrementupgrade", @"http://www.app-updates.example/updates/incrementupgrade/", log);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Campus (LAN client) start: it mirrors LaunchOnline but skips the schema update and uses
        /// the host stored in LoginUser.lanip for the reachability test and for the update
        /// addresses.
        /// </summary>
        private async void LaunchLan(StartupEventArgs e)
        {
            // Marks the session as a client user before the splash and login window are created.
            LoginUser.sysUserType = SymeTec.Common.XNetEnums.LearnUserTypeEnum.Client;//系统用户类型
            try
            {
                AppConfigModel.AppLog.Log("运行状态：启动校园版...");

                _splashWindow = new SplashWindow("全景学练考校园版");
                _splashWindow.Show();

                // 初始化启动任务
                await InitializeApplicationAsync(e);


                // Same fade-out pattern as the online path: the splash is closed only after this
                // window has loaded and the 0.5 s animation has finished.
                ClientLoginWindow log = new ClientLoginWindow();
                // 订阅 Loaded 事件
                log.Loaded += (s, args) =>
                {
                    // 登录窗口加载完成后执行渐隐动画
                    DoubleAnimation fadeOut = new DoubleAnimation
                    {
                        From = 1,
                        To = 0,
                        Duration = TimeSpan.FromSeconds(0.5)
                    };

                    fadeOut.Completed += (sender, eventArgs) =>
                    {
                        _splashWindow.Close();
                    };

                    _splashWindow.BeginAnimation(UIElement.OpacityProperty, fadeOut);
                };

                // Tests reachability of the configured LAN host; the log lines on both outcomes
                // record that host.
                if (!XNetRequest.CheckUrlVisit(LoginUser.lanip))//测试服务器是否可以访问
                {
                    AppConfigModel.AppLog.Log("运行状态：校园版IP失败，源于" + LoginUser.lanip);
                    // Unlike the online path, this branch shows the login window without making it
                    // the application's MainWindow.
                    log.Show();
                    return;
                }
                AppConfigModel.AppLog.Log("运行状态：校园版检查更新，源于" + LoginUser.lanip);

                DataLoadHelper.UpdateCheck(@"http://" + LoginUser.lanip + @"/updates/incrementupgrade/incrementupgrade.json", @"http://" + LoginUser.lanip + "/updates/incrementupgrade/", log);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
