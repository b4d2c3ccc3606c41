/*
 * Shows the exclusions page inside a SecurityCenterWindow and opens one of four modal editor
 * windows from a context menu. On load it sets the host window's title. Clicking the list while
 * its first entry is selected builds a menu, and item_Click matches the Name of the chosen item to
 * decide which editor dialog to show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace XWin10
{
    /// <summary>
    /// PageExcludeItems.xaml 的交互逻辑
    /// </summary>
    public partial class PageExcludeItems : Page
    {
        public PageExcludeItems()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred through the dispatcher so the page is attached to its window when GetWindow
            // runs; the cast throws if the page is hosted by any other window type.
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {

                var window = (SecurityCenterWindow)Window.GetWindow(this);
                window.labelTitle.Text = "排除项";
            }
            ), null);
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only the first entry reacts; any other selection, including -1 when nothing is
            // selected, leaves the click without effect. A fresh menu is built on every such
            // click.
            if ((sender as ListBox).SelectedIndex == 0)
            {
                ContextMenu cm = new ContextMenu();
                // The Name set here is the key item_Click switches on, so it must match a case
                // label exactly.
                MenuItem menu = new MenuItem { Name = "addFile", Header = "文件"};
                menu.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menu);

                menu = new MenuItem { Name = "addFolder", Header = "文件夹"};
                menu.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menu);

                menu = new MenuItem { Name = "addFileType", Header = "文件类型"};
                menu.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menu);

                menu = new MenuItem { Name = "addProcess", Header = "进程"};
                menu.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menu);
                cm.IsOpen = true;
            }
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            string str = ((MenuItem)sender).Name.ToString();
            // ShowDialog blocks until the editor closes; a Name with no matching case opens
            // nothing.
            switch (str)
            {
                case "addFile":
                    EditExcludeFileWindow window1 = new EditExcludeFileWindow { };
                    window1.ShowDialog();
                    break;
                case "addFolder":
                    EditExcludeFolderWindow window2 = new EditExcludeFolderWindow { };
                    window2.ShowDialog();
                    break;
                case "addFileType":
                    EditExcludeFileTypeWindow window3 = new EditExcludeFileTypeWindow { };
                    window3.ShowDialog();
                    break;
                case "addProcess":
                    EditExcludeProcessWindow window4 = new EditExcludeProcessWindow { };
                    window4.ShowDialog();
                    break;
            }
        }
    }
}
