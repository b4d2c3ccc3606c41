/*
 * Code-behind for a sound page that registers a sound selector and a speed slider with
 * GlobalConfig. It saves through GlobalConfig.Save when a button is clicked, the selection changes
 * or the slider moves, and it echoes the slider value into tbSoundSpeed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageSound.xaml 的交互逻辑
    /// </summary>
    public partial class PageSound : System.Windows.Controls.Page
    {
        public PageSound()
        {
            InitializeComponent();
            XWin10.Common.GlobalConfig.Init(new List<object>()
            {
                cbSelectSound, sliderSoundSpeed,
            });
            // Shows the slider's value as it stands after Init, before any ValueChanged event has
            // fired.
            tbSoundSpeed.Text = sliderSoundSpeed.Value.ToString();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            XWin10.Common.GlobalConfig.Save(sender,
                this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// These overloads share the name btnSave_Click and are told apart only by their
        /// event-argument type.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // A first selection, with no item removed, does not save; only a switch away from an
            // earlier item does.
            if (e.RemovedItems.Count > 0)
            {
                XWin10.Common.GlobalConfig.Save(sender,
                    this.Title.ToString(), this.Tag.ToString());
            }
        }
        private void btnSave_Click(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            tbSoundSpeed.Text = sliderSoundSpeed.Value.ToString();
            XWin10.Common.GlobalConfig.Save(sender,
                this.Title.ToString(), this.Tag.ToString());
        }
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
        }

        private void listbox2_Click(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
