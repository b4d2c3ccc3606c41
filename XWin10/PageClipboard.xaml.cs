/*
 * Clipboard settings page. The constructor registers one checkbox with GlobalConfig.Init, and the
 * save handler passes the clicked control, the page Title and the page Tag to GlobalConfig.Save.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageClipboard.xaml 的交互逻辑
    /// </summary>
    public partial class PageClipboard : Page
    {
        public PageClipboard()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbSaveToClipboardHistory }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
