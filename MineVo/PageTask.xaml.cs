/*
 * Shows a paged, filterable list of learning tasks and lets non-student users add, edit and delete
 * them. Construction and Refresh both rebuild a fixed category tree and start a BackgroundWorker
 * that queries one page of tasks, adds display columns and stores the table in
 * LoginUser.taskLanDT. When the worker completes, DataBind filters that shared table by keyword
 * and tree category and shows it in the grid. Paging, the source list, a successful delete and a
 * closed edit window all go back through Refresh, so the page number in the field must be set
 * before the worker reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Web;
using Microsoft.Win32;

using SymeTec.Common;
using SymeTec.Model;
using MineVo.UI;
using MineVo.WinForms;
using static SymeTec.Common.XNetEnums;


namespace MineVo
{
    public partial class PageTask : Page
    {
        /// <summary>
        /// Created with the page but not used by any method shown here.
        /// </summary>
        AlertForm alert = new AlertForm();
        /// <summary>
        /// Current page, 1-based. Refresh sets it before starting the worker, which passes it to
        /// GetList and later to the pager.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Filled as an out value by GetList in Worker_DoWork and read by DataBind for the pager,
        /// so it reflects the most recent query.
        /// </summary>
        private int totalCount;

        List<sys_category> listSC = new List<sys_category>();
        List<learn_test> listLT = new List<learn_test>();

        #region

        /// <summary>
        /// The datasource argument is not read, and the source is taken from LoginUser instead.
        /// </summary>
        public PageTask(LearnDataSourceEnum datasource = SymeTec.Common.XNetEnums.LearnDataSourceEnum.LAN)
        {
            InitializeComponent();

            // Students see the task list but get no add buttons. Refresh repeats this check.
            if (LoginUser.sysUseIdentity == LearnUserIdentityEnum.Student)
            {
                btnAddLearnTask.Visibility = Visibility.Collapsed;
                btnAddExerTask.Visibility = Visibility.Collapsed;
                btnAddExamTask.Visibility = Visibility.Collapsed;
            }
            txtMajorTitle.Text = LoginUser.cur_major_title;

            // Student user types are always given the LAN source, which is the only one DataBind
            // handles. If the source were anything else, the grid would end up with an empty
            // table.
            if (LoginUser.sysUserType == LearnUserTypeEnum.Student)
                LoginUser.sysDataSource = SymeTec.Common.XNetEnums.LearnDataSourceEnum.LAN;

            // The tree is built before the worker starts, so a category can be selected while the
            // data is still loading.
            loadTree();

            //初始化异步线程
            var worker = new BackgroundWorker
            { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            worker.RunWorkerAsync();

        }
        /// <summary>
        /// Runs on a worker thread and touches only LoginUser and the data layer. Grid binding is
        /// left to Worker_Completed.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {

            DataTable dt = new DataTable();
            string condition = string.Empty;

            BackgroundWorker worker = sender as BackgroundWorker;

            // A student only sees tasks whose allow_class_list holds their class id between
            // commas. For example, class 5 matches ",3,5," but not ",15,". A teacher sees every
            // task in the current major. Any other identity gets no extra condition.
            if (LoginUser.sysUseIdentity == LearnUserIdentityEnum.Student)
                condition = " and allow_class_list like '%," + LoginUser.stuModel.class_id.ToString() + ",%'";
            else if (LoginUser.sysUseIdentity == LearnUserIdentityEnum.Teacher)
                condition = " and major_id=" + LoginUser.cur_major_id.ToString();

            // Fetches a page of 20 rows for the page field, newest update first. The 20 must match
            // the PageSize set in DataBind.
            dt = new BLL.learn_task("spt_").GetList(1, 20, page, condition, "update_time desc", out totalCount).Tables[0];

            // Each display column is added only when the query did not already return it, so the
            // row assignments below cannot fail on a missing column.
            if (!dt.Columns.Contains("allow_class_name"))
                dt.Columns.Add("allow_class_name", typeof(string));
            if (!dt.Columns.Contains("str_allow_view_answer"))
                dt.Columns.Add("str_allow_view_answer", typeof(string));
            if (!dt.Columns.Contains("str_add_time"))
                dt.Columns.Add("str_add_time", typeof(string));
            if (!dt.Columns.Contains("str_update_time"))
                dt.Columns.Add("str_update_time", typeof(string));

            var sn = new BLL.sys_category("spt_", "learn_class");
            foreach (DataRow row in dt.Rows)
            {
                // The stored class list is passed through Utils.DelFLComma, and the resulting
                // titles become the readable class names.
                var allow_class_list = Utils.DelFLComma(row["allow_class_list"].ToString());
                row["allow_class_name"] = sn.GetTitleList(allow_class_list);
                // allow_view_answer is a bit set, and int.Parse throws if the column does not hold
                // an integer. Bit 1 gives "作答时" and bit 2 gives "交卷后". A value of 3 gives
                // "作答时、交卷后", with the separator added only when both bits are set. Zero or a
                // negative value gives "无".
                var allow_view_answer = int.Parse(row["allow_view_answer"].ToString());
                if (allow_view_answer > 0)
                {
                    if ((allow_view_answer & 1) == 1)
                        row["str_allow_view_answer"] = "作答时";
                    if ((allow_view_answer & 2) == 2)
                    {
                        if ((allow_view_answer & 1) == 1)
                        {
                            row["str_allow_view_answer"] = row["str_allow_view_answer"]?.ToString() + "、";
                        }
                        row["str_allow_view_answer"] = row["str_allow_view_answer"]?.ToString() + "交卷后";
                    }
                }
                else
                    row["str_allow_view_answer"] = "无";

                row["str_add_time"] = String.Format("{0:yyyyMMdd}", row["add_time"].ToString());
                row["str_update_time"] = String.Format("{0:yyyyMMdd}", row["update_time"].ToString()); ;

            }

            // The table is published through the shared LoginUser field, and DataBind reads it
            // from there rather than from the worker's result.
            LoginUser.taskLanDT = dt;

            // The ProgressChanged handler does nothing, so this report has no visible effect.
            // Completion is signalled through RunWorkerCompleted.
            worker.ReportProgress(100); // Report 100% completion on operation completed  
        }

        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // Binding is queued on the page's dispatcher because it touches grid, pager and
            // text-box controls.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Binds with category "1". Every tree node's class_list contains ",1,", so this
                // matches the "所有任务" root, which is every task that has that marker.
                DataBind(DataGrid_TaskList, "1", page, txtKeywords.Text.ToString());
            }));

        }

        /// <summary>
        /// Stores the new page, resets the buttons, title and tree, and reloads on a new
        /// BackgroundWorker each time it is called. Rebuilding the tree drops any previous category
        /// selection.
        /// </summary>
        public void Refresh(int page)
        {
            this.page = page;

            if (LoginUser.sysUseIdentity == LearnUserIdentityEnum.Student)
            {
                btnAddLearnTask.Visibility = Visibility.Collapsed;
                btnAddExerTask.Visibility = Visibility.Collapsed;
                btnAddExamTask.Visibility = Visibility.Collapsed;
            }
            txtMajorTitle.Text = LoginUser.cur_major_title;

            loadTree();

            //初始化异步线程
            var worker = new BackgroundWorker
            { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            worker.RunWorkerAsync();

        }

        /// <summary>
        /// Walks up the visual tree from reference until it reaches an element of type T. Returns
        /// null when the root is reached first, so the reference itself is never returned.
        /// </summary>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(reference);
            while (!(parent is T) && parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent != null)
            {
                return (T)parent;
            }

            return null;
        }

        #endregion

        #region 绑定数据
        /// <summary>
        /// 加载树形菜单
        /// </summary>
        private void loadTree()
        {
            // Builds a fixed two-level tree: one expanded root with id 1 and four children with
            // ids 2 to 5. Each child's class_list begins with the root id followed by its own id.
            XNodeItem nodeitem = null;

            List<XNodeItem> rootNodes = new List<XNodeItem>();
            List<XNodeItem> childNodes = new List<XNodeItem>();

            //根节点一
            nodeitem = new XNodeItem();
            nodeitem.edit_icon = null;
            nodeitem.icon = null;
            nodeitem.display_name = "所有任务";
            nodeitem.name = null;
            nodeitem.id = 1;
            nodeitem.parent_id = 0;
            nodeitem.class_list = ",1,";
            nodeitem.is_expanded = true;
            nodeitem.children = childNodes;

            rootNodes.Add(nodeitem);

            //子节点
            nodeitem = new XNodeItem();
            nodeitem.edit_icon = null;
            nodeitem.icon = null;
            nodeitem.display_name = "学习任务";
            nodeitem.name = null;
            nodeitem.id = 2;
            nodeitem.parent_id = 1;
            nodeitem.class_list = ",1,2,";
            nodeitem.is_expanded = false;
            nodeitem.children = null;

            childNodes.Add(nodeitem);

            //子节点
            nodeitem = new XNodeItem();
            nodeitem.edit_icon = null;
            nodeitem.icon = null;
            nodeitem.display_name = "练习任务";
            nodeitem.name = null;
            nodeitem.id = 3;
            nodeitem.parent_id = 1;
            nodeitem.class_list = ",1,3,";
            nodeitem.is_expanded = false;
            nodeitem.children = null;

            childNodes.Add(nodeitem);

            //子节点
            nodeitem = new XNodeItem();
            nodeitem.edit_icon = null;
            nodeitem.icon = null;
            nodeitem.display_name = "考试任务";
            nodeitem.name = null;
            nodeitem.id = 4;
            nodeitem.parent_id = 1;
            nodeitem.class_list = ",1,4,";
            nodeitem.is_expanded = false;
            nodeitem.children = null;

            childNodes.Add(nodeitem);

            //子节点
            nodeitem = new XNodeItem();
            nodeitem.edit_icon = null;
            nodeitem.icon = null;
            nodeitem.display_name = "实验任务";
            nodeitem.name = null;
            nodeitem.id = 5;
            nodeitem.parent_id = 1;
            nodeitem.class_list = ",1,5,";
            nodeitem.is_expanded = false;
            nodeitem.children = null;

            childNodes.Add(nodeitem);

            // Replacing ItemsSource discards the earlier node objects.
            this.tv.ItemsSource = rootNodes;
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        /// <param name="gridview"></param>
        /// <param name="str_category_id">栏目ID</param>
        /// <param name="page"></param>
        /// <param name="keywords"></param>
        private void DataBind(object sender, string str_category_id, int page, string keywords = "")
        {
            // msg is assigned but never read afterwards.
            string msg = string.Empty;
            //表格数据
            DataTable dt = new DataTable();

            // Only the LAN source has data. For any other source dt stays an empty new table, so
            // the grid shows nothing.
            if (LoginUser.sysDataSource == LearnDataSourceEnum.LAN)
            {
                txtDataTitle.Text = "校库任务";
                btnQuery.Visibility = Visibility.Visible;
                dt = LoginUser.taskLanDT;
            }

            // dv is replaced by the table's DefaultView whenever dt is not null. That view is
            // shared, so the filter and sort set below stay on the table until the next bind.
            DataView dv = new DataView(dt);
            if (dt != null)
            {
                dv = dt.DefaultView;
                // With no rows, no filter is applied and the empty view is bound as it is.
                if (dt.Rows.Count > 0)
                {
                    // Apostrophes in the keyword are doubled before Utils.EscapeLikeValue is
                    // applied, and the result is placed inside a title LIKE match. An empty or
                    // null keyword matches every title.
                    string condition = "title like '%" + Utils.EscapeLikeValue((keywords ?? "").Replace("'", "''")) + "%'";

                    if (str_category_id.Length > 0)
                    {
                        // Each comma-separated id is wrapped in commas and combined with OR. For
                        // example, "2" produces "title like '%kw%' and (class_list like '%,2,%')".
                        string[] strids = str_category_id.Split(',');

                        for (int i = 0; i < strids.Length; i++)
                        {
                            if (i == 0)
                                condition = condition + " and (class_list like '%," + strids[i] + ",%'";
                            else
                                condition = condition + " or class_list like '%," + strids[i] + ",%'";
                        }
                        condition = condition + ")";
                    }
                    else
                    {
                        // An empty category string adds a condition that is always false, so no
                        // rows are shown.
                        condition += " and 1=0";
                    }


                    dv.RowFilter = condition;
                    dv.Sort = "id desc";
                }

            }

            // The pager shows the count and page from the last worker run, not the number of rows
            // left after filtering.
            this.PageList.TotalCount = totalCount;
            this.PageList.PageSize = 20;
            this.PageList.PageIndex = this.page;

            ((DataGrid)sender).ItemsSource = dv;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        #endregion

        #region 自定义事件
        /// <summary>
        /// Moving to another page reloads from the database through Refresh, not just the local
        /// view.
        /// </summary>
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
            Refresh(e.NewPageIndex);
        }

        #endregion

        #region 按钮及右键菜单等逻辑
        /// <summary>
        /// Searches the loaded page across all categories, starting from the "1" root.
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            this.DataBind(DataGrid_TaskList, "1", 1, txtKeywords.Text.ToString());
        }

        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The node's id is used as the category filter, and an empty area click leaves the
            // grid unchanged.
            XNodeItem item = (XNodeItem)this.tv.SelectedItem;
            if (item != null)
            {
                DataBind(DataGrid_TaskList, item.id.ToString(), 1, txtKeywords.Text.ToString());
            }
        }

        /// <summary>
        /// Choosing the first entry sets the source to LAN. Any choice then reloads page 1.
        /// </summary>
        private void listboxSource_Click(object sender, MouseButtonEventArgs e)
        {
            Dictionary<string, Page> dic = new Dictionary<string, Page>();

            if ((sender as ListBox).SelectedIndex == 0)
            {
                LoginUser.sysDataSource = LearnDataSourceEnum.LAN;//本地资源
            }

            Refresh(1);
        }

        private void btnAddLearnTask_Click(object sender, RoutedEventArgs e)
        {
            // Each add button opens the same modal editor and only changes the task-kind string
            // passed to it. The dialog is made the application's main window while it is open.
            EditTaskWindow p = new EditTaskWindow((IndexWindow)Window.GetWindow(this), "worktask", "Add", null);
            Application.Current.MainWindow = p;
            p.ShowDialog();
        }

        private void btnAddExerTask_Click(object sender, RoutedEventArgs e)
        {
            EditTaskWindow p = new EditTaskWindow((IndexWindow)Window.GetWindow(this), "exertask", "Add", null);
            Application.Current.MainWindow = p;
            p.ShowDialog();
        }


        private void btnAddExamTask_Click(object sender, RoutedEventArgs e)
        {
            EditTaskWindow p = new EditTaskWindow((IndexWindow)Window.GetWindow(this), "examtask", "Add", null);
            Application.Current.MainWindow = p;
            p.ShowDialog();
        }

        private void DataGrid_TaskList_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            int id = 0;
            // A double-click opens the selected row's task list window, keyed by the row's id. If
            // nothing is selected, nothing happens.
            DataRowView rowView = (DataRowView)DataGrid_TaskList.SelectedItem;

            if (rowView != null)
            {
                id = Convert.ToInt32(rowView.Row["id"]);

                //编辑
                TaskListWindow p = new TaskListWindow((IndexWindow)Window.GetWindow(this), id);
                Application.Current.MainWindow = p;
                p.ShowDialog();
            }
        }
        /// <summary>
        /// 全选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_SelectAll(object sender, RoutedEventArgs e)
        {
            // The header checkbox is kept in a field. Rows that are not realised because of
            // virtualization return no container and are skipped.
            cbHeader = (CheckBox)sender;

            // Copies the header's state to the "myCB" checkbox in the first column's template for
            // each row that has been realised.
            for (int i = 0; i < DataGrid_TaskList.Items.Count; i++)
            {

                DataGridRow dr = (DataGridRow)this.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i);
                if (dr == null) continue;
                ContentPresenter cp = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dr);
                DataTemplate dt = cp.ContentTemplate;
                CheckBox temp = dt.FindName("myCB", cp) as CheckBox;
                temp.IsChecked = cbHeader.IsChecked;
            }
        }
        /// <summary>
        /// Holds the header checkbox last passed to CheckBox_SelectAll.
        /// </summary>
        private CheckBox cbHeader = new CheckBox();

        #region 右键菜单

        /// <summary>
        /// Only non-student users get the menu. It acts on the row that is already selected, not on
        /// the row under the pointer.
        /// </summary>
        private void dataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LoginUser.sysUseIdentity != LearnUserIdentityEnum.Student)
            {
                int RowIndex = 0;
                DataRowView rowView = (DataRowView)DataGrid_TaskList.SelectedItem;

                if (rowView != null)
                {
                    // Although named RowIndex, this holds the task id. Both menu items carry it in
                    // Tag for item_Click.
                    RowIndex = Convert.ToInt32(rowView.Row["id"]);

                    #region 初始化菜单
                    ContextMenu contextMenu = new ContextMenu();

                    MenuItem Edit = new MenuItem();
                    Edit.Header = "编辑行";
                    Edit.Tag = RowIndex;
                    Edit.Click += new RoutedEventHandler(item_Click);

                    contextMenu.Items.Add(Edit);

                    MenuItem Delete = new MenuItem();
                    Delete.Header = "删除行";
                    Delete.Tag = RowIndex;
                    Delete.Click += new RoutedEventHandler(item_Click);

                    contextMenu.Items.Add(Delete);

                    contextMenu.IsOpen = true;
                    #endregion
                }
            }
        }

        /// <summary>
        /// Shared handler for both menu items. It dispatches on the header text, so any header
        /// change must be matched in the case labels.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;

            switch (item.Header.ToString())
            {
                case "编辑行":
                    // The task is reloaded from the database by id, so the editor gets current
                    // data. A missing task opens nothing.
                    var id = int.Parse(item.Tag.ToString());

                    //编辑
                    var taskMod = new BLL.learn_task("spt_").GetModel(id);

                    if (taskMod != null)
                    {
                        EditTaskWindow p = new EditTaskWindow((IndexWindow)Window.GetWindow(this), "", "Edit", taskMod);
                        Application.Current.MainWindow = p;
                        // Closing the editor reloads page 1 through EditTaskWindowClosed.
                        p.Closed += EditTaskWindowClosed;
                        p.ShowDialog();
                    }
                    break;
                case "删除行":
                    var result = MessageBox.Show("确定要删除吗?，删除后不可恢复", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {
                        //删除
                        int id1 = int.Parse(item.Tag.ToString());
                        // Delete runs only after OK is confirmed. On success the shared table is
                        // reloaded and then rebuilt again by the worker that Refresh starts. If
                        // the delete fails, the list is left unchanged.
                        if (new BLL.learn_task("spt_").Delete(id1))
                        {
                            //刷新
                            LoginUser.taskLanDT = DataLoadHelper.GetLanTaskData();

                            Refresh(1);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Always returns to page 1, whether or not the editor saved anything.
        /// </summary>
        public void EditTaskWindowClosed(object sender, EventArgs e)
        {
            Refresh(1);
        }

        #endregion

        #endregion

    }
}
