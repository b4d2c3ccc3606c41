/*
 * Drives the ease-of-access settings window, which spreads its entries over five lists of six,
 * one, one, one and four items that all write into one shared heading. Clicking an item in any
 * list clears the page frame's back history and shows that item's title. The home button opens
 * MainWindow and closes this one, with IsSwitchWindows telling the Closing handler to skip the
 * exit confirmation. A RequestBringIntoView handler swallows bring-into-view requests so the
 * scrolling area does not jump.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// EasyToUseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EasyToUseWindow : Window
    {
        /// <summary>
        /// Only btnHome_Click sets this to true, right before Close, so CurrentWindow_Closing skips
        /// its prompt for a window switch.
        /// </summary>
        public bool IsSwitchWindows = false;
        public EasyToUseWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            // Each list gets its own collection as DataContext, and the matching click handler
            // reads SelectedItem only from that list.
            ObservableCollection<ItemModel> itemList = new ObservableCollection<ItemModel>();
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyMonitor.png", Title = "显示器", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyCursor.png", Title = "鼠标指针", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyAmplifier.png", Title = "放大器", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyColorFilter.png", Title = "颜色滤镜", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyHighContrast.png", Title = "高对比度", Text = "" });
            itemList.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyNarrator.png", Title = "讲述人", Text = "" });      
            this.listbox.DataContext = itemList;

            // Lists two to four hold one entry each, so their handlers only ever see that entry or
            // null.
            ObservableCollection<ItemModel> itemList2 = new ObservableCollection<ItemModel>();
            itemList2.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyTextLabel.png", Title = "文本标签", Text = "" });
            this.listbox2.DataContext = itemList2;

            ObservableCollection<ItemModel> itemList3 = new ObservableCollection<ItemModel>();
            itemList3.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyAudio.png", Title = "音频", Text = "" });
            this.listbox3.DataContext = itemList3;

            ObservableCollection<ItemModel> itemList4 = new ObservableCollection<ItemModel>();
            itemList4.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyTrapdoorSubtitles.png", Title = "陷藏式字幕", Text = "" });
            this.listbox4.DataContext = itemList4;

            ObservableCollection<ItemModel> itemList5 = new ObservableCollection<ItemModel>();
            itemList5.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyVoice.png", Title = "语音", Text = "" });
            itemList5.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyKeyboard.png", Title = "键盘", Text = "" });
            itemList5.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyMouse.png", Title = "鼠标", Text = "" });
            itemList5.Add(new ItemModel { Icon = "pack://application:,,,/Resources/Images/IconEasyVisualControl.png", Title = "目视控制", Text = "" });
            this.listbox5.DataContext = itemList5;

            //注册窗口关闭事件
            Closing += CurrentWindow_Closing;
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // All five handlers repeat this pattern against their own list. History is cleared
            // first so the frame holds no back entries from an earlier selection, whether in this
            // list or another.
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox.SelectedItem;
            // SelectedItem is null when the click misses every item, and the heading then stays
            // unchanged.
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only listbox2's selection is read here, so a selection still standing in another
            // list has no effect on the heading.
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox2.SelectedItem;
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The pattern is the same for listbox3: clear the history, then copy the title if an
            // item is selected.
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox3.SelectedItem;
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox4_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox4.SelectedItem;
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 列表——选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox5_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This reads listbox5, the four-item list; the other lists are handled the same way
            // above.
            this.ClearHistory();

            //设置标题
            ItemModel model = (ItemModel)listbox5.SelectedItem;
            if (model != null)
            {
                this.labelTitle.Text = model.Title;
            }
        }

        /// <summary>
        /// 跳转主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;

            // The new window is shown and made the application's MainWindow before this one
            // closes, so an open main window remains; closing first could shut the app down under
            // the default shutdown mode.
            MainWindow window = new MainWindow();
            Application.Current.MainWindow = window;
            window.Show();

            //关闭当前窗口
            this.Close();
        }

        /// <summary>
        /// 清除导航历史
        /// </summary>
        public void ClearHistory()
        {
            // The method returns early when the frame has neither back nor forward history.
            if (!(this.pageFrame.CanGoBack || this.pageFrame.CanGoForward))
            {
                return;
            }

            // RemoveBackEntry removes the newest back entry and returns null once none remain,
            // which ends the loop; with two entries the loop body runs twice, and its second call
            // returns null.
            var entry = this.pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                //继续清除后向历史记录
                entry = this.pageFrame.RemoveBackEntry();
            }

        }

        /// <summary>
        /// 去除滚动条的滚动时的画面抖动bug
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // A request already handled elsewhere is left as it is.
            if (e.Handled)
            {
                return;
            }
            // Marking the request handled stops it from bubbling to ancestors such as a
            // ScrollViewer, which would otherwise scroll to bring the clicked or focused element
            // into view; that scroll is the jitter named in the summary.
            e.Handled = true;
        }

        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            // A switch started by the home button skips the prompt; otherwise answering No sets
            // e.Cancel and the window stays open.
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
