/*
 * Lists protected folders inside a SecurityCenterWindow. On load it sets that window's title, and
 * clicking the list while its first entry is selected opens the folder editor as a modal dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageProtectedFolder.xaml 的交互逻辑
    /// </summary>
    public partial class PageProtectedFolder : Page
    {
        public PageProtectedFolder()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {

                var window = (SecurityCenterWindow)Window.GetWindow(this);
                window.labelTitle.Text = "受保护的文件夹";
            }
            ), null);
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only index 0 opens the editor; other selections and -1 do nothing, and ShowDialog
            // blocks until the editor closes.
            if ((sender as ListBox).SelectedIndex == 0)
            {
                EditProtectedFolderWindow editWindow = new EditProtectedFolderWindow();
                editWindow.ShowDialog();
            }
        }
    }

}
