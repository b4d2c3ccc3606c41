/*
 * Edits one stored question in a window: the constructor picks a table from LoginUser.cur_tx
 * ("danxuan", "duoxuan" or "panduan"), loads the record by id through sqlite_learn_question_xuan,
 * and fills the text boxes, answer marks, image preview and category combo boxes from it. For
 * "duoxuan" and "panduan" the constructor replaces the contents of the gridOption panels with new
 * check boxes or radio buttons, and btnSave_Click later reads them back as Children[0], so both
 * methods depend on that layout. The model and listOptions fields are shared: btnSave_Click writes
 * the edited values into the same model, rebuilds listOptions into options_json, copies any newly
 * chosen image into the cache folder and saves through Update. btnUploadImage_Click only previews
 * a file and records its path; the copy happens on save.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SymeTec.Model;
using MineVo.BLL;
using SymeTec.Common;
using System.IO;
using System.Windows.Media.Imaging;

namespace MineVo
{
    /// <summary>
    /// EditXuanWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditXuanWindow : Window
    {
        /// <summary>
        /// The record being edited; the constructor replaces it with the loaded row and
        /// btnSave_Click overwrites its fields in place before passing it to Update, so its id and
        /// img_url carry over from load to save.
        /// </summary>
        private learn_question_xuan_full model = new learn_question_xuan_full();
        /// <summary>
        /// Options decoded from options_json on load; btnSave_Click clears and rebuilds it, and for
        /// "panduan" nothing is added, so an empty list is serialized.
        /// </summary>
        private List<option_keys> listOptions = new List<option_keys>();

        /// <summary>
        /// Builds the form for record id; the branch taken depends on LoginUser.cur_tx, and
        /// btnSave_Click switches on the same value, so if it changed while the window is open the
        /// save would pick another table and cast the option controls to the wrong type.
        /// </summary>
        public EditXuanWindow(int id, string tx, Window owner = null)
        {
            InitializeComponent();
            // owner may be null, in which case the window has no owner.
            this.Owner = owner;

            switch (LoginUser.cur_tx)
            {
                case "danxuan":
                    // Loads the record from the "learn_question_danxuan" table, with the "spt_"
                    // prefix handed to the data class.
                    model = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan").GetModel(id);

                    // Each option_keys holds its text in t and marks a correct option with i_c ==
                    // 1; the six checks below fill only as many rows as the list has, so a list of
                    // three leaves txtOption4 to txtOption6 as the layout set them.
                    listOptions = JsonHelper.JSONToObject<List<option_keys>>(model.options_json);
                    if (listOptions.Count >= 1)
                    {
                        txtOption1.Text = listOptions[0].t;
                        if (listOptions[0].i_c == 1)
                        {
                            rb1.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 2)
                    {
                        txtOption2.Text = listOptions[1].t;
                        if (listOptions[1].i_c == 1)
                        {
                            rb2.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 3)
                    {
                        txtOption3.Text = listOptions[2].t;
                        if (listOptions[2].i_c == 1)
                        {
                            rb3.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 4)
                    {
                        txtOption4.Text = listOptions[3].t;
                        if (listOptions[3].i_c == 1)
                        {
                            rb4.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 5)
                    {
                        txtOption5.Text = listOptions[4].t;
                        if (listOptions[4].i_c == 1)
                        {
                            rb5.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 6)
                    {
                        txtOption6.Text = listOptions[5].t;
                        if (listOptions[5].i_c == 1)
                        {
                            rb6.IsChecked = true;
                        }
                    }
                    break;
                case "duoxuan":
                    //多选
                    CheckBox _cbOption1 = new CheckBox();
                    // Each gridOptionN is emptied and given one new CheckBox; btnSave_Click casts
                    // gridOptionN.Children[0] to CheckBox, so the box must stay the first child.
                    _cbOption1.Name = "cbOption1";
                    _cbOption1.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption1.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption1.Children.Clear();
                    gridOption1.Children.Add(_cbOption1);

                    CheckBox _cbOption2 = new CheckBox();
                    _cbOption2.Name = "cbOption2";
                    _cbOption2.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption2.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption2.Children.Clear();
                    gridOption2.Children.Add(_cbOption2);

                    CheckBox _cbOption3 = new CheckBox();
                    _cbOption3.Name = "cbOption3";
                    _cbOption3.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption3.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption3.Children.Clear();
                    gridOption3.Children.Add(_cbOption3);

                    CheckBox _cbOption4 = new CheckBox();
                    _cbOption4.Name = "cbOption4";
                    _cbOption4.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption4.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption4.Children.Clear();
                    gridOption4.Children.Add(_cbOption4);

                    CheckBox _cbOption5 = new CheckBox();
                    _cbOption5.Name = "cbOption5";
                    _cbOption5.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption5.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption5.Children.Clear();
                    gridOption5.Children.Add(_cbOption5);

                    CheckBox _cbOption6 = new CheckBox();
                    _cbOption6.Name = "cbOption6";
                    _cbOption6.Margin = new Thickness(0, 0, 10, 0);
                    _cbOption6.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption6.Children.Clear();
                    gridOption6.Children.Add(_cbOption6);

                    // The record is loaded after the boxes exist so the checks below can tick them
                    // through the local references.
                    model = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").GetModel(id);

                    listOptions = JsonHelper.JSONToObject<List<option_keys>>(model.options_json);
                    if (listOptions.Count >= 1)
                    {
                        txtOption1.Text = listOptions[0].t;
                        if (listOptions[0].i_c == 1)
                        {
                            _cbOption1.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 2)
                    {
                        txtOption2.Text = listOptions[1].t;
                        if (listOptions[1].i_c == 1)
                        {
                            _cbOption2.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 3)
                    {
                        txtOption3.Text = listOptions[2].t;
                        if (listOptions[2].i_c == 1)
                        {
                            _cbOption3.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 4)
                    {
                        txtOption4.Text = listOptions[3].t;
                        if (listOptions[3].i_c == 1)
                        {
                            _cbOption4.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 5)
                    {
                        txtOption5.Text = listOptions[4].t;
                        if (listOptions[4].i_c == 1)
                        {
                            _cbOption5.IsChecked = true;
                        }
                    }
                    if (listOptions.Count >= 6)
                    {
                        txtOption6.Text = listOptions[5].t;
                        if (listOptions[5].i_c == 1)
                        {
                            _cbOption6.IsChecked = true;
                        }
                    }
                    break;
                case "panduan":
                    // Loads the record from the "learn_question_panduan" table; its answer comes
                    // from standard_answer rather than from options_json.
                    model = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan").GetModel(id);

                    // Both radio buttons share GroupName "gnOption", so checking one unchecks the
                    // other; they take the first child slot of gridOption1 and gridOption2, where
                    // btnSave_Click looks for them.
                    RadioButton _rbOption1 = new RadioButton();
                    _rbOption1.Name = "rbOption1";
                    _rbOption1.GroupName = "gnOption";
                    _rbOption1.Margin = new Thickness(0, 0, 10, 0);
                    _rbOption1.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption1.Children.Clear();
                    gridOption1.Children.Add(_rbOption1);

                    RadioButton _rbOption2 = new RadioButton();
                    _rbOption2.Name = "rbOption1";
                    _rbOption2.GroupName = "gnOption";
                    _rbOption2.Margin = new Thickness(0, 0, 10, 0);
                    _rbOption2.HorizontalAlignment = HorizontalAlignment.Right;
                    gridOption2.Children.Clear();
                    gridOption2.Children.Add(_rbOption2);

                    // The two answer texts are fixed and disabled, so the user only chooses which
                    // one is right.
                    txtOption1.Text = "正确";
                    txtOption1.IsEnabled = false;
                    txtOption2.Text = "错误";
                    txtOption2.IsEnabled = false;

                    // standard_answer "1" checks the first button; any other value, including null
                    // or empty, checks the second.
                    if (model.standard_answer == "1")
                    {
                        _rbOption1.IsChecked = true;
                    }
                    else
                    {
                        _rbOption2.IsChecked = true;
                    }

                    // Rows three to six and the gridOption33 to gridOption66 panels are emptied,
                    // leaving only the two answer rows.
                    gridOption3.Children.Clear();
                    gridOption33.Children.Clear();
                    gridOption4.Children.Clear();
                    gridOption44.Children.Clear();
                    gridOption5.Children.Clear();
                    gridOption55.Children.Clear();
                    gridOption6.Children.Clear();
                    gridOption66.Children.Clear();

                    break;
            }

            #region 图片
            // The image path is stored relative to LoginUser.cache_path; the preview and the file
            // name appear only when the file exists there.
            if (File.Exists(LoginUser.cache_path + model.img_url))
            {
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad reads the whole file during EndInit and releases it, which lets
                // btnSave_Click delete the old file after a successful save even though the
                // preview showed it.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.UriSource = new Uri(LoginUser.cache_path + model.img_url, UriKind.Absolute);
                bi.EndInit();
                imageQuestionImage.Source = bi;
                txtQuestionImage.Text = model.img_url;
            }
            #endregion

            #region 课程列表
            // The counter marks the first subject so it is selected by default; the box is then
            // disabled, so only the chapter can be changed.
            int i = 0;
            // Subjects come from the children of the first entry of LoginUser.listCategory; each
            // item's Tag holds the node id that btnSave_Click parses back with int.Parse.
            foreach (XNodeItem dt in LoginUser.listCategory[0].children)
            {
                i++;
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = dt.display_name;
                cbi.Tag = dt.id;
                if (i == 1)
                {
                    cbi.IsSelected = true;
                }
                cbSubject.Items.Add(cbi);
            }
            cbSubject.IsEnabled = false;
            #endregion

            txtContent.Text = model.content;
            txtDetails.Text = model.details;            
        }

        /// <summary>
        /// Picks the category, writes the form values into model, builds options_json and
        /// standard_answer per question type, copies a new image if one was chosen, then saves; any
        /// exception is shown in a message box and the window stays open.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int cid = 0; string ct = string.Empty;
                // A selected chapter wins over the subject for category_id and category_title;
                // with neither selected the subject box gets focus and nothing is saved.
                if (cbChapter.SelectedItem == null)
                {
                    if (cbSubject.SelectedItem == null)
                    {
                        cbSubject.Focus();
                        return;
                    }
                    else
                    {
                        cid = int.Parse(((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString());
                        ct = ((ComboBoxItem)cbSubject.SelectedItem).Content.ToString();
                    }
                }
                else
                {
                    cid = int.Parse(((ComboBoxItem)cbChapter.SelectedItem).Tag.ToString());
                    ct = ((ComboBoxItem)cbChapter.SelectedItem).Content.ToString();
                }

                model.category_id = cid;
                model.category_title = ct;

                // class_list wraps the ids in commas: first-level id 3, subject 12 and chapter 45
                // give ",3,12,45,", and without a chapter ",3,12,".
                string cl = ",";
                cl = cl + LoginUser.cur_first_level_category_id;
                cl = cl + "," + ((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString();
                if (cbChapter.SelectedItem != null)
                {
                    cl = cl + "," + ((ComboBoxItem)cbChapter.SelectedItem).Tag.ToString();
                }
                cl = cl + ",";
                model.class_list = cl;

                //提取信息
                string content = txtContent.Text.Trim();
                // Texts are trimmed; in the loops below the first option whose text is empty ends
                // the option list.
                string option1 = txtOption1.Text.Trim();
                string option2 = txtOption2.Text.Trim();
                string option3 = txtOption3.Text.Trim();
                string option4 = txtOption4.Text.Trim();
                string option5 = txtOption5.Text.Trim();
                string option6 = txtOption6.Text.Trim();

                MineVo.BLL.sqlite_learn_question_xuan dr = null;
                // listOptions is cleared for every type, so "panduan" saves an empty options list.
                listOptions.Clear();
                switch (LoginUser.cur_tx)
                {
                    case "danxuan":
                        listOptions.Clear();
                        dr = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
                        // Walks the six rows in order, setting o_i to the row index and q_i to the
                        // record id; the loop stops at the first blank row, so with texts in rows
                        // 1, 2 and 4 only rows 1 and 2 are kept.
                        for (int n = 0; n < 6; n++)
                        {
                            option_keys op = new option_keys();
                            op.o_i = n;
                            op.q_i = model.id;
                            if (n == 0)
                            {
                                op.t = option1;
                                // Convert.ToBoolean turns a null IsChecked into false.
                                if (Convert.ToBoolean(rb1.IsChecked))
                                {
                                    op.i_c = 1;
                                    // standard_answer takes the zero-based index of the checked
                                    // row, so checking rb3 stores "2".
                                    model.standard_answer = n.ToString();
                                }
                            }
                            else if (n == 1)
                            {
                                op.t = option2;
                                if (Convert.ToBoolean(rb2.IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = n.ToString();
                                }
                            }
                            else if (n == 2)
                            {
                                op.t = option3;
                                if (Convert.ToBoolean(rb3.IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = n.ToString();
                                }
                            }
                            else if (n == 3)
                            {
                                op.t = option4;
                                if (Convert.ToBoolean(rb4.IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = n.ToString();
                                }
                            }
                            else if (n == 4)
                            {
                                op.t = option5;
                                if (Convert.ToBoolean(rb5.IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = n.ToString();
                                }
                            }
                            else if (n == 5)
                            {
                                op.t = option6;
                                if (Convert.ToBoolean(rb6.IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = n.ToString();
                                }
                            }

                            if (op.t.Trim() == string.Empty) break;
                            listOptions.Add(op);
                        }
                        break;
                    case "duoxuan":
                        listOptions.Clear();
                        // Reset first because indexes are appended; checking rows one and three
                        // gives "0,2," before Utils.DelLastComma is applied.
                        model.standard_answer = string.Empty;
                        dr = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan");
                        for (int n = 0; n < 6; n++)
                        {
                            option_keys op = new option_keys();
                            op.o_i = n;
                            op.q_i = model.id;
                            if (n == 0)
                            {
                                op.t = option1;
                                // The cast relies on the CheckBox the constructor placed as the
                                // first child of gridOption1.
                                if (Convert.ToBoolean(((CheckBox)gridOption1.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }
                            else if (n == 1)
                            {
                                op.t = option2;
                                if (Convert.ToBoolean(((CheckBox)gridOption2.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }
                            else if (n == 2)
                            {
                                op.t = option3;
                                if (Convert.ToBoolean(((CheckBox)gridOption3.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }
                            else if (n == 3)
                            {
                                op.t = option4;
                                if (Convert.ToBoolean(((CheckBox)gridOption4.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }
                            else if (n == 4)
                            {
                                op.t = option5;
                                if (Convert.ToBoolean(((CheckBox)gridOption5.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }
                            else if (n == 5)
                            {
                                op.t = option6;
                                if (Convert.ToBoolean(((CheckBox)gridOption6.Children[0]).IsChecked))
                                {
                                    op.i_c = 1;
                                    model.standard_answer = model.standard_answer + n.ToString();
                                    model.standard_answer = model.standard_answer + ",";
                                }
                            }

                            if (op.t.Trim() == string.Empty) break;
                            listOptions.Add(op);
                        }
                        model.standard_answer = Utils.DelLastComma(model.standard_answer);
                        break;
                    case "panduan":
                        dr = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan");
                        // Checking the first button stores "1" and the second "0", matching how
                        // the constructor reads standard_answer back; with neither checked the
                        // loaded value remains.
                        if (Convert.ToBoolean(((RadioButton)gridOption1.Children[0]).IsChecked)) { model.standard_answer = "1"; }
                        if (Convert.ToBoolean(((RadioButton)gridOption2.Children[0]).IsChecked)) { model.standard_answer = "0"; }
                        break;
                }
                model.content = content;
                model.details = txtDetails.Text.Trim();
                // options_json is rebuilt from listOptions, replacing the options that were
                // loaded.
                model.options_json = JsonHelper.ObjectToJSON(listOptions);

                //图片
                string old_img = string.Empty;
                string orig_img = string.Empty;
                string new_img = string.Empty;

                // A non-empty txtQuestionImageNew means btnUploadImage_Click picked a new file;
                // otherwise img_url keeps its loaded value.
                if (txtQuestionImageNew.Text != "")
                {
                    orig_img = txtQuestionImageNew.Text;
                    new_img = string.Empty;
                    bool copied = false;
                    try
                    {
                        // The target folder is cache_path followed by cur_major_callindex, cur_tx
                        // and the record id, and is created when absent.
                        if (!Directory.Exists(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + model.id + "\\"))
                        {
                            Directory.CreateDirectory(LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + model.id + "\\");
                        }
                        // The file name is Utils.GetDateNumber(18) followed by a dot and the
                        // extension Utils.GetFileExt takes from the picked file.
                        new_img = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + model.id + "\\" + Utils.GetDateNumber(18) + "." + Utils.GetFileExt(txtQuestionImageNew.Text);
                        // File.Copy without overwrite throws if the target already exists; that
                        // lands in the catch below.
                        File.Copy(orig_img, new_img);
                        copied = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed copy shows its message and returns before Update, so nothing is
                        // written, though model already holds the edited values in memory.
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    finally
                    {
                        // When the copy succeeded, the old path is remembered and img_url takes
                        // the new path with cache_path removed.
                        if (copied)
                        {
                            old_img = model.img_url;
                            model.img_url = new_img.Replace(LoginUser.cache_path, "");
                        }
                    }
                }

                // The previous image is removed and the window closed only after Update succeeds,
                // so a failed save does not lose the old file.
                if (dr.Update(model))
                {
                    if (old_img != string.Empty)
                    {
                        File.Delete(LoginUser.cache_path + old_img);
                    }
                    this.Close();
                }
                else
                {
                    // When Update fails, the copied file is deleted again.
                    File.Delete(new_img);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds cbChapter from the children of the subject whose id matches the selected Tag,
        /// preselecting the chapter whose id equals model.category_id so an edited question shows
        /// its saved chapter; an id not found leaves cbChapter empty.
        /// </summary>
        private void cbSubject_SelectionIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int selectedId = int.Parse(((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString());
            XNodeItem item = LoginUser.listCategory[0].children.Find(p => p.id == selectedId);
            cbChapter.Items.Clear();
            if (item != null)
            {
                foreach (XNodeItem dt in item.children)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = dt.display_name;
                    cbi.Tag = dt.id;
                    if (dt.id == model.category_id)
                    {
                        cbi.IsSelected = true;
                    }
                    cbChapter.Items.Add(cbi);
                }
            }
        }

        private void cbChapter_SelectionIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling Update, so the stored record stays as it was loaded.
            this.Close();
        }

        /// <summary>
        /// Lets the user pick a .jpg or .png file, previews it and stores its full path in
        /// txtQuestionImageNew; the file is copied into the cache folder only by btnSave_Click.
        /// </summary>
        private void btnUploadImage_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "试题文档|*.jpg;*.png";
            if (dialog.ShowDialog() == true)
            {
                #region 图片
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad reads the picked file at once, so the file is not held open while the
                // window stays up.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.UriSource = new Uri(dialog.FileName, UriKind.Absolute);
                bi.EndInit();
                imageQuestionImage.Source = bi;
                txtQuestionImageNew.Text = dialog.FileName;
                #endregion
            }
        }
    }
}
