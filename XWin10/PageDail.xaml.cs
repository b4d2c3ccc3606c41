/*
 * Manages a PPPoE dial-up entry. After GlobalConfig.Init runs on the user name box, an empty name
 * hides the entry list; otherwise the button group stays hidden until the first list item is
 * clicked. Delete clears the name, saves it and hides the list again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageDail.xaml 的交互逻辑
    /// </summary>
    public partial class PageDail : Page
    {
        public PageDail()
        {
            InitializeComponent();

            List<dynamic> controls = new List<dynamic>() { tbPPPoEUserName };
            GlobalConfig.Init(controls, false); // 初始化

            // This check runs after Init, so it sees whatever text Init left in the box.
            if (tbPPPoEUserName.Text.Trim() == "")
            {
                listbox1.Visibility = Visibility.Collapsed;
            }
            else
            {
                spButtonGroup.Visibility = Visibility.Collapsed;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must both be set on the page, because ToString is called on each.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void btnSetupNewLink_Click(object sender, RoutedEventArgs e)
        {
            SetupLinkOrNetworkWindow window = new SetupLinkOrNetworkWindow();
            window.Show();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).SelectedIndex == 0)
            {
                spButtonGroup.Visibility = Visibility.Visible;
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            tbPPPoEUserName.Text = "";
            GlobalConfig.Save(tbPPPoEUserName, Title.ToString(), Tag.ToString());
            if (tbPPPoEUserName.Text.Trim() == "")
            {
                listbox1.Visibility = Visibility.Collapsed;
            }
        }
    }
}
