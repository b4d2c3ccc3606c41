/*
 * Backs the mouse settings page: its four controls go to GlobalConfig.Init. Three btnSave_Click
 * overloads, told apart by event argument type, save a changed combo box, slider or check box
 * under the page Title and Tag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageMouse.xaml 的交互逻辑
    /// </summary>
    public partial class PageMouse : System.Windows.Controls.Page
    {
        public PageMouse()
        {
            InitializeComponent();

            GlobalConfig.Init(new List<object>() { cbPrimaryButton, cbScrollStep, sliderScrollLines, cbMouseHoverScroll }, false);

            // Fills the label once at start, so tbScrollLines shows the slider value even before
            // any change event has run.
            tbScrollLines.Text = sliderScrollLines.Value.ToString();
        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());  // 用控件名称作为键值对
            }
        }

        private void btnSave_Click(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (sender is Slider)
            {
                // Refreshes the label before saving, so the shown number matches the value that is
                // stored.
                tbScrollLines.Text = sliderScrollLines.Value.ToString();
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            }
        }
    }
}
