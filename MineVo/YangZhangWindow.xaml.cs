/*
 * Shows up to three images in one window. The constructor sizes the window to the first path's
 * image and shows one button per path. Each click handler reloads the image at its fixed index
 * from the stored list into imgView.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace MineVo
{
    /// <summary>
    /// YangZhangWindow.xaml 的交互逻辑
    /// </summary>
    public partial class YangZhangWindow : Window
    {
        public YangZhangWindow(List<string> listyzPath)
        {
            BitmapImage bmp = new BitmapImage();

            // With an empty list, the window keeps its XAML size and imgView gets no source.
            if (listyzPath.Count > 0)
            {
                bmp = new BitmapImage(new Uri(listyzPath[0]));
                // BitmapImage Width and Height are in device-independent units, so the window
                // matches the image at the current DPI.
                this.Width = bmp.Width;
                this.Height = bmp.Height;
            }            

            InitializeComponent();
            listYZ = listyzPath;
            // With more than three paths no branch matches, so the buttons keep their XAML
            // visibility.
            if(listyzPath.Count == 1)
            {
                this.btnYZ.Visibility = Visibility.Visible;
                this.btnYZ01.Visibility = Visibility.Collapsed;
                this.btnYZ02.Visibility = Visibility.Collapsed;
            }

            if (listyzPath.Count == 2)
            {
                this.btnYZ.Visibility = Visibility.Visible;
                this.btnYZ01.Visibility = Visibility.Visible;
                this.btnYZ02.Visibility = Visibility.Collapsed;
            }

            if (listyzPath.Count == 3)
            {
                this.btnYZ.Visibility = Visibility.Visible;
                this.btnYZ01.Visibility = Visibility.Visible;
                this.btnYZ02.Visibility = Visibility.Visible;
            }

            if (listyzPath.Count > 0)
            {
                // The first image is shown at once, so no click is needed.
                imgView.Source = bmp;
            }
        }
        List<string> listYZ = new List<string>();

        private void btnYZ_Click(object sender, RoutedEventArgs e)
        {
            imgView.Source = new BitmapImage(new Uri(listYZ[0]));
        }

        private void btnYZ01_Click(object sender, RoutedEventArgs e)
        {
            // This button is made visible only when at least two paths exist.
            imgView.Source = new BitmapImage(new Uri(listYZ[1]));
        }

        private void btnYZ02_Click(object sender, RoutedEventArgs e)
        {
            imgView.Source = new BitmapImage(new Uri(listYZ[2]));
        }
    }
}
