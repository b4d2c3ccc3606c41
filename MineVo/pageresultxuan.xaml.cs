/*
 * Shows the results of one choice section, with tx selecting single choice, multiple choice or
 * true/false. The constructor takes the matching result JSON and score from the learn_test_result
 * and binds a numbered table. A left click on the selected row flips that row's iscp flag and its
 * details visibility. The RowDetailsVisibilityChanged handler then rebuilds the details panel from
 * listLQJ: the cached question image, plus either the options marked with the standard and user
 * answers, or the true/false line. iscp is the state the two handlers share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using SymeTec.API;
using SymeTec.Common;
using SymeTec.Model;

namespace MineVo
{
    /// <summary>
    /// PageResultXuan.xaml 的交互逻辑
    /// </summary>
    public partial class PageResultXuan : System.Windows.Controls.Page
    {
        List<match_table> listMT = new System.Collections.Generic.List<match_table>();
        /// <summary>
        /// Question records for the chosen section, searched by id when a row's details are built.
        /// </summary>
        List<learn_question_xuan_full> listLQJ = new System.Collections.Generic.List<learn_question_xuan_full>();
        string test_no = string.Empty;
        string tx = string.Empty;
        public PageResultXuan(string tx, learn_test_result ltrModel)
        {
            InitializeComponent();

            double curRealWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double curRealHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            this.labelQList.Margin = new Thickness(10, 10, 0, 0);
            this.labelQList.Width = curRealWidth - 20;
            this.labelQList.Height = 35;

            this.DataGrid_ResultList.IsReadOnly = true;
            this.DataGrid_ResultList.Width = curRealWidth - 20;
            this.DataGrid_ResultList.Margin = new Thickness(10, 50, 0, 0);

            float score = 0;
            this.test_no = ltrModel.test_no;
            this.tx = tx;
            // A tx other than the three known values leaves listLQJ as the empty initial list and
            // the score at 0, so nothing is bound.
            switch (this.tx)
            {
                case "danxuan":
                    this.listLQJ = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(ltrModel.result_danxuan);
                    score = ltrModel.score_danxuan;
                    break;
                case "duoxuan":
                    this.listLQJ = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(ltrModel.result_duoxuan);
                    score = ltrModel.score_duoxuan;
                    break;
                case "panduan":
                    this.listLQJ = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(ltrModel.result_panduan);
                    score = ltrModel.score_panduan;
                    break;
            }

            this.labelQList.Content += "（得分：" + score.ToString() + "）";

            if (listLQJ != null && listLQJ.Count > 0)
            {
                DataBind();
            }

            this.DataGrid_ResultList.MouseDown += new MouseButtonEventHandler(DataGrid_ResultList_MouseDown);
            // Details content is built only when visibility changes, and not when the table is
            // bound.
            this.DataGrid_ResultList.RowDetailsVisibilityChanged += DataGrid_ResultList_RowDetailsVisibilityChanged;
        }
        private void DataBind()
        {
            DataSet ds = JsonHelper.ListToDataSet<learn_question_xuan_full>(listLQJ);
            // The distinct copy keeps five columns with id first, because the details handler
            // reads the id from Row[0].
            DataTable dtCopy = ds.Tables[0].DefaultView.ToTable("tableName", true, new string[] { "id", "content", "category_title", "standard_score", "score" });

            //增加
            dtCopy.Columns.Add("iscp", typeof(bool));
            // iscp records whether a row's details are expanded, and starts false. no is a 1-based
            // display number, so the third row gets 3.
            dtCopy.Columns.Add("no", typeof(int));
            for (int i = 0; i < dtCopy.Rows.Count; ++i)
            {
                DataRow dr = dtCopy.Rows[i];
                dr["iscp"] = false;
                dr["no"] = i + 1;
            }

            DataGrid_ResultList.ItemsSource = dtCopy.DefaultView;
            DataGrid_ResultList.GridLinesVisibility = DataGridGridLinesVisibility.All;
        }

        private void DataGrid_ResultList_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)//鼠标左键
            {
                if (DataGrid_ResultList.SelectedIndex > -1)
                {
                    // The container is null when the row has not been generated, and then the
                    // click changes nothing.
                    DataGridRow row = (DataGridRow)DataGrid_ResultList.ItemContainerGenerator.ContainerFromIndex(DataGrid_ResultList.SelectedIndex);
                    if (row == null)
                    {
                        return;
                    }
                    System.Data.DataRowView rowView = (System.Data.DataRowView)DataGrid_ResultList.SelectedItem;   //获取选定行

                    // Flipping iscp before changing DetailsVisibility matters, because the details
                    // handler reads iscp to decide what to build.
                    if (Convert.ToBoolean(rowView["iscp"]))
                    {
                        rowView["iscp"] = false;
                        row.DetailsVisibility = Visibility.Collapsed;
                        return;
                    }
                    else
                    {
                        rowView["iscp"] = true;
                        row.DetailsVisibility = Visibility.Visible;
                        return;
                    }
                }
            }
        }
        private void DataGrid_ResultList_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            var row = e.Row;
            var drv = row.Item as DataRowView;
            var ee = e.DetailsElement as StackPanel;
            System.Windows.Controls.Image imgq = new System.Windows.Controls.Image();
            TextBlock txt = new TextBlock();

            // Clearing the panel first keeps repeated expansions from stacking copies of the image
            // and text.
            ee.Children.Clear();

            if (Convert.ToBoolean(drv["iscp"]))
            {
                int qid = Convert.ToInt32(drv.Row[0]);
                learn_question_xuan_full model = listLQJ.Find(p => p.id == qid);

                if (model.img_url != "")
                {
                    // The image is read from the test cache as {id}_{file name of img_url}. For
                    // example, id 7 and img_url ending in a.png give ...\test\{test_no}\7_a.png.
                    string fullPath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + model.id.ToString() + "_" + System.IO.Path.GetFileName(model.img_url);
                    BitmapImage image = new BitmapImage(new Uri(fullPath, UriKind.RelativeOrAbsolute));
                    if (image != null)
                    {
                        imgq.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        imgq.Source = image;
                        // The displayed height is capped at 300; smaller images keep their own
                        // height.
                        if (image.Height > 300)
                        {
                            imgq.Height = 300;
                        }
                        else
                        {
                            imgq.Height = image.Height;
                        }
                        ee.Children.Add(imgq);
                    }
                }

                // Each option line gets 【标准答案】 when i_c is 1 and 【用户答案】 when Utils.FindFrom finds
                // the option's o_i in the user's answer. The explanation in details follows the
                // options.
                if (this.tx != "panduan")
                {
                    List<option_keys> okList = JsonHelper.JSONToObject<List<option_keys>>(model.options_json);
                    txt.Text = string.Empty;
                    foreach (option_keys ok in okList)
                    {
                        txt.Text += Utils.ToTxt(ok.t);

                        if (ok.i_c == 1)
                        {
                            txt.Text += "【标准答案】";
                        }

                        if (Utils.FindFrom(model.answer, ok.o_i.ToString()))
                        {
                            txt.Text += "【用户答案】";
                        }

                        txt.Text += "\n";
                    }
                    txt.Text += model.details + "\n";
                }
                else
                {
                    // For true/false questions, an answer of "1" shows 正确 and any other value
                    // shows 错误, each marked as the user's answer.
                    if (model.answer == "1")
                    {
                        txt.Text = "正确【用户答案】";
                    }
                    else
                    {
                        txt.Text = "错误【用户答案】";
                    }

                    txt.Text += "\n";
                    txt.Text += model.details;
                }

                // Setting visibility here keeps the row in step with iscp, whichever way it was
                // toggled.
                row.DetailsVisibility = Visibility.Visible;
                txt.Height = 100;
                ee.Children.Add(txt);
            }
            else
            {
                row.DetailsVisibility = Visibility.Collapsed;
            }
        }
    }
}
