/*
 * Loads its XAML layout and adds no behaviour of its own in code.
 */
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageBluetoothAndOther.xaml 的交互逻辑
    /// </summary>
    public partial class PageBluetoothAndOther : Page
    {
        public PageBluetoothAndOther()
        {
            InitializeComponent();
        }
    }
}
