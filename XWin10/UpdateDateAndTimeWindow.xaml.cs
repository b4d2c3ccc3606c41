/*
 * Edits a date and a time in two text boxes, which are handed to GlobalConfig at construction.
 * When Save is pressed, both are saved together under the window's Title and Tag. Save and Cancel
 * both close the window, while the calendar button opens a SetupAreaWindow on top of it.
 */
namespace XWin10
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using XWin10.Common;

    public partial class UpdateDateAndTimeWindow : Window
    {
        public UpdateDateAndTimeWindow()
        {
            this.InitializeComponent();
            GlobalConfig.Init(new List<Object> { tbDate, tbTime }, false);
        }

        private void TextChanged_Click(object sender, TextChangedEventArgs e)
        {

        }

        private void btnTimeUp(object sender, RoutedEventArgs e)
        {
        }

        private void btnTimeDown(object sender, RoutedEventArgs e)
        {
        }

        private void btnUpdateCalendar_Click(object sender, RoutedEventArgs e)
        {
            // Opened without an owner and without closing this window.
            SetupAreaWindow window = new SetupAreaWindow();
            window.Show();
        }

        //Save config and close window
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Title and Tag come from the XAML, and Tag must be set or ToString throws.
            GlobalConfig.Save(new List<Object> { tbDate, tbTime }, Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Calendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releases any stylus capture the calendar keeps after a click, so that later input
            // can reach other controls.
            if (sender != null)
                ((Calendar)sender).ReleaseStylusCapture();
        }
    }
}
