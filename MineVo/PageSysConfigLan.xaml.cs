/*
 * Settings page for a LAN database connection. ConfigHelper.Init receives the five input controls,
 * and fields still blank afterwards get default values. Saving passes the sender to
 * ConfigHelper.Save, then reloads the system configuration and connection strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SymeTec.Common;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// PageSysConfigLan.xaml 的交互逻辑
    /// </summary>
    public partial class PageSysConfigLan : Page
    {
        public PageSysConfigLan()
        {
            InitializeComponent();

            // Defaults below are applied only after Init and only to fields that are blank after
            // trimming. txtLanIP gets no default.
            ConfigHelper.Init(new List<object> { txtSchoolName, txtLanIP, txtDatabase, txtUserID, txtPwd });

            if (this.txtSchoolName.Text.Trim() == "")
            {
                this.txtSchoolName.Text = "示例职业技术大学";
            }
            if (this.txtDatabase.Text.Trim() == "")
            {
                this.txtDatabase.Text = "db_spt";
            }
            if (this.txtUserID.Text.Trim() == "")
            {
                this.txtUserID.Text = "sa";
            }
            if (this.txtPwd.Password.Trim() == "")
            {
                this.txtPwd.Password = "YOUR_DB_PASSWORD";
            }
        }

        /// <summary>
        /// Overload for text changes. It saves and refreshes exactly like the click handler below.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            ConfigHelper.Save(sender, Title.ToString(), this.Tag.ToString());
            UpDateConnectionStrings();
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ConfigHelper.Save(sender, Title.ToString(), this.Tag.ToString());
            UpDateConnectionStrings();
        }
        /// <summary>
        /// Reads the system configuration first, then updates the connection strings.
        /// </summary>
        private void UpDateConnectionStrings()
        {
            DataLoadHelper.ReadSysConfig();
            DataLoadHelper.UpDateConnectionStrings();
        }
    }
}
