/*
 * Multitasking settings page. The constructor registers eight checkboxes with GlobalConfig.Init,
 * and both save handlers pass the changed control, the page Title and the page Tag to
 * GlobalConfig.Save.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageMultitask.xaml 的交互逻辑
    /// </summary>
    public partial class PageMultitask : Page
    {
        public PageMultitask()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbTogetherWindows, cbTogetherWindowsAutoSize, cbTogetherWindowsAlign, cbTogetherWindowsResize, cbTimelineAdvise,
                            cbAltTabShow, cbVirtualDesktopTaskShow,cbVirtualDesktopAltTabShow }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender,this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// This overload takes selection-change arguments so the same save can be wired to
        /// SelectionChanged. Its body matches the routed-event handler above.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender,this.Title.ToString(), this.Tag.ToString());
        }
    }
}
