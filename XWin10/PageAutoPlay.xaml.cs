/*
 * Hands the three autoplay controls to GlobalConfig.Init on construction and saves each one as
 * soon as it changes. Two btnSave_Click overloads, told apart by their event argument type, save
 * check boxes from routed events and combo boxes from selection changes, keyed by the page Title
 * and Tag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageAutoPlay.xaml 的交互逻辑
    /// </summary>
    public partial class PageAutoPlay : System.Windows.Controls.Page
    {
        public PageAutoPlay()
        {
            InitializeComponent();

            GlobalConfig.Init(new List<object>() { cbUniversalAutoplay, cbRemovableDrive, cbMemoryCard }, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }
    }
}
