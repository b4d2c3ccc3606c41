/*
 * Page that hands its single cbTroubleshootingWay control to GlobalConfig.Init on construction and
 * to GlobalConfig.Save from a selection-change handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageTroubleshooting.xaml 的交互逻辑
    /// </summary>
    public partial class PageTroubleshooting : Page
    {
        public PageTroubleshooting()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<object> { cbTroubleshootingWay } );
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // The handler takes SelectionChangedEventArgs, so it runs on each selection change
            // rather than on a button press; sender is the control whose selection changed.
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
