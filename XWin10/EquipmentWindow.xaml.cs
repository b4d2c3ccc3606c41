/*
 * Device settings window with a fixed category list and a frame that shows one page per category.
 * Clicking an entry clears the frame's back history, sets the header to the entry's title and
 * navigates to a new page chosen by that title. The Home button opens a new MainWindow and closes
 * this one, using IsSwitchWindows to skip the exit prompt that every other close goes through.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// EquipmentWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EquipmentWindow : Window
    {
        /// <summary>
        /// Set true only by the Home button before it closes the window; while it is false,
        /// CurrentWindow_Closing asks for confirmation.
        /// </summary>
        public bool IsSwitchWindows;
        public EquipmentWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

            // Each Title below is also the key matched in ListBox_MouseLeftButtonUp's switch, so a
            // title must be changed in both places or its entry will stop opening a page.
            ObservableCollection<ItemModel> itemsList = new ObservableCollection<ItemModel>();
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconBluetoothAndOther.png",
                Title = "蓝牙和其他设备",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconPrintAndScanner.png",
                Title = "打印和扫描仪",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconMouse.png",
                Title = "鼠标",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconTouchpad.png",
                Title = "触摸板",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconInput.png",
                Title = "输入",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconPen.png",
                Title = "笔和Windows Lnk",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconAutoPlay.png",
                Title = "自动播放",
                Text = ""
            });
            itemsList.Add(new ItemModel
            {
                Icon = "pack://application:,,,/Resources/Images/IconUSB.png",
                Title = "USB",
                Text = ""
            });

            this.listbox.DataContext = itemsList;

            // The header starts on the first entry's title.
            this.labelTitle.Text = "蓝牙和其他设备";

            // Hooked here so every close, including the title-bar button, passes through the
            // confirmation prompt.
            this.Closing += this.CurrentWindow_Closing;
        }

        private void ListBox_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Back entries are removed before navigating, so after this click the journal holds at
            // most the page being left, not every page visited.
            this.ClearHistory();

            ItemModel item = (ItemModel)this.listbox.SelectedItem;
            // SelectedItem is null when nothing is selected, in which case the header and frame
            // are left unchanged.
            if (item == null) return;
            labelTitle.Text = item.Title;
            // Each case creates a fresh page, so a category shows a new instance every time it is
            // clicked; a title with no case changes only the header.
            switch (item.Title)
            {
                case "蓝牙和其他设备":
                    PageBluetoothAndOther pageBluetoothAndOther = new PageBluetoothAndOther();
                    this.pageFrame.Navigate(pageBluetoothAndOther);
                    break;
                case "打印和扫描仪":
                    PagePrintAndScanner pagePrintAndScanner = new PagePrintAndScanner();
                    this.pageFrame.Navigate(pagePrintAndScanner);
                    break;
                case "鼠标":
                    PageMouse pageMouse = new PageMouse();
                    this.pageFrame.Navigate(pageMouse);
                    break;
                case "触摸板":
                    PageTouchpad pageTouchpad = new PageTouchpad();
                    this.pageFrame.Navigate(pageTouchpad);
                    break;
                case "输入":
                    PageInput pageInput = new PageInput();
                    this.pageFrame.Navigate(pageInput);
                    break;
                case "笔和Windows Lnk":
                    PagePen pagePen = new PagePen();
                    this.pageFrame.Navigate(pagePen);
                    break;
                case "自动播放":
                    PageAutoPlay pageAutoPlay = new PageAutoPlay();
                    this.pageFrame.Navigate(pageAutoPlay);
                    break;
                case "USB":
                    PageUSB pageUSB = new PageUSB();
                    this.pageFrame.Navigate(pageUSB);
                    break;
                default:
                    break;
            }
        }

        //返回首页
        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            IsSwitchWindows = true;
            // The new window becomes Application.Current.MainWindow and is shown before this one
            // closes, so an open main window remains when this one goes.
            MainWindow mainWindow = new MainWindow();
            Application.Current.MainWindow = mainWindow;
            mainWindow.Show();
            this.Close();
        }

        //清除所有记录
        public void ClearHistory()
        {
            // Returns at once when the journal is empty in both directions.
            if (!this.pageFrame.CanGoBack && !this.pageFrame.CanGoForward) return;
            var entry = this.pageFrame.RemoveBackEntry();
            // RemoveBackEntry returns null once the back stack is empty, which ends the loop;
            // forward entries are not touched.
            while (entry != null)
            {
                entry = this.pageFrame.RemoveBackEntry();
            }
        }

        private void CurrentWindow_Closing(object sender, CancelEventArgs e)
        {
            if (IsSwitchWindows == false)
            {
                // Choosing No sets Cancel so the window stays open; Yes lets the close go ahead.
                if (MessageBox.Show("确认要退出程序吗？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.No)
                {
                    //不执行操作，相当于什么都不执行，弹出对话框
                    e.Cancel = true;
                }
            }//默认为关闭对话框  
        }
    }
}
