using System;
using System.Windows;
using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// 添加打开的页面窗体类
    /// </summary>
    public partial class AddNewTabWindow : Window
    {
        /// <summary>
        /// 构造
        /// </summary>
        public AddNewTabWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Add("icOpenURLList", "打开的页面列表", tbOpenURL.Text.Replace("http://", ""), tbOpenURL.Text, Title.ToString(), this.Tag.ToString());
            Close();
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
