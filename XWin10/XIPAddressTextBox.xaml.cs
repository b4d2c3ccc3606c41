/*
 * Each instance gets its own IpAddressViewModel as DataContext, so the four segment boxes of
 * separate controls bind to separate values.
 */
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// IP 地址输入框：四段 part1..part4，绑定到 IpAddressViewModel
    /// </summary>
    public partial class XIPAddressTextBox : UserControl
    {
        public XIPAddressTextBox()
        {
            InitializeComponent();
            DataContext = new IpAddressViewModel();
        }
    }
}
