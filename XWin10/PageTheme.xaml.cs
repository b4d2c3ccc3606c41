/*
 * Theme page that registers its lbUpdateTheme control with Common.GlobalConfig when it is built.
 * It saves selection changes through GlobalConfig.Save, using the page Title and Tag. It also
 * opens a separate desktop-icon setup window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// PageTheme.xaml 的交互逻辑
    /// </summary>
    public partial class PageTheme : Page
    {
        public PageTheme()
        {
            this.InitializeComponent();
            List<object> controls = new List<object>()
            {
                lbUpdateTheme
            };
            // This call comes after InitializeComponent, so lbUpdateTheme is already assigned.
            Common.GlobalConfig.Init(controls, false);
        } 
     

        private void btnSetupDesktopIcon_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the settings windows, this one is created with no owner argument.
            SetupDesktopIconWindow     mSetupDesktopIconWindow = new SetupDesktopIconWindow();
            mSetupDesktopIconWindow.Show();
        }
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // The page Title and Tag must be non-null, because ToString is called on each of them.
            Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

    }
}
