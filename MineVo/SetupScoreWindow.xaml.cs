/*
 * Asks for a whole-number score and passes it to the owning TestPreviewWindow through cur_score,
 * so the owner given to the constructor must be that window type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MineVo
{
    /// <summary>
    /// SetupScoreWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetupScoreWindow : Window
    {
        public SetupScoreWindow(Window owner = null)
        {
            InitializeComponent();
            this.Owner = owner;
            tbScore.Focus();
        }

        //保存分数
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            int score;
            // Text that is not an integer, such as "8.5", keeps the dialog open with focus on the
            // box; "-5" is accepted.
            if (!int.TryParse(tbScore.Text.Trim(), out score))
            {
                tbScore.Focus();
                return;
            }
            ((TestPreviewWindow)this.Owner).cur_score = score;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
