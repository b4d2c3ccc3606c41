/*
 * A window that keeps the window passed as owner and closes it right after showing itself through
 * ShowEx.
 */
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// SingleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SingleWindow : Window
    {
        /// <summary>
        /// The window to close in ShowEx; it is set only by the constructor.
        /// </summary>
        Window preWin;
        public SingleWindow(Window owner, string page)
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            this.preWin = owner;
        }

        public void ShowEx()
        {
            // Show runs first, so this window is visible before the previous one closes.
            this.Show();
            this.preWin.Close();
        }
    }
}
