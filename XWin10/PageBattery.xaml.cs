/*
 * Battery settings page. The constructor registers its two combo boxes with GlobalConfig.Init, a
 * selection change saves through GlobalConfig.Save, and a button opens the power options window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace XWin10
{
    /// <summary>
    /// PageBattery.xaml 的交互逻辑
    /// </summary>
    public partial class PageBattery : Page
    {
        public PageBattery()
        {
            InitializeComponent();

            XWin10.Common.GlobalConfig.Init(new List<Object>() { cbCloseScreenTime , cbEnterSleepTime }, false);
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // Title and Tag must be non-null, because ToString is called on each of them.
            XWin10.Common.GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }

        private void btnPowerOptions_Click(object sender, RoutedEventArgs e)
        {
            var mSetupPowerOptionsWindow = new PowerOptionsWindow("");
            mSetupPowerOptionsWindow.Show();
        }
    }
}
