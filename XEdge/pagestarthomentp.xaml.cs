/*
 * Settings page for start-up and home-button options, with values loaded through GlobalConfig.Init
 * and stored through GlobalConfig.Save. The opened-page list is edited separately: AddNewTabWindow
 * adds entries, and a per-row context menu deletes one by index through GlobalConfig.Update. After
 * either change, Init runs again on the field list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using XWin10.Common;

namespace XEdge
{
    /// <summary>
    /// PageStartHomeNTP.xaml 的交互逻辑
    /// </summary>
    public partial class PageStartHomeNTP : Page
    {

        /// <summary>
        /// Unlike the save list, this includes icOpenURLList, which is written through
        /// GlobalConfig.Add and Update instead.
        /// </summary>
        List<dynamic> list = new List<dynamic>();

        public PageStartHomeNTP()
		{
            InitializeComponent();

            list.Add(rbOpenNewTab);
            list.Add(rbOpenPreviousSessionTab);
            list.Add(rbOpenSpecifiedPage);
            list.Add(rbHomeButtonOpenNewTab);
            list.Add(rbHomeButtonOpenURL);
            list.Add(tbHomeButtonOpenURL);
            list.Add(icOpenURLList);
            list.Add(cbDisplaysHomeButton);

            GlobalConfig.Init(list, false);

            // Reads the radio button after Init; the URL box and save button are enabled only
            // while it is checked.
            if (rbHomeButtonOpenURL.IsChecked == true)
            {
                tbHomeButtonOpenURL.IsEnabled = true;
                btnSave.IsEnabled = true;
            }
            else
            {
                tbHomeButtonOpenURL.IsEnabled = false;
                btnSave.IsEnabled = false;
            }
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
		{
		    // Omits icOpenURLList, so the opened-page list is not passed to Save.
		    List<dynamic> list = new List<dynamic>();
		    list.Add(rbOpenNewTab);
		    list.Add(rbOpenPreviousSessionTab);
		    list.Add(rbOpenSpecifiedPage);
		    list.Add(rbHomeButtonOpenNewTab);
		    list.Add(rbHomeButtonOpenURL);
		    list.Add(tbHomeButtonOpenURL);
		    list.Add(cbDisplaysHomeButton);

            GlobalConfig.Save(list, Title.ToString(), this.Tag.ToString(), false);

            // Same enable check as in the constructor.
            if (rbHomeButtonOpenURL.IsChecked == true)
            {
                tbHomeButtonOpenURL.IsEnabled = true;
                btnSave.IsEnabled = true;
            }
            else
            {
                tbHomeButtonOpenURL.IsEnabled = false;
                btnSave.IsEnabled = false;
            }
        }

        /// <summary>
        /// 添加打开的页面事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddNewTab_Click(object sender, RoutedEventArgs e)
		{
			AddNewTabWindow win = new AddNewTabWindow();
			// AddNewTabWindow passes this Tag to GlobalConfig.Add as its last argument.
			win.Tag = this.Tag;
			// Subscribed before the blocking ShowDialog, so Init re-runs whether the window was
			// saved or cancelled.
			win.Closed += AddNewTabWindowClosed;
			win.ShowDialog();
        }

		/// <summary>
		/// 刷新操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddNewTabWindowClosed(object sender, EventArgs e)
        {
            GlobalConfig.Init(list, false);
        }
		
		/// <summary>
		/// 管理页面事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnManageOpenURL_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must be an integer index string, as item_Click parses it with int.Parse.
            string tagId = ((Button)sender).Tag.ToString();

            Image imgEdit = new Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/IconPen.png",UriKind.RelativeOrAbsolute))
            };
            Image imgDelete = new Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Resources/Images/IconDelete.png", UriKind.RelativeOrAbsolute))
            };

            ContextMenu rmAdd = new ContextMenu();
            // Name is what item_Click switches on; both items carry the same index Tag.
            MenuItem itemEdit = new MenuItem() { Name = "edit", Header = "编辑", Icon = imgEdit };
            itemEdit.Tag = tagId;
            itemEdit.Click += item_Click;
            rmAdd.Items.Add(itemEdit);
            MenuItem itemDelete = new MenuItem() { Name = "delete", Header = "删除", Icon = imgDelete };
            itemDelete.Tag = tagId;
            itemDelete.Click += item_Click;
            rmAdd.Items.Add(itemDelete);
            rmAdd.IsOpen = true;
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            switch(item.Name.ToString())
            {
                case "edit":
                    break;
                case "delete":
                    List<KV> list = (List<KV>)icOpenURLList.ItemsSource;
                    // Removes by position: a Tag of "2" removes the third entry; a non-integer or
                    // out-of-range Tag throws.
                    list.Remove(list[int.Parse(item.Tag.ToString())]);
                    // Writes the shortened list back under the same key and label that
                    // AddNewTabWindow uses.
                    GlobalConfig.Update("icOpenURLList", "打开的页面列表", list, Title.ToString(), this.Tag.ToString());
                    // this.list is the field of controls, not the local KV list.
                    GlobalConfig.Init(this.list, false);
                    break;
            }
        }
    }
}
