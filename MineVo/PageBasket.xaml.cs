/*
 * A WPF page that lists one type of question from a basket in DataGrid_TaskList, and lets the user
 * swap a question for a random one from the same category, remove a question, or tick every row's
 * check box. The type is held in tx, and the rows are kept in dt, which every handler rebuilds or
 * edits. After each swap or removal, the new table is written back to the matching dt* field of
 * the hosting TestPreviewWindow. Outside edit mode it is also written to the matching LoginUser
 * basket. Question rows come from the learn_question_* business classes or their sqlite_ versions,
 * chosen by LoginUser.sysUserType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;
using SymeTec.Common;

namespace MineVo
{
    /// <summary>
    /// PageBasket.xaml 的交互逻辑
    /// </summary>

    public partial class PageBasket : Page
    {
        /// <summary>
        /// When true, swaps and removals update only the hosting window's tables and leave the
        /// LoginUser baskets untouched.
        /// </summary>
        private bool is_edit = false;
        /// <summary>
        /// Rows currently shown in the grid. Each row needs at least id, element_type, category_id
        /// and standard_score, because the handlers below read these columns.
        /// </summary>
        public DataTable dt = new DataTable();
        private System.Collections.Generic.List<SymeTec.Model.match_table> listMT = new System.Collections.Generic.List<SymeTec.Model.match_table>();
        private System.Collections.Generic.List<SymeTec.Model.learn_question_xuan> listLQJ = new System.Collections.Generic.List<SymeTec.Model.learn_question_xuan>();
        /// <summary>
        /// Type key ("danxuan", "duoxuan", "panduan" or "jiexi") that picks which window table and
        /// basket the handlers write to; any other value updates neither.
        /// </summary>
        public string tx = string.Empty;
        /// <summary>
        /// Header check box, remembered from the last CheckBox_SelectAll call.
        /// </summary>
        private CheckBox cbHeader = new CheckBox();

        /// <summary>
        /// With a null dtData, dt stays an empty table with no columns and the grid's ItemsSource
        /// is left unset. Otherwise the grid is bound to the table that ReDoQuestionData returns.
        /// </summary>
        public PageBasket(string tx, System.Data.DataTable dtData, bool is_edit)
        {
            InitializeComponent();
            System.Windows.SystemParameters.PrimaryScreenWidth.ToString();//得到屏幕整体宽度
            System.Windows.SystemParameters.PrimaryScreenHeight.ToString();//得到屏幕整体高度         
            this.is_edit = is_edit;
            this.tx = tx;
            if (dtData != null)
            {
                dt = DataLoadHelper.ReDoQuestionData(dtData);
                DataGrid_TaskList.ItemsSource = dt.DefaultView;
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Passed unchanged as the field filter argument of every GetRndList call below.
            string fields = "id<=1000000000";

            StringBuilder sidlist = new StringBuilder();
            // Stays this detached blank row if no row's id matches the button's Tag.
            DataRow drNew = dt.NewRow();
            // The button's Tag carries the id of the row it sits on, so the Tag must parse as an
            // Int32.
            int thisid = Int32.Parse(((Button)sender).Tag.ToString());
            // Builds a comma-wrapped list of the quoted ids already in the basket; for ids 3 and 7
            // it becomes ",'3','7',". The list is passed to GetRndList along with the clicked
            // row's category_id.
            sidlist.Append(",");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Int32.Parse(dt.Rows[i]["id"].ToString()) == thisid)
                    drNew = dt.Rows[i];
                sidlist.AppendFormat("'{0}',", dt.Rows[i]["id"].ToString());

            }
          
            // Starts with no tables and is replaced only when sysUserType matches one of the two
            // user types checked in each branch.
            DataSet ds = new DataSet();
            //选择题类型
            if (drNew["element_type"].ToString() == "MultiRadio")
            {
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.已绑定用户)
                {
                    ds = (new MineVo.BLL.learn_question_xuan("spt_", "learn_question_danxuan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.临时用户)
                {
                    ds = (new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);
                }

                // No candidate was returned, so the basket, grid and window are left as they were.
                if (ds.Tables[0].Rows.Count == 0)
                    return;

                DataRow dr = ds.Tables[0].Rows[0];
                string content = dr["content"].ToString();
                string options_json = dr["options_json"].ToString();
                string standard_answer = dr["standard_answer"].ToString();
                string details = dr["details"].ToString();
                // Only non-empty fields are decrypted. The empty catch means a failing Decrypt
                // leaves the fields already done decrypted and the rest as fetched.
                try
                {
                    if (content != string.Empty)
                        dr["content"] = DESEncrypt.Decrypt(content);
                    if (options_json != string.Empty)
                        dr["options_json"] = DESEncrypt.Decrypt(options_json);
                    if (standard_answer != string.Empty)
                        dr["standard_answer"] = DESEncrypt.Decrypt(standard_answer);
                    if (details != string.Empty)
                        dr["details"] = DESEncrypt.Decrypt(details);
                }
                catch { }
            }
            else if (drNew["element_type"].ToString() == "MultiCheckbox")
            {

                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.已绑定用户)
                {
                    ds = (new MineVo.BLL.learn_question_xuan("spt_", "learn_question_duoxuan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.临时用户)
                {
                    ds = (new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);

                }

                if (ds.Tables[0].Rows.Count == 0)
                    return;

                // Same steps as the MultiRadio branch, against the learn_question_duoxuan table.
                DataRow dr = ds.Tables[0].Rows[0];
                string content = dr["content"].ToString();
                string options_json = dr["options_json"].ToString();
                string standard_answer = dr["standard_answer"].ToString();
                string details = dr["details"].ToString();
                try
                {
                    if (content != string.Empty)
                        dr["content"] = DESEncrypt.Decrypt(content);
                    if (options_json != string.Empty)
                        dr["options_json"] = DESEncrypt.Decrypt(options_json);
                    if (standard_answer != string.Empty)
                        dr["standard_answer"] = DESEncrypt.Decrypt(standard_answer);
                    if (details != string.Empty)
                        dr["details"] = DESEncrypt.Decrypt(details);
                }
                catch { }
            }
            else if (drNew["element_type"].ToString() == "BoolRadio")
            {
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.已绑定用户)
                {
                    ds = (new MineVo.BLL.learn_question_xuan("spt_", "learn_question_panduan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.临时用户)
                {
                    ds = (new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);

                }

                if (ds.Tables[0].Rows.Count == 0)
                    return;

                // Same steps as the MultiRadio branch, against the learn_question_panduan table.
                DataRow dr = ds.Tables[0].Rows[0];
                string content = dr["content"].ToString();
                string options_json = dr["options_json"].ToString();
                string standard_answer = dr["standard_answer"].ToString();
                string details = dr["details"].ToString();
                try
                {
                    if (content != string.Empty)
                        dr["content"] = DESEncrypt.Decrypt(content);
                    if (options_json != string.Empty)
                        dr["options_json"] = DESEncrypt.Decrypt(options_json);
                    if (standard_answer != string.Empty)
                        dr["standard_answer"] = DESEncrypt.Decrypt(standard_answer);
                    if (details != string.Empty)
                        dr["details"] = DESEncrypt.Decrypt(details);
                }
                catch { }
            }
            else
            {
                if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.已绑定用户)
                {
                    ds = (new MineVo.BLL.learn_question_jiexi("spt_")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);
                }
                else if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.临时用户)
                {
                    ds = (new MineVo.BLL.sqlite_learn_question_jiexi("spt_")).GetRndList(Int32.Parse(drNew["category_id"].ToString()), sidlist.ToString(), "", 1, fields, 0);

                }

                if (ds.Tables[0].Rows.Count == 0)
                    return;

                // Rows of this kind carry one encrypted column, content_details, rather than the
                // four decrypted above.
                DataRow dr = ds.Tables[0].Rows[0];
                string content_details = dr["content_details"].ToString();
                try
                {
                    if (content_details != string.Empty)
                        dr["content_details"] = DESEncrypt.Decrypt(content_details);
                }
                catch { }
            }
            DataLoadHelper.ReDoQuestionData(ds.Tables[0]);
            
            // Clone copies the schema without rows. The loop rebuilds the table in the original
            // order, so the new question takes the clicked row's position.
            DataTable dtNew = dt.Clone();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Int32.Parse(dt.Rows[i]["id"].ToString()) == thisid)
                {
                    // The replacement keeps the clicked row's standard_score, so a swap doesn't
                    // change the score assigned to that slot.
                    ds.Tables[0].Rows[0]["standard_score"] = dt.Rows[i]["standard_score"].ToString();
                    dtNew.ImportRow(ds.Tables[0].Rows[0]);
                }

                else
                    dtNew.ImportRow(dt.Rows[i]);

            }
            // A new table object replaces dt, so every reference to the old table is repointed
            // below.
            this.dt = dtNew;
            this.DataGrid_TaskList.ItemsSource = dt.DefaultView;
            // The cast assumes this page is hosted inside a TestPreviewWindow.
            TestPreviewWindow thisPage = (TestPreviewWindow)Window.GetWindow(this);
            // Outside edit mode the new table is stored in both the window and LoginUser, so the
            // basket keeps the swap. In edit mode only the window's copy changes.
            if (this.is_edit == false)
            {
                if (tx == "danxuan")
                {
                    thisPage.dtDanxuan = dtNew;
                    LoginUser.danxuanBasket = dtNew;
                }
                else if (tx == "duoxuan")
                {
                    thisPage.dtDuoxuan = dtNew;
                    LoginUser.duoxuanBasket = dtNew;
                }
                else if (tx == "panduan")
                {
                    thisPage.dtPanduan = dtNew;
                    LoginUser.panduanBasket = dtNew;
                }
                else if (tx == "jiexi")
                {
                    thisPage.dtJiexi = dtNew;
                    LoginUser.jiexiBasket = dtNew;
                }
            }
            else
            {
                if (tx == "danxuan")
                {
                    thisPage.dtDanxuan = dtNew;
                }
                else if (tx == "duoxuan")
                {
                    thisPage.dtDuoxuan = dtNew;
                }
                else if (tx == "panduan")
                {
                    thisPage.dtPanduan = dtNew;
                }
                else if (tx == "jiexi")
                {
                    thisPage.dtJiexi = dtNew;
                }
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the row id, as in btnRefresh_Click.
            int thisid = Int32.Parse(((Button)sender).Tag.ToString());
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Int32.Parse(dt.Rows[i]["id"].ToString()) == thisid)
                {
                    // Only the first row with a matching id is deleted, because of the break.
                    dt.Rows[i].Delete();
                    break;
                }
            }
            // AcceptChanges finalizes the deletion, so the row leaves dt.Rows and Rows.Count below
            // no longer counts it.
            dt.AcceptChanges();
            this.DataGrid_TaskList.ItemsSource = dt.DefaultView;
            TestPreviewWindow thisPage = (TestPreviewWindow)Window.GetWindow(this);
            if (this.is_edit == false)
            {
                if (tx == "danxuan")
                {
                    // The same dt object is shared by the page, the window and the LoginUser
                    // basket, so later edits to dt show up in all three.
                    thisPage.dtDanxuan = dt;
                    LoginUser.danxuanBasket = dt;
                }
                else if (tx == "duoxuan")
                {
                    thisPage.dtDuoxuan = dt;
                    LoginUser.duoxuanBasket = dt;
                }
                else if (tx == "panduan")
                {
                    thisPage.dtPanduan = dt;
                    LoginUser.panduanBasket = dt;
                }
                else if (tx == "jiexi")
                {
                    thisPage.dtJiexi = dt;
                    LoginUser.jiexiBasket = dt;
                }
                // The badge shows the row count summed over the four baskets, skipping null ones;
                // for counts 3, 0, 2 and null the badge reads "5" and btnDuoxuan is disabled.
                // Buttons are only disabled here, never re-enabled.
                int total = 0;
                if (LoginUser.danxuanBasket != null)
                {
                    total += LoginUser.danxuanBasket.Rows.Count;
                    if (LoginUser.danxuanBasket.Rows.Count == 0)
                        thisPage.btnDanxuan.IsEnabled = false;
                }
                if (LoginUser.duoxuanBasket != null)
                {
                    total += LoginUser.duoxuanBasket.Rows.Count;
                    if (LoginUser.duoxuanBasket.Rows.Count == 0)
                        thisPage.btnDuoxuan.IsEnabled = false;
                }
                if (LoginUser.panduanBasket != null)
                {
                    total += LoginUser.panduanBasket.Rows.Count;
                    if (LoginUser.panduanBasket.Rows.Count == 0)
                        thisPage.btnPanduan.IsEnabled = false;
                }
                if (LoginUser.jiexiBasket != null)
                {
                    total += LoginUser.jiexiBasket.Rows.Count;
                    if (LoginUser.jiexiBasket.Rows.Count == 0)
                        thisPage.btnJiexi.IsEnabled = false;
                }
                thisPage.badgedCreate.Badge = total.ToString();
            }
            else
            {
                if (tx == "danxuan")
                {
                    thisPage.dtDanxuan = dt;
                }
                else if (tx == "duoxuan")
                {
                    thisPage.dtDuoxuan = dt;
                }
                else if (tx == "panduan")
                {
                    thisPage.dtPanduan = dt;
                }
                else if (tx == "jiexi")
                {
                    thisPage.dtJiexi = dt;
                }
                // Same total and button rule as above, but counted from the window's own tables,
                // because edit mode leaves the LoginUser baskets unchanged.
                int total = 0;
                if (thisPage.dtDanxuan != null)
                {
                    total += thisPage.dtDanxuan.Rows.Count;
                    if (thisPage.dtDanxuan.Rows.Count == 0)
                        thisPage.btnDanxuan.IsEnabled = false;
                }
                if (thisPage.dtDuoxuan != null)
                {
                    total += thisPage.dtDuoxuan.Rows.Count;
                    if (thisPage.dtDuoxuan.Rows.Count == 0)
                        thisPage.btnDuoxuan.IsEnabled = false;
                }
                if (thisPage.dtPanduan != null)
                {
                    total += thisPage.dtPanduan.Rows.Count;
                    if (thisPage.dtPanduan.Rows.Count == 0)
                        thisPage.btnPanduan.IsEnabled = false;
                }
                if (thisPage.dtJiexi != null)
                {
                    total += thisPage.dtJiexi.Rows.Count;
                    if (thisPage.dtJiexi.Rows.Count == 0)
                        thisPage.btnJiexi.IsEnabled = false;
                }
                thisPage.badgedCreate.Badge = total.ToString();
            }
        }

        private void CheckBox_SelectAll(object sender, RoutedEventArgs e)
        {
            // Stored so that every row check box copies this header box's current IsChecked.
            cbHeader = (CheckBox)sender;
            //每行数据，根据行数，遍历，赋值
            for (int i = 0; i < DataGrid_TaskList.Items.Count; i++)
            {
                //获取到一个DataGridRow
                var dgr = (DataGridRow)DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i);
                // ContainerFromIndex returns null for rows whose container has not been generated,
                // such as rows scrolled out of view, so those rows are skipped and their check
                // boxes keep their state.
                if (dgr == null) continue;
                //这个cc里面就包含有CheckBox和Content的对象了。
                var cc = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dgr);
                //在ContentPresenter中，找一个CheckBox（前提是，控件被创建在ContentPresenter中）
                var checkbox = cc.ContentTemplate.FindName("myCB", cc) as CheckBox;
                // The first column's cell template must contain a CheckBox named myCB; the cast on
                // cc and the FindName lookup depend on it.
                checkbox.IsChecked = cbHeader.IsChecked;//根据表头CheckBox选中状态，设置子CheckBox选中状态
            }
        }
    }
}
