/*
 * Code-behind for a WPF default-browser page. It registers its combo boxes and check box with
 * Common.GlobalConfig.Init. It then saves through one shared call from the button, from selection
 * changes, and from a reset button that first ticks cbSetEdgeToDefault.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common = XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// PageDefaultBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class PageDefaultBrowser : Page
    {
        public PageDefaultBrowser()
        {
            InitializeComponent();

            List<Object> listControl = new List<Object>();

            //Combox
            listControl.Add(cbIEToEdge);
            listControl.Add(cbAllowIEOpen);

            //cbx
            listControl.Add(cbAlwaysOpenUseEdge);

            Common.GlobalConfig.Init(listControl, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        /// <summary>
        /// This overload handles SelectionChanged. Events with no removed items, such as the first
        /// selection being set, are skipped, so only a change away from an earlier choice saves.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }

        private void btnSetToDefaultValue_Click(object sender, RoutedEventArgs e)
        {
            // The box is ticked first, so the control handed to Save already holds the checked
            // state.
            cbSetEdgeToDefault.IsChecked = true;

            Common.GlobalConfig.Save(cbSetEdgeToDefault, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
