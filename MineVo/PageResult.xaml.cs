/*
 * Shows the scored result of an operation-question section. The constructor sizes the controls to
 * the primary screen, reads the learn_test_result, deserializes result_jiexi into listLQJ and
 * binds a table built from it. Clicking the results grid reveals a second grid that lists the
 * chosen question's scoring points. The button handlers expect a Tag of the form id|software, the
 * format DataBind writes to the tag column. They use it to open either the user's saved file or
 * the reference file in WPS or Photoshop, or to show a standard-answer window. listLQJ is shared
 * state that every handler searches by id, so it must be filled before any click.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.IO;
using System.Xml.Schema;
using SymeTec.API;
using MineVo.UI;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// PageResult.xaml 的交互逻辑
    /// </summary>
    public partial class PageResult : System.Windows.Controls.Page
    {
        List<match_table> listMT = new System.Collections.Generic.List<match_table>();
        /// <summary>
        /// Full question records from result_jiexi. They are the source of the bound table and of
        /// every id lookup in the click handlers.
        /// </summary>
        List<learn_question_jiexi_full> listLQJ = new System.Collections.Generic.List<learn_question_jiexi_full>();
        string test_no = string.Empty;
        string result_no = string.Empty;
        string software = string.Empty;
        public PageResult(learn_test_result ltrModel)
        {
            InitializeComponent();

            // Each width is the primary screen width minus 20, which leaves a 10-unit margin on
            // each side. For example, a 1920-wide screen gives controls 1900 wide.
            double curRealWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double curRealHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            // Appends the section score in full-width parentheses to the label's existing content.
            this.labelQList.Content += "（得分：" + ltrModel.score_jiexi.ToString() + "）";
            this.labelQList.Margin = new Thickness(10, 10, 0, 0);
            this.labelQList.Width = curRealWidth - 20;
            this.labelQList.Height = 35;

            this.DataGrid_ResultList.IsReadOnly = true;
            this.DataGrid_ResultList.Width = curRealWidth - 20;
            this.DataGrid_ResultList.Margin = new Thickness(10, 50, 0, 0);

            // The scoring-point label and grid stay hidden until the results grid is clicked, and
            // the mouse handler then positions them.
            this.labelPList.Visibility = Visibility.Hidden;
            this.labelPList.Width = curRealWidth - 20;
            this.labelPList.Height = 35;

            this.DataGrid_AnswerList.Width = curRealWidth - 20;
            this.DataGrid_AnswerList.Visibility = Visibility.Hidden;

            if (ltrModel != null)
            {
                this.test_no = ltrModel.test_no;
                this.result_no = ltrModel.result_no;
                // If the JSON yields null or an empty list, DataBind is skipped and the results
                // grid stays unbound.
                listLQJ = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(ltrModel.result_jiexi);
            }

            if (listLQJ != null && listLQJ.Count > 0)
            {
                DataBind();
            }

            this.DataGrid_ResultList.MouseDown += new System.Windows.Input.MouseButtonEventHandler(DataGrid_ResultList_MouseDown);
        }

        private void DataBind()
        {
            // ToTable with distinct set to true keeps only the seven listed columns and drops
            // identical rows. Putting id first matters, because the mouse handler reads the id as
            // Row[0].
            DataSet ds = JsonHelper.ListToDataSet<learn_question_jiexi_full>(listLQJ);
            DataTable dtCopy = ds.Tables[0].DefaultView.ToTable("tableName", true, new string[] { "id", "software", "content", "category_title", "standard_score", "score", "answer" });

            //增加
            if (!dtCopy.Columns.Contains("tag")) { dtCopy.Columns.Add("tag"); }
            // show1 stays DBNull unless the answer is blank, in which case it holds the text
            // "Collapsed". show2 is always set to either "Visible" or "Collapsed".
            if (!dtCopy.Columns.Contains("show1")) { dtCopy.Columns.Add("show1"); }
            if (!dtCopy.Columns.Contains("show2")) { dtCopy.Columns.Add("show2"); }

            for (int i = 0; i < dtCopy.Rows.Count; ++i)
            {
                DataRow dr = dtCopy.Rows[i];
                // For example, id 12 with software WPSDOC gives "12|WPSDOC", which the button
                // handlers split on the bar.
                dr["tag"] = dr["id"].ToString() + "|" + dr["software"].ToString();

                if (dr["answer"].ToString().Trim().Length == 0)
                {
                    dr["show1"] = "Collapsed";
                }

                // This is a substring test, so any software name containing WPS or PHOTOSHOP
                // (WPSDOC, WPSXLS, WPSPPT, PHOTOSHOP) is marked Visible.
                if (dr["software"].ToString().Contains("WPS") || dr["software"].ToString().Contains("PHOTOSHOP"))
                {
                    dr["show2"] = "Visible";
                }
                else
                {
                    dr["show2"] = "Collapsed";
                }
            }

            DataGrid_ResultList.ItemsSource = dtCopy.DefaultView;
            DataGrid_ResultList.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        /// <summary>
        /// Places the scoring-point label and grid below the results grid's current ActualHeight.
        /// For example, a 400-high grid puts the label at 470 and the grid at 510. This happens on
        /// any button; only a left press rebinds the grid.
        /// </summary>
        private void DataGrid_ResultList_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.labelPList.Visibility = Visibility.Visible;
            this.labelPList.Margin = new Thickness(10, DataGrid_ResultList.ActualHeight + 70, 0, 0);

            this.DataGrid_AnswerList.Visibility = Visibility.Visible;
            this.DataGrid_AnswerList.Margin = new Thickness(10, DataGrid_ResultList.ActualHeight + 110, 0, 0);

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)//鼠标左键
            {
                System.Data.DataRowView rowView = (System.Data.DataRowView)DataGrid_ResultList.SelectedItem;   //获取选定行

                if (rowView != null)
                {
                    // Column 0 is id because of the column order chosen in DataBind. The id is
                    // used to find the full record and its json_score_point list.
                    int qid = Convert.ToInt32(rowView.Row[0]);
                    learn_question_jiexi_full model = listLQJ.Find(p => p.id == qid);
                    List<match_table> listmt = JsonHelper.JSONToObject<List<match_table>>(model.json_score_point);
                    this.DataGrid_AnswerList.ItemsSource = listmt;
                }
            }
        }
        /// <summary>
        /// Builds the path of the user's own answer file and launches the matching desktop program
        /// on it. An unrecognized software code leaves the extension empty.
        /// </summary>
        private void btnViewUserResult_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string txtUrl = ((System.Windows.Controls.Button)sender).Tag.ToString();
                string[] txtUrlArr = txtUrl.Split('|');
                string url = string.Empty;
                int qid = int.Parse(txtUrlArr[0]);
                string software = txtUrlArr[1];

                if (software == "WPSDOC")
                    url = ".docx";
                else if (software == "WPSXLS")
                    url = ".xlsx";
                else if (software == "WPSPPT")
                    url = ".pptx";
                else if (software == "PHOTOSHOP")
                    url = ".psd";

                //1：客户端打开 0：网页打开
                string exePath = string.Empty;
                // For WPS, the launcher is office6\ksolaunch.exe under the install path that
                // SoftwareOperator returns. For Photoshop, the returned path is used as is.
                if (software.Contains("WPS"))
                {
                    SoftwareOperator.TryGetSoftwarePath("WPS", out exePath);
                    exePath = exePath + "\\office6\\ksolaunch.exe";
                }
                else if (software.Contains("PHOTOSHOP"))
                {
                    SoftwareOperator.TryGetSoftwarePath("PHOTOSHOP", out exePath);
                }

                string emailUrl = string.Empty;
                // A System user opens a local file, such as ...\R1\jiexi\12\samp1.docx for result
                // R1 and question 12. A Domain user opens an http URL on lanip under
                // UserData/username.
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.System)
                {
                    emailUrl = LoginUser.user_fullpath + LoginUser.cur_major_callindex + "\\" + this.result_no + "\\jiexi\\" + qid.ToString() + "\\samp1" + url;
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Domain)
                {
                    emailUrl = "http://" + LoginUser.lanip + "/UserData/" + LoginUser.username + "/" + LoginUser.cur_major_callindex + "\\" + this.result_no + "\\jiexi\\" + qid.ToString() + "\\samp1" + url;
                    // The whole URL is rewritten, including the segments that were joined with
                    // backslashes, so it uses forward slashes only.
                    emailUrl = emailUrl.Replace("\\", "/");
                }

                // Any embedded quotes are stripped and the path is wrapped in one pair of quotes,
                // so spaces stay inside a single argument. With UseShellExecute false, FileName
                // must be the program itself.
                ProcessStartInfo proStartInfo = new ProcessStartInfo()
                {
                    FileName = exePath,
                    Arguments = "\"" + emailUrl.Replace("\"", string.Empty) + "\"",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                };
                System.Diagnostics.Process.Start(proStartInfo);
            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed tag, a non-numeric id or a failed launch, is
                // reported in a message box and nothing else happens.
                MessageBox.Show(ex.Message, "提示");
            }
        }
        /// <summary>
        /// Looks up the question by the id in the tag and shows StandardAnswerWindow for it as a
        /// modal, topmost dialog. Unlike the other two handlers, it has no exception handling.
        /// </summary>
        private void btnViewStandardAnswer_Click(object sender, RoutedEventArgs e)
        {
            string txtUrl = ((System.Windows.Controls.Button)sender).Tag.ToString();
            string[] txtUrlArr = txtUrl.Split('|');
            string emailurl = string.Empty;
            int qid = int.Parse(txtUrlArr[0]);
            string software = txtUrlArr[1];

            learn_question_jiexi_full model = listLQJ.Find(p => p.id == qid);

            StandardAnswerWindow saw = new StandardAnswerWindow(model.id.ToString());
            saw.Topmost = true;
            saw.ShowDialog();
        }
        /// <summary>
        /// Opens the reference answer file for a question, using the same extension and launcher
        /// rules as the user-file handler.
        /// </summary>
        private void btnViewStandardResult_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = string.Empty;
                string txtUrl = ((System.Windows.Controls.Button)sender).Tag.ToString();
                string[] txtUrlArr = txtUrl.Split('|');
                int qid = int.Parse(txtUrlArr[0]);
                string software = txtUrlArr[1];

                switch (software)
                {
                    case "WPSDOC":
                        url = ".docx";
                        break;
                    case "WPSXLS":
                        url = ".xlsx";
                        break;
                    case "WPSPPT":
                        url = ".pptx";
                        break;
                    case "PHOTOSHOP":
                        url = ".psd";
                        break;
                }

                string emailurl = string.Empty;
                string cacheUrl = string.Empty;
                //1：客户端打开 0：网页打开
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.System)
                {
                    emailurl = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\samp1" + url;
                    // A System user's cached reference file (test\test_no\{id}_sucaib_samp1.ext)
                    // is copied to the desktop as samp1.ext, overwriting the previous copy, and
                    // the copy is opened. A missing cache file makes the copy throw, which the
                    // catch then reports.
                    File.Copy(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no + "\\" + qid.ToString() + "_sucaib_samp1" + url, emailurl, true);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.Domain)
                {
                    // A Domain user opens the shared reference under AppData on lanip, with the
                    // path converted to forward slashes.
                    emailurl = "http://" + LoginUser.lanip + "/AppData/" + LoginUser.cur_major_callindex + "\\jiexi\\" + qid.ToString() + "\\sucaib_samp1" + url;
                    emailurl = emailurl.Replace("\\", "/");
                }

                string exePath = string.Empty;
                if (software.Contains("WPS"))
                {
                    SoftwareOperator.TryGetSoftwarePath("WPS", out exePath);
                    exePath = exePath + "\\office6\\ksolaunch.exe";
                }
                else if (software.Contains("PHOTOSHOP"))
                {
                    SoftwareOperator.TryGetSoftwarePath("PHOTOSHOP", out exePath);
                }

                ProcessStartInfo proStartInfo = new ProcessStartInfo()
                {
                    FileName = exePath,
                    Arguments = "\"" + emailurl.Replace("\"", string.Empty) + "\"",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                };
                System.Diagnostics.Process.Start(proStartInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示");
            }
        }
        /// <summary>
        /// Shows the text of the first selected cell's row item in a message box.
        /// </summary>
        private void DataGrid_AnswerList_SelectedCellsChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.MessageBox.Show(DataGrid_AnswerList.SelectedCells[0].Item.ToString());
        }
    }
}
