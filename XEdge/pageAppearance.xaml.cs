/*
 * Code-behind for a WPF appearance page. It hands its list boxes and check boxes to the shared
 * Common.GlobalConfig.Init. Saves come from the button and from mouse clicks on a list box, and
 * each save passes the triggering control plus the page's Title and Tag as strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common = XWin10.Common;
using System.Windows.Input;

namespace XEdge
{
    /// <summary>
    /// PageAppearance.xaml 的交互逻辑
    /// </summary>
    public partial class PageAppearance : Page
    {
        public PageAppearance()
        {
            InitializeComponent();

            // The list is built only after InitializeComponent, because the named control fields
            // stay null until the XAML is loaded.
            List<Object> listControl = new List<Object>();

            //listbox
            listControl.Add(lbOverallAppearance);
            listControl.Add(lbAppearanceTheme);
            listControl.Add(cbHideTitleInVerticalTab);
            
            listControl.Add(cbDisplaysSearchButton);
            listControl.Add(cbDisplaysFeedbackButton);

            Common.GlobalConfig.Init(listControl, false);
        }

        private void btnAppearance_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag must both be set, or calling ToString on them throws a
            // NullReferenceException.
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
    }
}
