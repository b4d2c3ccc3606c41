using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Spire.Doc;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.Common;
using MineVo.DBUtility;
using MineVo.UI;
using MineVo.UI.Controls;
namespace MineVo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 当前题型内容赋值
        /// </summary>
        private void ShowQuestion()
        {
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Teacher)
            {
                // For teachers, visibility of the standard-answer button follows a bit of
                // testIsShow. For students, it follows a bit of the task's is_show. The button is
                // always hidden for hands-on ("jiexi") questions.
                if ((testIsShow & 32) == 32 && curQuestion.group != "jiexi")
                {
                    btnViewStandardAnswer.Visibility = Visibility.Visible;
                }
                else
                {
                    btnViewStandardAnswer.Visibility = Visibility.Collapsed;
                }
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student && LoginUser.cur_task != null)
            {
                if (((LoginUser.cur_task.is_show & 16777216) == 16777216) && curQuestion.group != "jiexi")
                {
                    btnViewStandardAnswer.Visibility = Visibility.Visible;
                }
                else
                {
                    btnViewStandardAnswer.Visibility = Visibility.Collapsed;
                }
            }
            if (curQuestion != null)
            {
                // Bit 2 of status is the mark flag, and the button caption offers the opposite
                // action.
                if ((curQuestion.status & 2) != 2)
                {
                    btnMark.Content = "标记(F3)";
                }
                else
                {
                    btnMark.Content = "取消标记(F3)";
                }
                if (curQuestion.group == "danxuan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    // The header shows the type, the position within its type (m), this question's
                    // score, and the totals for the whole type.
                    labelTx.Content = "单选题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_danxuan.ToString() + "题，共" + total_score_danxuan.ToString() + "分）";
                    ShowPara(txtContent, q.content);
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                              
                            cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;
                             }

                            // Any failure to load or size the image is swallowed, so the question
                            // still shows without its picture.
                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            // The displayed height is capped at 300. Smaller images keep their own
                            // height, so a 120-high image stays 120 and a 900-high one shows at
                            // 300.
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }

                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");
                    // The options are decoded from JSON once. They are used twice: first listed as
                    // text, then turned into answer buttons in the same order.
                    List<option_keys> optionlist = SymeTec.Common.JsonHelper.JSONToObject<List<option_keys>>(q.options_json);

                    foreach (option_keys item in optionlist)
                    {
                        txtContent.AppendText(SymeTec.Common.Utils.ToTxt(item.t));
                        txtContent.AppendText("\n");

                    }

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    foreach (option_keys item in optionlist)
                    {

                        XRadioButton btn = new XRadioButton();
                        btn.IsEnabled = true;
                        btn.Width = 50;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        if (q.answer == item.o_i.ToString())
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        // Radio buttons share a group per question id taken from the option, so
                        // only one option of the question can stay checked.
                        btn.GroupName = "q_id_" + item.q_i.ToString();
                        // The option id is carried in the control name after the five-character
                        // prefix "o_id_", and Danxuan_Checked reads it back with Substring(5).
                        // Keep the prefix length in step with that handler.
                        btn.Name = "o_id_" + item.o_i.ToString();
                        // The button caption is the first character of the option text once
                        // parentheses are removed, so "(A) text" shows "A". Option text must be
                        // non-empty after that removal, or Substring throws.
                        btn.Content = item.t.Replace("(", "").Replace(")", "").Substring(0, 1);
                        btn.Click += Danxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    // Choice questions hide the hands-on tool buttons. These buttons are only made
                    // visible again in the "jiexi" branch.
                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    // This keeps the explanation text for the standard-answer view. For hands-on
                    // questions, q.answer is kept instead.
                    curStandardAnswer = q.details;
                }


                if (curQuestion.group == "duoxuan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    labelTx.Content = "多选题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_duoxuan.ToString() + "题，共" + total_score_duoxuan.ToString() + "分）";
                    Run r = new Run(q.content);

                    Paragraph para = new Paragraph();

                    para.Inlines.Add(r);
                    // Multiple-choice and judgement questions clear the document here before
                    // adding the question text.
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                             cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;

                             }
                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }

                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");
                    List<option_keys> optionlist = SymeTec.Common.JsonHelper.JSONToObject<List<option_keys>>(q.options_json);

                    foreach (option_keys item in optionlist)
                    {
                        txtContent.AppendText(SymeTec.Common.Utils.ToTxt(item.t));
                        txtContent.AppendText("\n");

                    }

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    foreach (option_keys item in optionlist)
                    {

                        XCheckBox btn = new XCheckBox();
                        btn.IsEnabled = true;
                        btn.Width = 50;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        // A multiple-choice answer is a comma-separated list of option ids. Each
                        // box is checked when its id appears in that list.
                        if (SymeTec.Common.Utils.FindFrom(q.answer, item.o_i.ToString()))
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        btn.Name = "o_id_" + item.o_i.ToString();
                        btn.Content = item.t.Replace("(", "").Replace(")", "").Substring(0, 1);
                        btn.Click += Duoxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    curStandardAnswer = q.details;
                }


                if (curQuestion.group == "panduan")
                {
                    SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;

                    labelTx.Content = "判断题 - 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_panduan.ToString() + "题，共" + total_score_panduan.ToString() + "分）";
                    Run r = new Run(q.content);

                    Paragraph para = new Paragraph();

                    para.Inlines.Add(r);
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    if (q.img_url.Length > 0)
                    {
                        try
                        {
                            //获取bitmap
                            Paragraph svgParagraph = new Paragraph();
                            InlineUIContainer container = new InlineUIContainer();
                            container.BaselineAlignment = BaselineAlignment.Center;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                            string cur_jpg_fullpath = string.Empty;

                            if (q.id > 1000000000)
                            {//全局题目
                                cur_jpg_fullpath = LoginUser.cache_path + q.img_url;
                            }
                            else
                            {
                             cur_jpg_fullpath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + test_no.ToString() + "\\" + q.id.ToString() + "_" + System.IO.Path.GetFileName(q.img_url) ;

                             }
                            BitmapImage bitmapImage = new BitmapImage(new Uri(cur_jpg_fullpath,UriKind.RelativeOrAbsolute));
                            image.Source = bitmapImage;
                            if (bitmapImage.Height > 300)
                            {
                                image.Height = 300;
                            }
                            else
                            {
                                image.Height = bitmapImage.Height;
                            }
                            container.Child = image;
                            //添加container到para中
                            svgParagraph.Inlines.Add(container);
                            txtContent.Document.Blocks.Add(svgParagraph);
                        }
                        catch { }
                    }
                    txtContent.AppendText("\n");

                    Paragraph panel = new Paragraph();

                    Label lb = new Label();
                    lb.Width = txtContent.Width;
                    lb.Margin = new Thickness(0, 0, 0, 0);
                    lb.Background = Brushes.LightGray;
                    lb.Content = "在下面选择答案（点击选项字母或内容进行选择）";
                    panel.Inlines.Add(lb);

                    txtContent.Document.Blocks.Add(panel);


                    Paragraph panel2 = new Paragraph();

                    StackPanel panelsel = new StackPanel();
                    panelsel.Orientation = Orientation.Horizontal;
                    // The loop runs from 1 down to 0, so "正确" (value "1") is shown before "错误"
                    // (value "0"). The stored answer for a judgement question is that digit.
                    for (int i = 1; i >= 0; i--)
                    {

                        XRadioButton btn = new XRadioButton();
                        btn.IsEnabled = true;
                        btn.Width = 80;
                        btn.Height = 50;
                        btn.Margin = new Thickness(0, 0, 0, 0);
                        btn.FontSize = 24;
                        btn.Cursor = Cursors.Hand;
                        btn.Foreground = Brushes.Black;
                        btn.Background = Brushes.White;
                        if (q.answer == i.ToString())
                        {
                            btn.IsChecked = true;
                        }
                        btn.Tag = curQuestion.group;
                        // Both judgement buttons share one group per question id, so checking one
                        // unchecks the other.
                        btn.GroupName = "q_id_" + q.id;
                        btn.Name = "o_id_" + i.ToString();
                        if (i > 0)
                        {
                            btn.Content = "正确";
                        }
                        else
                        {
                            btn.Content = "错误";
                        }
                        btn.Click += Danxuan_Checked;

                        panelsel.Children.Add(btn);
                    }
                    panel2.Inlines.Add(panelsel);
                    txtContent.Document.Blocks.Add(panel2);

                    btnAnswer.Visibility = Visibility.Collapsed;
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnFolder.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Collapsed;
                    curStandardAnswer = q.details;
                }

                if (curQuestion.group == "jiexi")
                {
                    btnNavicat.Visibility = Visibility.Collapsed;
                    btnRepeat.Visibility = Visibility.Visible;
                    SymeTec.Model.learn_question_jiexi_full q = (SymeTec.Model.learn_question_jiexi_full)curQuestion.data;
                    Run r = new Run(SymeTec.Common.Utils.ShowLatex(q.content_details));
                    Paragraph para = new Paragraph();
                    para.Inlines.Add(r);
                    txtContent.Document.Blocks.Clear();
                    txtContent.Document.Blocks.Add(para);
                    labelTx.Content = "操作题- 第" + curQuestion.m + "题 - " + q.standard_score.ToString() + "分（共" + count_jiexi.ToString() + "题，共" + total_score_jiexi.ToString() + "分）";
                    curStandardAnswer = q.answer;
                    // This is the material folder for this hands-on question under the test path,
                    // ending with a backslash so file names can be appended directly.
                    sucaia_path = test_path + "jiexi\\" + q.id.ToString() + "\\";
                    curquestion_id = q.id;
                    // Each tool code maps to a launcher name and the file extension of the working
                    // file. Several WPS codes share one launcher and differ only by extension.
                    switch (curQuestion.software)
                    {
                        case "EXCEL":
                            software = "EXCEL";
                            file_ext = ".xlsx";
                            break;
                        case "WINWORD":
                            software = "WINWORD";
                            file_ext = ".docx";
                            break;
                        case "MYSQL":
                            software = "MYSQL";
                            file_ext = ".exe";
                            btnNavicat.Visibility = Visibility.Visible;
                            // The Navicat button stays visible but is disabled when navicat.exe is
                            // not in the configured folder.
                            if (!System.IO.File.Exists(LoginUser.navicatpath + "\\navicat.exe"))
                            {
                                btnNavicat.IsEnabled = false;
                            }
                            break;
                        case "POWERPNT":
                            software = "POWERPNT";
                            file_ext = ".pptx";
                            break;
                        case "WPSDOC":
                            software = "WPS";
                            file_ext = ".docx";
                            break;
                        case "WPSXLS":
                            software = "WPS";
                            file_ext = ".xlsx";
                            break;
                        case "WPSPPT":
                            software = "WPS";
                            file_ext = ".pptx";
                            break;
                        case "MSDEV":
                            software = "MSDEV";
                            file_ext = ".c";
                            break;
                        case "PYTHON":
                            software = "PYTHON";
                            file_ext = ".py";
                            break;
                        case "PHOTOSHOP":
                            software = "PHOTOSHOP";
                            file_ext = ".psd";
                            break;
                        case "EXPLORER":
                            software = "EXPLORER";
                            file_ext = ".exe";
                            break;
                        case "MSACCESS":
                            software = "MSACCESS";
                            file_ext = ".accdb";
                            break;
                        case "EDGE":
                            software = "Edge";
                            file_ext = ".exe";
                            // Browser and Windows tasks hide the redo button that the start of
                            // this branch made visible.
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        case "WIN10":
                            software = "Win10";
                            file_ext = ".exe";
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        case "WIN10NET":
                            software = "Win10";
                            file_ext = ".exe";
                            btnRepeat.Visibility = Visibility.Collapsed;
                            break;
                        // Unknown tool codes leave software and file_ext as they were from the
                        // previous question.
                        default:
                            break;
                    }

                    btnAnswer.Visibility = Visibility.Visible;
                    btnFolder.Visibility = Visibility.Visible;
                }
            }

            // Previous and next are taken from the flat question list. At either end they point
            // back to the current question, so the navigation buttons simply redisplay it.
            int cur_i = listLtt.IndexOf(curQuestion);

            int count_i = listLtt.Count;
            if (cur_i > 0)
            {
                preQuestion = listLtt[cur_i - 1];
            }
            else
            {
                preQuestion = curQuestion;
            }

            if (cur_i + 1 < count_i)
            {
                nextQuestion = listLtt[cur_i + 1];
            }
            else
            {
                nextQuestion = curQuestion;
            }


            ResetYangZhang();
        }



        /// <summary>
        /// This handler serves both single-choice and judgement buttons, and the Tag holds the
        /// question group. It writes into curQuestion, so it assumes the clicked button belongs to
        /// the question currently shown.
        /// </summary>
        private void Danxuan_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            string group_name = rb.Tag.ToString();
            if (group_name == "danxuan" || group_name == "panduan")
            {
                SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;
                // The answer is the part of the control name after "o_id_". For judgement
                // questions this gives "1" or "0", and for single choice it gives the option id.
                q.answer = rb.Name.Substring(5);

                // Single-choice and judgement questions are scored all-or-nothing by exact string
                // equality with the standard answer.
                if (q.standard_answer == q.answer)
                {
                    q.score = q.standard_score;
                }
                else
                {
                    q.score = 0;//选择题给0分
                }
            }


            // Bit 1 of status marks the question as answered. The bit is set only once, so
            // repeated clicks do not add 1 again and spill into bit 2, the mark flag.
            if ((curQuestion.status & 1) == 0)
            {
                curQuestion.status = curQuestion.status + 1;
                curQuestionNavButton.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
            }

            // Totals and the answered count are recalculated after every click, so the summary
            // always matches the stored answers.
            TotalScore();
            TotalAnswerStatus();

        }

        /// <summary>
        /// Multiple-choice answers are stored here but not scored. TotalScore is expected to
        /// compare the sorted list.
        /// </summary>
        private void Duoxuan_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox rb = sender as CheckBox;
            string group_name = rb.Tag.ToString();
            if (group_name == "duoxuan")
            {
                SymeTec.Model.learn_question_xuan_full q = (SymeTec.Model.learn_question_xuan_full)curQuestion.data;
                string op = rb.Name.Substring(5);
                if (rb.IsChecked == true)
                {
                    // These membership checks stop an id from being added twice, or removed when
                    // it is not present, if the click and the stored answer already agree.
                    if (!SymeTec.Common.Utils.FindFrom(q.answer, op))
                    {//选上
                        // A newly checked option is added to the list, and the list is re-sorted
                        // on ",". Keeping the order fixed lets the same set of choices always
                        // produce the same string, whatever order they were clicked in.
                        q.answer = SymeTec.Common.Utils.ReSort(SymeTec.Common.Utils.AddFrom(q.answer, op), ",");
                    }
                }
                else
                {
                    if (SymeTec.Common.Utils.FindFrom(q.answer, op))
                    {//选下
                        // An unchecked option is removed from the list, which is then re-sorted so
                        // the stored string stays in its normalised form.
                        q.answer = SymeTec.Common.Utils.ReSort(SymeTec.Common.Utils.DelFrom(q.answer, op), ",");
                    }
                }
            }
            // Setting the answered bit works the same way as in Danxuan_Checked. The bit stays set
            // even when every box is later unchecked.
            if ((curQuestion.status & 1) == 0)
            {
                curQuestion.status = curQuestion.status + 1;
                curQuestionNavButton.Background = new SolidColorBrush(Color.FromRgb(50, 205, 50));
            }

            TotalScore();
            TotalAnswerStatus();

        }




        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            // Navigation first redraws the question, then selects the matching tree node by its n
            // value so the tree stays in step with the view.
            curQuestion = preQuestion;
            ShowQuestion();
            // Every child node of each top-level node is scanned. When several nodes share the
            // same n, the last one found stays selected.
            for (int i = 0; i < testTree.Items.Count; i++)
            {
                TreeViewItem tvi = (TreeViewItem)testTree.Items[i];
                for (int j = 0; j < tvi.Items.Count; j++)
                {
                    TreeViewItem tvij = (TreeViewItem)tvi.Items[j];
                    if (((learn_test_treeview)tvij.Tag).n == curQuestion.n)
                    {
                        tvij.IsSelected = true;
                        treeValue = tvij;
                    }
                }
            }

            // This moves focus to the navigation button of the newly shown question.
            FocusQuestionNavButton();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            curQuestion = nextQuestion;
            ShowQuestion();
            for (int i = 0; i < testTree.Items.Count; i++)
            {
                TreeViewItem tvi = (TreeViewItem)testTree.Items[i];
                for (int j = 0; j < tvi.Items.Count; j++)
                {
                    TreeViewItem tvij = (TreeViewItem)tvi.Items[j];
                    if (((learn_test_treeview)tvij.Tag).n == curQuestion.n)
                    {
                        tvij.IsSelected = true;
                        treeValue = tvij;
                    }
                }
            }

            FocusQuestionNavButton();
        }
    }
}
