/*
 * Drives the applications settings window. A fixed list of six entries sets the heading text and
 * clears the page frame's back history when an entry is clicked. The home button swaps back to
 * MainWindow, and closing the window asks for confirmation. IsSwitchWindows is the state shared
 * between the home button and the Closing handler, letting a deliberate switch skip the exit
 * prompt.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// ApplicationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ApplicationWindow : Window
    {
        /// <summary>
        /// Only btnHome_Click sets this to true, just before it closes the window, so
        /// CurrentWindow_Closing can tell a window switch from an exit.
        /// </summary>
        public bool IsSwitchWindows = false;
        public ApplicationWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            // Each entry carries a pack URI for its icon and a title that later becomes the
            // heading text; Text is left empty for all six.
            ObservableCollection<ItemModel> itemList = new ObservableCollection<ItemModel>();
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconApp.png", Title = "应用和功能", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconDefaultApp.png", Title = "默认应用", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconOfflineMap.png", Title = "离线地图", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconCanOpenAppForWeb.png", Title = "可打开网站的应用", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconVideoPlay.png", Title = "视频播放", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconStart.png", Title = "启动", Text = "" });

            this.listbox.DataContext = itemList;

            //注册窗口关闭事件
            Closing += CurrentWindow_Closing;
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // History is cleared before the heading changes, so the frame's back journal keeps
            // nothing from an earlier selection.
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox.SelectedItem;
            // SelectedItem is null when the click lands on no item, and the heading then keeps its
            // previous text.
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 跳转主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;

            // The new window is shown and made Application.Current.MainWindow before this one
            // closes, so an open main window still exists when this one goes away; closing first
            // could end the app under the default shutdown mode.
            MainWindow window = new MainWindow();
            Application.Current.MainWindow = window;
            window.Show();

            //关闭当前窗口
            this.Close();
        }

        /// <summary>
        /// 清除导航历史
        /// </summary>
        public void ClearHistory()
        {
            // There is nothing to clear when the frame has neither back nor forward history.
            if (!(this.pageFrame.CanGoBack || this.pageFrame.CanGoForward))
            {
                return;
            }

            // RemoveBackEntry takes off the newest back entry and returns null once none remain.
            // With three entries, this call and two loop passes remove them, and a third pass gets
            // null and ends the loop.
            var entry = this.pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                //继续清除后向历史记录
                entry = this.pageFrame.RemoveBackEntry();
            }

        }

        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            // A switch started by the home button skips the prompt; any other close asks the user,
            // and answering No sets e.Cancel to keep the window open.
            if (!IsSwitchWindows)
            {
                if (MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
