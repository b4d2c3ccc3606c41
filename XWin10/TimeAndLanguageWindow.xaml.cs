/*
 * Time and language settings window: four ItemModel entries in the list select, by exact Title,
 * which page a switch creates. pageFrame navigates to that page after ClearHistory empties its
 * back stack. The home button swaps to a new MainWindow, and IsSwitchWindows decides whether
 * closing asks for confirmation.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// TimeAndLanguageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TimeAndLanguageWindow : Window
    {
        /// <summary>
        /// True only after btnHome_Click; it suppresses the exit question in CurrentWindow_Closing.
        /// </summary>
        public bool IsSwitchWindows = false;//是否切换窗口

        public TimeAndLanguageWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            ObservableCollection<ItemModel> list = new ObservableCollection<ItemModel>();
            // Titles are matched literally in ListBox_MouseLeftButtonUp, so "语音" opens PageSound
            // and "区域" opens PageTimeArea; a changed Title must be changed in the switch too.
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconDateAndTime.png", Title = "日期和时间", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconArea.png", Title = "区域", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconLanguage.png", Title = "语言", Text = "" });
            list.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconVoicePhone.png", Title = "语音", Text = "" });
            listbox.DataContext = list;

            //默认第1页
            labelTitle.Text = "日期和时间";
            // The first entry's page is shown at start, with the heading set by hand to match.
            PageDateAndTime page = new PageDateAndTime();
            this.pageFrame.Navigate(page);

            //防止意外关闭窗口，关闭前询问用户
            this.Closing += new CancelEventHandler(this.CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Runs before the null check, so a click without a selection still clears the back
            // stack.
            this.ClearHistory();
            ItemModel item = (ItemModel)this.listbox.SelectedItem;
            if (item == null)
            {
                return;
            }
            this.labelTitle.Text = item.Title;
            switch (item.Title)
            {
                case "日期和时间":
                    PageDateAndTime pageDateAndTime = new PageDateAndTime();
                    this.pageFrame.Navigate(pageDateAndTime);
                    break;
                case "区域":
                    PageTimeArea pageTimeArea = new PageTimeArea();
                    this.pageFrame.Navigate(pageTimeArea);
                    break;
                case "语言":
                    PageLanguage pageLanguage = new PageLanguage();
                    this.pageFrame.Navigate(pageLanguage);
                    break;
                case "语音":
                    PageSound pageSound = new PageSound();
                    this.pageFrame.Navigate(pageSound);
                    break;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the Closing handler closes without prompting.
            this.IsSwitchWindows = true;
            MainWindow wnd = new MainWindow();
            // The new window is made the application's main window before this one closes.
            System.Windows.Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        //清除所有访问历史记录
        public void ClearHistory()
        {
            if (!this.pageFrame.CanGoBack && !this.pageFrame.CanGoForward)
            {
                return;
            }
            // The loop stops when RemoveBackEntry returns null, meaning the back stack is empty.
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
                MessageBoxResult result = MessageBox.Show(
                    "确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question
                    );
                // Only No cancels the close.
                if (result == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }


    }


}
