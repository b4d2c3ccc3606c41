/*
 * Search settings window with a two-item list; clicking an item clears pageFrame's back history
 * and shows the item's Title in the header without navigating. The home button and Closing handler
 * follow the same window-switch rule: IsSwitchWindows, set just before Close, suppresses the exit
 * confirmation.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class SearchWindow : Window
    {
        public bool IsSwitchWindows = false;

        public SearchWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            ObservableCollection<ItemModel> list = new ObservableCollection<ItemModel>();
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconSearchWindows.png", Title = "权限和历史记录", Text = "" });
            list.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPermission.png", Title = "搜索Windows", Text = "" });
            listbox.DataContext = list;
            Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            ClearHistory();
            // The cast assumes the listbox items are ItemModel; a null selection returns after the
            // history has already been cleared.
            ItemModel item = (ItemModel)listbox.SelectedItem;
            if (item == null)
                return;
            labelTitle.Text = item.Title;
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;
            MainWindow mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            Close();
        }

        /// <summary>
        /// Removes back entries until RemoveBackEntry yields null. Forward history alone still
        /// enters this path, but nothing is removed.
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
                // Only No cancels the close; Yes lets the window close.
                if (MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
