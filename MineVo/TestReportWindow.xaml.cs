/*
 * Displays one test's results per organization, with each entry of listOrg becoming a tab.
 * Selecting a tab moves a single shared read-only DataGrid into it and starts a BackgroundWorker
 * that loads that organization's results through DataLoadHelper. The completed handler keeps only
 * the latest worker's table in dt and binds it on the UI thread, filtered by name, sorted by id
 * descending and paged through a PagedDataSource. Export writes that same dt to an .xlsx file the
 * user chooses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using SymeTec.Model;
using SymeTec.API.Office;
using System.Windows.Controls;
using System.ComponentModel;
using SymeTec.Common;
using MineVo.UI;

namespace MineVo
{
    /// <summary>
    /// TestReportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestReportWindow : Window
    {

        private string test_no = string.Empty;
        /// <summary>
        /// Each item's id is stored in its tab's Tag. tabControl_SelectionChanged unboxes it with
        /// (int), which only succeeds if the id is an int.
        /// </summary>
        private List<XNodeItem> listOrg;
        private int org_id = 0;
        /// <summary>
        /// One grid instance is shared by all tabs and is reparented into whichever tab is
        /// selected.
        /// </summary>
        private DataGrid dataGrid = new DataGrid();
        private XPagination PageList= new XPagination();
        /// <summary>
        /// A 1-based page number; DataBind converts it to the 0-based CurrentPageIndex.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Filled when the latest load completes and read on the UI thread for binding and export.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// The latest worker started. Completions from earlier workers are ignored, so a slow load
        /// for a previously selected tab cannot overwrite the current one.
        /// </summary>
        private BackgroundWorker currentWorker;
        public TestReportWindow(Window win, string test_no, List<XNodeItem> listOrg)
        {
            this.InitializeComponent();
            this.Owner = win;
            this.test_no = test_no;
            this.listOrg = listOrg;

            if (this.listOrg != null&&this.listOrg.Count>0)
            {
                foreach (XNodeItem n in this.listOrg)
                {
                    TabItem item = new TabItem();
                    item.Header = n.display_name;
                    item.Tag = n.id;
                    tabControl.Items.Add(item);
                }
            }

            dataGrid.IsReadOnly = true;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.Name = "datagridStudentList";
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "姓名", Width = 100, Binding = new Binding("name")});
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "性别", Width = 60, Binding = new Binding("sex") });
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "单选题", Width=80, Binding = new Binding("score_danxuan") });
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "多选题", Width = 80, Binding = new Binding("score_duoxuan") });
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "判断题", Width = 80, Binding = new Binding("score_panduan") });
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "操作题",Width = 80, Binding = new Binding("score_jiexi") });
            dataGrid.Columns.Add(new DataGridTextColumn() { Header = "总分", Width = 80, Binding = new Binding("score_total") });
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and only returns the table; binding happens in
            // Worker_Completed.
            e.Result = DataLoadHelper.GetOnlineTestResultData(this.test_no, (int)e.Argument);
        }
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (sender != currentWorker) return;
            // On an error, dt keeps the previous table and the grid is rebound with it.
            if (e.Error == null) dt = (DataTable)e.Result;
            // BeginInvoke queues the bind on the UI dispatcher, where the grid may be touched.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataBind(dataGrid, LoginUser.cur_category_id_list);
            }));
        }

        private void datagridStudentList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
            // 页数变化时执行

        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TabItem t in (sender as TabControl).Items)
            {
                if (t.IsSelected)
                {
                    // The grid moves into the selected tab before the load begins, so it shows the
                    // previous table's rows until the new one arrives.
                    org_id = (int)t.Tag;
                    t.Content = dataGrid;
                }
            }

            // A new worker is made per selection. The older one keeps running, but its result is
            // dropped by the currentWorker check.
            BackgroundWorker worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            currentWorker = worker;
            worker.RunWorkerAsync(org_id); // 启动工作线程
        }

        private void DataBind(object sender, string str_category_id, string keywords = "")
        {
            // Works on a copy of the loaded table, so the view built here leaves dt, which export
            // uses, untouched.
            DataTable dt = new DataTable();

            if (this.dt != null)
            {
                dt = this.dt.Copy();
            }

            DataView dv = new DataView(dt);

            if (dt != null)
            {
                dv = dt.DefaultView;
                // Filter and sort are applied only when rows exist; the sort needs an id column in
                // the loaded table.
                if (dt.Rows.Count > 0)
                {
                    // With the default empty keywords the filter becomes name like '%%', which
                    // matches any name.
                    string filterString = "name like '%" + keywords + "%'";
                    dv.RowFilter = filterString;
                    dv.Sort = "id desc";
                }

            }
            // TotalCount counts rows after filtering; with 1000 rows per page, 2500 rows give
            // three pages.
            PageList.TotalCount = dv.Count;
            PageList.PageSize = 1000;
            PageList.PageIndex = page;

            //计算分页数据
            System.Web.UI.WebControls.PagedDataSource objPage = new System.Web.UI.WebControls.PagedDataSource();
            objPage.DataSource = dv;
            objPage.AllowPaging = true;
            objPage.PageSize = 1000;
            objPage.CurrentPageIndex = page - 1;

            ((DataGrid)sender).ItemsSource = objPage;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileDialog = new System.Windows.Forms.SaveFileDialog();
                openFileDialog.Title = "";
                //指定固定路径及文件名
                openFileDialog.FileName = Utils.GetRamCode() + ".xlsx";
                openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                openFileDialog.Filter = "Excel文档| *.xlsx";
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = openFileDialog.FileName;
                    if (fileName == "") return;

                    // The sheet is named after the test number, and the unfiltered table from the
                    // latest load is written.
                    dt.TableName = test_no; 
                    SpireXlsHelper.ExportDTtoExcel(dt, "", fileName);
                }

            }
            catch (Exception error)
            {
                XMessageBox.Show(error.Message, "提示");
            }
        }

    }
}
