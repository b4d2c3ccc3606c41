/*
 * Tablet-mode settings page: the constructor registers four controls with GlobalConfig.Init. Both
 * btnSave_Click overloads, one for clicks and one for selection changes, pass the sender with the
 * page's Title and Tag to GlobalConfig.Save.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageTablet.xaml 的交互逻辑
    /// </summary>
    public partial class PageTablet : Page
    {
        public PageTablet()
        {
            InitializeComponent();

            //把控件加到初始化列表，让控件能支持记忆具体的值
            GlobalConfig.Init(new List<object> {
                this.cbModeWhenLogin,
                this.cbAskWhenAutoTablet,
                this.cbHiddenTaskIconWhenTablet,
                this.cbHiddenTaskWhenTablet
            }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        /// <summary>
        /// Does the same save as the click overload, with a signature that fits a SelectionChanged
        /// handler.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }
    }
}
