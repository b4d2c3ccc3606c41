/*
 * Edits one text box: the constructor passes it to GlobalConfig.Init, Save passes it with the
 * window's Title and Tag to GlobalConfig.Save and closes, and Cancel closes without saving.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// EditExcludeProcessWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditExcludeProcessWindow : Window
    {
        public EditExcludeProcessWindow()
        {
            // InitializeComponent must come first, because tbExcludeProcess is still null until it
            // runs.
            InitializeComponent();
            List<object> objectList = new List<object>();
            objectList.Add(tbExcludeProcess);
            GlobalConfig.Init(objectList, false);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            List<object> objectList = new List<object>();
            objectList.Add(tbExcludeProcess);
            GlobalConfig.Save(objectList, this.Title.ToString(), this.Tag.ToString(), false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

}
