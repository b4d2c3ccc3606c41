/*
 * Lists the user's saved test results in pages of 20, with a pager, a tip shown when there are
 * none, and a button on each row that opens that result in ResultWindow. Refresh reloads the data
 * into the shared LoginUser.resultDT, while page clicks only rebind the rows that are already
 * loaded.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using MineVo.UI;

namespace MineVo
{
    /// <summary>
    /// PageHistory.xaml 的交互逻辑：答卷列表
    /// </summary>
    public partial class PageHistory : Page
    {
        /// <summary>
        /// Current page, counted from 1.
        /// </summary>
        private int page = 1;

        public PageHistory()
        {
            InitializeComponent();
            Refresh(1);
        }

        /// <summary>
        /// Reloads the user's saved results and shows the given page of them.
        /// </summary>
        public void Refresh(int page)
        {
            this.page = page;
            LoginUser.resultDT = DataLoadHelper.GetLocalTestResultData();
            DataBind();
        }

        //绑定数据
        private void DataBind()
        {
            // The pager and the table slice both use page size 20 and the same page index, so they
            // stay in step; changing the size in only one place would make them disagree.
            int totalCount = LoginUser.resultDT.Rows.Count;
            PageList.TotalCount = totalCount;
            PageList.PageSize = 20;
            PageList.PageIndex = page;
            DataGrid_ResultList.ItemsSource = PagingHelper.CreatePagingTable(LoginUser.resultDT, 20, page).DefaultView;
            DataGrid_ResultList.GridLinesVisibility = DataGridGridLinesVisibility.All;
            btnTip.Visibility = totalCount == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        //单击分页
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {
            // Paging does not reread the results; only Refresh does.
            page = e.NewPageIndex;
            DataBind();
        }

        //查看答卷
        private void btnShowResult_Click(object sender, RoutedEventArgs e)
        {
            // A campus user's row comes from the campus server, which finds it by its result number.
            SymeTec.Model.learn_test_result model = LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.局域网用户
                ? new BLL.learn_test_result("spt_").GetModel(((DataRowView)((Button)sender).DataContext)["result_no"].ToString())
                : new BLL.sqlite_learn_test_result("spt_").GetModel(int.Parse(((Button)sender).Tag.ToString()));
            // If no result is found, nothing opens.
            if (model != null)
            {
                ResultWindow wnd = new ResultWindow(model);
                Application.Current.MainWindow = wnd;
                wnd.ShowDialog();
            }
        }
    }
}
