/*
 * Page that registers two controls with GlobalConfig.Init and saves through GlobalConfig.Save from
 * two overloaded handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageExperience.xaml 的交互逻辑
    /// </summary>
    public partial class PageExperience : Page
    {
        public PageExperience()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbAllowOtherDeviceAppOpen, cbICanShareFromFollowingItems }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// Same save as the routed-event overload above, but it takes selection-change arguments so
        /// it can be wired to a selector's SelectionChanged event.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
