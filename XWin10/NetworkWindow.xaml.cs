/*
 * Shows a side list of eight network categories and loads the matching page into pageFrame,
 * opening on the status page. A click on the list empties the frame's back journal and copies the
 * chosen item's Title into the header. It then dispatches on that Title to create and navigate to
 * a new page object. The home button raises IsSwitchWindows, makes a new MainWindow the
 * application's main window and closes this one. The Closing handler reads that flag to decide
 * whether to ask before exiting, and hosted pages such as PageEthernet cast their host to this
 * type and may set the flag too.
 */
using System.Windows;
using XWin10.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace XWin10
{
    /// <summary>
    /// NetworkWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NetworkWindow : Window
    {
        /// <summary>
        /// Public so that hosted pages can set it; once it is true, closing this window skips the
        /// exit confirmation.
        /// </summary>
        public bool IsSwitchWindows; // 切换窗口

        public NetworkWindow()
        {
            // 窗口显示在屏幕的正中间
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();

            // Each Title doubles as the dispatch key in ListBox_MouseLeftButtonUp. Renaming an
            // entry here needs the same change to its case label, or a click would only update the
            // header.
            ObservableCollection<ItemModel> items = new ObservableCollection<ItemModel>
            {
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconStatus.png", Title = "状态", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconWLAN.png", Title = "WLAN", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconEthernet.png", Title = "以太网", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDail.png", Title = "拨号", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconVPN.png", Title = "VPN", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconFlightMode.png", Title = "飞行模式", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconMovingHotSpots.png", Title = "移动热点", Text = "" },
                new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconAgent.png", Title = "代理", Text = "" },
            };
            listbox.DataContext = items;

            // The header and first page are set by hand to match the first entry, because the
            // click handler does not run at construction.
            labelTitle.Text = "状态";

            PageStatus page = new PageStatus();
            this.pageFrame.Navigate(page);

            // 附加关闭事件处理程序
            this.Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Clearing runs before the null check, so a click on empty list space still empties
            // the back journal.
            ClearHistory(); // 关闭当前页面的同时把页面的空对象销毁

            ItemModel item = (ItemModel)listbox.SelectedItem;
            if (item == null)
            {
                return;
            }

            labelTitle.Text = item.Title;
            // Example: clicking the WLAN entry sets the header to WLAN and navigates to a new
            // PageWLAN. A Title with no case falls to default and leaves the current page in
            // place.
            switch (item.Title)
            {
                case "状态":
                    {
                        PageStatus page = new PageStatus();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "WLAN":
                    {
                        PageWLAN page = new PageWLAN();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "以太网":
                    {
                        PageEthernet page = new PageEthernet();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "拨号":
                    {
                        PageDail page = new PageDail();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "VPN":
                    {
                        PageVPN page = new PageVPN();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "飞行模式":
                    {
                        PageFlightMode page = new PageFlightMode();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "移动热点":
                    {
                        PageMovingHotSpots page = new PageMovingHotSpots();
                        this.pageFrame.Navigate(page);
                    }
                    break;
                case "代理":
                    {
                        PageAgent page = new PageAgent();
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
            // RemoveBackEntry returns null once the back stack is empty, which ends the loop. The
            // outer test skips the work when the frame has no journal entries at all.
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
            if (!IsSwitchWindows && MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
        }
    }
}
