/*
 * Settings window with a two-entry section list beside a frame that hosts the page for the chosen
 * section. The constructor fills the list and opens the page named by its argument. A list click
 * clears the frame's back history, then navigates by the selected item's title through BindData.
 * Titles are matched as exact strings, so the list titles and the switch cases must stay
 * identical.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MineVo
{
    /// <summary>
    /// CommSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CommSetupWindow : Window
    {
        public CommSetupWindow(string defaultPageTitle = "支撑软件")
        {
            InitializeComponent();
            ObservableCollection<ItemModel> items = new ObservableCollection<ItemModel>();
            items.Add(new ItemModel { Icon = "ApplicationCogOutline", Title = "支撑软件", Text = "" });
            items.Add(new ItemModel { Icon = "LanConnect", Title = "校库网络" });
            listbox.DataContext = items;
            BindData(defaultPageTitle);
        }

        /// <summary>
        /// Both pages are built anew on each call, so returning to a section shows a fresh page; a
        /// title matching no case still updates the label but leaves the frame where it was.
        /// </summary>
        private void BindData(string title)
        {
            labelTitle.Text = title;
            var page1 = new PageSysConfigSoftware();
            var page4 = new PageSysConfigLan();
            switch (title)
            {
                case "支撑软件":
                    pageFrame.Navigate(page1);
                    break;
                case "校库网络":
                    pageFrame.Navigate(page4);
                    break;
                default:
                    break;
            }
        }

        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // History is cleared before the selection is checked, so it is cleared even when no
            // item is selected.
            ClearHistory();
            var item = (ItemModel)listbox.SelectedItem;
            if (item == null)
                return;
            labelTitle.Text = item.Title;
            BindData(item.Title);
        }

        //清除Frame导航历史
        public void ClearHistory()
        {
            // RemoveBackEntry returns null once the back stack is empty, which ends the loop;
            // forward entries are not removed by it.
            if (pageFrame.CanGoBack || pageFrame.CanGoForward)
            {
                // Clear the back stack
                while (pageFrame.RemoveBackEntry() != null)
                {
                }
            }
        }
    }
}
