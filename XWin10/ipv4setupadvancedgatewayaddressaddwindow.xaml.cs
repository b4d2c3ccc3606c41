/*
 * Code-behind for a modal dialog that only loads its XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// IPv4SetupAdvancedGatewayAddressAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class IPv4SetupAdvancedGatewayAddressAddWindow : Window
    {
        public IPv4SetupAdvancedGatewayAddressAddWindow()
        {
            InitializeComponent();
        }
    }
}
