/*
 * Imports user accounts from an .xlsx sheet in two passes. First each row is checked for identity,
 * class code, account, name, sex and password, with class codes and existing accounts looked up
 * through the BLL classes. Any error stops the import before anything is written. Then each row
 * becomes a learn_users model tied to the logged-in user's current major and is added one by one,
 * with a result line per row appended to tbMessage. A separate button copies a blank template to
 * the desktop.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.UI;
using MineVo.BLL;
using MineVo.SModel;
using MineVo.DBUtility;
using Microsoft.Win32;

namespace MineVo
{
    /// <summary>
    /// ImportUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImportUserWindow : Window
    {

        public ImportUserWindow(Window owner = null)
        {
            InitializeComponent();
            this.Owner = owner;
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel 2007文件|*.xlsx";
            if (dialog.ShowDialog() == true)
            {
                this.txtPath.Text = dialog.FileName;
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {

            // Only checks that the box is non-empty; the path is opened as typed.
            if (txtPath.Text == string.Empty)
            {
                MessageBox.Show("请选择要导入的数据源...");
                return;
            }
            tbMessage.Text += "读取文件...\r\n";
            XSpireXls excel = new XSpireXls();
            excel.Open(this.txtPath.Text);
            // Select() with no filter returns every row of the sheet; a sheet lacking any of the
            // column headers read below throws when that column is indexed.
            DataRow[] eRows = excel.GetExcel().Select();
            tbMessage.Text += "正在检查数据的有效性...\r\n";
            if (eRows.Length > 0)
            {
                int i = 0;
                // sbMsg gathers errors from all rows and decides whether to abort; sbMsg2 is
                // cleared for each row, so that row's errors reach tbMessage as soon as it is
                // checked.
                StringBuilder sbMsg = new StringBuilder();
                StringBuilder sbMsg2 = new StringBuilder();
                for (int r = 0; r < eRows.Length; r++)
                {
                    sbMsg2.Clear();
                    // Row numbers shown are 1-based, so the first data row (r = 0) is reported as
                    // row 1.
                    i = r + 1;
                    // Identity must be exactly teacher (教师) or student (学生); unlike the empty
                    // checks, no trimming is applied here.
                    if (eRows[r]["身份"].ToString() != "教师" && eRows[r]["身份"].ToString() != "学生")
                    {
                        sbMsg.AppendFormat("第{0}条数据【身份】不正确\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条数据【身份】不正确\r\n", i.ToString());
                    }
                    if (eRows[r]["班级识别码"].ToString().Trim() == "")
                    {
                        sbMsg.AppendFormat("第{0}条【班级识别码】为空\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条【班级识别码】为空\r\n", i.ToString());
                    }
                    else
                    {
						// A non-empty class code must match an existing category, and it is looked
						// up untrimmed, exactly as written.
						SymeTec.Model.sys_category model = new MineVo.BLL.sys_category("spt_", "learn_class").GetModel(eRows[r]["班级识别码"].ToString());
						if (model == null)
						{
							sbMsg.AppendFormat("第{0}条【班级识别码】不存在\r\n", i.ToString());
							sbMsg2.AppendFormat("第{0}条【班级识别码】不存在\r\n", i.ToString());
                        }
                    }
                    if (eRows[r]["账号"].ToString().Trim() == "")
                    {
                        sbMsg.AppendFormat("第{0}条【账号】为空\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条【账号】为空\r\n", i.ToString());
                    }
                    else
                    {
                        MineVo.BLL.learn_users userBLL = new MineVo.BLL.learn_users("spt_");
                        // Only accounts already in the database are caught here; two rows with the
                        // same new account both pass, and the second is rejected during import.
                        if (userBLL.Exists(eRows[r]["账号"].ToString()))
                        {
                            sbMsg.AppendFormat("第{0}条【账号】已存在\r\n", i.ToString());
                            sbMsg2.AppendFormat("第{0}条【账号】已存在\r\n", i.ToString());
                        }
                    }
                    if (eRows[r]["姓名"].ToString().Trim() == "")
                    {
                        sbMsg.AppendFormat("第{0}条【姓名】为空\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条【姓名】为空\r\n", i.ToString());
                    }
                    if (eRows[r]["性别"].ToString() != "男" && eRows[r]["性别"].ToString() != "女")
                    {
                        sbMsg.AppendFormat("第{0}条【性别】不存在\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条【性别】不存在\r\n", i.ToString());
                    }
                    if (eRows[r]["密码"].ToString().Trim() == "")
                    {
                        sbMsg.AppendFormat("第{0}条【密码】为空\r\n", i.ToString());
                        sbMsg2.AppendFormat("第{0}条【密码】为空\r\n", i.ToString());
                    }
                    this.tbMessage.Text += sbMsg2.ToString();
                }
                // One error anywhere aborts the whole import, so no rows are added from a sheet
                // that fails.
                if (sbMsg.Length > 0)
                {
                    this.tbMessage.Text += "数据验证失败，请修改数据后再导入！\r\n";
                    return;
                }
            }
            tbMessage.Text += "正在导入...\r\n";
            if (eRows.Length > 0)
            {
                MineVo.BLL.sys_category categoryBLL = new MineVo.BLL.sys_category("spt_", "learn_class");
                for (int i = 0; i < eRows.Length; i++)
                {
                    MineVo.SModel.learn_users userModel = new MineVo.SModel.learn_users();
                    MineVo.BLL.learn_users userBLL = new MineVo.BLL.learn_users("spt_");
                    switch (eRows[i]["身份"].ToString())
                    {
                        case "学生":
                            userModel.identity_id = 1;
                            break;
                        case "教师":
                            userModel.identity_id = 2;
                            break;
                    }
                    // The class is looked up again; if it is gone since validation, the class
                    // fields stay unset and the user is still added.
                    SymeTec.Model.sys_category model = categoryBLL.GetModel(eRows[i]["班级识别码"].ToString());
                    if (model != null)
                    {
                        userModel.class_id = model.id;
                        userModel.class_title = model.title;
                        userModel.class_list = model.class_list;
					}
                    // Every imported user gets the major currently selected by the logged-in user,
                    // not a value from the sheet.
                    userModel.major_id = MineVo.LoginUser.cur_major_id;
                    userModel.candidate_no = eRows[i]["账号"].ToString();
                    userModel.name = eRows[i]["姓名"].ToString();
                    userModel.sex = eRows[i]["性别"].ToString();
                    userModel.password = eRows[i]["密码"].ToString();
                    userModel.add_time = DateTime.Now;
                    userModel.update_time = userModel.add_time;
                    userModel.default_major_id = MineVo.LoginUser.cur_major_id;
                    userModel.default_major_title = MineVo.LoginUser.cur_major_title;
                    userModel.default_major_callindex = MineVo.LoginUser.cur_major_callindex;
                    // The switch leaves identity_id unassigned for values other than student and
                    // teacher, and a row still at 0 is skipped with a message.
                    if (userModel.identity_id == 0)
                    {
                        this.tbMessage.Text += "[" + userModel.candidate_no + "," + userModel.name + "]身份错误，导入失败！\r\n";
                        continue;
                    }
                    // Checked again for each row because an earlier row of the same sheet may have
                    // just added this account.
                    if (userBLL.Exists(userModel.candidate_no))
                    {
						this.tbMessage.Text += "[" + userModel.candidate_no + "," + userModel.name + "]考号已存在，导入失败！\r\n";
						continue;
					}
					if (userBLL.Add(userModel) > 0)
					{
						this.tbMessage.Text += "[" + userModel.candidate_no + "," + userModel.name + "]导入成功！\r\n";
					}
					else
					{
						this.tbMessage.Text += "[" + userModel.candidate_no + "," + userModel.name + "]导入失败！\r\n"; 
					}
					
                }

            }
            else
            {
                this.tbMessage.Text += "导入数据源为空！\r\n";
            }
            this.tbMessage.Text += "导入完成！\r\n";

        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // The template is read from a Templates folder under the process's current directory.
            string sFilePath = Directory.GetCurrentDirectory() + "\\Templates\\模板_用户信息.xlsx";
            string dFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            try
            {
                // A missing template is ignored without any message.
                if (System.IO.File.Exists(sFilePath))
                {
                    // File.Copy without overwrite throws when the desktop already has a file of
                    // that name, and the catch reports it.
                    System.IO.File.Copy(sFilePath, dFilePath + "\\模板_用户信息.xlsx");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载模板失败：" + ex.Message, "提示");
            }

        }
    }
}
