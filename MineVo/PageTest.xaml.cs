/*
 * Lists the tests of the current category from one of three sources: the local SQLite store, the
 * LAN database, or the cached online list. It also runs the row and context-menu actions on them.
 * LoadData writes the result into the matching LoginUser table (testLocalDT, testLanDT or
 * testOnlineDT) and sets totalCount. DataBind then picks the table for LoginUser.sysDataSource,
 * sets the toolbar for that source and binds a keyword-filtered view to the grid, so LoadData must
 * run first. The fields page, totalCount, test_no and id hold state across handlers. Right-click
 * sets test_no, and the share, class-score and upload workers read it later. Selecting a row
 * starts a background check that turns the reload button on or off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading.Tasks;
using System.IO;
using System.Collections;
using System.Text;
using System.ComponentModel;
using MaterialDesignThemes.Wpf;

using SymeTec.Model;
using SymeTec.Common;
using MineVo.UI;
using SymeTec.API;
using SymeTec.API.Office;
using MineVo.WinForms;
using MessageBox = System.Windows.MessageBox;

namespace MineVo
{
    /// <summary>
    /// PageTest.xaml 的交互逻辑
    /// </summary>
    public partial class PageTest : Page
    {
        /// <summary>
        /// Loading is split. The category tree and header run at once on the UI thread, and the
        /// data query runs on a BackgroundWorker so the page appears before the data arrives.
        /// </summary>
        public PageTest(XNetEnums.LearnDataSourceEnum datasource = XNetEnums.LearnDataSourceEnum.Mine)
        {
            // Named XAML elements such as dataGrid and btnGoToCreate are null until
            // InitializeComponent has run, so it must come before any line below.
            this.InitializeComponent();
            // The "no records" label is built in code rather than in XAML and added to the
            // dataGrid panel. It starts hidden, and DataBind shows it when totalCount is 0.
            label.Margin = new Thickness(62, 50, 0, 0);
            label.Content = "暂无记录";
            label.Visibility = Visibility.Hidden;
            dataGrid.Children.Add(label);
            btnGoToCreate.Visibility = Visibility.Visible;
            //初始化数据
            if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
            {
                // With no category chosen, the fallback value is used. LoadData passes
                // cur_category_id to int.Parse for the local and LAN queries, so a value that does
                // not parse ends in LoadData's catch and its message box.
                LoginUser.cur_category_id = LoginUser.cur_category_id_list;
            }
            loadTree();
            RefreshIndexWindows();
            // DoWork runs LoadData off the UI thread. RunWorkerCompleted then queues DataBind back
            // onto the dispatcher. The ProgressChanged handler is empty, so no progress is shown.
            BackgroundWorker bwInit = new BackgroundWorker();
            bwInit.WorkerReportsProgress = true;
            bwInit.WorkerSupportsCancellation = true;
            bwInit.DoWork += new DoWorkEventHandler(Worker_DoWork);
            bwInit.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            bwInit.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
            bwInit.RunWorkerAsync();
        }

        /// <summary>
        /// Id of the last row selected or right-clicked. SelectedCellsChangedDo writes it from a
        /// thread-pool thread.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// test_no of the row the context menu was opened on. Share, class-score and upload read it
        /// after the menu closes. btnReload_Click overwrites it for each realized row it visits.
        /// </summary>
        private string test_no = string.Empty;
        /// <summary>
        /// 1-based page index shared by LoadData and the pager. PageChanging_Click changes it, and
        /// switching source resets it to 1.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Set by LoadData, either through GetList's out parameter or by counting the filtered
        /// online rows. DataBind uses it for the pager and to decide whether to show the empty
        /// label.
        /// </summary>
        private int totalCount = 0;
        /// <summary>
        /// Used as the DataTable.Select filter in btnUploadToLan_Click. An empty filter makes
        /// Select return every row.
        /// </summary>
        private string _where = string.Empty;
        /// <summary>
        /// A placeholder until CheckBox_SelectAll stores the real header checkbox. Refresh and
        /// btnToBasket_Click can then uncheck it without a null check failing.
        /// </summary>
        private CheckBox cbHeader = new CheckBox();
        private Label label = new Label();
        private AlertForm alert = new AlertForm();
        /// <summary>
        /// The table last bound to the grid, after ReDoTestData. The right-click handler reads
        /// orglist from it by test_no.
        /// </summary>
        private DataTable dtNew = new DataTable();
        private List<sys_category> listSC = new List<sys_category>();
        private List<learn_test> listLT = new List<learn_test>();
        /// <summary>
        /// Filled by WorkerInit_DoWork on a worker thread and read by WorkerInit_Completed on the
        /// dispatcher. If no model is found, the previous list stays in place.
        /// </summary>
        private List<XNodeItem> listTestOrg = new List<XNodeItem>();

        #region 线程处理

        /// <summary>
        /// Runs on a thread-pool thread. Only the data query happens here, and all binding waits
        /// for the completion handler.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadData();
        }

        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// BeginInvoke queues DataBind on the page's dispatcher. There, reading txtKeywords and
        /// setting ItemsSource are allowed, and LoadData has already filled the LoginUser tables.
        /// </summary>
        void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataBind(DataGrid_TaskList, LoginUser.cur_category_id, txtKeywords.Text.ToString());
            }));
        }

        #endregion

        /// <summary>
        /// Fills exactly one LoginUser table, chosen by user type and data source, and sets
        /// totalCount. Page size is fixed at 20, to match DataBind. Combinations not matched here,
        /// such as ScTeacher with Mine or PtStudent with Lan, leave every table and totalCount as
        /// they were.
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
                {
                    if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
                    {
                        // Paging happens in the database here. GetList gets the category, page
                        // size 20, the current page and newest-first order, and returns the page's
                        // rows plus the full count through totalCount.
                        DataTable dt = new BLL.learn_test("spt_").GetList(int.Parse(LoginUser.cur_category_id), 20, page, "", "update_time desc", out totalCount).Tables[0];
                        LoginUser.testLanDT = dt;
                    }
                    else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online)
                    {
                        // The whole cached online list is loaded, and category filtering,
                        // de-duplication and paging below are all done in memory.
                        DataTable dt = DataLoadHelper.GetOnlineTestData();
                        // When the online cache is empty, testOnlineDT and totalCount keep the
                        // values from the previous load.
                        if (dt.Rows.Count > 0)
                        {
                            DataTable dtOnline = new DataTable();
                            // class_list holds ids wrapped in commas, such as ",3,7,12,". The
                            // pattern '%,7,%' matches category 7 but not 17, because the commas
                            // bracket the id. Matches are sorted newest add_time first and turned
                            // back into a table, which may be null.
                            DataTable _dt = DataTableHelper.ToDataTable(dt.Select("class_list like '%," + LoginUser.cur_category_id + ",%'").OrderByDescending(x => x["add_time"]).ToArray());
                            if (_dt != null)
                            {
                                // Clone copies only the schema, so ImportRow can add the selected
                                // rows with their columns intact.
                                dtOnline = _dt.Clone();
                                // Ids already in the LAN database for this category are removed
                                // from the online list. For example, online ids 5, 8 and 9 with
                                // LAN id 8 leave rows 5 and 9 and give a totalCount of 2.
                                DataTable dtLan = new MineVo.BLL.learn_test("spt_").GetIdList(int.Parse(LoginUser.cur_category_id));
                                for (int i = 0; i < _dt.Rows.Count; i++)
                                {
                                    if (dtLan.Select("id=" + _dt.Rows[i]["id"].ToString()).Length == 0)
                                    {
                                        dtOnline.ImportRow(_dt.Rows[i]);
                                    }
                                }
                            }
                            // If _dt was null, dtOnline is still the new column-less table from
                            // above, so the count comes out 0 and an empty page is stored.
                            if (dtOnline != null)
                            {
                                totalCount = dtOnline.Rows.Count;
                            }
                            else
                            {
                                totalCount = 0;
                            }
                            // CreatePagingTable cuts the 20 rows for the current page. totalCount
                            // still counts every filtered row, so the pager shows the full total.
                            LoginUser.testOnlineDT = PagingHelper.CreatePagingTable(dtOnline, 20, page);
                        }
                    }
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                {
                    if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
                    {
                        BLL.sqlite_learn_test bll = new BLL.sqlite_learn_test("spt_");
                        // A row is visible when bit 0x10 of is_show is set, or the user's org id
                        // appears comma-bracketed in orglist, or the row belongs to this user in
                        // the current major. For org 4, major 2 and user 15 the filter ends "… or
                        // orglist like '%,4,%' or (major_id=2 and user_id=15)".
                        string strWhere = "(is_show&0x00000010)=0x00000010";
                        if (LoginUser.modelUser.orgModel != null)
                        {
                            strWhere += " or orglist like '%," + LoginUser.modelUser.orgModel.id.ToString() + ",%'";
                        }
                        strWhere += " or (major_id=" + LoginUser.cur_major_id.ToString() + " and user_id=" + LoginUser.modelUser.id.ToString() + ")";
                        // The local store pages the rows the same way as the LAN query, with the
                        // same size, order and out count.
                        DataTable dt = bll.GetList(int.Parse(LoginUser.cur_category_id), 20, page, strWhere, "update_time desc", out totalCount).Tables[0];
                        LoginUser.testLocalDT = dt;
                    }
                    else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online)
                    {
                        DataTable dt = DataLoadHelper.GetOnlineTestData();
                        if (dt.Rows.Count > 0)
                        {
                            DataTable dtOnline = new DataTable();
                            DataTable _dt = DataTableHelper.ToDataTable(dt.Select("class_list like '%," + LoginUser.cur_category_id + ",%'").OrderByDescending(x => x["add_time"]).ToArray());
                            if (_dt != null)
                            {
                                dtOnline = _dt.Clone();
                                // Same de-duplication as the LAN branch, but checked against the
                                // local SQLite ids, so tests already taken in locally do not show
                                // as online.
                                DataTable dtLocal = new BLL.sqlite_learn_test("spt_").GetIdList(int.Parse(LoginUser.cur_category_id));
                                for (int i = 0; i < _dt.Rows.Count; i++)
                                {
                                    if (dtLocal.Select("id=" + _dt.Rows[i]["id"].ToString()).Length == 0)
                                    {
                                        dtOnline.ImportRow(_dt.Rows[i]);
                                    }
                                }
                            }
                            if (dtOnline != null)
                            {
                                totalCount = dtOnline.Rows.Count;
                            }
                            else
                            {
                                totalCount = 0;
                            }
                            LoginUser.testOnlineDT = PagingHelper.CreatePagingTable(dtOnline, 20, page);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the queries or parsing ends here. The tables keep their earlier
                // contents and DataBind still runs afterwards.
                MessageBox.Show(ex.Message, "错误提示");
            }
        }

        /// <summary>
        /// Called from the constructor. The reload button is shown whenever the user has a
        /// user_name, and DataBind later sets its final visibility for the active source.
        /// </summary>
        public void RefreshIndexWindows()
        {
            if (LoginUser.modelUser.user_name != null)
            {
                btnReload.Visibility = Visibility.Visible;
            }
            txtMajorTitle.Text = LoginUser.cur_major_title;
        }

        /// <summary>
        /// Rebuilds the page in place and keeps the current page number. The header checkbox is
        /// cleared, the user level and tree are reloaded, and then LoadData and DataBind run on the
        /// calling thread, in that order.
        /// </summary>
        public void Refresh()
        {
            //清空
            if (cbHeader != null)
            {
                cbHeader.IsChecked = false;
            }
            DataLoadHelper.ChkUserLevel();
            txtMajorTitle.Text = LoginUser.cur_major_title;
            loadTree();
            LoadData();
            // The category argument does not affect filtering in DataBind, so passing the list
            // value here gives the same rows as the current category that LoadData used.
            DataBind(DataGrid_TaskList, LoginUser.cur_category_id_list, txtKeywords.Text.ToString());
        }

        /// <summary>
        /// 查询指定Control的父UI，T:父控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            // Starts at the parent, so reference itself is never returned even if it is a T. The
            // loop climbs until it finds a T or reaches the root, and gives null in the second
            // case.
            DependencyObject parent = VisualTreeHelper.GetParent(reference);
            while (!(parent is T) && parent != null)
                parent = VisualTreeHelper.GetParent(parent);
            if (parent != null)
                return (T)parent;
            else
                return null;
        }


        /// <summary>
        /// 加载科目树
        /// </summary>
        private void loadTree()
        {
            // Binds the tree to the shared category list. The button layout is then set by user
            // type, and other user types keep the XAML defaults.
            tv.ItemsSource = LoginUser.listCategory;
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
            {
                btnItemLocal.Visibility = Visibility.Collapsed;
                btnItemOnline.Visibility = Visibility.Collapsed;
                btnItemLan.Visibility = Visibility.Visible;
                btnImportShare.Visibility = Visibility.Collapsed;
            }
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
            {
                btnItemLocal.Visibility = Visibility.Visible;
                btnItemLan.Visibility = Visibility.Collapsed;
                btnItemOnline.Visibility = Visibility.Visible;
                // Auto-create is enabled only when the current major appears in
                // LoginUser.listOrderMajor. The context menu uses the same lookup to gate its
                // share and push items.
                if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) != null)
                {
                    btnAutoCreateTest.IsEnabled = true;
                }
                else
                {
                    btnAutoCreateTest.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void DataBind(object sender, string str_category_id, string keywords = "")
        {
            string strWhere = string.Empty;
            // Each source sets the title, the toolbar buttons and which LoginUser table becomes
            // dtNew. A source other than the three listed leaves dtNew as the previously bound
            // table.
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
            {
                txtDataTitle.Text = "本机试卷";
                // The breadcrumb text changes only for the two known cur_test_source values. Any
                // other value leaves the previous text in place.
                if (LoginUser.cur_test_source == "test")
                {
                    txtTestSource.Text = " > 库发试卷";
                }
                if (LoginUser.cur_test_source == "mytest")
                {
                    txtTestSource.Text = " > 自主试卷";
                }
                btnQuery.Visibility = Visibility.Visible;
                // In the local source, reload is offered only for "test" tests, where
                // btnReload_Click rebuilds them from the question bank.
                if (LoginUser.cur_test_source == "test")
                {
                    btnReload.Visibility = Visibility.Visible;
                    btnReload.Content = "刷新";
                }
                else
                {
                    btnReload.Visibility = Visibility.Hidden;
                }
                btnEnter.Visibility = Visibility.Visible;
                btnImportShare.Visibility = Visibility.Visible;
                btnRefleshList.Visibility = Visibility.Hidden;
                spTestPlan.Visibility = Visibility.Visible;
                dtNew = LoginUser.testLocalDT;
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
            {
                txtDataTitle.Text = "校库试卷";
                txtTestSource.Text = "";
                btnQuery.Visibility = Visibility.Visible;
                btnReload.Content = "刷新";
                btnReload.Visibility = Visibility.Visible;
                btnEnter.Visibility = Visibility.Visible;
                btnImportShare.Visibility = Visibility.Hidden;
                btnRefleshList.Visibility = Visibility.Hidden;
                // In the LAN source, only the Teacher identity sees the plan panel, and its badge
                // is cleared. Other identities leave the panel as it was.
                if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.Teacher)
                {
                    spTestPlan.Visibility = Visibility.Visible;
                    btnAutoCreateTestTip.Badge = "";
                }
                else if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.Student)
                {
                    spTestPlan.Visibility = Visibility.Hidden;
                }
                dtNew = LoginUser.testLanDT;
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online)
            {
                txtDataTitle.Text = "云库试卷";
                txtTestSource.Text = "";
                btnQuery.Visibility = Visibility.Visible;
                btnReload.Visibility = Visibility.Visible;
                // For the online source the same button reads "download". btnReload_Click then
                // downloads checked rows whose tag says "online".
                btnReload.Content = "下载";
                btnEnter.Visibility = Visibility.Hidden;
                btnImportShare.Visibility = Visibility.Hidden;
                btnRefleshList.Visibility = Visibility.Visible;
                spTestPlan.Visibility = Visibility.Hidden;
                dtNew = LoginUser.testOnlineDT;
            }

            DataView dvTemp = new DataView(dtNew);
            if (dtNew != null)
            {
                // ReDoTestData gives the table that is actually bound. It replaces dtNew, so the
                // right-click lookup reads the reshaped rows.
                dtNew = DataLoadHelper.ReDoTestData(dtNew);
                dvTemp = dtNew.DefaultView;
                // The keyword narrows the loaded page by title; the category was applied when it
                // was loaded.
                if (dtNew.Rows.Count > 0)
                {
                    // Single quotes are doubled so they do not end the filter's string literal,
                    // and the result then goes through Utils.EscapeLikeValue. "a'b" becomes "title
                    // like '%a''b%'" before that step. The filter narrows only the 20 loaded rows
                    // and does not change the pager count.
                    dvTemp.RowFilter = "title like '%" + Utils.EscapeLikeValue((keywords ?? "").Replace("'", "''")) + "%'";
                }
            }
            #region 分页数据
            //绑定
            PageList.TotalCount = totalCount; //重新获取总记录数
            // 20 matches the page size LoadData used, so PageIndex lines up with the rows it
            // fetched.
            PageList.PageSize = 20;
            PageList.PageIndex = page;

            #endregion
            ((DataGrid)sender).ItemsSource = dvTemp;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
            // The empty label depends on totalCount, not on the filtered view. A keyword that
            // hides every row on a non-empty page therefore shows a blank grid with no label.
            if (totalCount == 0)
            {
                label.Visibility = Visibility.Visible;
                btnGoToCreate.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
                btnGoToCreate.Visibility = Visibility.Hidden;
            }

        }

        //datagrid被选中
        private void DataGrid_TaskList_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {

            // Items are DataRowView objects because ItemsSource is a DataView. When the selection
            // clears, SelectedItem is null and nothing happens.
            DataRowView drv = (System.Data.DataRowView)DataGrid_TaskList.SelectedItem;
            if (drv != null)
            {
                int _id = Convert.ToInt32(drv.Row[0]);
                // The returned task is not awaited. The handler returns at once, and btnReload
                // changes state later, when the server check finishes.
                SelectedCellsChangedDo(drv);
            }


        }

        /// <summary>
        /// Decides on a thread-pool thread whether the selected test can be reloaded. It compares
        /// the row's update_time with the server's and checks the row's pro_bar.
        /// </summary>
        private async Task SelectedCellsChangedDo(object obj)
        {
            await Task.Run(() =>
            {
                DataRowView drv = (System.Data.DataRowView)obj;
                // A DBNull update_time leaves this at DateTime.MinValue, so any server time counts
                // as newer.
                DateTime local_update_time = new DateTime();
                DateTime remote_update_time = new DateTime();
                id = Convert.ToInt32(drv.Row["id"]);
                int pro_bar = Convert.ToInt32(drv.Row["pro_bar"]);
                object test_update_time = drv.Row["update_time"];
                if (test_update_time != DBNull.Value)
                {
                    local_update_time = (DateTime)test_update_time;
                }
                string backString = string.Empty;
                // Both connectivity checks must pass before the server is asked. If either fails,
                // backString stays empty.
                if (XNetRequest.IsConnectInternet() && XNetRequest.IsConnectInternet2("www.learnhub.example"))
                {
                    backString = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=get_test_updatetime&id=" + id.ToString(), "");
                }
                if (backString.Length > 0)
                {
                    remote_update_time = Convert.ToDateTime(backString);
                }
                // Compare gives a negative value when the local time is earlier. Local 10:00
                // against remote 11:00 gives -1.
                int time_diff = DateTime.Compare(local_update_time, remote_update_time);
                // Reload is enabled when the server gave no time, when the server copy is newer,
                // or when pro_bar is below 100. It is disabled only when the server answered, the
                // local copy is at least as new, and pro_bar has reached 100.
                if (backString.Length == 0 || (backString.Length > 0 && (time_diff < 0 || pro_bar < 100)))
                {
                    // The button belongs to the UI thread, so both outcomes are posted through the
                    // dispatcher instead of being set from the task.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnReload.IsEnabled = true;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnReload.IsEnabled = false;
                    }));
                }
            });
        }

        //单击分页
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
            // Stores the pager's new index, and Refresh then reloads that page of data.
            page = e.NewPageIndex;
            Refresh();
        }

        //搜索
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            // Search only filters again the rows already loaded, through DataBind. No data is
            // fetched.
            DataBind(DataGrid_TaskList, LoginUser.cur_category_id_list, txtKeywords.Text.ToString());
        }

        //从远程刷新本地科目下所有试卷
        private void btnRefreshList_Click(object sender, RoutedEventArgs e)
        {
            // The cache folder for each major is created on first use, so the download form has
            // somewhere to write.
            string _cache_async_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";
            if (!FileHelper.Exists(_cache_async_path))
            {
                Directory.CreateDirectory(_cache_async_path);
            }
            ArrayList arrayList = new ArrayList();
            int org_id = 0;
            int user_id = LoginUser.modelUser.id;
            if (LoginUser.modelUser.orgModel != null)
            {
                org_id = LoginUser.modelUser.orgModel.id;
            }
            // Download entries are "destination|source" strings, the same format btnReload_Click
            // builds. Org id falls back to 0 when the user has no org.
            arrayList.Add(_cache_async_path + @"\test.xc|" + "http://www.learnhub.example/tools/app_ajax.ashx?action=app_test_list&major_id=" + LoginUser.cur_major_id.ToString() + "&org_id=" + org_id.ToString() + "&user_id=" + user_id.ToString());

            System.Windows.Forms.Form f = new DownloadProcessForm(arrayList);
            f.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // The download form is modal, so the online table is rebuilt from the cache only after
            // the download ends. Refresh then runs LoadData, which replaces it with the filtered,
            // paged version.
            f.ShowDialog();
            LoginUser.testOnlineDT = DataLoadHelper.GetOnlineTestData();
            Refresh();
        }

        //刷新考卷
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            // Only PtStudent users get any action from this button.
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
            {
                try
                {
                    String url = "http://www.learnhub.example";
                    string downpath = string.Empty;
                    string myfile = string.Empty;
                    StringBuilder sb = new StringBuilder();
                    #region 下载考卷及图片

                    ArrayList arrDown = new ArrayList();
                    // ContainerFromIndex returns null for rows the virtualizing grid has not
                    // generated, so only rows that are realized on screen are looked at.
                    for (int rowIndex = 0; rowIndex < DataGrid_TaskList.Items.Count; rowIndex++)
                    {
                        DataGridRow rowItem = (DataGridRow)this.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                        if (rowItem != null)
                        {
                            // Each row's first column holds a template CheckBox named myCB. Its
                            // Tag holds "id#test_no#source", split into tag[0], tag[1] and tag[2].
                            ContentPresenter myContentPresenter = (ContentPresenter)this.DataGrid_TaskList.Columns[0].GetCellContent(rowItem);
                            CheckBox box = myContentPresenter.ContentTemplate.FindName("myCB", myContentPresenter) as CheckBox;
                            string[] tag = box.Tag.ToString().Split('#');
                            // Set for every realized row, checked or not. For a checked row, the
                            // paths built below from test_no therefore always match that row's
                            // tag[1].
                            test_no = tag[1];
                            if (box.IsChecked == true)
                            {
                                //试卷文件夹
                                string _cache_test_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + tag[1] + "\\";
                                if (!Directory.Exists(_cache_test_path))
                                {
                                    Directory.CreateDirectory(_cache_test_path);
                                }
                                // Online rows are fetched from the server and passed the
                                // permission check. They are then saved locally, and their images
                                // and attachments are queued for one batch download after the
                                // loop.
                                if (tag[2] == "online")
                                {
                                    //插入或刷新本地题目内容
                                    //模拟题插入或刷新
                                    List<learn_test_full> listLT = JsonHelper.JSONToObject<List<learn_test_full>>(XNetRequest.PostUrl("http://www.learnhub.example/tools/learn_ajax.ashx?action=get_test_content&id=" + tag[0], ""));
                                    if (listLT != null && listLT.Count > 0)
                                    {
                                        learn_test_full ltm = listLT[0];

                                        if (ltm != null)
                                        {
                                            int is_show = ltm.is_show;
                                            string orglist = ltm.orglist;
                                            //按范围可共打开,但不是自己创建的
                                            if ((is_show & 128) == 128 && LoginUser.modelUser.user_name != "8888888888")
                                            {
                                                if (LoginUser.modelUser.orgModel != null)
                                                {
                                                    if (!(orglist.Contains("," + LoginUser.modelUser.orgModel.id + ",") || ltm.user_id == LoginUser.modelUser.id))
                                                    {
                                                        MessageBox.Show("该试卷部分范围公开，您无权下载或更新！");
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    MessageBox.Show("该试卷正在调试中，您无权下载或更新！");
                                                    continue;
                                                }
                                            }
                                            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                            {
                                                BLL.sqlite_learn_test sbll = new BLL.sqlite_learn_test("spt_");
                                                // In the local source an existing row is updated. In
                                                // the online source the test is added as a new local
                                                // row.
                                                if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
                                                {
                                                    sbll.Update(listLT[0]);
                                                }
                                                else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online)
                                                {
                                                    sbll.Add(listLT[0]);
                                                }
                                            }

                                            //下载图片
                                            string backString = XNetRequest.PostUrl("http://www.learnhub.example/tools/learn_ajax.ashx?action=get_test_img&id=" + tag[0], "");
                                            // Each question image is queued as
                                            // "img_{cur_tx}_{questionId}." plus Utils.GetFileExt
                                            // of its url. Question 42 with cur_tx "1" gives
                                            // "img_1_42." followed by that extension.
                                            if (backString != string.Empty)
                                            {
                                                List<learn_question> listLQ = JsonHelper.JSONToObject<List<learn_question>>(backString);
                                                foreach (learn_question lqm in listLQ)
                                                {
                                                    myfile = url + lqm.img_url;
                                                    downpath = _cache_test_path + @"img_" + LoginUser.cur_tx + @"_" + lqm.id + @"." + Utils.GetFileExt(lqm.img_url);
                                                    arrDown.Add(downpath + "|" + myfile);
                                                }
                                            }

                                            //下载附件
                                            string backString1 = XNetRequest.PostUrl("http://www.learnhub.example/tools/learn_ajax.ashx?action=get_test_attach&test_id=" + tag[0], "");
                                            if (backString1 != string.Empty)
                                            {
                                                List<sys_attach> listSA = JsonHelper.JSONToObject<List<sys_attach>>(backString1);
                                                foreach (sys_attach sam in listSA)
                                                {
                                                    myfile = url + sam.file_path;
                                                    // Attachments are stored as
                                                    // "{parent_id}_{file_name}" in the same test folder,
                                                    // so names from different parents do not clash.
                                                    downpath = _cache_test_path + sam.parent_id + "_" + sam.file_name;
                                                    arrDown.Add(downpath + "|" + myfile);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Rows that are not online are rebuilt from the question bank.
                                    // Questions are decrypted, scores are re-applied and totalled,
                                    // and images are copied into the test folder before the test
                                    // is saved.
                                    learn_test_full testFull = new learn_test_full();
                                    BLL.learn_test testbll = new BLL.learn_test("spt_");
                                    BLL.sqlite_learn_test sbll = new BLL.sqlite_learn_test("spt_");
                                    if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
                                    {
                                        testFull = testbll.GetModel(tag[1]);
                                    }
                                    else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                    {
                                        testFull = sbll.GetModel(tag[1]);
                                    }
                                    if (testFull != null)
                                    {
                                        //题目文件复制集合
                                        ArrayList arr = new ArrayList();
                                        //解析文件复制集合
                                        ArrayList arrJiexi = new ArrayList();
                                        // A single running total across every section. It is never
                                        // reset between single-choice, multi-choice, judgment and
                                        // analysis, so each section stores the total so far.
                                        decimal sumScore = 0;
                                        if (testFull.danxuan != string.Empty)
                                        {
                                            List<learn_question_xuan_full> list = new List<learn_question_xuan_full>();
                                            List<learn_question_xuan_full> listQuestion = new List<learn_question_xuan_full>();
                                            // list holds the test's stored questions with their
                                            // per-question scores. listQuestion holds fresh rows
                                            // fetched from the bank by the id list in
                                            // testFull.danxuan.
                                            list = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testFull.danxuan_json);
                                            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
                                            {
                                                listQuestion = new BLL.learn_question_xuan("spt_", "learn_question_danxuan").GetQuestionList(testFull.danxuan);
                                            }
                                            else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                            {
                                                listQuestion = new BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan").GetQuestionList(testFull.danxuan);
                                            }
                                            int i = 0;
                                            foreach (learn_question_xuan_full lqf in listQuestion)
                                            {
                                                string content = lqf.content;
                                                string options_json = lqf.options_json;
                                                string standard_answer = lqf.standard_answer;
                                                string details = lqf.details;
                                                if (content != string.Empty)
                                                {
                                                    // Each field is decrypted only when it is not empty.
                                                    // Empty fields are stored as they are.
                                                    lqf.content = DESEncrypt.Decrypt(content);
                                                }
                                                if (options_json != string.Empty)
                                                {
                                                    lqf.options_json = DESEncrypt.Decrypt(options_json);
                                                }
                                                if (standard_answer != string.Empty)
                                                {
                                                    lqf.standard_answer = DESEncrypt.Decrypt(standard_answer);
                                                }
                                                if (details != string.Empty)
                                                {
                                                    lqf.details = DESEncrypt.Decrypt(details);
                                                }
                                                try
                                                {
                                                    // Scores are paired by position. If the stored list
                                                    // is shorter, or null, the exception is swallowed
                                                    // and the question keeps the bank's standard_score.
                                                    // With 3 stored entries and 4 bank rows, the 4th
                                                    // keeps its own score.
                                                    lqf.standard_score = list[i].standard_score;
                                                }
                                                catch
                                                {

                                                }
                                                sumScore += lqf.standard_score;
                                                if (lqf.img_url != null && lqf.img_url != "")
                                                {
                                                    string attachFileNameOnly = FileHelper.GetFileName(lqf.img_url);
                                                    // Each image copy is queued as "newFile|oldFile",
                                                    // destination first. The source is the per-question
                                                    // cache folder, and the destination is
                                                    // "{questionId}_{name}" in this test's folder.
                                                    string oldFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\danxuan\\" + lqf.id + "\\" + attachFileNameOnly;
                                                    string newFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\" + lqf.id + "_" + attachFileNameOnly;
                                                    arr.Add(newFile + "|" + oldFile);
                                                }
                                                i++;
                                            }
                                            testFull.danxuan_json = JsonHelper.ObjectToJSON(listQuestion);
                                            // With 10 single-choice questions at 2 points, the
                                            // total here is 20. If 5 multi-choice questions at 4
                                            // points follow, the next section sets it to 40.
                                            testFull.standard_score = sumScore;
                                        }
                                        if (testFull.duoxuan != string.Empty)
                                        {
                                            List<learn_question_xuan_full> list = new List<learn_question_xuan_full>();
                                            List<learn_question_xuan_full> listQuestion = new List<learn_question_xuan_full>();
                                            // Same steps as the single-choice section, but against
                                            // the multi-choice question table and its cache
                                            // folder.
                                            list = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testFull.duoxuan_json);
                                            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                            {
                                                listQuestion = new BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").GetQuestionList(testFull.duoxuan);
                                            }
                                            int i = 0;
                                            foreach (var lqf in listQuestion)
                                            {
                                                string content = lqf.content;
                                                string options_json = lqf.options_json;
                                                string standard_answer = lqf.standard_answer;
                                                string details = lqf.details;
                                                if (content != string.Empty)
                                                {
                                                    lqf.content = DESEncrypt.Decrypt(content);
                                                }
                                                if (options_json != string.Empty)
                                                {
                                                    lqf.options_json = DESEncrypt.Decrypt(options_json);
                                                }
                                                if (standard_answer != string.Empty)
                                                {
                                                    lqf.standard_answer = DESEncrypt.Decrypt(standard_answer);
                                                }
                                                if (details != string.Empty)
                                                {
                                                    lqf.details = DESEncrypt.Decrypt(details);
                                                }
                                                try
                                                {
                                                    lqf.standard_score = list[i].standard_score;
                                                }
                                                catch
                                                {

                                                }
                                                sumScore += lqf.standard_score;
                                                if (lqf.img_url != null && lqf.img_url != "")
                                                {
                                                    string attachFileNameOnly = FileHelper.GetFileName(lqf.img_url);
                                                    string oldFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\duoxuan\\" + lqf.id + "\\" + attachFileNameOnly;
                                                    string newFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\" + lqf.id + "_" + attachFileNameOnly;
                                                    arr.Add(newFile + "|" + oldFile);
                                                }
                                                i++;
                                            }
                                            testFull.duoxuan_json = JsonHelper.ObjectToJSON(listQuestion);
                                            testFull.standard_score = sumScore;
                                        }
                                        if (testFull.panduan != string.Empty)
                                        {
                                            List<learn_question_xuan_full> list = new List<learn_question_xuan_full>();
                                            List<learn_question_xuan_full> listQuestion = new List<learn_question_xuan_full>();
                                            // Same steps again, against the judgment question
                                            // table and its cache folder.
                                            list = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(testFull.panduan_json);
                                            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                            {
                                                listQuestion = new BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan").GetQuestionList(testFull.panduan);
                                            }
                                            int i = 0;
                                            foreach (learn_question_xuan_full lqf in listQuestion)
                                            {
                                                string content = lqf.content;
                                                string options_json = lqf.options_json;
                                                string standard_answer = lqf.standard_answer;
                                                string details = lqf.details;
                                                if (content != string.Empty)
                                                {
                                                    lqf.content = DESEncrypt.Decrypt(content);
                                                }
                                                if (options_json != string.Empty)
                                                {
                                                    lqf.options_json = DESEncrypt.Decrypt(options_json);
                                                }
                                                if (standard_answer != string.Empty)
                                                {
                                                    lqf.standard_answer = DESEncrypt.Decrypt(standard_answer);
                                                }
                                                if (details != string.Empty)
                                                {
                                                    lqf.details = DESEncrypt.Decrypt(details);
                                                }
                                                try
                                                {
                                                    lqf.standard_score = list[i].standard_score;
                                                }
                                                catch
                                                {

                                                }
                                                sumScore += lqf.standard_score;
                                                if (lqf.img_url != null && lqf.img_url != "")
                                                {
                                                    string attachFileNameOnly = FileHelper.GetFileName(lqf.img_url);
                                                    string oldFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\panduan\\" + lqf.id + "\\" + attachFileNameOnly;
                                                    string newFile = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\" + lqf.id + "_" + attachFileNameOnly;
                                                    arr.Add(newFile + "|" + oldFile);
                                                }
                                                i++;
                                            }
                                            testFull.panduan_json = JsonHelper.ObjectToJSON(listQuestion);
                                            testFull.standard_score = sumScore;
                                        }
                                        //试题多了解析子文档
                                        if (testFull.jiexi != string.Empty)
                                        {
                                            List<learn_question_jiexi_full> list = new List<learn_question_jiexi_full>();
                                            List<learn_question_jiexi_full> listQuestion = new List<learn_question_jiexi_full>();
                                            list = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(testFull.jiexi_json);
                                            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                            {
                                                listQuestion = new BLL.sqlite_learn_question_jiexi("spt_").GetQuestionList(testFull.jiexi);
                                            }
                                            // Each analysis question is recorded as "id|folder".
                                            // Every file in that folder is copied later, instead
                                            // of one image per question.
                                            string test_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";
                                            int i = 0;
                                            foreach (learn_question_jiexi_full lqf in listQuestion)
                                            {
                                                string content_details = lqf.content_details;
                                                if (content_details != string.Empty)
                                                {
                                                    lqf.content_details = DESEncrypt.Decrypt(content_details);
                                                }
                                                try
                                                {
                                                    lqf.standard_score = list[i].standard_score;
                                                }
                                                catch
                                                {

                                                }
                                                sumScore += lqf.standard_score;
                                                arrJiexi.Add(lqf.id + "|" + test_path + @"jiexi\" + lqf.id + @"\");
                                                i++;
                                            }
                                            testFull.jiexi_json = JsonHelper.ObjectToJSON(listQuestion);
                                            testFull.standard_score = sumScore;
                                        }

                                        // The time is set to now so that the selection check in
                                        // SelectedCellsChangedDo sees this local copy as newer
                                        // than any earlier server time.
                                        testFull.update_time = DateTime.Now;
                                        //替换
                                        if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                                        {
                                            // The test is saved before the files are copied. A
                                            // copy failure below is caught by the outer handler,
                                            // which stops the remaining checked rows, but the test
                                            // already saved stays saved.
                                            sbll.Update(testFull);
                                            for (int i = 0; i < arr.Count; i++)
                                            {
                                                string[] myfilename = arr[i].ToString().Split('|');
                                                string myPath = Path.GetDirectoryName(myfilename[0]);
                                                //在保存路径的时候 如果没有对应的文件夹 则创建
                                                if (!FileHelper.Exists(myPath))
                                                {
                                                    Directory.CreateDirectory(myPath + @"\");
                                                }
                                                // Existing files are overwritten. A missing source
                                                // file throws here, and the outer catch reports it.
                                                File.Copy(Path.GetFullPath(myfilename[1]), Path.GetFullPath(myfilename[0]), true);
                                            }
                                            string destDir = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\";
                                            for (int i = 0; i < arrJiexi.Count; i++)
                                            {
                                                string[] myfilename = arrJiexi[i].ToString().Split('|');
                                                if (Directory.Exists(myfilename[1]))
                                                {
                                                    DirectoryInfo dir = new DirectoryInfo(myfilename[1]);
                                                    foreach (FileInfo file in dir.GetFiles("*.*"))
                                                    {
                                                        string fileName = file.Name;
                                                        string fullFile = file.FullName;
                                                        try
                                                        {
                                                            // Files are renamed "{questionId}_{originalName}" in
                                                            // the test folder. Each failed copy is ignored, so
                                                            // one bad file does not stop the others.
                                                            File.Copy(fullFile, destDir + myfilename[0] + "_" + file.Name, true);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // All online downloads gathered across the checked rows run in one modal form.
                    // Refresh follows only after the form closes.
                    if (arrDown.Count > 0)
                    {
                        System.Windows.Forms.Form f = new DownloadProcessForm(arrDown);
                        f.ShowDialog();
                    }
                    Refresh();

                    #endregion
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "错误提示");
                }
            }
        }

        //导入分享考卷库
        private void btnImportShare_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is made the application's MainWindow while it is open. Its Closed event
            // refreshes the list, so newly imported tests appear.
            ImportTestShareWindow wr = new ImportTestShareWindow(Window.GetWindow(this) as IndexWindow);
            Application.Current.MainWindow = wr;
            wr.Closed += new EventHandler(ChildrenWindowClosed);
            wr.ShowDialog();
        }

        //回调刷新
        private void ChildrenWindowClosed(object sender, EventArgs e)
        {
            Refresh();
        }

        //考试
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new work path, "R" followed by Utils.GetDateNumber(17), is made on every
                // click, even when no row is selected or the check below blocks the start.
                LoginUser.user_workpath = "R" + Utils.GetDateNumber(17);//进入考试，产生一个唯一试卷序号
                DataRowView drv = (System.Data.DataRowView)DataGrid_TaskList.SelectedItem;
                if (drv != null)
                {
                    // A status of 1 blocks starting another test.
                    if (LoginUser.status == 1)
                    {
                        MessageBox.Show("考试进行中，禁止此操作！", "错误提示");
                        return;
                    }
                    int test_id = Convert.ToInt32(drv.Row["id"]);
                    string chktest_no = drv.Row["test_no"].ToString();
                    learn_test_full testFull = new learn_test_full();
                    if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
                    {
                        // LAN tests are loaded through EnterLanTest, and local tests through
                        // EnterLocalTest. For any other source, testFull stays the empty model
                        // made above.
                        testFull = DataLoadHelper.EnterLanTest(0, 0, chktest_no, true);
                    }
                    else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
                    {
                        testFull = DataLoadHelper.EnterLocalTest(chktest_no, true);
                        //判定是否为教师考卷非公开隔离
                        if (testFull != null)
                        {
                            // A test with bit 16 of is_show clear needs a logged-in user. With
                            // user id 0 the login dialog opens, and the exam window opens only if
                            // login set an id above 0. The method returns either way.
                            if (((testFull.is_show & 16) != 16) && LoginUser.modelUser.id == 0)
                            {
                                IndexWindow wScMain = Window.GetWindow(this) as IndexWindow;
                                LoginWindow wLogin = new LoginWindow(wScMain);
                                Application.Current.MainWindow = wLogin;
                                wLogin.ShowDialog();
                                if (LoginUser.modelUser.id > 0)
                                {
                                    wScMain.RefreshIndexWindows();
                                    MainWindow wr_exam = new MainWindow();
                                    wr_exam.Bind(testFull, 0, "", "");
                                    Application.Current.MainWindow = wr_exam;
                                    wr_exam.ShowEx();
                                }
                                return;
                            }
                            else if (testFull.is_repeat == 0 && LoginUser.modelUser.id > 0)
                            {
                                #region 限制已考次数
                                try
                                {
                                    string postdata = string.Empty;
                                    postdata = "txtUserName=" + Uri.EscapeDataString(LoginUser.modelUser.user_name);
                                    postdata += "&txtPassword=" + Uri.EscapeDataString(LoginUser.password);
                                    postdata += "&txtTestId=" + test_id.ToString();
                                    string backString = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_testresult_exists", postdata);
                                    var msg = JsonHelper.JSONToObject<Msg>(backString);
                                    // Status 0 from the server blocks the retake. Network or parse
                                    // errors are swallowed by the empty catch, and the exam then
                                    // opens.
                                    if (msg.status == 0)
                                    {
                                        MessageBox.Show("不能重复考试！", "错误提示");
                                        return;
                                    }
                                }
                                catch
                                {

                                }
                                #endregion
                            }
                        }
                       
                    }
                    if (testFull == null)
                    {
                        return;
                    }
                    // The exam window is bound to the loaded test and becomes the application's
                    // MainWindow before it is shown.
                    MainWindow wr = new MainWindow();
                    wr.Bind(testFull, 0, "", "");
                    Application.Current.MainWindow = wr;
                    wr.ShowEx();
                }
                else
                {
                    MessageBox.Show("请选择任务！", "提示");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //导出到Word试卷
        private void Export(string test_no)
        {
            // Writes a Word document from the cached row's question JSON. It refuses when any
            // question id is 1000000000 or lower, and numbers the sections by which earlier lists
            // exist.
            string details = string.Empty;
            DataRow[] drs = null;
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
            {
                // The Shared source reads from the same local table as Mine.
                drs = LoginUser.testLanDT.Select("test_no='" + test_no + "'");
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
            {
                drs = LoginUser.testLocalDT.Select("test_no='" + test_no + "'");
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Shared)
            {
                drs = LoginUser.testLocalDT.Select("test_no='" + test_no + "'");
            }

            // The four JSON columns come from the first matching row. Any list may deserialize to
            // null, and a null list is skipped both in the id check and in the output.
            string djson = drs[0]["danxuan_json"].ToString();
            string duojson = drs[0]["duoxuan_json"].ToString();
            string pjson = drs[0]["panduan_json"].ToString();
            string jjson = drs[0]["jiexi_json"].ToString();
            List<learn_question_xuan> listDX = JsonHelper.JSONToObject<List<learn_question_xuan>>(djson);
            List<learn_question_xuan> listDUOX = JsonHelper.JSONToObject<List<learn_question_xuan>>(duojson);
            List<learn_question_xuan> listP = JsonHelper.JSONToObject<List<learn_question_xuan>>(pjson);
            List<learn_question_jiexi> listJ = JsonHelper.JSONToObject<List<learn_question_jiexi>>(jjson);
            if (listDX != null)
            {
                foreach (learn_question_xuan lx in listDX)
                {
                    // Any question id of 1000000000 or lower stops the export. Id 1000000005
                    // passes and id 42 aborts.
                    if (lx.id <= 1000000000)
                    {
                        MessageBox.Show("此试卷非完全私库试题，无法导出！", "错误提示");
                        return;
                    }
                }
            }
            if (listDUOX != null)
            {
                foreach (learn_question_xuan lx in listDUOX)
                {
                    if (lx.id <= 1000000000)
                    {
                        MessageBox.Show("此试卷非完全私库试题，无法导出！", "错误提示");
                        return;
                    }
                }
            }
            if (listP != null)
            {
                foreach (learn_question_xuan lx in listP)
                {
                    if (lx.id <= 1000000000)
                    {
                        MessageBox.Show("此试卷非完全私库试题，无法导出！", "错误提示");
                        return;
                    }
                }
            }
            if (listJ != null)
            {
                foreach (learn_question_jiexi lj in listJ)
                {
                    if (lj.id <= 1000000000)
                    {
                        MessageBox.Show("此试卷非完全私库试题，无法导出！", "错误提示");
                        return;
                    }
                }
            }
            System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
            fileDialog.Title = "";
            // The default file name is a random code with .docx, in the user's desktop folder.
            fileDialog.FileName = SymeTec.Common.Utils.GetRamCode() + ".docx";
            fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            fileDialog.Filter = "Word文档| *.docx";
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = fileDialog.FileName;
                if (path == "")
                {
                    return;
                }
                SpireDocHelper myword = new SpireDocHelper();
                Spire.Doc.Document docx = myword.InitDocx(path);
                myword.AddFooters(docx, "全景学练考·自动组卷系统");
                // Title first, then a fixed subtitle line, then the question sections.
                myword.InsertContent(docx, drs[0]["title"].ToString(), 120, 16, "黑体", Spire.Doc.Documents.HorizontalAlignment.Center);
                myword.InsertContent(docx, "总分:150分  时间:90分钟  命题人:XXX", 200, 12, "楷体", Spire.Doc.Documents.HorizontalAlignment.Center);
                if (listDX != null)
                {
                    int j1 = 0;
                    foreach (learn_question_xuan lx in listDX)
                    {
                        // j1++ == 0 is true only for the first question, so the header is written
                        // once. j1 then counts from 1 for numbering. Section total is count times
                        // the first question's score: 10 questions at 2 points gives 20.
                        if (j1++ == 0)
                        {
                            int sum_score = listDX.Count * lx.score;
                            details = "一. ";
                            myword.InsertContent(docx, details + "单选题(本题共" + listDX.Count.ToString() + "小题，每小题" + lx.score.ToString() + "分，共" + sum_score.ToString() + "分)", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left);
                        }
                        myword.InsertContent(docx, j1.ToString() + "." + lx.content.ToString());
                        //导出选项
                        List<option_keys> lisOk = JsonHelper.JSONToObject<List<option_keys>>(lx.options_json);
                        // Each question's options are read from its options_json and laid out by
                        // ExportOption below the question text.
                        ExportOption(myword, docx, lisOk);
                    }
                }

                if (listDUOX != null)
                {
                    int j2 = 0;
                    foreach (learn_question_xuan lx in listDUOX)
                    {
                        if (j2++ == 0)
                        {
                            int sum_score = listDUOX.Count * lx.score;
                            // The section numeral depends on whether listDX is null, not whether
                            // it is empty. An empty but non-null single-choice list still makes
                            // this section two.
                            if (listDX == null)
                            {
                                details = "一. ";
                            }
                            else
                            {
                                details = "二. ";
                            }
                            myword.InsertContent(docx, details + "多选题(本题共" + listDUOX.Count.ToString() + "小题，每小题" + lx.score.ToString() + "分，共" + sum_score.ToString() + "分)", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left);
                        }
                        myword.InsertContent(docx, j2.ToString() + "." + lx.content.ToString());
                        //导出选项
                        List<option_keys> lisOk = JsonHelper.JSONToObject<List<option_keys>>(lx.options_json);
                        ExportOption(myword, docx, lisOk);
                    }
                }

                if (listP != null)
                {
                    int j3 = 0;
                    foreach (learn_question_xuan lx in listP)
                    {
                        if (j3++ == 0)
                        {
                            int sum_score = listP.Count * lx.score;
                            // Both earlier lists null gives one, exactly one null gives two, and
                            // neither null gives three.
                            if (listDX == null && listDUOX == null)
                            {
                                details = "一. ";
                            }
                            else if (listDX == null || listDUOX == null)
                            {
                                details = "二. ";
                            }
                            else
                            {
                                details = "三. ";
                            }
                            myword.InsertContent(docx, details + "判断题(本题共" + listP.Count.ToString() + "小题，每小题" + lx.score.ToString() + "分，共" + sum_score.ToString() + "分)", 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left);
                        }
                        // Judgment questions are written without options. listJ is used only for
                        // the id check above.
                        myword.InsertContent(docx, j3.ToString() + "." + lx.content.ToString());
                    }
                }
                // The document is saved to the path the user chose.
                myword.CreateDocx("", ref path);
            }
        }

        //导出选项
        private void ExportOption(SpireDocHelper myword, Spire.Doc.Document docx, List<option_keys> listOk)
        {
            // Lays the options out as padded text. Width is measured as the byte count under
            // Encoding.Default, so wide characters count more than ASCII under a double-byte code
            // page.
            string details = string.Empty;
            string str = string.Empty;
            int tmp = 0;
            int j = 0;
            int maxLength = 0;
            int aMaxLength = 0;
            int bMaxLength = 0;
            int allCount = 0;
            // First pass: the widest option overall, and separately the widest in odd positions
            // (1st, 3rd) and in even positions.
            foreach (option_keys model in listOk)
            {
                j++;
                str = Utils.ToTxt(model.t.ToString());
                tmp = Encoding.Default.GetByteCount(str);
                if (tmp > maxLength)
                {
                    maxLength = tmp;
                }
                if (j % 2 != 0)
                {
                    if (tmp > aMaxLength)
                    {
                        aMaxLength = tmp;
                    }
                }
                else
                {
                    if (tmp > bMaxLength)
                    {
                        bMaxLength = tmp;
                    }
                }
            }
            allCount = j;
            j = 0;
            foreach (option_keys model in listOk)
            {
                j++;
                str = Utils.ToTxt(model.t.ToString());
                tmp = Encoding.Default.GetByteCount(str);
                // When every option fits in 18, each is padded to 18 and all go on one line.
                // Widths 4, 6, 5 and 3 give four 18-wide cells on a single line.
                if (maxLength <= 18)
                {
                    string str1 = string.Empty;
                    str1 = str1.PadRight(18 - tmp);
                    str += str1;
                    details += str;
                }
                else
                {
                    // Up to 30 wide, each option is padded to 30 and a line break follows every
                    // even option except the last. Four options make two lines.
                    if (maxLength <= 30)
                    {
                        string str1 = string.Empty;
                        str1 = str1.PadRight(30 - tmp);
                        str += str1;
                        details += str;
                        if (j % 2 == 0 && j != allCount)
                        {
                            details += "\r\n";
                        }
                    }
                    else if (aMaxLength + bMaxLength <= 70)
                    {
                        string str1 = string.Empty;
                        if (j % 2 != 0)
                        {
                            str1 = str1.PadRight(aMaxLength - tmp + 2);
                        }
                        else
                        {
                            str1 = str1.PadRight(bMaxLength - tmp);
                        }
                        str += str1;
                        details += str;
                        if (j % 2 == 0 && j != allCount)
                        {
                            details += "\r\n";
                        }
                    }
                    else
                    {
                        // Otherwise each option goes on its own line, with no padding.
                        details += str;
                        if (j != allCount)
                        {
                            details += "\r\n";
                        }
                    }
                }
            }//end for
            // All option lines go into one paragraph under the question.
            myword.InsertContent(docx, details, 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left);

        }

        //教学科目树
        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The tree's selected node becomes the current category, and the list is reloaded and
            // bound right away on the UI thread.
            XNodeItem xnm = (XNodeItem)tv.SelectedItem;
            if (xnm != null)
            {
                LoginUser.cur_category_id = xnm.id.ToString();
                LoadData();
                DataBind(DataGrid_TaskList, xnm.id.ToString(), txtKeywords.Text.ToString());
            }
        }

        //切换本机、局域网、云
        private void listboxSource_Click(object sender, MouseButtonEventArgs e)
        {
            Dictionary<string, Page> pages = new Dictionary<string, Page>();
            // List index 0, 1 and 2 map to local, LAN and online. Any other index keeps the
            // current source, but the page still resets and reloads.
            switch ((sender as ListBox).SelectedIndex)
            {
                case 0:
                    LoginUser.sysDataSource = XNetEnums.LearnDataSourceEnum.Mine;
                    break;
                case 1:
                    LoginUser.sysDataSource = XNetEnums.LearnDataSourceEnum.Lan;
                    break;
                case 2:
                    LoginUser.sysDataSource = XNetEnums.LearnDataSourceEnum.Online;
                    break;
            }
            // A new source starts at page 1, so an old page index cannot fall past the new
            // source's last page.
            page = 1;
            if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
            {
                LoginUser.cur_category_id = LoginUser.cur_category_id_list;
            }
            LoadData();
            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, txtKeywords.Text.ToString());
        }

        //CheckBox全选
        private void CheckBox_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                // The header is stored so that later clears can reach it. Only realized rows are
                // toggled, because ContainerFromIndex returns null for virtualized ones.
                cbHeader = (CheckBox)sender;
                for (int i = 0; i < DataGrid_TaskList.Items.Count; i++)
                {
                    DataGridRow rowItem = (DataGridRow)this.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i);
                    if (rowItem != null)
                    {
                        ContentPresenter myContentPresenter = (ContentPresenter)this.DataGrid_TaskList.Columns[0].GetCellContent(rowItem);
                        CheckBox box = myContentPresenter.ContentTemplate.FindName("myCB", myContentPresenter) as CheckBox;
                        box.IsChecked = cbHeader.IsChecked;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //加入到试题篮
        private void btnToBasket_Click(object sender, RoutedEventArgs e)
        {
            // Copies the checked rows into LoginUser.exerBasket and matches them by test_no. The
            // first row creates the basket, and later rows are imported only when their test_no is
            // not already there.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < DataGrid_TaskList.Items.Count; i++)
            {
                DataGridRow rowItem = (DataGridRow)this.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i);
                if (rowItem == null) continue;
                ContentPresenter myContentPresenter = (ContentPresenter)this.DataGrid_TaskList.Columns[0].GetCellContent(rowItem);
                CheckBox box = myContentPresenter.ContentTemplate.FindName("myCB", myContentPresenter) as CheckBox;
                if (box.IsChecked == true)
                {
                    string[] tag = box.Tag.ToString().Split('#');
                    // The lookup always uses testLanDT, whatever source is shown.
                    DataRow[] drs = LoginUser.testLanDT.Select("test_no='" + tag[1] + "'");
                    if (LoginUser.exerBasket != null)
                    {
                        if (LoginUser.exerBasket.Select("test_no='" + tag[1] + "'").Length == 0)
                        {
                            LoginUser.exerBasket.ImportRow(drs[0]);
                        }
                    }
                    else
                    {
                        LoginUser.exerBasket = drs.CopyToDataTable();
                    }
                    // A dark green background marks each checkbox whose row went into the basket.
                    box.Background = new SolidColorBrush(Color.FromRgb(0, 100, 0));
                }
            }
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                int j = 0;
                if (LoginUser.exerBasket != null)
                {
                    j += LoginUser.exerBasket.Rows.Count;
                }
            }
            //清空
            if (cbHeader != null)
            {
                cbHeader.IsChecked = false;
            }
            Refresh();
        }

        //上传本机考试数据到校库
        private void btnUploadToLan_Click(object sender, RoutedEventArgs e)
        {
            // i counts tests processed, j counts successful adds, and k counts tests skipped
            // because they exist or failed to add.
            int i = 0;
            int j = 0;
            int k = 0;
            DataTable dt = new DataTable();
            // Full local tests are filtered by _where. With no matches, dt stays a new empty
            // table.
            DataRow[] ds = DataLoadHelper.GetLocalTestFullData("test").Select(_where);
            if (ds.Length != 0)
            {
                dt = ds.CopyToDataTable();
            }
            List<learn_test_full> listLT = JsonHelper.JSONToObject<List<learn_test_full>>(JsonHelper.DataTableToJSON(dt));
            if (listLT.Count > 0)
            {
                AlertForm alert = new AlertForm();
                alert.Canceled += new EventHandler<EventArgs>(buttonCancelAlertForm_Click);
                alert.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                alert.Show();
                MineVo.BLL.learn_test bll = new MineVo.BLL.learn_test("spt_");
                alert.ProgressMaximum = listLT.Count;
                foreach (learn_test_full lt in listLT)
                {
                    i++;
                    // Tests whose id already exists in the LAN database are not overwritten. They
                    // count under k.
                    if (!bll.Exists(lt.id))
                    {
                        if (bll.Add(lt) > 0)
                        {
                            j++;
                        }
                        else
                        {
                            k++;
                        }
                    }
                    else
                    {
                        k++;
                    }
                    alert.ProgressValue = i;
                    // The percent uses integer division, so 3 of 8 shows 37%.
                    alert.Message = "进度" + (i * 100 / listLT.Count).ToString() + "%，其中" + i.ToString() + "次上传，成功" + j.ToString() + "次。";
                }
            }
            // After the loop the LAN table is reloaded, so that source shows the uploaded tests.
            LoginUser.testLanDT = DataLoadHelper.GetLanTestData();
        }

        private void buttonCancelAlertForm_Click(object sender, EventArgs e)
        {
            (sender as AlertForm).Close();
        }

        /// <summary>
        /// Builds a context menu for the selected row, not the row under the cursor. No menu is
        /// shown for the online source or when nothing is selected.
        /// </summary>
        private void dataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Online)
            {
                return;
            }
            string backString = string.Empty;
            DataRowView drv = (System.Data.DataRowView)DataGrid_TaskList.SelectedItem;
            if (drv != null)
            {
                // id and test_no are stored in fields because the menu actions and background
                // workers run after this handler returns.
                id = int.Parse(drv.Row["id"].ToString());
                test_no = drv.Row["test_no"].ToString();
                // A value of "公开" in this column disables sharing to a class.
                string userIdentity = drv.Row["UserIndetityList"].ToString();
                int is_show = int.Parse(drv.Row["is_show"].ToString());
                int user_id = int.Parse(drv.Row["user_id"].ToString());

                ContextMenu contextMenu = new ContextMenu();
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                {
                    // Only the Teacher identity gets the share-to-class and class-score items.
                    if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.Teacher)
                    {
                        //班级分享项
                        MenuItem oi_org = new MenuItem();
                        oi_org.Header = "分享到班级...";
                        oi_org.Tag = test_no;
                        //是否为VIP
                        if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null)
                        {
                            oi_org.IsEnabled = false;
                        }
                        else if (userIdentity == "公开")
                        {
                            oi_org.IsEnabled = false;
                        }
                        oi_org.Click += new RoutedEventHandler(item_Click);
                        contextMenu.Items.Add(oi_org);

                        string orglist = string.Empty;
                        //只有教师可以查看班级成绩
                        if (dtNew != null)
                        {
                            DataRow[] drs = dtNew.Select("test_no='" + test_no + "'");
                            if (drs.Length != 0)
                            {
                                orglist = drs[0]["orglist"].ToString();
                            }
                        }
                        MenuItem oi_orgScore = new MenuItem();
                        oi_orgScore.Header = "班级成绩...";
                        oi_orgScore.Tag = test_no;
                        //是否为VIP
                        if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null)
                        {
                            oi_orgScore.IsEnabled = false;
                        }
                        else if (orglist == null || orglist == "")
                        {
                            oi_orgScore.IsEnabled = false;
                        }
                        oi_orgScore.Click += new RoutedEventHandler(item_Click);
                        contextMenu.Items.Add(oi_orgScore);
                    }

                    //推送到云端
                    MenuItem oi_sync = new MenuItem();
                    oi_sync.Header = "推送到云";
                    oi_sync.Tag = test_no;
                    //是否为VIP
                    if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null)
                    {
                        oi_sync.IsEnabled = false;
                    }
                    //必须为可以用于考试
                    else if ((is_show & 0x10000000) == 0)
                    {
                        oi_sync.IsEnabled = false;
                    }
                    else if ((is_show & 0x00000080) == 0x00000080 && (is_show & 0x10000000) == 0x10000000 && (LoginUser.modelUser.id != user_id))
                    {
                        oi_sync.IsEnabled = false;
                    }
                    oi_sync.Click += new RoutedEventHandler(item_Click);
                    contextMenu.Items.Add(oi_sync);

                    Separator separator1 = new Separator();
                    contextMenu.Items.Add(separator1);
                }
                //编辑项
                MenuItem oi1 = new MenuItem();
                oi1.Header = "编辑...";
                oi1.Tag = test_no;
                // Editing is disabled when bit 0x10000000 is clear, or when bits 0x80 and
                // 0x10000000 are both set, whoever the owner is.
                if ((is_show & 0x10000000) == 0)
                {
                    oi1.IsEnabled = false;
                }
                else if ((is_show & 0x00000080) == 0x00000080 && (is_show & 0x10000000) == 0x10000000)
                {
                    oi1.IsEnabled = false;
                }
                oi1.Click += new RoutedEventHandler(item_Click);
                contextMenu.Items.Add(oi1);
                MenuItem oi2 = new MenuItem();
                oi2.Header = "重命名...";
                oi2.Tag = test_no;
                // Only the owner may rename the test.
                if (LoginUser.modelUser.id != user_id)
                {
                    oi2.IsEnabled = false;
                }
                oi2.Click += new RoutedEventHandler(item_Click);
                contextMenu.Items.Add(oi2);

                MenuItem oi3 = new MenuItem();
                oi3.Header = "删除行";
                oi3.Tag = test_no;
                oi3.Click += new RoutedEventHandler(item_Click);
                contextMenu.Items.Add(oi3);
                Separator separator2 = new Separator();
                contextMenu.Items.Add(separator2);
                //导出
                MenuItem oi4 = new MenuItem();
                oi4.Header = "导出分享包";
                oi4.Tag = test_no;
                oi4.Click += new RoutedEventHandler(item_Click);
                contextMenu.Items.Add(oi4);
                MenuItem oi5 = new MenuItem();
                oi5.Header = "导出Docx";
                oi5.Tag = test_no;
                oi5.Click += new RoutedEventHandler(item_Click);
                contextMenu.Items.Add(oi5);
                // The menu opens at once. item_Click tells the actions apart by Header text.
                contextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Each header string set in the right-click handler must match its comparison here
        /// exactly, or the click does nothing.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem oi = (MenuItem)sender;
                string txt = oi.Header.ToString();
                if (txt == "编辑...")
                {
                    string tag = oi.Tag.ToString();
                    learn_test_full ltf = new learn_test_full();
                    // The test is loaded from the store for the user type and opened in the
                    // preview window in edit mode. The list is refreshed after the window closes.
                    if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.PtStudent)
                    {
                        ltf = new BLL.sqlite_learn_test("spt_").GetModel(tag);
                    }
                    else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
                    {
                        ltf = new BLL.learn_test("spt_").GetModel(tag);
                    }
                    TestPreviewWindow ts = new TestPreviewWindow(Window.GetWindow(this) as IndexWindow, true, ltf);
                    Application.Current.MainWindow = ts;
                    ts.ShowDialog();
                    Refresh();
                }
                else if (txt == "导出分享包")
                {
                    string tag = oi.Tag.ToString();
                    learn_test_full ltf = new learn_test_full();
                    // Serializes the test, writes it as "{major}_{test_no}.t" into the test's
                    // cache folder, and zips the whole folder into a .tzip. Images already in that
                    // folder go into the package with it.
                    if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
                    {
                        ltf = new BLL.sqlite_learn_test("spt_").GetModel(tag);
                    }
                    else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
                    {
                        ltf = new BLL.learn_test("spt_").GetModel(tag);
                    }
                    string _Json = JsonHelper.ObjectToJSON(ltf);
                    string txtPath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + tag + "\\";
                    //如果目录已经存在则直接写入试卷文件
                    if (!Directory.Exists(txtPath))
                    {
                        if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.ScTeacher)
                        {
                            DataLoadHelper.EnterLanTest(0, 0, tag, false);//校库试卷可能不存在从云端拉回到本机
                        }
                        Directory.CreateDirectory(txtPath);
                    }
                    //存储本机上，准备要打包处理
                    StreamWriter streamWriter = File.CreateText(txtPath + LoginUser.cur_major_id + "_" + tag + ".t");
                    streamWriter.WriteLine(_Json);
                    streamWriter.Flush();
                    streamWriter.Close();
                    System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
                    fileDialog.Title = "";
                    fileDialog.FileName = "全景学练考试卷包_" + tag + "_" + ltf.title + ".tzip";
                    fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    fileDialog.Filter = "试卷文档| *.tzip";
                    if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string path = fileDialog.FileName;
                        if (path == "")
                        {
                            return;
                        }
                        // The zip is built from the whole test folder, with the password shown.
                        ZipHelper.CreateZipFile(txtPath, path, "ZIP_PASSWORD_PLACEHOLDER");

                    }
                }
                else if (txt == "推送到云")
                {
                    //是否为VIP
                    if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null && LoginUser.sysUserType != XNetEnums.LearnUserTypeEnum.ScTeacher)
                    {
                        MessageBox.Show("非VIP会员，无权推送到云！", "错误提示");
                        return;
                    }
                    // The upload worker reads test_no from the field set by right-click, not from
                    // the menu item's Tag.
                    BackgroundWorker bwUpload = new BackgroundWorker();
                    bwUpload.WorkerReportsProgress = true;
                    bwUpload.WorkerSupportsCancellation = true;
                    bwUpload.DoWork += new DoWorkEventHandler(WorkerUploadTest_DoWork);
                    bwUpload.ProgressChanged += new ProgressChangedEventHandler(WorkerUploadTest_ProgressChanged);
                    bwUpload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerUploadTest_Completed);
                    bwUpload.RunWorkerAsync();
                }
                else if (txt == "分享到班级...")
                {
                    //是否为VIP
                    if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null && LoginUser.sysUserType != XNetEnums.LearnUserTypeEnum.ScTeacher)
                    {
                        MessageBox.Show("非VIP会员，无权同步到云！", "错误提示");
                        return;
                    }
                    // The share window gets test_no. When it closes with is_saved set, the test is
                    // uploaded.
                    TestShareWindow wd = new TestShareWindow(Window.GetWindow(this) as IndexWindow, test_no);
                    Application.Current.MainWindow = wd;
                    wd.Closed += new EventHandler(TestShareWindowClosed);
                    wd.ShowDialog();
                }
                else if (txt == "班级成绩...")
                {
                    // Org data for the report is fetched on a worker thread. The report window
                    // opens in the completion handler.
                    BackgroundWorker bwb = new BackgroundWorker();
                    bwb.WorkerReportsProgress = true;
                    bwb.WorkerSupportsCancellation = true;
                    bwb.DoWork += new DoWorkEventHandler(WorkerInit_DoWork);
                    bwb.ProgressChanged += new ProgressChangedEventHandler(WorkerInit_ProgressChanged);
                    bwb.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerInit_Completed);
                    bwb.RunWorkerAsync();
                }
                else if (txt == "重命名...")
                {
                    string tag = oi.Tag.ToString();
                    TestRenameWindow tr = new TestRenameWindow(tag);
                    tr.ShowDialog();
                    Refresh();
                }
                else if (txt == "删除行")
                {
                    // Deletion goes ahead only after an OK in the confirmation box.
                    if (MessageBox.Show("确定要删除吗?删除后不可恢复", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        try
                        {
                            string tag = oi.Tag.ToString();
                            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Mine)
                            {
                                #region 删除本机考试,如果本机考卷在服务器上同样是有效考卷那么先删服务器
                                // If the user owns the local test, the server copy is deleted
                                // first. The local row and cache folder are removed only when the
                                // server returns status 1, and a null reply leaves everything as
                                // it was.
                                if (new BLL.sqlite_learn_test("spt_").GetModel(tag).user_id == LoginUser.modelUser.id)
                                {
                                    string backString = string.Empty;
                                    string postdata = "user_id=";
                                    postdata += LoginUser.modelUser.id + "&test_no=" + tag;
                                    backString = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_test_delete", postdata);
                                    Msg msg = JsonHelper.JSONToObject<Msg>(backString);
                                    if (msg != null)
                                    {
                                        if (msg.status == 1)
                                        {
                                            if (new BLL.sqlite_learn_test("spt_").Delete(tag))
                                            {
                                                // The local table is reloaded before the cache
                                                // folder is removed, so the list no longer shows the
                                                // test.
                                                LoginUser.testLocalDT = DataLoadHelper.GetLocalTestData("test");
                                                FileHelper.DeleteDirectory(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + tag + "\\");
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("删除失败，原因：" + "同步删除远程失败！", "提示");
                                        }
                                    }
                                }
                                else
                                {
                                    if (new BLL.sqlite_learn_test("spt_").Delete(tag))
                                    {
                                        LoginUser.testLocalDT = DataLoadHelper.GetLocalTestData("test");
                                        FileHelper.DeleteDirectory(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + tag + "\\");
                                    }
                                }
                                #endregion
                            }
                            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Lan)
                            {
                                // LAN deletes touch only the database, and the LAN table is
                                // reloaded when one succeeds.
                                if (new BLL.learn_test("spt_").Delete(tag))
                                {
                                    LoginUser.testLanDT = DataLoadHelper.GetLanTestData();
                                }
                            }
                            Refresh();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "提示");
                        }
                    }
                }
                else if (txt == "导出Docx")
                {
                    // The Word export uses the currently selected row and writes its test_no back
                    // into the field.
                    System.Data.DataRowView drv = (System.Data.DataRowView)DataGrid_TaskList.SelectedItem;
                    if (drv != null)
                    {
                        test_no = drv.Row["test_no"].ToString();
                        Export(test_no);
                    }
                    else
                    {
                        MessageBox.Show("请选择任务！", "错误提示");
                    }
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The upload runs only when the share window reports that it saved.
        /// </summary>
        private void TestShareWindowClosed(object sender, EventArgs e)
        {
            if ((sender as TestShareWindow).is_saved)
            {
                BackgroundWorker bwUpload = new BackgroundWorker();
                bwUpload.WorkerReportsProgress = true;
                bwUpload.WorkerSupportsCancellation = true;
                bwUpload.DoWork += new DoWorkEventHandler(WorkerUploadTest_DoWork);
                bwUpload.ProgressChanged += new ProgressChangedEventHandler(WorkerUploadTest_ProgressChanged);
                bwUpload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerUploadTest_Completed);
                bwUpload.RunWorkerAsync();
            }
        }

        private void btnGoToCreate_OnClick(object sender, RoutedEventArgs e)
        {
            PageQuestion pageq = new PageQuestion();
            // Before navigating, the category list is reset to the first-level ids of the current
            // major.
            LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);//第一级别
            NavigationService.Navigate(pageq);
        }

        private void btnRefreshCategory_Click(object sender, RoutedEventArgs e)
        {
            // Forces a fresh category download for the current major. The tree is not rebound
            // here.
            DataLoadHelper.DownCategoryData(LoginUser.cur_major_id, true);
        }

        /// <summary>
        /// Runs off the UI thread. The local test for test_no is loaded, its orglist is passed
        /// through Utils.DelFLComma, and the org nodes are fetched online.
        /// </summary>
        void WorkerInit_DoWork(object sender, DoWorkEventArgs e)
        {
            BLL.sqlite_learn_test bll = new BLL.sqlite_learn_test("spt_");
            learn_test_full testfull = bll.GetModel(test_no);
            if (testfull != null)
            {
                string orglist = Utils.DelFLComma(testfull.orglist);
                listTestOrg = DataLoadHelper.GetOnlineTestOrgData(orglist);
            }
        }

        void WorkerInit_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        void WorkerInit_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // An empty org list is treated as a failed fetch, and the report is not opened.
                if (listTestOrg.Count == 0)
                {
                    MessageBox.Show("获取试卷报表数据失败，请检查网络！", "提示");
                    return;
                }
                //是否为VIP
                if (LoginUser.listOrderMajor.Find(p => p.major_id == LoginUser.cur_major_id) == null && LoginUser.sysUserType != XNetEnums.LearnUserTypeEnum.ScTeacher)
                {
                    MessageBox.Show("非VIP会员，无权同步到云！", "错误提示");
                    return;
                }
                // The report window gets test_no and the fetched org nodes, and is shown modally
                // as MainWindow.
                TestReportWindow ts = new TestReportWindow(Window.GetWindow(this) as IndexWindow, test_no, listTestOrg);
                Application.Current.MainWindow = ts;
                ts.ShowDialog();
            }));


        }

        private void btnTestPlan_Click(object sender, RoutedEventArgs e)
        {
            TestPlanWindow tps = new TestPlanWindow();
            tps.ShowDialog();
        }

        private void btnAutoCreateTest_Click(object sender, RoutedEventArgs e)
        {
            AutoCreateTestSetupWindow tws = new AutoCreateTestSetupWindow();
            tws.ShowDialog();
            // The list is refreshed after the auto-create dialog closes, so generated tests
            // appear.
            Refresh();
        }

        #region 上传考试

        //开始工作
        void WorkerUploadTest_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sends the test's basic model as URL-encoded JSON in txtData. Any exception is shown
            // in a message box.
            try
            {
                learn_test learn_Test = new BLL.sqlite_learn_test("spt_").GetEasyModel(test_no);
                if (learn_Test != null)
                {
                    string _Json = JsonHelper.ObjectToJSON(learn_Test);
                    string postdata = string.Empty;
                    postdata = "txtData=" + System.Net.WebUtility.UrlEncode(_Json);
                    Msg msg = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_test_upload", postdata));
                    if (msg.status == 1)
                    {
                        //本机库保存同步ID
                        int test_id = int.Parse(msg.tag);
                        // On status 1, msg.tag carries the server id. The local row's id is set to
                        // it, so later pushes and deletes refer to the server's id.
                        new BLL.sqlite_learn_test("spt_").UpdateField(test_no, "id=" + test_id.ToString());
                    }
                    MessageBox.Show(msg.msg, "提示");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
            }
        }

        //过程
        void WorkerUploadTest_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        //工作结束
        void WorkerUploadTest_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // The list is rebuilt on the dispatcher, so an id written by the upload shows in the
            // grid.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Refresh();
            }));
        }

        #endregion
    }
}
