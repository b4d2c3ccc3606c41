using System.Collections.Generic;
using System.Windows;

namespace XWin10
{
    /// <summary>
    /// SetupNewLinkWindow.xaml 的交互逻辑：宽带(PPPoE)连接的用户名
    /// </summary>
    public partial class SetupNewLinkWindow : Window
    {
        /// <summary>
        /// Closes the calling window, as the other steps of the connection flow do.
        /// </summary>
        public SetupNewLinkWindow(Window parentWindow)
        {
            InitializeComponent();
            parentWindow.Close();
        }

        /// <summary>
        /// LinkProgressWindow saves the user name (read back by PageDail) and closes this window.
        /// </summary>
        private void btnLink_Click(object sender, RoutedEventArgs e)
        {
            LinkProgressWindow linkProgressWindow = new LinkProgressWindow(this, new List<object> { tbPPPoEUserName });
            linkProgressWindow.Show();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
