/*
 * A setup page whose constructor loads its XAML and shows LoginUser.cur_version after a version
 * label in txtVersion.
 */
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using SymeTec.API;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// PageSetup.xaml 的交互逻辑
    /// </summary>
    public partial class PageSetup : System.Windows.Controls.Page
    {
        public PageSetup()
        {
            InitializeComponent();
            this.txtVersion.Text = "软件版本：" + LoginUser.cur_version;
        }
    }
}
