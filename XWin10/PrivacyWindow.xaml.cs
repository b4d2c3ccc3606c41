/*
 * Privacy settings window with two lists: five general items in listbox and twenty-two permission
 * items in listbox2. Clicking either list clears pageFrame's back history and copies the selected
 * item's Title into the header; neither handler navigates the frame. The home button opens a new
 * MainWindow and closes this one, and uses IsSwitchWindows to bypass the exit confirmation in the
 * Closing handler. Bring-into-view requests are marked handled, so they stop at that handler.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    public partial class PrivacyWindow : Window
    {
        /// <summary>
        /// Starts false so a plain close prompts the user; btnHome_Click sets it before closing.
        /// </summary>
        public bool IsSwitchWindows = false;

        public PrivacyWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            // Each ItemModel carries a pack URI to an embedded image, a display title and an empty
            // Text. The collection becomes listbox's DataContext, so the list's XAML binding
            // decides how the items render.
            ObservableCollection<ItemModel> itemModelCollection1 = new ObservableCollection<ItemModel>();
            itemModelCollection1.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyRule.png", Title = "常规", Text = "" });
            itemModelCollection1.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyVoice.png", Title = "语音", Text = "" });
            itemModelCollection1.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyInk.png", Title = "墨迹书写和键入个性化", Text = "" });
            itemModelCollection1.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyDiagnosis.png", Title = "诊断和反馈", Text = "" });
            itemModelCollection1.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyActivityRecord.png", Title = "活动历史记录", Text = "" });
            listbox.DataContext = itemModelCollection1;

            // The second, longer list is bound separately to listbox2. Both lists write to the
            // same labelTitle, so the header shows whichever list was clicked last.
            ObservableCollection<ItemModel> itemModelCollection2 = new ObservableCollection<ItemModel>();
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyAddress.png", Title = "位置", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyCamera.png", Title = "摄像头", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyPhone.png", Title = "麦克风", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyVoiceActivation.png", Title = "语音激活", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyNotice.png", Title = "通知", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyAccount.png", Title = "账户信息", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyContact.png", Title = "联系人", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPricacyCalendar.png", Title = "日历", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyPhoneCall.png", Title = "电话呼叫", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyPhoneRecords.png", Title = "通话记录", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyEmail.png", Title = "电子邮件", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyTask.png", Title = "任务", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyMessage.png", Title = "消息", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyWirelessReceiver.png", Title = "无线收发器", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyOtherEquipment.png", Title = "其他设备", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyBackgroundApp.png", Title = "后台应用", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyAppliedDiagnostics.png", Title = "应用诊断", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyAutoDown.png", Title = "自动文件下载", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyFileSystem.png", Title = "文档", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyPicture.png", Title = "图片", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyVideo.png", Title = "视频", Text = "" });
            itemModelCollection2.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacyFileSystem.png", Title = "文件系统", Text = "" });
            listbox2.DataContext = itemModelCollection2;

            Closing += new CancelEventHandler(CurrentWindow_Closing);
        }

        /// <summary>
        /// Only the header changes here. ClearHistory runs before the null check, so even a click
        /// that leaves nothing selected empties the back history.
        /// </summary>
        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClearHistory();
            ItemModel item = (ItemModel)listbox.SelectedItem;
            if (item == null)
                return;
            labelTitle.Text = item.Title;
        }

        /// <summary>
        /// Same as ListBox_MouseLeftButtonUp, but reads listbox2's selection.
        /// </summary>
        private void ListBox2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClearHistory();
            ItemModel item = (ItemModel)listbox2.SelectedItem;
            if (item == null)
                return;
            labelTitle.Text = item.Title;
        }

        /// <summary>
        /// IsSwitchWindows must be set before Close, or the Closing handler would ask for
        /// confirmation. MainWindow is reassigned before Close, so this window is no longer the
        /// application's main window when it closes.
        /// </summary>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;
            MainWindow mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            Close();
        }

        /// <summary>
        /// Returns early when the frame has no back or forward history. Otherwise it calls
        /// RemoveBackEntry until it returns null, so a frame with two back entries makes three
        /// calls and ends with an empty back stack.
        /// </summary>
        public void ClearHistory()
        {
            if (!pageFrame.CanGoBack && !pageFrame.CanGoForward)
                return;
            var entry = pageFrame.RemoveBackEntry();
            while (entry != null)
                entry = pageFrame.RemoveBackEntry();
        }

        /// <summary>
        /// RequestBringIntoView bubbles up to ancestors such as a ScrollViewer, which scroll to the
        /// requesting element. Marking it handled here stops that scrolling for whatever element
        /// this handler is attached to.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs for every close. When windows are not being switched, answering No sets Cancel and
        /// the window stays open, while Yes lets the close go ahead.
        /// </summary>
        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!IsSwitchWindows)
            {
                if (MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
