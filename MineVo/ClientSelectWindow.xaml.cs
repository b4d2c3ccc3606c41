/*
 * Shows a full-work-area menu for a logged-in student, with the student's account number and name,
 * and sends each button to another window. Every navigation handler follows the same order: it
 * builds the target window, makes it the application's main window, shows it, and only then closes
 * this one. This way a window is always open during the switch. The four task buttons differ only
 * in the category value they pass to ClientSelectTaskWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace MineVo
{
    /// <summary>
    /// ClientSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ClientSelectWindow : Window
    {
        public ClientSelectWindow()
        {
            InitializeComponent();

            // The work area leaves out the taskbar. Pinning the window to 0,0 and giving it the
            // work area's width and height fills the usable screen without covering the taskbar.
            System.Windows.Rect rect = System.Windows.SystemParameters.WorkArea; //获取工作区大小
            this.Left = 0;
            this.Top = 0;
            this.Width = rect.Width;
            this.Height = rect.Height;
            // stuModel can be null here, for example when no student is logged in. In that case
            // the two labels keep their XAML-defined text.
            if (LoginUser.stuModel != null)
            {
                tbCandidateNo.Text = "账号：" + LoginUser.stuModel.candidate_no;
                tbName.Text = "姓名：" + LoginUser.stuModel.name;
            }
        }
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // Builds a new login window instead of reusing an earlier one, so the login screen
            // starts fresh.
            ClientLoginWindow wnd = new ClientLoginWindow();
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            // Closes without opening another window. Whether the application then exits depends on
            // its shutdown settings and on any other open windows.
            this.Close();
        }

        private void btnExer_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The enum member is cast to int because the constructor takes an int. Here it selects
            // the exercise category; the exam, homework and experiment handlers pass their own
            // members.
            ClientSelectTaskWindow wnd = new ClientSelectTaskWindow((int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.习题);
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        private void btnExam_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClientSelectTaskWindow wnd = new ClientSelectTaskWindow((int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.考试);
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        private void btnWork_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClientSelectTaskWindow wnd = new ClientSelectTaskWindow((int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.作业);
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        private void btnExpe_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ClientSelectTaskWindow wnd = new ClientSelectTaskWindow((int)SymeTec.Common.XNetEnums.LearnTaskCategoryEnum.实验);
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

        private void btnEditUserPassword_Click(object sender, RoutedEventArgs e)
        {
            ClientEditUserPasswordWindow wnd = new ClientEditUserPasswordWindow();
            Application.Current.MainWindow = wnd;
            wnd.Show();
            this.Close();
        }

    }
}
