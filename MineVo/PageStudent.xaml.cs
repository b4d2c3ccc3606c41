/*
 * Runs a WPF page with a tree of classes and a paged grid that shows either a class's students or
 * their scores for one test. Loading is chained through BackgroundWorkers. The org worker fetches
 * the tree, and when it completes it binds the tree and starts the data worker, whose completion
 * rebinds the grid and the test combo box. The data worker reads org_id, flag and test_no, which
 * the UI handlers set before starting it, and writes dt and dtOrgTest for the completion handler
 * to use. Context menus and dialogs create, rename and delete classes or remove students by
 * posting forms to the server, then rerun one of the two workers to reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using MineVo;
using MineVo.UI;
using MineVo.WinForms;
using SymeTec.Common;
using SymeTec.Model;
using Page = System.Windows.Controls.Page;

namespace MineVo
{
    /// <summary>
    /// PageStudent.xaml 的交互逻辑
    /// </summary>
    public partial class PageStudent : Page
    {
        List<learn_test_student> list;
        List<XNodeItem> listOrg;
        /// <summary>
        /// Table last fetched for the grid: the student list when test_no is empty, otherwise that
        /// test's results. DataBind works on a copy, so its added display columns never reach this
        /// table.
        /// </summary>
        private DataTable dt;
        /// <summary>
        /// Tests of the current class, used as the combo box source; a results-only load leaves it
        /// as it was.
        /// </summary>
        private DataTable dtOrgTest;
        /// <summary>
        /// Class whose data is loaded; 0 makes the data worker fall back to the first tree item.
        /// </summary>
        private int org_id = 0;
        //1学生信息 2考试信息
        private int flag = 0;
        private int id = 0;
        /// <summary>
        /// 1-based page number shared by the pager control and PagedDataSource, which receives page
        /// - 1.
        /// </summary>
        private int page = 1;

        /// <summary>
        /// Empty means the grid lists students; any other value is the selected test's key and
        /// switches the grid to that test's results.
        /// </summary>
        private string test_no = string.Empty;
        /// <summary>
        /// Combo box index put back after each reload rebinds the test list; -1 leaves no test
        /// selected.
        /// </summary>
        private int curSelectTestIndex = -1;
        private string strTabSource = "Student";//默认学生信息页面
        private MineVo.WinForms.AlertForm alert = new MineVo.WinForms.AlertForm();

        /// <summary>
        /// Each of the five score columns is kept as a single instance. This lets the tree click
        /// and the test selection add and remove the same objects, since Contains and Remove match
        /// them by reference. Each column binds to one score field of the result rows.
        /// </summary>
        private DataGridTextColumn item1 = new DataGridTextColumn()
        {
            Header = "单选题",
            Width = 80,
            Binding = new System.Windows.Data.Binding("score_danxuan"),
        };

        private DataGridTextColumn item2 = new DataGridTextColumn()
        {
            Header = "多选题",
            Width = 80,
            Binding = new System.Windows.Data.Binding("score_duoxuan")
        };

        private DataGridTextColumn item3 = new DataGridTextColumn()
        {
            Header = "判断题",
            Width = 80,
            Binding = new System.Windows.Data.Binding("score_panduan")
        };

        private DataGridTextColumn item4 = new DataGridTextColumn()
        {
            Header = "操作题",
            Width = 80,
            Binding = new System.Windows.Data.Binding("score_jiexi")
        };

        private DataGridTextColumn item5 = new DataGridTextColumn()
        {
            Header = "总分",
            Width = 80,
            Binding = new System.Windows.Data.Binding("score_total")
        };

        /// <summary>
        /// The datasource argument is not read here; construction only starts the org load, which
        /// in turn starts the first data load.
        /// </summary>
        public PageStudent(SymeTec.Common.XNetEnums.LearnDataSourceEnum datasource = SymeTec.Common.XNetEnums.LearnDataSourceEnum.Online)
        {
            InitializeComponent();
            //加载班级数据
            BackgroundWorker worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += new DoWorkEventHandler(WorkerOrg_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(WorkerOrg_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerOrg_Completed);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread and stores the logged-in user's class tree in listOrg for the
        /// completion handler.
        /// </summary>
        private void WorkerOrg_DoWork(object sender, DoWorkEventArgs e)
        {
            //组织机构数据
            listOrg = DataLoadHelper.GetOnlineOrgData(LoginUser.modelUser.id);
        }

        private void WorkerOrg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Binds the tree first and only then starts the data worker, so the data load sees the
        /// fresh listOrg and can take its default org_id from it.
        /// </summary>
        private void WorkerOrg_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tv.ItemsSource = listOrg;
                BackgroundWorker worker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
                worker.RunWorkerAsync();
            }));
        }

        /// <summary>
        /// flag is a bit mask: 1 loads the student list, 2 the class's tests, 4 the results of
        /// test_no. A tree click sets 7, which loads the tests and the student list; bit 4 is
        /// ignored because test_no is empty. Picking a test sets 4, so only its results load and
        /// the earlier test list stays. With flag 0, as on the first load, nothing is fetched. A
        /// null or empty tree skips every fetch.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            //学员数据
            if (listOrg != null && listOrg.Count > 0)
            {
                // Only the first load arrives here with org_id 0, and it then takes the first tree
                // item's id.
                if (org_id == 0)
                {
                    org_id = listOrg[0].id;
                }

                if ((flag & 2) == 2)
                {
                    //考试数据
                    dtOrgTest = DataLoadHelper.GetOnlineOrgTestData(org_id);
                }

                if (test_no == "")
                {
                    if ((flag & 1) == 1)
                    {
                        //学员列表
                        dt = DataLoadHelper.GetOnlineStudentData(org_id);
                    }
                }
                else
                {
                    if ((flag & 4) == 4)
                    {
                        //学员成绩列表
                        dt = DataLoadHelper.GetOnlineTestResultData(test_no, org_id);
                    }
                }
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Rebinds using the current keyword box text, so a search stays applied across reloads.
        /// </summary>
        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataBind(DataGrid_StudentList, LoginUser.cur_category_id_list, txtKeywords.Text.ToString());
                if (dtOrgTest != null)
                {
                    // The test list is rebound before SelectedIndex is set, so the user's earlier
                    // test choice is selected in the new source.
                    cbSelectTest.ItemsSource = dtOrgTest.DefaultView;
                    cbSelectTest.SelectedIndex = curSelectTestIndex;
                }
            }));
        }

        /// <summary>
        /// Stores the page and refetches with whatever flag, org_id and test_no are current, so
        /// callers must set those first. The grid is rebound only when the worker completes.
        /// </summary>
        public void Refresh(int page)
        {
            this.page = page;
            txtMajorTitle.Text = LoginUser.cur_major_title;
            BackgroundWorker worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
            //启动线程
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Walks up the visual tree starting at the parent, so reference itself is never returned.
        /// Yields the nearest ancestor of type T, or null once the root is passed.
        /// </summary>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(reference);
            while (!(parent is T) && (parent != null))
                parent = VisualTreeHelper.GetParent(parent);
            return parent != null ? (T)parent : null;
        }

        //绑定列表数据
        private void DataBind(object sender, string str_category_id, string keywords = "")
        {
            // Works only on the cached dt: it copies the table, adds serial and masked-name
            // columns, filters by keyword and shows 20 rows per page. No server call happens here,
            // so a keyword search covers only what was last fetched.
            string strWhere = string.Empty;
            DataTable Adt = new DataTable();

            // The title follows the mode: an empty test_no means the student list, otherwise the
            // results list.
            if (strTabSource == "Student")//学生信息页面
            {
                if (test_no == "")
                {
                    this.txtDataTitle.Text = "学生列表";
                }
                else
                {
                    this.txtDataTitle.Text = "成绩列表";
                }
            }

            btnQuery.Visibility = Visibility.Visible;

            if (dt != null)
            {
                // Copying keeps the added columns and the row filter off dt, so each bind starts
                // again from the fetched data.
                Adt = dt.Copy();
            }

            DataView dv = new DataView(Adt);

            if (Adt != null)
            {
                if (!Adt.Columns.Contains("str_sn"))
                {
                    Adt.Columns.Add("str_sn", typeof(string));
                }
                if (!Adt.Columns.Contains("str_user_name"))
                {
                    Adt.Columns.Add("str_user_name", typeof(string));
                }
                // Serial numbers are assigned before filtering, so a filtered row keeps its
                // position in the full table. For example, a match that was the 5th row still
                // shows 5.
                for (int i = 0; i < Adt.Rows.Count; i++)
                {
                    Adt.Rows[i]["str_sn"] = (i + 1).ToString();
                    string name = Adt.Rows[i]["user_name"].ToString();
                    // The table must have a user_name column. Names of 7 or more characters have
                    // the five characters from index 2 replaced, so "abcdefgh" becomes "ab*****h".
                    // Replace swaps every occurrence of that five-character run; shorter names are
                    // shown unchanged.
                    Adt.Rows[i]["str_user_name"] = name.Length >= 7 ? name.Replace(name.Substring(2, 5), "*****") : name;
                }

                string rowfilter = string.Empty;

                dv = Adt.DefaultView;
                if (Adt.Rows.Count > 0)
                {
                    // Single quotes are doubled so the keyword stays inside the filter literal,
                    // and the result is passed through Utils.EscapeLikeValue. It is then wrapped
                    // in % for a contains match on the name column; an empty keyword gives '%%'.
                    // An empty table gets no filter.
                    rowfilter = "name like '%" + Utils.EscapeLikeValue((keywords ?? string.Empty).Replace("'", "''")) + "%'";
                    dv.RowFilter = rowfilter;
                    dv.Sort = "";
                }
            }
            // The pager gets the filtered count, so its number of pages follows the keyword.
            this.PageList.TotalCount = dv.Count;
            // Page size is 20 here and must match pds.PageSize below, or the pager and the grid
            // would disagree.
            this.PageList.PageSize = int.Parse("20");
            this.PageList.PageIndex = page;

            //分页
            System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();
            pds.DataSource = dv;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            // PagedDataSource counts pages from zero while page starts at 1, so page 3 shows rows
            // 40 to 59 of the filtered view.
            pds.CurrentPageIndex = page - 1;
            ((DataGrid)sender).ItemsSource = pds;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;

            //是否有数据
            if (dv.Count > 0)
            {
                // btnTip is visible only when the filtered view has no rows.
                btnTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnTip.Visibility = Visibility.Visible;
            }
        }

        //页面变更
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
            // Changing page refetches from the server with the current mode rather than paging the
            // cached table.
            Refresh(e.NewPageIndex);
        }

        //查询
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            //重置刷新页码
            this.page = 1;
            // Rebinds from the cached dt without a server call. It starts at page 1 so a smaller
            // filtered result is not opened on a page past its end.
            DataBind(DataGrid_StudentList, LoginUser.cur_category_id_list, txtKeywords.Text.ToString());
        }

        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sets all three bits so the tests and the student list both load. The test choice and
            // the page are reset because the class has changed.
            flag = 1 + 2 + 4;
            curSelectTestIndex = -1;
            page = 1;

            XNodeItem entNode = (XNodeItem)tv.SelectedItem;
            if (entNode != null)
            {
                org_id = entNode.id;
                test_no = "";
                // Score columns belong to the results view, so they are dropped when going back to
                // the student list. Because the removal is queued on the dispatcher, it runs after
                // this handler returns.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //先清空GRID
                    if (DataGrid_StudentList.Columns.Contains(item1))
                    {
                        DataGrid_StudentList.Columns.Remove(item1);
                    }
                    if (DataGrid_StudentList.Columns.Contains(item2))
                    {
                        DataGrid_StudentList.Columns.Remove(item2);
                    }
                    if (DataGrid_StudentList.Columns.Contains(item3))
                    {
                        DataGrid_StudentList.Columns.Remove(item3);
                    }
                    if (DataGrid_StudentList.Columns.Contains(item4))
                    {
                        DataGrid_StudentList.Columns.Remove(item4);
                    }
                    if (DataGrid_StudentList.Columns.Contains(item5))
                    {
                        DataGrid_StudentList.Columns.Remove(item5);
                    }
                }));

                // Starts only the data worker; the tree itself is not reloaded on selection.
                BackgroundWorker worker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
                worker.RunWorkerAsync();
            }
        }

        //tab切换
        private void listboxSource_Click(object sender, MouseButtonEventArgs e)
        {
            Dictionary<string, System.Windows.Controls.Page> dictCurrentEditPage = new Dictionary<string, System.Windows.Controls.Page>();
            // Only index 0 sets the tab; any other index keeps the previous strTabSource and still
            // refreshes page 1.
            if ((sender as ListBox).SelectedIndex == 0)
                strTabSource = "Student";
            this.Refresh(1);
        }

        private void btnAddUser_Click(object sender, RoutedEventArgs e)
        {
            //点击【+导入新学生】按钮。
            EditUserWindow wnd = new EditUserWindow((IndexWindow)Window.GetWindow(this), "Add", null, null);
            // The dialog becomes Application.MainWindow, and nothing here sets it back after the
            // dialog closes.
            System.Windows.Application.Current.MainWindow = (Window)wnd;
            wnd.ShowDialog();
        }

        private void btnAddClass_Click(object sender, RoutedEventArgs e)
        {
            //+创建新班级
            EditClassWindow wnd = new EditClassWindow((IndexWindow)Window.GetWindow(this), "Add", null);
            System.Windows.Application.Current.MainWindow = (Window)wnd;
            // The grid refreshes when the class dialog raises ChangeTextEvent, not when it closes.
            wnd.ChangeTextEvent += new ChangeTextHandler(EditClassWindowClosed);
            wnd.ShowDialog();
        }

        /// <summary>
        /// Moves to the thread pool only to marshal Refresh(1) straight back to the UI thread with
        /// Invoke. The await finishes once that call has started its worker.
        /// </summary>
        private async void EditClassWindowClosed(object sender, EventArgs e)
        {
            await Task.Run(() => {
                this.Dispatcher.Invoke(new Action(() => this.Refresh(1)));
            });
        }

        private void btnImportUser_Click(object sender, RoutedEventArgs e)
        {
            ImportUserWindow wnd = new ImportUserWindow((IndexWindow)Window.GetWindow(this));
            System.Windows.Application.Current.MainWindow = (Window)wnd;
            // Closing the import dialog refreshes page 1, whatever happened inside the dialog.
            wnd.Closed += new EventHandler(ChildrenWindowClosed);
            wnd.ShowDialog();
        }

        private void ChildrenWindowClosed(object sender, EventArgs e)
        {
            this.Refresh(1);
        }

        private void tv_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            XNodeItem entNode = (XNodeItem)tv.SelectedItem;
            if (entNode != null)
            {
                // All three items share item_Click, which tells them apart by header text, so a
                // header changed here must also change there. The Tag id is set, but item_Click
                // reads the tree selection instead.
                ContextMenu cm = new ContextMenu();
                MenuItem item = new MenuItem();
                item.Header = "重命名";
                item.Tag = entNode.id;
                item.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(item);

                MenuItem item2 = new MenuItem();
                item2.Header = "新建班级";
                item2.Tag = entNode.id;
                item2.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(item2);

                MenuItem item3 = new MenuItem();
                item3.Header = "删除班级";
                item3.Tag = entNode.id;
                item3.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(item3);

                cm.IsOpen = true;
            }
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            // Acts on the tree's current selection. The server posts below run synchronously on
            // the UI thread.
            XNodeItem entNode = (XNodeItem)tv.SelectedItem;
            string cmd = ((MenuItem)sender).Header.ToString();
            if (cmd == "重命名")
            {
                //编辑班级名称
                EditOrgWindow wnd = new EditOrgWindow((IndexWindow)Window.GetWindow(this), "Edit", entNode);
                System.Windows.Application.Current.MainWindow = (Window)wnd;
                wnd.Closed += new EventHandler(EditOrgWindowClosed);
                wnd.ShowDialog();
                return;
            }
            if (cmd == "新建班级")
            {
                //添加班级
                string txtParam = string.Empty;
                // The new class's parent is the logged-in user's own org (0 when the user has
                // none), not the right-clicked node. It is created with a default title and can
                // then be renamed through the menu.
                int parent_id = 0;
                if ((object)LoginUser.modelUser.orgModel != null)
                {
                    parent_id = LoginUser.modelUser.orgModel.id;
                }
                txtParam = "txtParentId=" + parent_id.ToString() + "&txtUserId=" + LoginUser.modelUser.id.ToString() + "&txtTitle=未命名";
                Msg bean = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_org_add", txtParam));
                // On success the whole org chain reruns, so the tree rebinds and the grid reloads.
                // A failed add shows no message.
                if (bean != null)
                {
                    if (bean.status == 1)
                    {
                        BackgroundWorker worker = new BackgroundWorker
                        {
                            WorkerReportsProgress = true,
                            WorkerSupportsCancellation = true
                        };
                        worker.DoWork += new DoWorkEventHandler(WorkerOrg_DoWork);
                        worker.ProgressChanged += new ProgressChangedEventHandler(WorkerOrg_ProgressChanged);
                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerOrg_Completed);
                        worker.RunWorkerAsync();

                    }
                }
                return;
            }
            if (cmd == "删除班级")
            {
                //删除
                MessageBoxResult dr = MessageBox.Show("确定要删除吗？删除后不可恢复", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (dr == MessageBoxResult.OK)
                {
                    string txtParam = string.Empty;
                    // Deletes the selected node by its id after confirmation; success reloads the
                    // tree, and failure shows the server's message.
                    txtParam = "txtOrgId=" + entNode.id.ToString();
                    Msg bean = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/learn_ajax.ashx?action=app_user_org_delete", txtParam));
                    if (bean != null)
                    {
                        if (bean.status == 1)
                        {
                            BackgroundWorker worker = new BackgroundWorker
                            {
                                WorkerReportsProgress = true,
                                WorkerSupportsCancellation = true
                            };
                            worker.DoWork += new DoWorkEventHandler(WorkerOrg_DoWork);
                            worker.ProgressChanged += new ProgressChangedEventHandler(WorkerOrg_ProgressChanged);
                            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerOrg_Completed);
                            worker.RunWorkerAsync();

                        }
                        else
                        {
                            MessageBox.Show(bean.msg, "提示");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the tree only when the dialog reports result 1.
        /// </summary>
        private void EditOrgWindowClosed(object sender, EventArgs e)
        {
            //编辑班级后刷新页面
            if (((EditOrgWindow)sender).result == 1)
            {
                BackgroundWorker worker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                worker.DoWork += new DoWorkEventHandler(WorkerOrg_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(WorkerOrg_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerOrg_Completed);
                worker.RunWorkerAsync();
            }
        }

        private void DataGrid_StudentList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            int id = 0;
            // The selected item must be a DataRowView from the grid's current table. Its id column
            // is read with int.Parse, so a non-numeric id throws. An empty id still opens an empty
            // menu.
            DataRowView row = (DataRowView)DataGrid_StudentList.SelectedItem;
            if (row != null)
            {
                string org_id = row.Row["id"].ToString();
                ContextMenu cm = new ContextMenu();
                if (org_id != "")
                {
                    id = int.Parse(org_id);
                    MenuItem item = new MenuItem();
                    item.Header = "从班级移除";
                    item.Tag = id;
                    item.Click += new RoutedEventHandler(StudentList_Click);
                    cm.Items.Add(item);
                }
                cm.IsOpen = true;
            }
        }

        private void StudentList_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            if (item.Header.ToString() == "从班级移除")
            {
                //移出班级，取消机构与用户关联
                MessageBoxResult dr = MessageBox.Show("移除操作将取消该生与班级的关联，确定要移除吗?", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (dr == MessageBoxResult.OK)
                {
                    string txtParam = string.Empty;
                    // Tag holds the row id that was stored when the menu was built.
                    txtParam = "id=" + item.Tag?.ToString();
                    Msg bean = JsonHelper.JSONToObject<Msg>(XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=app_remove_student", txtParam));
                    if (bean != null)
                    {
                        if (bean.status == 1)
                        {
                            // Success reruns only the data worker with the current flag, org_id
                            // and test_no, so the same view reloads at the current page.
                            BackgroundWorker worker = new BackgroundWorker
                            {
                                WorkerReportsProgress = true,
                                WorkerSupportsCancellation = true
                            };
                            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_Completed);
                            worker.RunWorkerAsync();
                        }
                        else
                        {
                            MessageBox.Show(bean.msg, "提示");
                        }
                    }
                }
            }
        }
        private void cbSelectTest_SelectionIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox typeView = sender as ComboBox;
            // Selections that fall back to -1, such as after a rebind, are ignored.
            if (typeView.SelectedIndex > -1)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Each score column is added only once and gets the shared DataGridCellStyle
                    // resource; FindResource throws if that key cannot be found.
                    if (!DataGrid_StudentList.Columns.Contains(item1))
                    {
                        item1.CellStyle = this.FindResource("DataGridCellStyle") as Style;
                        DataGrid_StudentList.Columns.Add(item1);
                    }
                    if (!DataGrid_StudentList.Columns.Contains(item2))
                    {
                        item2.CellStyle = this.FindResource("DataGridCellStyle") as Style;
                        DataGrid_StudentList.Columns.Add(item2);
                    }
                    if (!DataGrid_StudentList.Columns.Contains(item3))
                    {
                        item3.CellStyle = this.FindResource("DataGridCellStyle") as Style;
                        DataGrid_StudentList.Columns.Add(item3);
                    }
                    if (!DataGrid_StudentList.Columns.Contains(item4))
                    {
                        item4.CellStyle = this.FindResource("DataGridCellStyle") as Style;
                        DataGrid_StudentList.Columns.Add(item4);
                    }
                    if (!DataGrid_StudentList.Columns.Contains(item5))
                    {
                        item5.CellStyle = this.FindResource("DataGridCellStyle") as Style;
                        DataGrid_StudentList.Columns.Add(item5);
                    }
                }));

                // SelectedValue is the chosen test's key from the dtOrgTest rows. Setting flag to
                // 4 fetches only that test's results for the current class and keeps the loaded
                // test list.
                test_no = typeView.SelectedValue.ToString();
                curSelectTestIndex = typeView.SelectedIndex;
                flag = 4;
                this.Refresh(1);
            }
        }
    }
}
