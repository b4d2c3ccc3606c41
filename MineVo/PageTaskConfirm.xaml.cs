/*
 * Fills the confirmation page from the task model each time the page loads, so changes made on the
 * earlier steps show when the user comes back. The class titles and the paper list are looked up
 * from the stored id and number lists.
 */
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;

namespace MineVo
{
    /// <summary>
    /// 任务向导第三步：显示将要保存的任务 (每次进入时按当前设置重新显示)
    /// </summary>
    public partial class PageTaskConfirm : Page
    {
        private SymeTec.Model.learn_task model;

        public PageTaskConfirm(SymeTec.Model.learn_task model)
        {
            InitializeComponent();
            this.model = model;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            tbCategory.Text = model.category_title;
            tbTitle.Text = model.title;
            tbEndTime.Text = model.end_time.ToString("yyyy-MM-dd");
            tbClassList.Text = new MineVo.BLL.sys_category("spt_", "learn_class").GetTitleList(Utils.DelFLComma(model.allow_class_list));
            DataGrid_TestList.ItemsSource = new MineVo.BLL.learn_test("spt_").GetTestList(model.no_list).DefaultView;
        }
    }
}
