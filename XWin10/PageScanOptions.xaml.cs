/*
 * Scan options page: the four scan radio buttons go to GlobalConfig.Init at construction, loading
 * sets the host window's title, and Save passes the same four buttons back with the page's Title
 * and Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    public partial class PageScanOptions : Page
    {
        public PageScanOptions()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new System.Collections.Generic.List<object>() { rbQuickScan, rbFullScan, rbCustomScan, rbOfflineScan }, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred until loading completes; the cast requires a SecurityCenterWindow host.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ((SecurityCenterWindow)Window.GetWindow(this)).labelTitle.Text = "扫描选项";
            }));
        }

        /// <summary>
        /// Passes all four radio buttons in the same order as Init, so the whole group is saved at
        /// once rather than just the clicked one.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e) { GlobalConfig.Save(new System.Collections.Generic.List<object>() { rbQuickScan, rbFullScan, rbCustomScan, rbOfflineScan }, this.Title.ToString(), this.Tag.ToString(), false); }
    }
}
