/*
 * Lets the user pick a current major from two lists and saves the choice to the application config
 * file, to the student record for 智学端 users, and to the shared LoginUser state. The constructor
 * fills both lists, tags their entries and preselects the current major. The two selection
 * handlers copy the chosen node into the shared model field. btnSave_Click writes that field out
 * and closes the window, so whichever list changed selection last decides what is saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.UI;
using MineVo;

namespace MineVo
{
    public delegate void ChangeTextHandler(Object sender, EventArgs e);

    /// <summary>
    /// SelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectWindow : Window
    {
        public event ChangeTextHandler ChangeTextEvent;

        /// <summary>
        /// Opened once per window from the executable's own config file; btnSave_Click edits and
        /// saves this instance.
        /// </summary>
        System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        /// <summary>
        /// Holds the most recent selection from either list; btnSave_Click writes its three values.
        /// </summary>
        private MajorModel model = new MajorModel();

        public SelectWindow(Window owner = null)
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            this.Owner = owner;

            List<XNodeItem> listCEE = DataLoadHelper.GetMajorList();
            foreach (var model in listCEE)
            {
                // Majors found in LoginUser.listOrderMajor get an empty tag and the rest are
                // tagged 试用; with only major 5 in that list, every other entry carries the tag.
                var m1 = LoginUser.listOrderMajor.Find(p => p.major_id == model.id);
                if (m1 != null)
                {
                    model.tag = "";
                }
                else
                {
                    model.tag = "试用";
                }
            }
            SkillsCEE2.ItemsSource = listCEE;

            var NCRE = DataLoadHelper.GetNCREMajorList();
            if (NCRE != null)
            {
                
                // Every entry of the second list is tagged 试用 regardless of listOrderMajor, and a
                // null list is still bound.
                foreach (var node in NCRE)
                {
                    node.tag = "试用";
                }
            }
            SkillsCEE3.ItemsSource = NCRE;

            // Each list is scanned for the current major id. If both lists hold it, both get a
            // selection, and with duplicates in one list the last match wins.
            for (int i = 0; i < SkillsCEE2.Items.Count; i++)
            {
                if (((XNodeItem)SkillsCEE2.Items[i]).id == LoginUser.cur_major_id)
                {
                    SkillsCEE2.SelectedIndex = i;
                }
            }
            for (int i = 0; i < SkillsCEE3.Items.Count; i++)
            {
                if (((XNodeItem)SkillsCEE3.Items[i]).id == LoginUser.cur_major_id)
                {
                    SkillsCEE3.SelectedIndex = i;
                }
            }

            var major = config.AppSettings.Settings["majorid"].Value;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Three keys are overwritten and only modified sections are saved; RefreshSection
            // makes later ConfigurationManager.AppSettings reads return the new values.
            config.AppSettings.Settings["majorid"].Value = model.majorid.ToString();
            config.AppSettings.Settings["majortitle"].Value = model.majortitle.ToString();
            config.AppSettings.Settings["majorcallindex"].Value = model.majorcallindex.ToString();
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            //数据更新到数据库
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
            {
                // Only 智学端 users also get the choice stored as the default major on their student
                // record.
                learn_users bll = new learn_users("spt_");

                LoginUser.stuModel.default_major_id = model.majorid;
                LoginUser.stuModel.default_major_title = model.majortitle;
                LoginUser.stuModel.default_major_callindex = model.majorcallindex;
                bll.Update(LoginUser.stuModel);
            }

            // The shared current-major fields are updated for every user type before the window
            // closes.
            LoginUser.cur_major_id = model.majorid;
            LoginUser.cur_major_title = model.majortitle;
            LoginUser.cur_major_callindex = model.majorcallindex;
            this.Close();
        }

        /// <summary>
        /// Both branches copy the id, display name and call index of the selected node into the
        /// shared model.
        /// </summary>
        private void SkillsCEE2_SelectedItemChanged(object sender, EventArgs e)
        {
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
            {
                var node = (XNodeItem)SkillsCEE2.SelectedItem;
                model.majorid = node.id;
                model.majortitle = node.display_name;
                model.majorcallindex = node.call_index;
            }
            else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
            {
                var node = (XNodeItem)SkillsCEE2.SelectedItem;
                if (node != null)
                {
                    model.majorid = node.id;
                    model.majortitle = node.display_name;
                    model.majorcallindex = node.call_index;
                }
            }
        }

        /// <summary>
        /// Works the same as the first list's handler; since both lists write to one model, a
        /// selection here replaces one made there.
        /// </summary>
        private void SkillsCEE3_SelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.智学端)
            {
                var node = (XNodeItem)SkillsCEE3.SelectedItem;
                if (node != null)
                {
                    model.majorid = node.id;
                    model.majortitle = node.display_name;
                    model.majorcallindex = node.call_index;
                }
            }
            else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.CLX端)
            {
                var node = (XNodeItem)SkillsCEE3.SelectedItem;
                if (node != null)
                {
                    model.majorid = node.id;
                    model.majortitle = node.display_name;
                    model.majorcallindex = node.call_index;
                }
            }
        }
    }
}
