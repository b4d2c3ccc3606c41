/*
 * Code-behind for a page whose constructor does nothing beyond loading the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageBackUp.xaml 的交互逻辑
    /// </summary>
    public partial class PageBackUp : Page
    {
        public PageBackUp()
        {
            InitializeComponent();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
