/*
 * System settings window: a list of thirteen ItemModel entries picks which settings page fills
 * pageFrame. The chosen entry's Title goes to labelTitle and is matched by string in a switch that
 * builds a fresh page. ClearHistory empties the frame's back stack before each choice. The home
 * button opens a new MainWindow and closes this one, setting IsSwitchWindows first so the Closing
 * handler skips its exit question; any other close asks the user and cancels on No.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SystemWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SystemWindow : Window
    {
        /// <summary>
        /// Set only by btnHome_Click in this class; when true, CurrentWindow_Closing lets the
        /// window close without asking.
        /// </summary>
        public bool IsSwitchWindows = false;//是否切换窗口

        public SystemWindow()
        {
            // Assigned before InitializeComponent, so a startup location set in XAML would replace
            // this one.
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            // Each Title must equal a case label in ListBox_MouseLeftButtonUp; a renamed entry
            // would change labelTitle but leave the current page in the frame.
            ObservableCollection<ItemModel> list = new ObservableCollection<ItemModel>();
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconShow.png", Title = "显示", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconVoice.png", Title = "声音", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconNotice.png", Title = "通知和操作", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconFocus.png", Title = "专注助手", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconBattery.png", Title = "电池和睡眠", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconStorage.png", Title = "存储", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconTablet.png", Title = "平板模式", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconMultitask.png", Title = "多任务处理", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconProject.png", Title = "投影到此电脑", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconExperience.png", Title = "体验共享", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconClipboard.png", Title = "剪帖板", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconRemote.png", Title = "远程桌面", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconAbout.png", Title = "关于", Text = "" });
            listbox.DataContext = list;

            //默认第1页
            labelTitle.Text = "显示";
            // The first entry's page is shown at start; heading and page are set by hand to match
            // it.
            PageShow page = new PageShow();
            this.pageFrame.Navigate(page);

            //防止意外关闭窗口，关闭前询问用户
            this.Closing += new CancelEventHandler(this.CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Runs before the null check, so even a click with no selection clears the back
            // entries and they do not pile up.
            this.ClearHistory();
            ItemModel item = (ItemModel)this.listbox.SelectedItem;
            if (item == null)
            {
                return;
            }
            this.labelTitle.Text = item.Title;
            // Every choice builds a new page instance, so that page's constructor, including any
            // GlobalConfig.Init call, runs again each time; a Title with no case changes only the
            // heading.
            switch (item.Title)
            {
                case "显示":
                    PageShow pageShow = new PageShow();
                    this.pageFrame.Navigate(pageShow);
                    break;
                case "声音":
                    PageVoice pageVoice = new PageVoice();
                    this.pageFrame.Navigate(pageVoice);
                    break;
                case "通知和操作":
                    PageNotice pageNotice = new PageNotice();
                    this.pageFrame.Navigate(pageNotice);
                    break;
                case "专注助手":
                    PageFocus pageFocus = new PageFocus();
                    this.pageFrame.Navigate(pageFocus);
                    break;
                case "电池和睡眠":
                    PageBattery pageBattery = new PageBattery();
                    this.pageFrame.Navigate(pageBattery);
                    break;
                case "存储":
                    PageStorage pageStorage = new PageStorage();
                    this.pageFrame.Navigate(pageStorage);
                    break;
                case "平板模式":
                    PageTablet pageTablet = new PageTablet();
                    this.pageFrame.Navigate(pageTablet);
                    break;
                case "多任务处理":
                    PageMultitask pageMultitask = new PageMultitask();
                    this.pageFrame.Navigate(pageMultitask);
                    break;
                case "投影到此电脑":
                    PageProject pageProject = new PageProject();
                    this.pageFrame.Navigate(pageProject);
                    break;
                case "剪帖板":
                    PageClipboard pageClipboard = new PageClipboard();
                    this.pageFrame.Navigate(pageClipboard);
                    break;
                case "体验共享":
                    PageExperience pageExperience = new PageExperience();
                    this.pageFrame.Navigate(pageExperience);
                    break;
                case "远程桌面":
                    PageRemote pageRemote = new PageRemote();
                    this.pageFrame.Navigate(pageRemote);
                    break;
                case "关于":
                    PageAbout pageAbout = new PageAbout();
                    this.pageFrame.Navigate(pageAbout);
                    break;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Must be set before Close so the Closing handler does not prompt during a window
            // switch.
            this.IsSwitchWindows = true;
            MainWindow wnd = new MainWindow();
            // The new window becomes the application's main window before this one closes, so this
            // close is not treated as closing the main window.
            System.Windows.Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        //清除所有访问历史记录
        public void ClearHistory()
        {
            // Nothing to remove when the frame has no history in either direction.
            if (!this.pageFrame.CanGoBack && !this.pageFrame.CanGoForward)
            {
                return;
            }
            // RemoveBackEntry returns null once the back stack is empty, which ends the loop;
            // forward entries are left in place.
            JournalEntry entry = this.pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                entry = this.pageFrame.RemoveBackEntry();
            }
        }

        //防止意外关闭窗口，用户如果选择否则取消关闭
        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!this.IsSwitchWindows)
            {
                // Shown on every close not started by the home button, including the title-bar
                // close.
                MessageBoxResult result = MessageBox.Show(
                    "确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question
                    );
                if (result == MessageBoxResult.No)
                {
                    // Cancelling keeps the window open; Yes lets the close go ahead.
                    e.Cancel = true;
                }
            }
        }

    }


}
