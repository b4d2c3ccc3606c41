/*
 * Window that lists seven personalization categories and shows the matching page in pageFrame. The
 * constructor binds the list, opens the first category's page and hooks Closing. A left-click on
 * the list clears the frame's back history, copies the selected item's Title into the header, and
 * navigates to a new page chosen by matching that Title. The home button swaps in a new MainWindow
 * and sets IsSwitchWindows so the closing handler skips its exit prompt.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PersonalizeWindow : Window
    {
        /// <summary>
        /// Set only by btnHome_Click; while it is false, closing the window asks the user to
        /// confirm.
        /// </summary>
        public bool IsSwitchWindows = false;

        public PersonalizeWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            ObservableCollection<ItemModel> list = new ObservableCollection<ItemModel>();
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconBackground.png", Title = "背景", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconColor.png", Title = "颜色", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconLockScreen.png", Title = "锁屏界面", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconTheme.png", Title = "主题", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconFont.png", Title = "字体", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconBegin.png", Title = "开始", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconTaskbar.png", Title = "任务栏", Text = "" });
            listbox.DataContext = list;
            // The header and the frame both start on the first list entry.
            labelTitle.Text = "背景";
            PageBackground pageBackground = new PageBackground();
            pageFrame.Navigate(pageBackground);
            Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            ClearHistory();
            ItemModel item = (ItemModel)listbox.SelectedItem;
            if (item == null)
                return;
            labelTitle.Text = item.Title;
            // Case labels must match the Title strings above exactly; a title with no case updates
            // the header but leaves the frame on its current page.
            switch (item.Title)
            {
                case "背景":
                    PageBackground pageBackground = new PageBackground();
                    pageFrame.Navigate(pageBackground);
                    break;
                case "颜色":
                    PageColor pageTaskbarColor = new PageColor();
                    pageFrame.Navigate(pageTaskbarColor);
                    break;
                case "锁屏界面":
                    // Any exception while building or navigating to this page is swallowed, so the
                    // frame keeps its prior page while the header already shows the new title.
                    try
                    {
                        PageLockScreen pageLockScreen = new PageLockScreen();
                        pageFrame.Navigate(pageLockScreen);
                    }
                    catch
                    {
                    }
                    break;
                case "主题":
                    PageTheme pageTheme = new PageTheme();
                    pageFrame.Navigate(pageTheme);
                    break;
                case "字体":
                    PageFont pageFont = new PageFont();
                    pageFrame.Navigate(pageFont);
                    break;
                case "开始":
                    PageStart pageStart = new PageStart();
                    pageFrame.Navigate(pageStart);
                    break;
                case "任务栏":
                    PageTaskbar pageTaskbar = new PageTaskbar();
                    pageFrame.Navigate(pageTaskbar);
                    break;
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so CurrentWindow_Closing skips the prompt. MainWindow is reassigned
            // first so that, under the OnMainWindowClose shutdown mode, closing this window does
            // not end the application.
            IsSwitchWindows = true;
            MainWindow mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            Close();
        }

        /// <summary>
        /// Returns at once when there is no back or forward history. Otherwise it removes back
        /// entries until RemoveBackEntry returns null, so three entries take four calls.
        /// </summary>
        public void ClearHistory()
        {
            if (!pageFrame.CanGoBack && !pageFrame.CanGoForward)
                return;
            var entry = pageFrame.RemoveBackEntry();
            while (entry != null)
                entry = pageFrame.RemoveBackEntry();
        }

        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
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
