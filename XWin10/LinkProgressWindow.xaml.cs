/*
 * Replaces its caller, animates a progress bar from 1 to 100 and saves the control list it was
 * given through GlobalConfig.Save. Skip opens the success window and closes this one; Cancel only
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// LinkProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LinkProgressWindow : Window
    {
        public LinkProgressWindow(Window parentWindow, List<object> list)
        {
            InitializeComponent();
            parentWindow.Close();
            // The async loop is queued, not awaited, so the constructor goes on to Save at once;
            // each step waits 100 ms, about ten seconds for the full bar.
            this.Dispatcher.BeginInvoke(new Action(async () =>
            {
                for (int i = 1; i <= 100; i++)
                {
                    pbLinkProgress.Value = i;
                    await Task.Delay(100);
                }
            }));
            GlobalConfig.Save(list, this.Title.ToString(), this.Tag.ToString(), false);
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            LinkInternetSucceedWindow linkInternetSucceedWindow = new LinkInternetSucceedWindow();
            linkInternetSucceedWindow.Show();
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
