/*
 * Drives a background settings page: the constructor registers its controls with
 * GlobalConfig.Init, then shows or hides the image, slideshow, fill-way and color panels to match
 * the background combo box and fills the preview panel. Each change handler passes the changed
 * control to GlobalConfig.Save along with the page Title and Tag. The swatch and picture handlers
 * also copy the chosen radio button's Foreground brush into the matching text box, repaint the
 * preview, save that text box and then save the whole radio button group. The selection-change
 * save handler repeats the panel switching, so the visible panels follow the current choice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageBackground.xaml 的交互逻辑
    /// </summary>
    ///
    public partial class PageBackground : Page
    {

        List<String> listWindowsImageTop = new List<String>();

        public PageBackground()
        {
            InitializeComponent();

            // Indices 0 to 10 are fixed positions, and the color swatch radio buttons follow from
            // 11 in the order they sit in wpBackgroundColor. Adding a swatch only extends the
            // tail, but inserting a control above it shifts every later index.
            List<Object> listCtrlGroup = new List<Object>();
            listCtrlGroup.Add(cbBackground);                    // 0
            listCtrlGroup.Add(tbBackgroundColor);               // 1
            listCtrlGroup.Add(tbBackgroundImage);               // 2
            listCtrlGroup.Add(cbBackgroundFillWay);             // 3
            listCtrlGroup.Add(rbBackgroundImageSystem);        // 4
            listCtrlGroup.Add(rbBackgroundImageBeach);         // 5
            listCtrlGroup.Add(rbBackgroundImageDive);          // 6
            listCtrlGroup.Add(rbBackgroundImageCliff);         // 7
            listCtrlGroup.Add(rbBackgroundImageEvening);       // 8
            listCtrlGroup.Add(cbSwitchFrequency);                   // 9
            listCtrlGroup.Add(cbUnorderedPlay);                     // 10
            foreach (RadioButton rb in wpBackgroundColor.Children)  // 11
            {
                listCtrlGroup.Add(rb);
            }
            // Init runs before the switch below, so the switch reads whatever selection and text
            // the controls hold once it returns; the same false flag is passed to the group Save
            // calls in the swatch and picture handlers.
            GlobalConfig.Init(listCtrlGroup, false);

            // Combobox 会自动选择到 defaultvalue 的这一项
            switch (cbBackground.SelectedIndex)
            {
                // 图片
                case 0:
                    spImage.Visibility = Visibility.Visible;
                    spSlide.Visibility = Visibility.Hidden;
                    spFillWay.Visibility = Visibility.Visible;
                    // Only fill way entries 1 and 4 reveal the color panel; for example index 4
                    // shows spColor while index 2 hides it.
                    if (cbBackgroundFillWay.SelectedIndex == 1 || cbBackgroundFillWay.SelectedIndex == 4)
                    {
                        spColor.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spColor.Visibility = Visibility.Hidden;
                    }
                    if (tbBackgroundImage.Text != "")
                    {
                        // An empty text skips the preview; text that is not a valid absolute URI
                        // makes the Uri constructor throw, and the empty catch leaves the preview
                        // as it was.
                        try
                        {
                            // 预览区显示
                            spBackgroundPriview.Background = new ImageBrush() { ImageSource = new BitmapImage(new Uri(tbBackgroundImage.Text)) };
                        }
                        catch { }
                    }
                    break;

                // 颜色
                case 1:
                    spImage.Visibility = Visibility.Hidden;
                    spSlide.Visibility = Visibility.Hidden;
                    spFillWay.Visibility = Visibility.Hidden;
                    spColor.Visibility = Visibility.Visible;
                    // The text must be a form ColorConverter parses, such as a color name or
                    // #AARRGGBB; it returns a boxed Color, hence the cast.
                    if (tbBackgroundColor.Text != "")
                    {
                        // 预览区显示
                        spBackgroundPriview.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(tbBackgroundColor.Text));
                    }
                    break;

                // 幻灯片
                case 2:
                    // Slideshow mode sets no preview here, so the preview keeps its previous
                    // background.
                    spImage.Visibility = Visibility.Hidden;
                    spSlide.Visibility = Visibility.Visible;
                    spFillWay.Visibility = Visibility.Visible;
                    if (cbBackgroundFillWay.SelectedIndex == 1 || cbBackgroundFillWay.SelectedIndex == 4)
                    {
                        spColor.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spColor.Visibility = Visibility.Hidden;
                    }
                    break;
            }

        }

        /// <summary>
        /// Runs on a selection change: it saves the changed control first, then redoes the
        /// constructor's panel switching without touching the preview.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
            switch (cbBackground.SelectedIndex)
            {
                // 图片
                case 0:
                    spImage.Visibility = Visibility.Visible;
                    spSlide.Visibility = Visibility.Hidden;
                    spFillWay.Visibility = Visibility.Visible;
                    if (cbBackgroundFillWay.SelectedIndex == 1 || cbBackgroundFillWay.SelectedIndex == 4)
                    {
                        spColor.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spColor.Visibility = Visibility.Hidden;
                    }
                    break;

                // 颜色
                case 1:
                    spImage.Visibility = Visibility.Hidden;
                    spSlide.Visibility = Visibility.Hidden;
                    spFillWay.Visibility = Visibility.Hidden;
                    spColor.Visibility = Visibility.Visible;
                    break;

                // 幻灯片
                case 2:
                    spImage.Visibility = Visibility.Hidden;
                    spSlide.Visibility = Visibility.Visible;
                    spFillWay.Visibility = Visibility.Visible;
                    if (cbBackgroundFillWay.SelectedIndex == 1 || cbBackgroundFillWay.SelectedIndex == 4)
                    {
                        spColor.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        spColor.Visibility = Visibility.Hidden;
                    }
                    break;
            }
        }


        /// <summary>
        /// Handles a color swatch click; sender must be a RadioButton whose Foreground is a
        /// SolidColorBrush, or the casts below fail.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());

            // A SolidColorBrush prints its color as #AARRGGBB text, for example #FF0078D7, which
            // ConvertFromString on the next line turns back into the same Color.
            tbBackgroundColor.Text = ((RadioButton)sender).Foreground.ToString();
            spBackgroundPriview.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(tbBackgroundColor.Text));
            GlobalConfig.Save(tbBackgroundColor, Title.ToString(), Tag.ToString());

            // The whole swatch group is saved, not just sender, so buttons whose state changed as
            // a side effect of this click are passed to Save too.
            List<object> listCtrlGroup = new List<object>();
            foreach (RadioButton rb in wpBackgroundColor.Children)
            {
                listCtrlGroup.Add(rb);
            }
            GlobalConfig.Save(listCtrlGroup, Title.ToString(), Tag.ToString(),false);
        }


        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnSelectImage_Click(object sender, RoutedEventArgs e)
        {
        }

        // 从系统默认图片中选择图片

        private void btnSelectBackgroundImage_Click(object sender, RoutedEventArgs e)
        {

            // Picks one of the built-in pictures; the stored path comes from the button itself
            // rather than from a file dialog.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());

            // The cast requires every picture radio button to carry an ImageBrush as its
            // Foreground; that brush's image source text becomes the stored path and is parsed
            // back into a Uri for the preview.
            Brush b = ((RadioButton)sender).Foreground;
            tbBackgroundImage.Text = ((ImageBrush)b).ImageSource.ToString();

            // 预览区显示
            spBackgroundPriview.Background = new ImageBrush() { ImageSource = new BitmapImage(new Uri(tbBackgroundImage.Text)) };
            GlobalConfig.Save(tbBackgroundImage, Title.ToString(), Tag.ToString());

            // This handler groups the buttons of wpBackgroundImage, whereas the constructor
            // registered the five picture buttons one by one at indices 4 to 8.
            List<object> listCtrlGroup = new List<object>();
            foreach (RadioButton rb in wpBackgroundImage.Children)
            {
                listCtrlGroup.Add(rb);
            }
            GlobalConfig.Save(listCtrlGroup, Title.ToString(), Tag.ToString(),false);

        }


        private void cbSwitchFrequency_Click(object sender, SelectionChangedEventArgs e)
        {

            // Only the changed combo box is saved; the panels do not depend on it.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }



        private void CheckBoxSave_Click(object sender, RoutedEventArgs e)
        {
            // Shared by check boxes that need nothing beyond saving their own state.
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }



    }
}
