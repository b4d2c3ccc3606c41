/*
 * Imports single-answer, multiple-answer and true/false questions from an .xlsx or .docx sheet
 * into three SQLite question tables, and copies blank templates to the desktop. The import runs in
 * two passes. The first pass reads every row into learn_question_xuan_full objects, resolving the
 * 题型 and 分类 columns, building answer and option JSON, and logging each problem to tbMessage. The
 * second pass runs only if every row passed: it gives each question the next id of its own table
 * and inserts it. Any exception, such as a missing column or a non-numeric difficulty, ends the
 * whole import with a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using System.Data;
using System.IO;
using System.Linq;

using SymeTec.Common;
using SymeTec.Model;
using MineVo.BLL;
using MineVo.DBUtility;

using System.Windows;
using System.Windows.Controls;

namespace MineVo
{
    public partial class ImportXuanWindow : Window
    {
        /// <summary>
        /// owner may be null, in which case Owner stays unset.
        /// </summary>
        public ImportXuanWindow(Window owner = null)
        {
            InitializeComponent();
            this.Owner = owner;
        }
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            // The filter limits the dialog to the two formats btnImport_Click can read. ShowDialog
            // returns bool?, so only an explicit true fills the path.
            dialog.Filter = "试题文档|*.xlsx;*.docx";
            if (dialog.ShowDialog() == true)
            {
                txtPath.Text = dialog.FileName;
            }
        }
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int i = 0;
                int j = 0;
                DataTable dt = new DataTable();
                if (txtPath.Text == string.Empty)
                {
                    MessageBox.Show("请选择要导入的数据源...");
                    return;
                }
                else
                {
                    // The reader is chosen by substring, so ".xlsx" anywhere in the path wins over
                    // ".docx". A path containing neither leaves dt as an empty table, which later
                    // reports 数据源为空.
                    if (txtPath.Text.Contains(".xlsx"))
                    {
                        XSpireXls xls = new XSpireXls();
                        xls.Open(txtPath.Text);
                        dt = xls.GetExcel();
                    }
                    else if (txtPath.Text.Contains(".docx"))
                    {
                        XSpireDoc doc = new XSpireDoc();
                        doc.Open(txtPath.Text);
                        dt = doc.GetExcel();
                    }
                }
                // tbMessage is only appended to here, so a second import adds its lines after the
                // earlier run's messages.
                tbMessage.Text += "读取文件...\r\n";
                // Select() with no filter returns every row in table order. Columns are then read
                // by name, so a sheet lacking any expected column throws and is reported through
                // the catch block.
                DataRow[] dr = dt.Select();
                tbMessage.Text += "数据校验开始...\r\n";
                if (dr.Length > 0)
                {
                    // success stays true only if no row fails, and all rows are checked before
                    // deciding. One run therefore lists every problem in the file instead of
                    // stopping at the first.
                    bool success = true;
                    List<learn_question_xuan_full> xf = new List<learn_question_xuan_full>();
                    for (i = 0; i < dr.Length; i++)
                    {
                        learn_question_xuan_full xv = new learn_question_xuan_full();
                        // Reading stops at the first row with a blank 序号, so rows after a gap are
                        // ignored. If the very first row is blank, xf stays empty and the check
                        // after the loop reports it.
                        if (dr[i]["序号"].ToString().Trim() == "")
                        {
                            break;
                        }
                        string type_title = dr[i]["题型"].ToString();

                        // An unknown 题型 leaves element_type null and fails validation. The row is
                        // still added to xf, but the insert pass is never reached.
                        switch (type_title)
                        {
                            case "单选题":
                                xv.element_type = "MultiRadio";
                                break;
                            case "多选题":
                                xv.element_type = "MultiCheckbox";
                                break;
                            case "判断题":
                                xv.element_type = "BoolRadio";
                                break;
                            default: tbMessage.Text += dr[i]["序号"].ToString() + "，题型填写有误，请修复后再试！";
                                success = false;
                                break;
                        }

                        // The category is matched by display_name across three levels of
                        // LoginUser.listCategory: top-level entries, then each entry's children,
                        // then their children, taking the first match in that order. The breaks at
                        // each level end the search as soon as a match is found.
                        XNodeItem category = LoginUser.listCategory.Find(p => p.display_name == dr[i]["分类"].ToString());
                        if (category == null)
                        {
                            foreach (var mb in LoginUser.listCategory)
                            {
                                category = mb.children.Find(p => p.display_name == dr[i]["分类"].ToString());
                                if (category == null)
                                {
                                    foreach (var bk in mb.children)
                                    {
                                        category = bk.children.Find(p => p.display_name == dr[i]["分类"].ToString());
                                        if(category != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (category != null)
                                {
                                    break;
                                }
                            }
                        }
                        if (category == null)
                        {
                            tbMessage.Text += "[" + dr[i]["序号"].ToString() + "]分类不存在！\r\n";
                            success = false;
                        }
                        else
                        {
                            xv.category_id = category.id;
                            xv.category_title = category.display_name;
                            xv.class_list = category.class_list;
                        }
                        xv.content = dr[i]["题干"].ToString();
                        xv.details = dr[i]["详细解析"].ToString();
                        // status, sort_id and fuhe_id get the same fixed values for every imported
                        // question. int.Parse throws on an empty or non-numeric 难度系数, which aborts
                        // the import through the catch block.
                        xv.status = 3;
                        xv.difficulty = int.Parse(dr[i]["难度系数"].ToString());
                        xv.sort_id = 99;
                        xv.user_name = LoginUser.username;
                        xv.fuhe_id = 0;
                        // add_time and update_time share one DateTime.Now reading, so a new
                        // question has identical timestamps.
                        xv.add_time = DateTime.Now;
                        xv.update_time = xv.add_time;
                        if (dr[i]["题型"].ToString() == "单选题" || dr[i]["题型"].ToString() == "多选题")
                        {
                            List<option_keys> ko = new List<option_keys>();
                            // Options come from columns 选项A to 选项F in order, and reading stops at
                            // the first blank one. A question with A, B and C filled and D empty
                            // has three options even if E is filled.
                            char[] ro = new char[] { 'A', 'B', 'C', 'D', 'E', 'F' };
                            for (j = 0; j < 6; j++)
                            {
                                option_keys okey = new option_keys();
                                okey.o_i = j;
                                // q_i is set to 99999999 so the insert loop can replace that text
                                // in options_json with the question's real id once ids are known.
                                okey.q_i = 99999999;
                                okey.t = dr[i]["选项" + ro[j].ToString()].ToString();
                                if (okey.t == "") break;
                                // An option is correct when its upper-case letter appears anywhere
                                // in 标准答案, and its zero-based index is then appended. For example,
                                // 标准答案 "AC" over four options gives i_c 1 for indexes 0 and 2 and
                                // builds "0,2," before Utils.DelLastComma runs.
                                if (dr[i]["标准答案"].ToString().Contains(ro[j]))
                                {
                                    okey.i_c = 1;
                                    xv.standard_answer += j.ToString() + ",";
                                }
                                else
                                {
                                    okey.i_c = 0;
                                }
                                ko.Add(okey);
                            }
                            // ko is empty only when 选项A is blank, since reading stops at the first
                            // empty option.
                            if (ko.Count == 0)
                            {
                                tbMessage.Text += dr[i]["题型"].ToString() + "[" + dr[i]["序号"].ToString() + "]选项数据格式有误！\r\n";
                                success = false;
                            }
                            xv.options_json = JsonHelper.ObjectToJSON(ko);
                        }
                        else if (dr[i]["题型"].ToString() == "判断题")
                        {
                            // True/false answers are stored as "1" for 正确 and "0" for 错误, as
                            // the Word reader already gives them.
                            xv.standard_answer = dr[i]["标准答案"].ToString().Replace("正确", "1").Replace("错误", "0");
                        }
                        xv.standard_answer = Utils.DelLastComma(xv.standard_answer);
                        xf.Add(xv);
                    }

                    if (xf.Count == 0)
                    {
                        tbMessage.Text += "第一条数据序号为空，校验终止！\r\n";
                        return;
                    }

                    if (!success)
                    {
                        tbMessage.Text += "数据校验已完成，校验失败！\r\n";
                        return;
                    }
                    else
                    {
                        tbMessage.Text += "数据校验已完成，校验成功！开始数据导入...\r\n";
                    }

                    // Each question type lives in its own table, all opened with the "spt_"
                    // prefix. New ids are computed per table from that table's current maximum.
                    sqlite_learn_question_xuan xbd = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
                    sqlite_learn_question_xuan xbd2 = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan");
                    sqlite_learn_question_xuan xbd3 = new sqlite_learn_question_xuan("spt_", "learn_question_panduan");
                    j = 0;
                    long long_id_1 = xbd.PrivateMaxId();
                    long long_id_2 = xbd2.PrivateMaxId();
                    long long_id_3 = xbd3.PrivateMaxId();
                    // A table whose max id is 0 or less starts at 1000000001. Otherwise the next
                    // id is max + 1, so a max of 1000000007 gives 1000000008.
                    long new_id_1 = 1000000001;
                    long new_id_2 = 1000000001;
                    long new_id_3 = 1000000001;
                    if (long_id_1 > 0)
                    {
                        new_id_1 = long_id_1 + 1;
                    }
                    if (long_id_2 > 0)
                    {
                        new_id_2 = long_id_2 + 1;
                    }
                    if (long_id_3 > 0)
                    {
                        new_id_3 = long_id_3 + 1;
                    }
                    // j counts every question across all types, so the 第N题 in a failure message is
                    // the question's 1-based position in the file, not its position within its
                    // type.
                    foreach (learn_question_xuan_full mdel2 in xf)
                    {
                        j++;
                        switch (mdel2.element_type)
                        {
                            case "MultiRadio":
                                mdel2.id = (int)new_id_1;
                                mdel2.options_json = mdel2.options_json.Replace("99999999", mdel2.id.ToString());
                                if (xbd.Add(mdel2) > 0)
                                {
                                    // The counter advances only after a successful Add, so a
                                    // failed question's id is reused by the next question of the
                                    // same type.
                                    new_id_1++;
                                }
                                else
                                {
                                    tbMessage.Text += "[第" + j.ToString() + "题]导入失败！\r\n";
                                }
                                break;
                            case "MultiCheckbox":
                                mdel2.id = (int)new_id_2;
                                mdel2.options_json = mdel2.options_json.Replace("99999999", mdel2.id.ToString());
                                if (xbd2.Add(mdel2) > 0)
                                {
                                    new_id_2++;
                                }
                                else
                                {
                                    tbMessage.Text += "[第" + j.ToString() + "题]导入失败！\r\n";
                                }
                                break;
                            case "BoolRadio":
                                mdel2.id = (int)new_id_3;
                                // True/false questions never get options_json in the first pass,
                                // so it is null here and the replace is skipped.
                                if (mdel2.options_json != null)
                                {
                                    mdel2.options_json = mdel2.options_json.Replace("99999999", mdel2.id.ToString());
                                }
                                if (xbd3.Add(mdel2) > 0)
                                {
                                    new_id_3++;
                                }
                                else
                                {
                                    tbMessage.Text += "[第" + j.ToString() + "题]导入失败！\r\n";
                                }
                                break;
                        }
                    }
                }
                else
                {
                    tbMessage.Text += "数据源为空！\r\n";
                    return;
                }
                // This line is reached once the insert loop ends, whatever the individual Add
                // results were. Per-question failures appear only as the earlier 导入失败 lines.
                tbMessage.Text += "导入成功！\r\n";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误提示");
            }
        }
        private void btnXlsxDownload_Click(object sender, RoutedEventArgs e)
        {
            ArrayList listview = new ArrayList();
            string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Copies the bundled template from LoginUser.cache_path to the desktop, adding a
            // Utils.GetRamCode() suffix to the name. Overwrite is true, so an existing file of the
            // same name is replaced.
            File.Copy(LoginUser.cache_path + "模板_单选题多选题判断题模板.xlsx", path + "\\模板_单选题多选题判断题模板" + Utils.GetRamCode() + ".xlsx", true);
        }

        private void btnDocxDownload_Click(object sender, RoutedEventArgs e)
        {
            ArrayList listview = new ArrayList();
            string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Same copy as the .xlsx handler, for the Word template.
            File.Copy(LoginUser.cache_path + "模板_单选题多选题判断题模板.docx", path + "\\模板_单选题多选题判断题模板" + Utils.GetRamCode() + ".docx", true);
        }
    }
}
