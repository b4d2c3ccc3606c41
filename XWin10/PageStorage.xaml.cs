/*
 * Storage settings page: the save button passes the clicked control and the page's Title and Tag
 * to GlobalConfig.Save. The setup button hides the hosting SystemWindow, opens a
 * StorageFeelWindow, and shows the host again when that window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageStorage.xaml 的交互逻辑
    /// </summary>
    public partial class PageStorage : Page
    {
        private SystemWindow mMyOwner;

        public PageStorage()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Tag must be set, or Tag.ToString() throws before anything is saved.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnSetupStorageFeel_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the page to sit in a SystemWindow; the reference is kept so
            // SubWindowClosed shows this same window again.
            mMyOwner = (SystemWindow)Window.GetWindow(this);
            StorageFeelWindow wnd = new StorageFeelWindow(mMyOwner);
            wnd.Closed += new System.EventHandler(this.SubWindowClosed);
            wnd.Show();
            mMyOwner.Hide();
        }

        //子窗口关闭事件
        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                mMyOwner.Show();
            }
            catch
            {

            }
        }


    }
}
