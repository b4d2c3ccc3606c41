/*
 * Settings shell page that binds a list of seventeen sections, each with an icon and a title, to
 * listbox and shows the matching page in pageFrame. Releasing the left button on the list first
 * clears the frame's back history. It then navigates to a new instance of the page whose case
 * label equals the item's title, so every click builds a fresh page. The profiles page is shown
 * when this page is constructed. A preview mouse-wheel handler scrolls a ScrollViewer by half the
 * wheel delta and only claims the event when the offset actually moves.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using XWin10.Common;
namespace XEdge
{
    /// <summary>
    /// pageSetup.xaml 的交互逻辑
    /// </summary>
    public partial class PageSetup : Page
    {

        public PageSetup(Window parentWindow)
        {
            InitializeComponent();

            // Each Title doubles as a case label in ListBox_MouseLeftButtonUp. If a title is
            // changed without changing its case label, that item navigates nowhere. Text is empty
            // for every item.
            var items = new System.Collections.ObjectModel.ObservableCollection<ItemModel>();
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconProfiles.png" , Title = "个人资料", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrivacy.png", Title = "隐私、搜索和服务", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconAppearance.png", Title = "外观", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconSidebar.png", Title = "侧栏", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconStartHomeNTP.png", Title = "开始、主页和新建标签页", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconShareCopyPaste.png", Title = "共享、复制和粘贴", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconContent.png", Title = "Cookie和网站权限", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDefaultBrowser.png", Title = "默认浏览器", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDownloads.png", Title = "下载", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconFamilySafety.png", Title = "家庭安全", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconLanguages.png", Title = "语言", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconPrinting.png", Title = "打印机", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconSystem.png", Title = "系统和性能", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconReset.png", Title = "重置设置", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconDevices.png", Title = "手机和其他设备", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconAccessibility.png", Title = "辅助功能", Text = "" });
            items.Add(new ItemModel() { Icon = "pack://application:,,,/Resources/Images/IconHelp.png", Title = "关于Microsoft Edge", Text = "" });
            // Only DataContext is set here, so the list's XAML must bind its items to the context
            // for these entries to appear.
            listbox.DataContext = items;


            // Shows the first section's page at start without selecting its list item.
            PageProfiles page = new PageProfiles();
            pageFrame.Navigate(page);
        }

        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing before each navigation keeps the back history from growing with every
            // section click.
            ClearHistory();
            ItemModel item = (ItemModel)listbox.SelectedItem;
            // SelectedItem is null when the button is released with nothing selected. The cast is
            // direct, so every list item must be an ItemModel.
            if (item == null)
                return;
            // Matches on the display title; a title with no matching case falls through with no
            // navigation.
            switch (item.Title)
            {
                case "个人资料":
                    PageProfiles p0 = new PageProfiles();
                    pageFrame.Navigate(p0);
                    break;
                case "隐私、搜索和服务":
                    PagePrivacy p1 = new PagePrivacy();
                    pageFrame.Navigate(p1);
                    break;
                case "外观":
                    PageAppearance p2 = new PageAppearance();
                    pageFrame.Navigate(p2);
                    break;
                case "侧栏":
                    PageSidebar p3 = new PageSidebar();
                    pageFrame.Navigate(p3);
                    break;
                case "开始、主页和新建标签页":
                    PageStartHomeNTP p4 = new PageStartHomeNTP();
                    pageFrame.Navigate(p4);
                    break;
                case "共享、复制和粘贴":
                    PageShareCopyPaste p5 = new PageShareCopyPaste();
                    pageFrame.Navigate(p5);
                    break;
                case "Cookie和网站权限":
                    PageCookie p6 = new PageCookie();
                    pageFrame.Navigate(p6);
                    break;
                case "默认浏览器":
                    PageDefaultBrowser p7 = new PageDefaultBrowser();
                    pageFrame.Navigate(p7);
                    break;
                case "下载":
                    PageDownloads p8 = new PageDownloads();
                    pageFrame.Navigate(p8);
                    break;
                case "家庭安全":
                    PageFamilySafety p9 = new PageFamilySafety();
                    pageFrame.Navigate(p9);
                    break;
                case "语言":
                    PageLanguages p10 = new PageLanguages();
                    pageFrame.Navigate(p10);
                    break;
                case "打印机":
                    PagePrinting p11 = new PagePrinting();
                    pageFrame.Navigate(p11);
                    break;
                case "系统和性能":
                    PageSystem p12 = new PageSystem();
                    pageFrame.Navigate(p12);
                    break;
                case "重置设置":
                    PageReset p13 = new PageReset();
                    pageFrame.Navigate(p13);
                    break;
                case "手机和其他设备":
                    PageDevices p14 = new PageDevices();
                    pageFrame.Navigate(p14);
                    break;
                case "辅助功能":
                    PageAccessibility p15 = new PageAccessibility();
                    pageFrame.Navigate(p15);
                    break;
                case "关于Microsoft Edge":
                    PageHelp p16 = new PageHelp();
                    pageFrame.Navigate(p16);
                    break;
            }
        }

        /// <summary>
        /// Removes back entries one at a time until RemoveBackEntry returns null, which happens
        /// once the back stack is empty. The early return skips the loop when there is no history
        /// in either direction. Forward entries are never removed here.
        /// </summary>
        public void ClearHistory()
        {
            if (!pageFrame.CanGoBack && !pageFrame.CanGoForward)
                return;

            var entry = pageFrame.RemoveBackEntry();
            while (entry != null)
            {
                entry = pageFrame.RemoveBackEntry();
            }
        }

        private void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scr = sender as ScrollViewer;
            if (scr == null)
                return;

            // A standard wheel notch reports Delta of ±120, so one notch scrolls 60 units. The
            // division is integer, so Delta 121 also gives 60. Example: VerticalOffset 30 with
            // Delta +120 gives max(0, 30−60) = 0.
            double scrollValue = Math.Abs(e.Delta/2); ;
            double offset =0.0;
            if (e.Delta>0)
            {
                offset = Math.Max(0, scr.VerticalOffset - scrollValue);
            }
            else
            {
                offset = Math.Min(scr.ScrollableHeight, scr.VerticalOffset + scrollValue);
            }

            // At the top or bottom the clamped offset equals the current one, so the event is left
            // unhandled and normal wheel handling continues.
            if (offset == scr.VerticalOffset)  //move to top or bottom
                return;

            scr.ScrollToVerticalOffset(offset);
            // Marking the event handled keeps the ScrollViewer's own wheel handling from scrolling
            // a second time.
            e.Handled = (true);

        }
    }



}
