/*
 * Registration window; once its components are initialized, it points its embedded browser control
 * at the account portal page.
 */
using System.Windows.Controls;
using SymeTec.Common;
using MineVo.SModel;

namespace MineVo
{
    /// <summary>
    /// 【账号系统】注册
    /// </summary>
    public partial class RegWindow
    {
        public RegWindow()
        {
            InitializeComponent();

            RegWeb.Navigate("http://m.account-portal.example");
        }

        private void RegWeb_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }
    }
}
