/*
 * Shows a centered window with an eight-entry navigation list and a frame, and the optional
 * constructor title picks the first page. BindData is the one route from a title to the view: it
 * sets the label and the header icon, and navigates the frame to a new page for that title. List
 * clicks clear the frame's back history and then call BindData with the clicked entry's title. For
 * that reason the list titles must match BindData's case strings exactly. The home button replaces
 * this window with an UpdateWindow.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SecurityCenterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SecurityCenterWindow : Window
    {
        /// <summary>
        /// The title must equal one of BindData's case strings for a page to load.
        /// PageSecurityCenter passes seven of them.
        /// </summary>
        public SecurityCenterWindow(string title = "")
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            InitializeComponent();

            // The entry titles double as BindData keys, so each one must stay identical to a case
            // label there.
            ObservableCollection<ItemModel> items = new ObservableCollection<ItemModel>();
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconSecurityCenterHome.png", Title = "主页", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconVirusAndThreatProtection.png", Title = "病毒和威胁保护", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconAccountProtection.png", Title = "账户保护", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconFirewallAndNetworkProtection.png", Title = "防火墙和网络保护", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconApplicationAndBrowserControls.png", Title = "应用和浏览器控制", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDeviceSecurity.png", Title = "设备安全性", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDeviceStatus.png", Title = "设备性能和运行状况", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconFamilyOptions.png", Title = "家庭选项", Text = "" });
            listbox.DataContext = items;

            listbox.DataContext = items;

            // Runs after InitializeComponent, because it writes to labelTitle, imageTitle and
            // pageFrame.
            BindData(title);
        }

        /// <summary>
        /// This overload takes RoutedEventArgs. It clears the history and copies the selected title
        /// into the label without navigating the frame.
        /// </summary>
        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            ClearHistory();
            var item = listbox.SelectedItem as ItemModel;
            labelTitle.Text = item.Title;
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            // Opens an UpdateWindow, registers it as the application's main window and then closes
            // this one. No flag is needed here, since this class has no Closing handler.
            var win = new UpdateWindow("Windows安全中心");
            Application.Current.MainWindow = win;
            win.Show();

            this.Close();
        }

        public void ClearHistory()
        {
            // Returns early when there is no history. For back entries A then B, the loop removes
            // B, then A, then gets null and stops. The forward stack is left as it is.
            if (pageFrame.CanGoBack == false && pageFrame.CanGoForward == false)
                return;

            var entry = pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                entry = pageFrame.RemoveBackEntry();
            }
        }

        /// <summary>
        /// This overload takes MouseButtonEventArgs. It clears the history first, so each section
        /// starts with an empty back stack, and then loads the section through BindData.
        /// </summary>
        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClearHistory();

            var item = listbox.SelectedItem as ItemModel;
            // A click that selects no entry leaves SelectedItem null, and the current page stays.
            if (item == null)
                return;
            BindData(item.Title);
        }

        /// <summary>
        /// Example: "防火墙和网络保护" sets the firewall icon and navigates pageFrame to a new
        /// PageFirewallAndNetworkProtection. That page's buttons then navigate further inside this
        /// same frame, which is the history ClearHistory removes.
        /// </summary>
        private void BindData(string title)
        {
            // Set before the switch, so a title that matches no case still shows as the heading.
            labelTitle.Text = title;

            switch (title)
            {
                case "主页":
                    // Each case uses the same pack URI as its list entry and creates a fresh page
                    // instance.
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconSecurityCenterHome.png"));
                    XWin10.PageSecurityCenterHome pageSecurityCenterHome = new PageSecurityCenterHome();
                    pageFrame.Navigate(pageSecurityCenterHome);
                    break;
                case "病毒和威胁保护":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconVirusAndThreatProtection.png"));
                    XWin10.PageVirusAndThreatProtection pageVirusAndThreatProtection = new PageVirusAndThreatProtection();
                    pageFrame.Navigate(pageVirusAndThreatProtection);
                    break;
                case "账户保护":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconAccountProtection.png"));
                    XWin10.PageAccountProtection pageAccountProtection = new PageAccountProtection();
                    pageFrame.Navigate(pageAccountProtection);
                    break;
                case "防火墙和网络保护":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconFirewallAndNetworkProtection.png"));
                    XWin10.PageFirewallAndNetworkProtection pageFirewallAndNetworkProtection = new PageFirewallAndNetworkProtection();
                    pageFrame.Navigate(pageFirewallAndNetworkProtection);
                    break;
                case "应用和浏览器控制":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconApplicationAndBrowserControls.png"));
                    XWin10.PageApplicationAndBrowserControls pageApplicationAndBrowserControls = new PageApplicationAndBrowserControls();
                    pageFrame.Navigate(pageApplicationAndBrowserControls);
                    break;
                case "设备安全性":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconDeviceSecurity.png"));
                    XWin10.PageDeviceSecurity pageDeviceSecurity = new PageDeviceSecurity();
                    pageFrame.Navigate(pageDeviceSecurity);
                    break;
                case "设备性能和运行状况":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconDeviceStatus.png"));
                    XWin10.PageDeviceStatus pageDeviceStatus = new PageDeviceStatus();
                    pageFrame.Navigate(pageDeviceStatus);
                    break;
                case "家庭选项":
                    imageTitle.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconFamilyOptions.png"));
                    XWin10.PageFamilyOptions pageFamilyOptions = new PageFamilyOptions();
                    pageFrame.Navigate(pageFamilyOptions);
                    break;
                // A title that matches no case leaves the previous icon and page in place.
                default:
                    break;
            }
        }
    }
}
