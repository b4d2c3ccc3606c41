/*
 * Manages Chinese input options: the constructor loads four checkboxes from GlobalConfig, and the
 * Wubi and Pinyin checkboxes decide whether each input method's list item is shown. Adding an
 * input method through the context menu, or deleting it, changes the list item and its checkbox
 * together, so the saved checkbox state follows what the user sees. Selecting an input method in
 * the second list shows that method's button group.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// Interaction logic for SetupChineseOptionWindow.xaml
    /// </summary>
    public partial class SetupChineseOptionWindow : Window
    {
        public SetupChineseOptionWindow()
        {
            InitializeComponent();
            GlobalConfig.Init(new List<object>() { cbHandCharConvert, cbRecognizeItalicHand, cbWubi, cbPinyin }, false);

            // A null IsChecked counts as unchecked, so the list item starts hidden.
            if(cbWubi.IsChecked ?? false)
            {
                lbiWubi.Visibility = Visibility.Visible;
            }
            else
            {
                lbiWubi.Visibility = Visibility.Collapsed;
            }

            if (cbPinyin.IsChecked ?? false)
            {
                lbiPinyin.Visibility = Visibility.Visible;
            }
            else
            {
                lbiPinyin.Visibility = Visibility.Collapsed;
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // A new MainWindow is shown before this one closes.
            MainWindow window = new MainWindow();
            window.Show();
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());

        }

        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // Saving only when an item was deselected skips selection events where nothing was
            // replaced.
            if (e.RemovedItems.Count > 0)
            {
                GlobalConfig.Save(sender, Title.ToString(), this.Tag.ToString());
            }
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {
            // Only selecting the first item opens the add menu.
            if ((sender as ListBox).SelectedIndex == 0)
            {
                ContextMenu cm = new ContextMenu();
                MenuItem menuItem = new MenuItem();
                // These names are the keys item_Click compares against, so renaming one here means
                // changing it there too.
                menuItem.Name = "addMicrosoftPinyin";
                menuItem.Header = "微软拼音 - 输入法";
                menuItem.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menuItem);
                menuItem = new MenuItem();
                menuItem.Name = "addMicrosoftWubi";
                menuItem.Header = "微软五笔 - 输入法";
                menuItem.Click += new RoutedEventHandler(item_Click);
                cm.Items.Add(menuItem);

                cm.IsOpen = true;
            }
        }

        private void item_Click(object sender, RoutedEventArgs e)
        {
            string menuItemName = ((MenuItem)sender).Name.ToString();

            if (menuItemName == "addMicrosoftWubi")
            {
                lbiWubi.Visibility = Visibility.Visible;
                // Checking the box as well as showing the item lets the added method be persisted
                // through its checkbox.
                cbWubi.IsChecked = true;
            }
            else if (menuItemName == "addMicrosoftPinyin")
            {
                lbiPinyin.Visibility = Visibility.Visible;
                cbPinyin.IsChecked = true;
            }
        }

        private void listbox2_Click(object sender, MouseButtonEventArgs e)
        {
            int nIndex = (sender as ListBox).SelectedIndex;

            // Index 0 is the Wubi entry and 1 the Pinyin entry; any other index keeps the current
            // button groups.
            switch(nIndex)
            {
                case 0:
                    spButtonGroupWubi.Visibility = Visibility.Visible;
                    spButtonGroupPinyin.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    spButtonGroupWubi.Visibility = Visibility.Collapsed;
                    spButtonGroupPinyin.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnWubiOptions_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void btnWubiDelete_Click(object sender, RoutedEventArgs e)
        {
            lbiWubi.Visibility = Visibility.Collapsed;
            // Unchecking alongside hiding keeps the checkbox in line with the visible list.
            cbWubi.IsChecked = false;
        }

        private void btnPinyinOptions_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void btnPinyinDelete_Click(object sender, RoutedEventArgs e)
        {
            lbiPinyin.Visibility = Visibility.Collapsed;
            cbPinyin.IsChecked = false;
        }
    }
}
