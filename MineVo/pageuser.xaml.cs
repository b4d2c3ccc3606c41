/*
 * Shows users of one identity type in a paged DataGrid, filtered by the class chosen in a tree and
 * by a name keyword. The constructor loads the class tree and binds the grid once. After that,
 * clicks on tree nodes, the query button, the source list and the pager all rebuild the grid
 * through DataBind. The selected tree node is stored in LoginUser.cur_xnodeitem, and Refresh reads
 * it back from there. Edit, add and import dialogs are modal, and most of them trigger a grid or
 * tree refresh when they close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using SymeTec.Model;
using SymeTec.Common;
using MineVo.SModel;
using MineVo.WinForms;

namespace MineVo
{
    /// <summary>
    /// PageUser.xaml 的交互逻辑
    /// </summary>
    public partial class PageUser : Page
    {
        /// <summary>
        /// Id of the user row last right-clicked in the grid; it is set just before the edit menu
        /// is built.
        /// </summary>
        int id;
        /// <summary>
        /// Current page number, starting at 1, so that a refresh after an edit dialog returns to
        /// the same page.
        /// </summary>
        int page = 1;

        /// <summary>
        /// Identity id sent to the data query: 1 for Student and 2 for Teacher, derived from
        /// strUserSource in DataBind.
        /// </summary>
        int cur_identity_id;
        /// <summary>
        /// Either "Student" or "Teacher", switched by the source list box.
        /// </summary>
        string strUserSource = "Student";
        AlertForm alert = new AlertForm();
        List<sys_category> listSC = new List<sys_category>();
        List<learn_test> listLT = new List<learn_test>();

        public PageUser(XNetEnums.LearnDataSourceEnum datasource = XNetEnums.LearnDataSourceEnum.Main)
        {
            InitializeComponent();
            
            // The first bind passes category "0". It only matches rows whose class_list contains
            // ",0,".
            loadTree();
            DataBind(DataGrid_TaskList, "0", 1);
            
            //window中部显示列表
            RefreshIndexWindows();
        }
        /// <summary>
        /// 刷新专业标题
        /// </summary>
        public void RefreshIndexWindows()
        {
            txtMajorTitle.Text = LoginUser.cur_major_title;
        }


        /// <summary>
        /// Rebinds the grid for the given page using the stored tree node and the current keyword
        /// box. When no node has been selected, the category id is empty and DataBind filters out
        /// every row.
        /// </summary>
        public void Refresh(int page)
        {
            txtMajorTitle.Text = LoginUser.cur_major_title;
            string tempId = string.Empty;
            if (LoginUser.cur_xnodeitem != null)
            {
                tempId = LoginUser.cur_xnodeitem.id.ToString();
            }
            DataBind(DataGrid_TaskList, tempId, page, this.txtKeywords.Text.ToString());
        }

        /// <summary>
        /// Walks up the visual tree from the parent of reference, not reference itself, and returns
        /// the first ancestor of type T, or null once the root is passed without a match.
        /// </summary>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(reference);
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

        #region tv1.树形列表加载模块

        private void loadTree()
        {
            tv.ItemsSource = DataLoadHelper.GetLanClassData();
        }
        #endregion

        #region 数据列表数据加载

        /// <summary>
        /// DataGrid列表数据加载
        /// </summary>
        /// <param name="sender">列表控件</param>
        private void DataBind(object sender, string str_category_id, int page, string keywords = "")
        {
            DataTable dt = new DataTable();
            switch (LoginUser.sysDataSource)
            {
                // Every data source value goes through this same branch.
                case XNetEnums.LearnDataSourceEnum.Main:
                default:
                    //查询本地
                    if (strUserSource == "Student")
                    {
                        cur_identity_id = 1;
                        txtDataTitle.Text = "学生列表";
                    }
                    if (strUserSource == "Teacher")
                    {
                        cur_identity_id = 2;
                        txtDataTitle.Text = "教师列表";
                    }
                    btnQuery.Visibility = Visibility.Visible;
                    dt = DataLoadHelper.GetLanUserData(cur_identity_id,str_category_id);
                    // The formatted date column is only added when rows exist. Each row gets its
                    // update_time rendered as yyyyMMdd, such as 20240105 for a January 5 value.
                    if (dt.Rows.Count > 0)
                    {
                        if (!dt.Columns.Contains("str_add_time"))
                        {
                            dt.Columns.Add(new DataColumn("str_add_time", typeof(string)));
                        }
                        foreach (DataRow dr in dt.Rows)
                        {
                            dr["str_add_time"] = String.Format("{0:yyyyMMdd}", dr["update_time"]);
                        }
                    }
                    break;
            }
            DataView dv = new DataView(dt);
            if (dt != null)
            {
                // The filter and sort are applied to the table's DefaultView. When the table is
                // empty, no filter is set at all.
                dv = dt.DefaultView;
                if (dt.Rows.Count > 0)
                {
                    // Single quotes in the keyword are doubled before Utils.EscapeLikeValue is
                    // applied, so the text stays inside the quoted like pattern.
                    string filterString = @"name like '%" + Utils.EscapeLikeValue((keywords ?? string.Empty).Replace("'", "''")) + "%'";
                    if (str_category_id.Length > 0)
                    {
                        string[] strArray = str_category_id.Split(',');
                        for (int k = 0; k < strArray.Length; k++) 
                        {
                            if (k == 0)
                            {
                                filterString += " and (class_list like '%," + strArray[k] + ",%'";
                            }
                            else
                            {
                                filterString += " or class_list like '%," + strArray[k] + ",%'";
                            }
                        }
                        filterString += ")";
                    }
                    else
                    {
                        // An empty category string adds a condition that is always false, so the
                        // view ends up with zero rows.
                        filterString += " and 1=0";
                    }

                    dv.RowFilter = filterString;
                    dv.Sort = "id desc";
                }
            }
            // The pager control receives the filtered row count. With 45 rows it shows three pages
            // of 20.
            PageList.TotalCount = dv.Count;
            PageList.PageSize = 20;
            PageList.PageIndex = page;

            #region 分页程序
            // CurrentPageIndex is zero-based, so page 3 becomes index 2 and shows filtered rows 40
            // to 59.
            System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource()
            {
                DataSource = dv,
                AllowPaging = true,
                PageSize = 20,
                CurrentPageIndex = page - 1
            };
            #endregion
            ((DataGrid)sender).ItemsSource = pds;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
        }
        #endregion

        #region 数据列表控件的方法

        /// <summary>
        /// DataGrid换页事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PageChanging_Click(object sender, MineVo.UI.PageChangingEventArgs e)
        {
            // The page is saved first so that later refreshes, such as after a user edit, reopen
            // this page.
            page = e.NewPageIndex;
            this.Refresh(e.NewPageIndex);

        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            Refresh(1);
        }

        /// <summary>
        /// Stores the clicked node where Refresh can find it, then binds page 1 with the current
        /// keyword. The page counter is reset even when nothing is selected.
        /// </summary>
        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            XNodeItem item = (XNodeItem)tv.SelectedItem;
            if (item != null)
            {
                LoginUser.cur_xnodeitem = item;

                DataBind(DataGrid_TaskList, item.id.ToString(), 1, this.txtKeywords.Text.ToString());
            }
            page = 1;
        }
        #endregion

        /// <summary>
        /// Index 0 selects students and index 1 selects teachers. Any other index keeps the
        /// previous source. The grid is always reloaded at page 1.
        /// </summary>
        private void listboxSource_Click(object sender, MouseButtonEventArgs e)
        {
            switch ((sender as ListBox).SelectedIndex)
            {
                case 0:
                    strUserSource = "Student";
                    break;
                case 1:
                    strUserSource = "Teacher";
                    break;
                default:
                    break;
            }
            Refresh(1);
        }

        #region 头部工具功能
        private void btnAddUser_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's owner is obtained by casting the hosting window to IndexWindow, so the
            // page must sit inside one. ShowDialog blocks until the dialog closes.
            EditUserWindow childrenWindow = new EditUserWindow((IndexWindow)Window.GetWindow(this), "Add",null,null);
            Application.Current.MainWindow = childrenWindow;
            childrenWindow.ShowDialog();
        }

        private void btnAddClass_Click(object sender, RoutedEventArgs e)
        {
            EditClassWindow childrenWindow = new EditClassWindow((IndexWindow)Window.GetWindow(this), "Add",null);
            Application.Current.MainWindow = childrenWindow;
            // The class dialog raises ChangeTextEvent to have the class tree reloaded.
            childrenWindow.ChangeTextEvent += new ChangeTextHandler(EditClassWindowClosed);
            childrenWindow.ShowDialog();
        }
        private void btnImportUser_Click(object sender, RoutedEventArgs e)
        {
            ImportUserWindow childrenWindow = new ImportUserWindow((IndexWindow)Window.GetWindow(this));
            Application.Current.MainWindow = childrenWindow;
            // An import reloads the grid from page 1 once the dialog closes.
            childrenWindow.Closed += new EventHandler(ChildrenWindowClosed);
            childrenWindow.ShowDialog();
        }
        /// <summary>
        /// 子窗口关闭后刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChildrenWindowClosed(object sender, EventArgs e)
        {
            Refresh(1);
        }


        #endregion

        #region TreeView右击菜单
        /// <summary>
        /// 明细列表右击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tv_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            XNodeItem model = (XNodeItem)tv.SelectedItem;
            if (model != null)
            {
                if (model.parent_id == 0)
                {
                    return;
                }
                ContextMenu cm = new ContextMenu();
                MenuItem mi0 = new MenuItem();
                mi0.Header = "编辑";
                mi0.Tag = model.id;
                mi0.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(mi0);

                cm.IsOpen = true;
            }
        }

        /// <summary>
        /// 右击菜单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            if (item.Header.ToString() == "编辑")
            {
                int cur_id = int.Parse(item.Tag.ToString());
                sys_category model = new BLL.sys_category("spt_", "learn_class").GetModel(cur_id);
                if (model != null)
                {
                    EditClassWindow childrenWindow = new EditClassWindow((IndexWindow)Window.GetWindow(this), "Edit", model);
                    Application.Current.MainWindow = childrenWindow;
                    childrenWindow.ChangeTextEvent += new ChangeTextHandler(EditClassWindowClosed);
                    childrenWindow.ShowDialog();
                }

            }
        }

        /// <summary>
        /// The work is queued back onto the UI dispatcher, because the tree's ItemsSource must be
        /// changed on that thread. The await finishes once the call is queued, not when the tree
        /// has reloaded.
        /// </summary>
        private async void EditClassWindowClosed(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                //加载班级树
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    loadTree();
                    // Refreshing the default view makes the tree redraw from the newly assigned
                    // source.
                    CollectionViewSource.GetDefaultView(tv.ItemsSource).Refresh();
                }));
                return;
            });
        }
        #endregion
        #region 数据列表右击菜单
        private void dataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In Remote data source mode the grid offers no edit menu.
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Remote)
            {
                return;
            }

            DataRowView model = (DataRowView)DataGrid_TaskList.SelectedItem;
            if (model != null)
            {
                // The user id is read from the selected row's "id" column and carried in the menu
                // item's Tag.
                this.id = int.Parse(model.Row["id"].ToString());
                ContextMenu cm = new ContextMenu();
                MenuItem mi0 = new MenuItem();
                mi0.Header = "编辑...";
                mi0.Tag = this.id;
                mi0.Click += new RoutedEventHandler(itemUser_Click);
                cm.Items.Add(mi0);

                cm.IsOpen = true;
            }
        }

        private void itemUser_Click(object sender, RoutedEventArgs e)
        {
            // Failures while parsing the id, loading the user or opening the dialog are shown in a
            // message box instead of propagating.
            try
            {
                MenuItem item = (MenuItem)sender;
                if (item.Header.ToString() == "编辑...")
                {
                    int cur_id = int.Parse(item.Tag.ToString());
                    SModel.learn_users model = new SModel.learn_users();
                    model = new BLL.learn_users("spt_").GetModel(cur_id);
                    EditUserWindow childrenWindow = new EditUserWindow((IndexWindow)Window.GetWindow(this), "Edit",model,null);
                    Application.Current.MainWindow = childrenWindow;
                    childrenWindow.Closed += new EventHandler(EditUserWindowClosed);
                    childrenWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 子窗口关闭后刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditUserWindowClosed(object sender, EventArgs e)
        {
            // Reloads the page that was current before the edit instead of returning to page 1.
            Refresh(page);
        }
        #endregion
    }
}
