/*
 * Code-behind for a page that hosts several interactive controls, including a paging control whose
 * event uses PageChangingEventArgs from MineVo.UI. Mouse, paging, list, data grid and query events
 * are routed to the handlers below. The constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MineVo.UI;

namespace MineVo
{
    /// <summary>
    /// PageOnlineTask.xaml 的交互逻辑
    /// </summary>
    public partial class PageOnlineTask : Page
    {
        public PageOnlineTask()
        {
            InitializeComponent();
        }

        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void tv_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Receives PageChangingEventArgs from the MineVo.UI paging control rather than standard
        /// routed event arguments.
        /// </summary>
        private void PageChanging_Click(object sender, PageChangingEventArgs e)
        {



        }

        private void listboxSource_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {





        }



        private void DataGrid_StudentList_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {




        }



        /// <summary>
        /// Attached to the page's query button through RoutedEventArgs, like an ordinary button
        /// click.
        /// </summary>
        private void btnQuery_Click(object sender, System.Windows.RoutedEventArgs e)
        {


        }


    }
}
