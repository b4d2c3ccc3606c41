/*
 * Passes the single finger-writing check box to GlobalConfig.Init, and saves it on each routed
 * event it raises, keyed by the page Title and Tag; events from other sender types are ignored.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PagePen.xaml 的交互逻辑
    /// </summary>
    public partial class PagePen : System.Windows.Controls.Page
    {
        public PagePen()
        {
            InitializeComponent();

            GlobalConfig.Init(new List<object>() { cbFingerWriting }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }
    }
}
