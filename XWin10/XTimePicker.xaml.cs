/*
 * Fills the four boxes with the current time once, at construction; nothing updates them
 * afterwards.
 */
using System;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// 时间输入框：上午/下午、时、分、秒，初始为当前时间
    /// </summary>
    public partial class XTimePicker : UserControl
    {
        public XTimePicker()
        {
            InitializeComponent();
            DateTime now = DateTime.Now;
            textbox_amorpm.Text = now.ToString("tt");
            // The % lets the single 12-hour specifier h stand alone, so 3:05:09 PM gives "3", "05"
            // and "09", with "tt" giving the culture's designator.
            textbox_hour.Text = now.ToString("%h");
            textbox_minute.Text = now.ToString("mm");
            textbox_second.Text = now.ToString("ss");
        }
    }
}
