/*
 * Edits a name box and a password box as a pair: the constructor passes both to GlobalConfig.Init
 * after the XAML controls are built, and Save passes them with the window's Title and Tag to
 * GlobalConfig.Save before closing; Cancel closes with no call.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// EditShareNameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditShareNameWindow : Window
    {
        public EditShareNameWindow()
        {
            InitializeComponent();

            List<object> objectList = new List<object>();
            objectList.Add(this.tbMovingNetworkName);
            objectList.Add(this.tbMovingNetworkPassword);
            GlobalConfig.Init(objectList, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            List<object> objectList = new List<object>();
            // Same two controls in the same order as the constructor's list, name box first.
            objectList.Add(this.tbMovingNetworkName);
            objectList.Add(this.tbMovingNetworkPassword);
            GlobalConfig.Save(objectList, this.Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
