/*
 * Lets the user pick a theme color from a panel of radio buttons, previews it, and keeps the five
 * most recently picked colors in five radio buttons. Each recent slot is mirrored by a text box
 * holding its color string and another holding its tag, and these text boxes are what get handed
 * to GlobalConfig. The constructor passes the controls to GlobalConfig.Init, then rebuilds the
 * preview and the recent buttons from the text boxes. The color click handler shifts the recent
 * list, rewrites the mirror text boxes and saves them. The other handlers save the control that
 * raised the event.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageColor.xaml 的交互逻辑
    /// </summary>
    public partial class PageColor : Page
    {
        private List<string> listWindowsColorTop = new List<string>();
        /// <summary>
        /// The text boxes are read only after GlobalConfig.Init, so whatever that call puts in them
        /// is what the preview and the recent slots are rebuilt from.
        /// </summary>
        public PageColor()
        {
            InitializeComponent();

            List<object> objectList = new List<object>();
            objectList.Add(this.cbSelectColor);
            objectList.Add(this.cbTranEffect);
            objectList.Add(this.cbAutoSelectThemeColor);
            objectList.Add(this.tbWindowsColor);
            objectList.Add(this.cbThemeColorOnStartTaskOperation);
            objectList.Add(this.cbThemeColorOnTitleWindowsBorder);
            objectList.Add(this.tbWindowsColorTop1);
            objectList.Add(this.tbWindowsColorTop2);
            objectList.Add(this.tbWindowsColorTop3);
            objectList.Add(this.tbWindowsColorTop4);
            objectList.Add(this.tbWindowsColorTop5);
            objectList.Add(this.tbWindowsColorTop1Tag);
            objectList.Add(this.tbWindowsColorTop2Tag);
            objectList.Add(this.tbWindowsColorTop3Tag);
            objectList.Add(this.tbWindowsColorTop4Tag);
            objectList.Add(this.tbWindowsColorTop5Tag);
            // The cast means every child of wpWindowsColor must be a RadioButton, or the loop
            // throws InvalidCastException.
            foreach (RadioButton item in this.wpWindowsColor.Children)
            {
                objectList.Add(item);
            }
            GlobalConfig.Init(objectList, false);
            if (this.tbWindowsColor.Text != "")
            {
                // The text is a brush string such as "#AARRGGBB", as written by
                // Foreground.ToString() in the click handler, so ColorConverter can parse it back
                // into a Color.
                this.spThemeColorPriview.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColor.Text));
            }
            // A slot is restored only when its color text box is non-empty, and its tag text also
            // serves as its tooltip. Empty slots keep their XAML defaults.
            if (this.tbWindowsColorTop1.Text != "")
            {
                this.rbWindowsColorTop1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColorTop1.Text));
                this.rbWindowsColorTop1.Tag = this.tbWindowsColorTop1Tag.Text;
                this.rbWindowsColorTop1.ToolTip = this.tbWindowsColorTop1Tag.Text;
            }
            if (this.tbWindowsColorTop2.Text != "")
            {
                this.rbWindowsColorTop2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColorTop2.Text));
                this.rbWindowsColorTop2.Tag = this.tbWindowsColorTop2Tag.Text;
                this.rbWindowsColorTop2.ToolTip = this.tbWindowsColorTop2Tag.Text;
            }
            if (this.tbWindowsColorTop3.Text != "")
            {
                this.rbWindowsColorTop3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColorTop3.Text));
                this.rbWindowsColorTop3.Tag = this.tbWindowsColorTop3Tag.Text;
                this.rbWindowsColorTop3.ToolTip = this.tbWindowsColorTop3Tag.Text;
            }
            if (this.tbWindowsColorTop4.Text != "")
            {
                this.rbWindowsColorTop4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColorTop4.Text));
                this.rbWindowsColorTop4.Tag = this.tbWindowsColorTop4Tag.Text;
                this.rbWindowsColorTop4.ToolTip = this.tbWindowsColorTop4Tag.Text;
            }
            if (this.tbWindowsColorTop5.Text != "")
            {
                this.rbWindowsColorTop5.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.tbWindowsColorTop5.Text));
                this.rbWindowsColorTop5.Tag = this.tbWindowsColorTop5Tag.Text;
                this.rbWindowsColorTop5.ToolTip = this.tbWindowsColorTop5Tag.Text;
            }
        }

        /// <summary>
        /// Puts the clicked palette color first in the recent list, shows it in the preview, and
        /// saves the list and the palette through GlobalConfig.
        /// </summary>
        private void btnSelectWindowsColor_Click(object sender, RoutedEventArgs e)
        {
            List<object> objectList = new List<object>();
            this.tbWindowsColor.Text = ((RadioButton)sender).Foreground.ToString();
            //记录常用颜色5个
            this.rbWindowsColorTop5.Foreground = this.rbWindowsColorTop4.Foreground;
            // The shift copies from slot 4 into 5 first and works toward slot 1, so no value is
            // overwritten before it is copied. For example, A,B,C,D,E becomes X,A,B,C,D after X is
            // clicked, and E is dropped. Picking a color already in the list is not checked, so
            // A,B,C,D,E with A clicked gives A,A,B,C,D.
            this.rbWindowsColorTop4.Foreground = this.rbWindowsColorTop3.Foreground;
            this.rbWindowsColorTop3.Foreground = this.rbWindowsColorTop2.Foreground;
            this.rbWindowsColorTop2.Foreground = this.rbWindowsColorTop1.Foreground;
            this.rbWindowsColorTop1.Foreground = ((RadioButton)sender).Foreground;


            // Tags and tooltips are shifted in the same order as the foregrounds so each slot
            // keeps the name of its own color.
            this.rbWindowsColorTop5.Tag = this.rbWindowsColorTop4.Tag;
            this.rbWindowsColorTop4.Tag = this.rbWindowsColorTop3.Tag;
            this.rbWindowsColorTop3.Tag = this.rbWindowsColorTop2.Tag;
            this.rbWindowsColorTop2.Tag = this.rbWindowsColorTop1.Tag;
            this.rbWindowsColorTop1.Tag = ((RadioButton)sender).Tag;

            this.rbWindowsColorTop5.ToolTip = this.rbWindowsColorTop4.ToolTip;
            this.rbWindowsColorTop4.ToolTip = this.rbWindowsColorTop3.ToolTip;
            this.rbWindowsColorTop3.ToolTip = this.rbWindowsColorTop2.ToolTip;
            this.rbWindowsColorTop2.ToolTip = this.rbWindowsColorTop1.ToolTip;
            this.rbWindowsColorTop1.ToolTip = ((RadioButton)sender).ToolTip;

            // The radio buttons are copied into their text boxes as strings because the text boxes
            // are what the constructor reads back and what is saved below.
            this.tbWindowsColorTop1.Text = this.rbWindowsColorTop1.Foreground.ToString();
            this.tbWindowsColorTop2.Text = this.rbWindowsColorTop2.Foreground.ToString();
            this.tbWindowsColorTop3.Text = this.rbWindowsColorTop3.Foreground.ToString();
            this.tbWindowsColorTop4.Text = this.rbWindowsColorTop4.Foreground.ToString();
            this.tbWindowsColorTop5.Text = this.rbWindowsColorTop5.Foreground.ToString();

            this.tbWindowsColorTop1Tag.Text = this.rbWindowsColorTop1.Tag.ToString();
            this.tbWindowsColorTop2Tag.Text = this.rbWindowsColorTop2.Tag.ToString();
            this.tbWindowsColorTop3Tag.Text = this.rbWindowsColorTop3.Tag.ToString();
            this.tbWindowsColorTop4Tag.Text = this.rbWindowsColorTop4.Tag.ToString();
            this.tbWindowsColorTop5Tag.Text = this.rbWindowsColorTop5.Tag.ToString();


            // The preview uses the clicked button's brush object directly, with no parse.
            this.spThemeColorPriview.Background = ((RadioButton)sender).Foreground;
            objectList.Add(this.tbWindowsColorTop1);
            objectList.Add(this.tbWindowsColorTop2);
            objectList.Add(this.tbWindowsColorTop3);
            objectList.Add(this.tbWindowsColorTop4);
            objectList.Add(this.tbWindowsColorTop5);

            objectList.Add(this.tbWindowsColorTop1Tag);
            objectList.Add(this.tbWindowsColorTop2Tag);
            objectList.Add(this.tbWindowsColorTop3Tag);
            objectList.Add(this.tbWindowsColorTop4Tag);
            objectList.Add(this.tbWindowsColorTop5Tag);
            objectList.Add(this.tbWindowsColor);
            foreach (RadioButton item in this.wpWindowsColor.Children)
            {
                objectList.Add(item);
            }
            // Passes the ten recent-slot text boxes, the chosen color text box and every palette
            // radio button in one call.
            GlobalConfig.Save(objectList, this.Title.ToString(), this.Tag.ToString(), false);
        }
        /// <summary>
        /// Selection-changed overload: saves only the control that raised the event.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {

            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
        }
        /// <summary>
        /// Click overload: saves the sender, then saves the chosen color text box and the five
        /// recent radio buttons in a second call.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            GlobalConfig.Save(sender, this.Title.ToString(), this.Tag.ToString());
            GlobalConfig.Save(new List<object>() { tbWindowsColor, rbWindowsColorTop1, rbWindowsColorTop2, rbWindowsColorTop3, rbWindowsColorTop4, rbWindowsColorTop5 }, this.Title.ToString(), this.Tag.ToString(), false);
        }

        private void listbox1_Click(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
