/*
 * Hosts a one-entry side list whose selection loads a page into pageFrame, starting on
 * PageYourMobile. A click on the list empties the frame's back journal, copies the chosen Title
 * into the header and navigates to a new page object. The home button opens a new MainWindow and
 * closes this one. The shared IsSwitchWindows flag tells the closing handler whether to ask before
 * exiting.
 */
using System.Windows;
using XWin10.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace XWin10
{
    /// <summary>
    /// MobileWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MobileWindow : Window
    {
        /// <summary>
        /// Set to true only just before this window closes itself to switch windows; while it is
        /// false, closing asks for confirmation.
        /// </summary>
        public bool IsSwitchWindows; // 切换窗口

        public MobileWindow()
        {
            // 窗口显示在屏幕的正中间
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();

            // The list holds one entry, and its Title must match the case label in
            // ListBox_MouseLeftButtonUp, which dispatches on that string.
            ObservableCollection<ItemModel> items = new ObservableCollection<ItemModel>
            {
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/Mobile.png", Title = "手机", Text = "" },
            };
            listbox.DataContext = items;

            listbox.DataContext = items;

            PageYourMobile page = new PageYourMobile();
            this.pageFrame.Navigate(page);

            // 附加关闭事件处理程序
            this.Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // This runs before the null check, so even a click with nothing selected empties the
            // back journal.
            ClearHistory(); // 关闭当前页面的同时把页面的空对象销毁

            ItemModel item = (ItemModel)listbox.SelectedItem;
            if (item == null)
            {
                return;
            }

            labelTitle.Text = item.Title;

            switch (item.Title)
            {
                case "手机":
                    {
                        PageYourMobile page = new PageYourMobile();
                        this.pageFrame.Navigate(page);
                    }
                    break;

                default:
                    break;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;

            MainWindow mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();

            this.Close();
        }

        public void ClearHistory()
        {
            if (this.pageFrame.CanGoBack || this.pageFrame.CanGoForward)
            {
                //清空导航记录和缓存       
                System.Windows.Navigation.JournalEntry entry = this.pageFrame.RemoveBackEntry();
                while (entry != null)
                {
                    entry = this.pageFrame.RemoveBackEntry();
                }
            }
            return;
        }

        //询问是否退出
        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            // IsSwitchWindows is tested first, so the dialog is skipped entirely on a window
            // switch; answering No sets Cancel and keeps the window open.
            if (!IsSwitchWindows && MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
        }
    }
}
