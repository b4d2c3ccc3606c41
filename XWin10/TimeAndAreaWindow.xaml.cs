/*
 * Window whose listbox1 opens a modal settings dialog chosen by the clicked index.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// TimeAndAreaWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TimeAndAreaWindow : Window
    {
        public TimeAndAreaWindow()
        {
            InitializeComponent();
        }
        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListBox listBox = sender as System.Windows.Controls.ListBox;
            // Index 0 opens the date and time dialog and index 1 the area dialog; any other index,
            // including -1 for no selection, does nothing.
            switch (listBox.SelectedIndex)
            {
                case 0:
                    {
                        SetupDateAndTimeWindow PPW = new SetupDateAndTimeWindow();
                        // ShowDialog blocks this handler until the dialog closes.
                        PPW.ShowDialog();
                        break;
                    }
                case 1:
                    {
                        SetupAreaWindow PPW = new SetupAreaWindow();
                        PPW.ShowDialog();
                        break;
                    }
            }
        }
    }
}
