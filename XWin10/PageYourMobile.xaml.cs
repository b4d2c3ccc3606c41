/*
 * Page that loads its XAML content in the constructor and declares a mouse-button handler named
 * listbox1_Click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageYourMobile.xaml 的交互逻辑
    /// </summary>
    public partial class PageYourMobile : Page
    { 
        public PageYourMobile()
        {
            this.InitializeComponent();
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
