/*
 * Passes the three input check boxes to GlobalConfig.Init when built, and saves whichever check
 * box raises the handler, keyed by the page Title and Tag; senders of other types are ignored.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageInput.xaml 的交互逻辑
    /// </summary>
    public partial class PageInput : System.Windows.Controls.Page
    {
        public PageInput()
        {
            InitializeComponent();

            GlobalConfig.Init(new List<object>() { cbAutoSuggestion, cbAutoCorrect, cbLangAwareSuggestion }, false);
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
