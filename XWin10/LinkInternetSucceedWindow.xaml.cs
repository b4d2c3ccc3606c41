/*
 * Window reached from the progress window's Skip button; the constructor builds the XAML controls
 * and nothing else, so whatever it shows comes from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// LinkInternetSucceedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LinkInternetSucceedWindow : Window
    {
        public LinkInternetSucceedWindow()
        {
            InitializeComponent();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
