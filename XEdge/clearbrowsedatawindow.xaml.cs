using System.Collections.Generic;
using System.Windows;
using XWin10.Common;

namespace XEdge
{
	/// <summary>
	/// 清除浏览器数据窗体类
	/// </summary>
	public partial class ClearBrowseDataWindow : Window
	{
	    /// <summary>
	    /// 构造
	    /// </summary>
		public ClearBrowseDataWindow()
		{
		    InitializeComponent();

            // Init and Save below are given the same single control, cbClearTimeFrame.
            List<dynamic> list = new List<dynamic>();
		    list.Add(cbClearTimeFrame);
		    GlobalConfig.Init(list, false);
		}

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
            List<dynamic> list = new List<dynamic>();
		    list.Add(cbClearTimeFrame);
		    // The caller must set Tag before showing the window; a null Tag throws here, before
		    // Close runs.
		    GlobalConfig.Save(list, Title.ToString(), this.Tag.ToString(), false);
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
