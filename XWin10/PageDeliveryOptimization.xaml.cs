/*
 * Ties one checkbox and two radio buttons to the shared GlobalConfig helper. The constructor
 * passes them to Init once the XAML has created them, and the save button passes them to Save.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace XWin10
{
    /// <summary>
    /// PageDeliveryOptimization.xaml 的交互逻辑
    /// </summary>
    public partial class PageDeliveryOptimization : Page
    {
        public PageDeliveryOptimization()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<object> { cbAllowDownFromOther, rbPCLan, rbPCLanAndInternet });
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes the same three controls, in the same order, as the constructor, plus the
            // page's Title and Tag; both are read through ToString, so each needs a value set on
            // the page.
            XWin10.Common.GlobalConfig.Save(new List<object> { cbAllowDownFromOther, rbPCLan, rbPCLanAndInternet }, this.Title.ToString(), this.Tag.ToString(), false );
        }
    }
}
