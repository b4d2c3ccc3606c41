/*
 * Shows a Start menu options page whose seven check boxes are registered with GlobalConfig.Init
 * and saved one at a time on click. A folder button opens a picker window and hides the hosting
 * window until the picker closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageStart.xaml 的交互逻辑
    /// </summary>
    public partial class PageStart : Page
    {
        /// <summary>
        /// Set by the folder button handler and read by SubWindowClosed, so it stays null until
        /// that button has been clicked.
        /// </summary>
        PersonalizeWindow mMyOwner;

        public PageStart()
        {
            InitializeComponent();
            List<Object> listCtrlGroup = new List<Object>();
            listCtrlGroup.Add(cbDisplayMoreTileOnStart);
            listCtrlGroup.Add(cbDisplayAppListOnStart);
            listCtrlGroup.Add(cbDisplayLastAddAppOnStart);
            listCtrlGroup.Add(cbDisplayCommonAppOnStart);
            listCtrlGroup.Add(cbOccDisplaySuggestOnStart);
            listCtrlGroup.Add(cbDisplayFullScreenOnStart);
            listCtrlGroup.Add(cbDisplayLastOpenOnStart);
            GlobalConfig.Init(listCtrlGroup, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }


        // 选择文件夹
        private void btnSelectFolderOnStart_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the page is hosted in a PersonalizeWindow. The Closed handler is attached
            // before Show so it cannot be missed, and the owner is hidden only after the picker is
            // shown.
            mMyOwner = (PersonalizeWindow)Window.GetWindow(this);
            SelectFolderOnStartWindow selectWindow = new SelectFolderOnStartWindow(mMyOwner);
            selectWindow.Closed += SubWindowClosed;
            selectWindow.Show();
            mMyOwner.Hide();
        }

        public void SubWindowClosed(object sender, EventArgs e)
        {
            // Window.Show throws if the owner was closed meanwhile; the empty catch ignores that
            // case.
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
