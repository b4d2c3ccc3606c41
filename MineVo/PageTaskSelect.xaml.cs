using System.Data;
using System.Windows.Controls;

namespace MineVo
{
    /// <summary>
    /// 任务向导第二步：勾选任务的试卷 (校库中当前专业的试卷; EditTaskWindow 读取每行的 myCB)
    /// </summary>
    public partial class PageTaskSelect : Page
    {
        public PageTaskSelect(SymeTec.Model.learn_task model)
        {
            InitializeComponent();

            // All papers on one page, since EditTaskWindow reads the ticks of the rows the grid holds.
            int totalCount;
            DataTable dt = new MineVo.BLL.learn_test("spt_").GetList(0, int.MaxValue, 1, "major_id=" + LoginUser.cur_major_id, "update_time desc", out totalCount).Tables[0];
            dt.Columns.Add("is_checked", typeof(bool));
            foreach (DataRow dr in dt.Rows)
            {
                dr["is_checked"] = ("," + model.no_list + ",").Contains("," + dr["test_no"] + ",");
            }
            DataGrid_TaskList.ItemsSource = dt.DefaultView;
            DataGrid_TaskList.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }
    }
}
