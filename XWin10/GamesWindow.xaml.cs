/*
 * Shows a centered window whose list box holds four fixed entries, each with a pack-URI icon, a
 * title and empty text. Clicking an entry first empties the page frame's back history and then
 * copies the entry's title into labelTitle. The home button opens a new MainWindow, makes it the
 * application's main window and closes this one. It sets IsSwitchWindows before closing so that
 * CurrentWindow_Closing lets the close through without asking.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// GamesWindow.xaml 的交互逻辑
    /// </summary>
    public partial class GamesWindow : Window
    {
        /// <summary>
        /// Set to true before a close made by code, so CurrentWindow_Closing skips the exit
        /// question.
        /// </summary>
        public bool IsSwitchWindows;

        public GamesWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();

            ObservableCollection<ItemModel> items = new ObservableCollection<ItemModel>();
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconXboxGameBar.png", Title = "Xbox Game Bar", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconCamera.png", Title = "摄像", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconGameMode.png", Title = "游戏模式", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconXboxNetwork.png", Title = "Xbox网络", Text = "" });
            // The list reads its entries through this DataContext.
            listbox.DataContext = items;

            Closing += CurrentWindow_Closing;
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            ClearHistory();
            var item = listbox.SelectedItem as ItemModel;
            // A click that selects nothing leaves SelectedItem null, and the label keeps its old
            // text.
            if (item == null)
                return;
            labelTitle.Text = item.Title;
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;

            var win = new MainWindow();
            // Set before Close so the application's main window points at the new window rather
            // than the one being closed.
            Application.Current.MainWindow = win;
            win.Show();

            this.Close();
        }

        public void ClearHistory()
        {
            // Returns early when there is no history. RemoveBackEntry returns null once the back
            // stack is empty, so the loop runs until then. Forward entries are left as they are.
            if (pageFrame.CanGoBack == false && pageFrame.CanGoForward == false)
                return;

            var entry = pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                entry = pageFrame.RemoveBackEntry();
            }
        }

        private void CurrentWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a close that is not a window switch asks for confirmation; answering No cancels
            // the close.
            if (!IsSwitchWindows && MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
        }
    }
}
