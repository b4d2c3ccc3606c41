/*
 * Code-behind for a language settings page that hands its save events to GlobalConfig and reveals
 * a hidden button group once the first entry of listbox2 is selected. It leaves the page in one of
 * two ways: it opens SetupChineseOptionWindow and closes the hosting TimeAndLanguageWindow, or it
 * navigates that window's pageFrame to PageTimeArea.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using XWin10.Common;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageLanguage.xaml 的交互逻辑
    /// </summary>
    public partial class PageLanguage : System.Windows.Controls.Page
    {
        public PageLanguage()
        {
            InitializeComponent();
            // An empty list is passed, so no control on this page is handed to GlobalConfig.
            XWin10.Common.GlobalConfig.Init(new List<object>()
            {
            });
            // Stays hidden until listbox2_Click sees index 0 selected, and nothing here hides it
            // again.
            spButtonGroup.Visibility = System.Windows.Visibility.Collapsed;

        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender,
                this.Title.ToString(), this.Tag.ToString());
        }
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }

        private void listbox2_Click(object sender, MouseButtonEventArgs e)
        {
            if ((sender as System.Windows.Controls.ListBox).SelectedIndex == 0)
            {
                spButtonGroup.Visibility = System.Windows.Visibility.Visible;
            }

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnChineseOptions_Click(object sender, RoutedEventArgs e)
        {
            SetupChineseOptionWindow sch = new SetupChineseOptionWindow();
            sch.Show();
            // The page must be hosted in a TimeAndLanguageWindow for this cast to succeed.
            TimeAndLanguageWindow owner = Window.GetWindow(this) as TimeAndLanguageWindow;
            // Set before Close so the flag is already in place while the host window closes.
            owner.IsSwitchWindows = true;
            owner.Close();
        }
        private void btnArea_Click(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            PageTimeArea page = new PageTimeArea();
            (w as TimeAndLanguageWindow).pageFrame.Navigate(page);
        }
    }
}
