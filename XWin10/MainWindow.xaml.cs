/*
 * The home window: each category button opens its window in place of this one. Closing asks for
 * confirmation unless a switch is under way. The IsSwitchWindows flag links the click handler to
 * the Closing handler, because it is set just before Close.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace XWin10
{
    /// <summary>
    /// 设置主页：打开各分类窗口，分类窗口的“主页”按钮再回到这里
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set before switching to a category window so that the closing prompt is skipped.
        /// </summary>
        public bool IsSwitchWindows = false;

        public MainWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        private void btnCategory_Click(object sender, RoutedEventArgs e)
        {
            Window window = null;
            // Every button wired to this handler must have one of these names; for any other name,
            // window stays null and is then used below.
            switch (((Button)sender).Name)
            {
                case "btnSystem": window = new SystemWindow(); break;
                case "btnEquipment": window = new EquipmentWindow(); break;
                case "btnMobile": window = new MobileWindow(); break;
                case "btnNetwork": window = new NetworkWindow(); break;
                case "btnPersonalize": window = new PersonalizeWindow(); break;
                case "btnApplication": window = new ApplicationWindow(); break;
                case "btnTimeAndLanguage": window = new TimeAndLanguageWindow(); break;
                case "btnGames": window = new GamesWindow(); break;
                case "btnEasyToUse": window = new EasyToUseWindow(); break;
                case "btnSearch": window = new SearchWindow(); break;
                case "btnPrivacy": window = new PrivacyWindow(); break;
                case "btnUpdate": window = new UpdateWindow(); break;
            }
            // The category window becomes the main window and is shown before this one closes,
            // as its own btnHome_Click does on the way back.
            IsSwitchWindows = true;
            // Under ShutdownMode OnMainWindowClose, WPF shuts down when the main window closes, so
            // the main window is moved to the new one before this one closes.
            Application.Current.MainWindow = window;
            window.Show();
            Close();
        }

        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            // The && short-circuits: while switching windows the question box is never shown, and
            // only an explicit No keeps the window open.
            if (!IsSwitchWindows && MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
        }
    }
}
