/*
 * Fills the software-settings page with paths to external tools. ConfigHelper.Init is first handed
 * the page's input controls, and then each box that is still empty is filled by asking
 * SoftwareOperator.TryGetSoftwarePath for a location and cutting that result down to a folder. The
 * C compiler box depends on which platform is chosen in the combo box. Changing that choice looks
 * the path up again and saves through ConfigHelper.Save, as the save handler also does.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// PageSysConfigSoftware.xaml 的交互逻辑
    /// </summary>
    public partial class PageSysConfigSoftware : Page
    {
        public PageSysConfigSoftware()
        {
            InitializeComponent();

            // Init runs before the empty checks below, so any text it puts in these controls is
            // kept and only blank boxes get looked up.
            ConfigHelper.Init(new List<object> { txtWPSPath, txtPhotoshopPath, txtMySQLPath, txtMySQLDataPath, txtMySQLPwd, txtNavicatPath, cbCPlatform, txtCPath, txtPythonPath });

            if (this.txtWPSPath.Text.Trim() == "")
            {
                string wps = string.Empty;
                // The out value replaces the empty initial string, and a null result leaves the
                // box blank. The WPS result is used whole, while the other tools are cut down to a
                // folder.
                SoftwareOperator.TryGetSoftwarePath("WPS", out wps);
                if (wps != null)
                    this.txtWPSPath.Text = wps;
                else
                    this.txtWPSPath.Text = "";
            }

            if (this.txtPhotoshopPath.Text.Trim() == "")
            {
                string photoshop = string.Empty;
                SoftwareOperator.TryGetSoftwarePath("PHOTOSHOP", out photoshop);
                // Keeping everything up to and including the last backslash turns a file path into
                // its folder, e.g. C:\Tools\App\tool.exe gives C:\Tools\App\. With no backslash
                // LastIndexOf gives -1, so the length is 0 and the box gets an empty string.
                if (photoshop != null)
                    this.txtPhotoshopPath.Text = photoshop.Substring(0, photoshop.LastIndexOf("\\")+1);
                else
                    this.txtPhotoshopPath.Text = "";
            }

            if (this.txtMySQLPath.Text.Trim() == "")
            {
                string mysql = string.Empty;
                SoftwareOperator.TryGetSoftwarePath("MYSQL", out mysql);
                // Replace strips the file name wherever it appears, so D:\db\bin\mysql.exe becomes
                // D:\db\bin\. A path that does not contain that name is kept unchanged.
                if (mysql != null)
                    this.txtMySQLPath.Text = mysql.Replace("mysql.exe", "");
                else
                    this.txtMySQLPath.Text = "";
            }

            if (this.txtMySQLDataPath.Text.Trim() == "")
            {
                string mysqldata = string.Empty;
                SoftwareOperator.TryGetSoftwarePath("MINEVOMYSQLDATA", out mysqldata);
                // Same stripping as above, here removing my.ini to leave the folder that holds it.
                if (mysqldata != null)
                    this.txtMySQLDataPath.Text = mysqldata.Replace("my.ini", "");
                else
                    this.txtMySQLDataPath.Text = "";
            }

            if (this.txtMySQLPwd.Text.Trim() == "")
            {
                // A blank password box is given a fixed default value.
                this.txtMySQLPwd.Text = "123456";
            }

            if (this.txtNavicatPath.Text.Trim() == "")
            {
                string navicat = string.Empty;
                SoftwareOperator.TryGetSoftwarePath("NAVICAT", out navicat);
                if (navicat != null)
                    this.txtNavicatPath.Text = navicat.Substring(0, navicat.LastIndexOf("\\")+1);
                else
                    this.txtNavicatPath.Text = "";
            }

            if (this.txtCPath.Text.Trim() == "")
            {
                string cpath = string.Empty;
                // Index 0 looks up DEVCPP and index 1 looks up MSDEV. Any other index, such as -1
                // when nothing is selected, is reset to 0 and treated as DEVCPP.
                if (this.cbCPlatform.SelectedIndex == 0)
                {
                    SoftwareOperator.TryGetSoftwarePath("DEVCPP", out cpath);
                }
                else if (this.cbCPlatform.SelectedIndex == 1)
                {
                    SoftwareOperator.TryGetSoftwarePath("MSDEV", out cpath);
                }
                else
                {
                    this.cbCPlatform.SelectedIndex = 0;
                    SoftwareOperator.TryGetSoftwarePath("DEVCPP", out cpath);
                }
                if (cpath != null)
                    this.txtCPath.Text = cpath.Substring(0, cpath.LastIndexOf("\\") + 1);
                else
                    this.txtCPath.Text = "";
            }

            if (this.txtPythonPath.Text.Trim() == "")
            {
                string python = string.Empty;
                SoftwareOperator.TryGetSoftwarePath("PYTHON", out python);
                // Same stripping as for MySQL, removing python.exe to leave its folder.
                if (python != null)
                    this.txtPythonPath.Text = python.Replace("python.exe", "");
                else
                    this.txtPythonPath.Text = "";
            }
        }

        /// <summary>
        /// Passes the sender control, the page Title and the page Tag to ConfigHelper.Save. Tag
        /// must be set, since calling ToString on a null Tag throws.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            ConfigHelper.Save(sender, Title.ToString(), this.Tag.ToString());
        }

        private void cbCPlatform_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cpath = string.Empty;
            // Unlike the constructor, an index other than 0 or 1 does no lookup, so cpath stays an
            // empty string. LastIndexOf then returns -1, Substring(0, 0) yields an empty string,
            // and the box is cleared.
            if (this.cbCPlatform.SelectedIndex == 0)
            {
                SoftwareOperator.TryGetSoftwarePath("DEVCPP", out cpath);
            }
            else if (this.cbCPlatform.SelectedIndex == 1)
            {
                SoftwareOperator.TryGetSoftwarePath("MSDEV", out cpath);
            }
            if (cpath != null)
            {
                // The null checks keep this handler from writing to txtCPath while that field is
                // not yet set.
                if (this.txtCPath != null)
                    this.txtCPath.Text = cpath.Substring(0, cpath.LastIndexOf("\\") + 1);
            }
            else if (this.txtCPath != null)
                this.txtCPath.Text = "";
            // Saves with the combo box as sender after the path has been updated, so the new
            // platform choice is stored.
            ConfigHelper.Save(sender, Title.ToString(), this.Tag.ToString());
        }
    }
}
