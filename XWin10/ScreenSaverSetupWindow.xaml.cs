/*
 * Edits the screen-saver settings: the constructor loads the saver choice, the wait minutes box
 * and the resume-login box from GlobalConfig, and the Save and Apply buttons write the same three
 * controls back under the window's Title and Tag. The up/down buttons and the text-changed handler
 * keep the wait box an integer, stepping only within 1 to 9999. Picking a saver in the combo box
 * swaps the preview image, which is looked up by the item's position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// Interaction logic for ScreenSaverSetupWindow.xaml
    /// </summary>
    public partial class ScreenSaverSetupWindow : Window
    {
        public ScreenSaverSetupWindow()
        {
            InitializeComponent();
            // The same three-control list, in this order, is passed to GlobalConfig.Save below, so
            // the load and save lists should be changed together.
            GlobalConfig.Init(new List<object>() { cbScreenSaver, tbScreenSaverWait, cbLoginWhenRecoveryScreenSaver }, false);
            
            // An empty box means no stored value was loaded, so it starts at the minimum wait of
            // 1.
            if (tbScreenSaverWait.Text == "")
            {
                tbScreenSaverWait.Text = "1";
            }
        }

        private void button_up_Click(object sender, RoutedEventArgs e)
        {
            int tbValue = 0;
            
            try
            {
                tbValue = Int32.Parse(tbScreenSaverWait.Text.Trim());
            }
            catch
            {
                // Unparsable text counts as 1, so "abc" steps to 2.
                tbValue = 1;
            }

            // 9999 is the ceiling; at or above it the click leaves the text as it is.
            if(tbValue >= 9999)
            {
                return;
            }
            
            tbValue += 1;
            tbScreenSaverWait.Text = tbValue.ToString();
        }

        private void button_down_Click(object sender, RoutedEventArgs e)
        {
            int tbValue = 0;

            try
            {
                tbValue = Int32.Parse(tbScreenSaverWait.Text.Trim());
            }
            catch
            {
                // Unparsable text counts as 2 here, so "abc" steps down to the minimum of 1.
                tbValue = 2;
            }

            // 1 is the floor; at or below it the click does nothing.
            if (tbValue <= 1)
            {
                return;
            }

            tbValue -= 1;
            tbScreenSaverWait.Text = tbValue.ToString();
        }


        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object>() { cbScreenSaver, tbScreenSaverWait, cbLoginWhenRecoveryScreenSaver },
                          Title.ToString(),
                          this.Tag.ToString(), false);
            // Save persists and then closes, while Apply below persists and keeps the window open.
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(new List<object>() { cbScreenSaver, tbScreenSaverWait, cbLoginWhenRecoveryScreenSaver },
                          Title.ToString(),
                          this.Tag.ToString(), false);
        }

        private void cbScreenSaver_Click(object sender, SelectionChangedEventArgs e)
        {
            ComboBox selectedComboBox = (ComboBox)sender;
            int comboIndex = selectedComboBox.SelectedIndex;

            // Each case matches the combo box item at that position, so the items must stay in
            // this order; index -1 (no selection) or anything above 6 leaves the current preview
            // unchanged.
            switch (comboIndex)
            {
                case 0:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewNone.png"));
                    break;
                case 1:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreview3DText.png"));
                    break;
                case 2:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewMagicLine.png"));
                    break;
                case 3:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewColorBar.png"));
                    break;
                case 4:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewBlank.png"));
                    break;
                case 5:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewBubble.png"));
                    break;
                case 6:
                    imageScreenSaverPreview.Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/ScreenSaverPreviewPicture.png"));
                    break;
            }
        }

        /// <summary>
        /// Rewrites the box with the parsed number, so " 05" becomes "5" and any non-numeric text
        /// becomes "1"; an empty box likewise becomes "1".
        /// </summary>
        private void tbScreenSaverWaitChanged_Click(object sender, TextChangedEventArgs e)
        {
            int tbValue = 0;

            try
            {
                tbValue = Int32.Parse(tbScreenSaverWait.Text.Trim());
            }
            catch
            {
                tbValue = 1;
            }

            tbScreenSaverWait.Text = tbValue.ToString();
        }

        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            // Saves only the control that raised the event, unlike the three-control list used by
            // the buttons.
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
        }
    }
}
