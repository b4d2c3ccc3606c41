/*
 * Lets the user choose which of their online organizations a test, identified by test_no, is
 * shared with. The constructor reads the test's comma-separated orglist from the local store. It
 * then adds one checkbox per organization from DataLoadHelper.GetOnlineOrgData, pre-checking those
 * whose id is in the list. Save rebuilds the list from the checked boxes, rewrites bits of
 * is_show, stamps update_time and updates the record; is_saved tells the owner whether the update
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// TestShareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestShareWindow : Window
    {
        private string test_no = string.Empty;
        public bool is_saved = false;
        #region 加载数据
        public TestShareWindow(Window win,string test_no)
        {
            InitializeComponent();
            Owner = win;
            this.test_no = test_no;

            MineVo.BLL.sqlite_learn_test ms = new BLL.sqlite_learn_test("spt_");
            learn_test_full model = ms.GetModel(test_no);

            List<string> org_list = new List<string>();
            if (model!=null)
            {
                string[] arr_org= SymeTec.Common.Utils.DelFLComma(model.orglist).Split(',');
                for (int i = 0; i < arr_org.Length; i++)
                {
                    org_list.Add(arr_org[i]);
                }
            }

            //获取用户集团
            foreach (XNodeItem item in DataLoadHelper.GetOnlineOrgData(LoginUser.modelUser.id))
            {
                CheckBox box = new CheckBox();
                box.Width = 130;
                box.Height = 30;
                box.VerticalAlignment = VerticalAlignment.Top;
                box.Content = item.display_name;
                // The organization id is kept in Tag so Save can rebuild the list straight from
                // the checkboxes.
                box.Tag = item.id;
                // Matching compares strings exactly, so stored ids must have the same text as
                // id.ToString().
                if (org_list.IndexOf(item.id.ToString())>=0)
                {
                    box.IsChecked = true;
                }
                wpClass.Children.Add(box);
            }


        }
        #endregion


        #region 保存
        //保存编辑
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in wpClass.Children)
            {
                CheckBox uc = item as CheckBox;
                if (uc.IsChecked.Value)
                {
                    // One comma goes before the first id and one after each id, e.g. ids 3 and 7
                    // give ",3,7,"; with nothing checked the list stays empty.
                    if (sb.Length == 0)
                        sb.Append(",");
                    sb.AppendFormat("{0},", uc.Tag.ToString());
                }
            }

            MineVo.BLL.sqlite_learn_test ms = new BLL.sqlite_learn_test("spt_");
            SymeTec.Model.learn_test_full model = ms.GetModel(test_no);
            model.orglist = sb.ToString();
            if (model.orglist.Length == 0)
            {
                // Masking with 0x7FFFFF0F clears bits 4 to 7 and the sign bit, then 32 is added
                // for an empty list or 128 otherwise; e.g. is_show 53 (0x35) becomes 5, then 37 or
                // 133.
                model.is_show = (model.is_show & 0x7FFFFF0F) + 32;
            }else
            {
                model.is_show = (model.is_show & 0x7FFFFF0F) + 128;
            }
            model.update_time = DateTime.Now;
            if (ms.Update(model))
            {
                is_saved = true;
            }
            this.Close();

        }

        #endregion

        //取消创建
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }



    }
}
