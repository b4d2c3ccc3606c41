/*
 * Lists exam questions of one question type for the category picked in the tree, taken from one of
 * four sources (the local SQLite store, a school database, the online question list, or private
 * rows), and lets the user download, collect, edit or delete them. LoadData fetches a page of
 * rows, decrypts the encrypted fields and stores the result in shared tables on LoginUser.
 * DataBind then takes the table that matches the current source, sets labels and toolbar buttons,
 * and binds it to the grid. Nearly all state (current type cur_tx, category, source, user type,
 * baskets) is static on LoginUser, so LoadData must run before DataBind. Most handlers finish by
 * calling Refresh, which reloads the tree, the data and the grid.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Spire.Doc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using SymeTec.API.Office;
using SymeTec.Common;
using SymeTec.Common.XCache;
using SymeTec.Model;
using MineVo;
using MineVo.BLL;
using MineVo.UI;
using MineVo.WinForms;
using static SymeTec.Common.XNetEnums;
using Action = System.Action;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataGrid = System.Windows.Controls.DataGrid;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Page = System.Windows.Controls.Page;
using UserControl = System.Windows.Controls.UserControl;

namespace MineVo
{
    public partial class PageQuestion : Page
    {
        /// <summary>
        /// Id of the row last acted on. SelectedCellsChangedDo sets it from inside a background
        /// task, and item_Click sets it from a menu item's Tag before a delete or an edit.
        /// </summary>
        private int id;
        /// <summary>
        /// Table currently bound to the grid. DataBind sets it from one of the LoginUser tables
        /// after ReDoQuestionData and the optional row filter. btnDownAll_Click and
        /// btnToBasket_Click select rows from it, so they only see what the last DataBind produced.
        /// </summary>
        private DataTable dtNew = new DataTable();
        private string element_type = string.Empty;
        /// <summary>
        /// One-based page index. LoadData passes it to GetListFull or CreatePagingTable. It is
        /// reset to 1 when a tree node or a data source is picked, and set from the pager in
        /// PageChanging_Click.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Total number of matching rows. LoadData fills it, either through the out parameter of
        /// GetListFull or from the filtered online row count. DataBind passes it to the pager and
        /// uses it to decide whether to show the empty-list label.
        /// </summary>
        private int totalCount;
        private int pageSize = 20;
        /// <summary>
        /// Row-filter text added to the queries in LoadData. Only btnQuery_Click assigns it in this
        /// page, so a keyword filter stays in force across category, type and source changes until
        /// another query replaces it.
        /// </summary>
        private string _where = string.Empty;
        /// <summary>
        /// Header "select all" checkbox. CheckBox_SelectAll replaces this instance with the real
        /// header control the first time it fires. Refresh, btnDownAll_Click and btnToBasket_Click
        /// uncheck it after they reload the grid.
        /// </summary>
        CheckBox cbHeader = new CheckBox();
        /// <summary>
        /// "暂无记录" label overlaid on the grid area. DataBind shows it when totalCount is zero and
        /// hides it otherwise.
        /// </summary>
        System.Windows.Controls.Label label = new System.Windows.Controls.Label();
        private List<SymeTec.Model.sys_category> listSC = new List<SymeTec.Model.sys_category>();
        private List<SymeTec.Model.learn_test> listLT = new List<SymeTec.Model.learn_test>();

        /// <summary>
        /// Builds the empty-list label, derives the current category from the id list, fills the
        /// tree and header, then runs LoadData on a BackgroundWorker. The completion handler binds
        /// the grid, so the first query does not block page construction.
        /// </summary>
        public PageQuestion(LearnDataSourceEnum datasource = LearnDataSourceEnum.Local)
        {
            InitializeComponent();
            label.Margin = new Thickness(62, 50, 0, 0);
            label.Content = "暂无记录";
            label.Visibility = Visibility.Collapsed;
            // The label is added to the Children of the element named dataGrid, which is therefore
            // a panel hosting the grid, not the DataGrid itself.
            this.dataGrid.Children.Add(label);
            if (LoginUser.cur_category_id_list != null)
            {
                // Only the first id of a comma list becomes the current category. For example,
                // cur_category_id_list "12,34,56" gives cur_category_id "12", and "12" alone is
                // used as is. A null list leaves cur_category_id unchanged.
                if (LoginUser.cur_category_id_list.Contains(","))
                {
                    LoginUser.cur_category_id = LoginUser.cur_category_id_list.Substring(0, LoginUser.cur_category_id_list.IndexOf(","));
                }
                else
                {
                    LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                }
            }
            // loadTree selects the cbTx index that matches cur_tx. ComboBox_SelectionIndexChanged
            // only reloads when the selected type differs from cur_tx, so this does not start a
            // second load.
            this.loadTree();
            RefreshIndexWindows();
            // LoadData touches no controls, which lets it run off the UI thread here. DataBind
            // does touch controls, so it waits for the completion event.
            BackgroundWorker worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.RunWorkerCompleted += Worker_Completed;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs the query and decryption in the background. The results land in the LoginUser
        /// tables, not in the event arguments.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.LoadData();
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Queues DataBind on the page's dispatcher so the grid is bound on the UI thread after
        /// LoadData has stored its tables.
        /// </summary>
        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // DataBind reads its rows from the LoginUser tables that LoadData filled, so its
                // arguments do not change which rows are shown.
                DataBind(DataGrid_TaskList, LoginUser.cur_category_id, txtKeywords.Text.ToString());
            }));
        }

        /// <summary>
        /// Fetches one page of questions for cur_tx and the current category. It branches on
        /// question type (the three choice types share one model, jiexi has its own), on user type
        /// (Lan uses the BLL classes, Local uses the sqlite_ classes) and on data source. Database
        /// sources return a page plus totalCount. Online sources load the full list, keep rows of
        /// this category, drop ids already stored, and page in memory into questionOnlineDT.
        /// Database rows are decrypted and stored in questionLanDT (Lan) or questionDT (Local).
        /// </summary>
        private void LoadData()
        {
            try
            {
                // The three choice types use the same class, with the table name built from the
                // type. For example, cur_tx "duoxuan" reads table learn_question_duoxuan.
                if (LoginUser.cur_tx == "danxuan" || LoginUser.cur_tx == "duoxuan" || LoginUser.cur_tx == "panduan")
                {
                    DataTable dt = new DataTable();
                    List<learn_question_xuan_full> lst2 = new List<learn_question_xuan_full>();
                    if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                    {
                        if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                        {
                            // School source: a database page of pageSize rows, newest update_time
                            // first, with id descending as the tie-break, plus the filter in
                            // _where.
                            dt = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, _where, "update_time desc,id desc", out totalCount);
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                        {
                            DataTable dt_all = DataLoadHelper.GetOnlineQuestionData(LoginUser.cur_tx);
                            DataTable dt_temp = new DataTable();
                            // The like pattern puts a comma on each side of the id, so only whole
                            // ids between commas match. With class_list ",3,12,40,", category 12
                            // matches but category 2 does not. An id at either end of a class_list
                            // that lacks the outer commas would not match.
                            dt_all = DataTableHelper.ToDataTable(dt_all.Select("class_list like '%," + LoginUser.cur_category_id + ",%'"));
                            if (dt_all != null)
                            {
                                dt_temp = dt_all.Clone();
                                // Ids of this category already present in the database. A row from
                                // the online list is kept only when its id is absent from this
                                // table, so the online view offers only questions that have not
                                // been stored yet.
                                DataTable dt_than = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetIdList(int.Parse(LoginUser.cur_category_id));
                                for (int i = 0; i < dt_all.Rows.Count; i++)
                                {
                                    if (dt_than.Select("id=" + dt_all.Rows[i]["id"].ToString()).Length == 0)
                                    {
                                        dt_temp.ImportRow(dt_all.Rows[i]);
                                    }
                                }
                            }
                            if (dt_temp != null)
                            {
                                totalCount = dt_temp.Rows.Count;
                            }
                            else
                            {
                                totalCount = 0;
                            }
                            // Online results are paged in memory. totalCount is the count after
                            // removing already-downloaded rows.
                            LoginUser.questionOnlineDT = PagingHelper.CreatePagingTable(dt_temp, pageSize, page);
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Private)
                        {
                            // Private rows are the ids above 1000000000. For example, _where
                            // "content like '%x%'" becomes "content like '%x%' and id>1000000000",
                            // and an empty _where gives only the id condition.
                            string where = string.Empty;
                            if (_where != string.Empty)
                            {
                                where = _where + " and id>1000000000";
                            }
                            else
                            {
                                where = "id>1000000000";
                            }
                            dt = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, where, "id desc", out totalCount);
                        }
                    }

                    // Local users read from the sqlite_ classes. The user-type checks are separate
                    // ifs, but one user type cannot match both.
                    if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                    {
                        if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                        {
                            // Local is the complement of Private: ids up to and including
                            // 1000000000. The two sources share one table and are told apart only
                            // by id range.
                            string where = string.Empty;
                            if (_where != string.Empty)
                            {
                                where = _where + " and id<=1000000000";
                            }
                            else
                            {
                                where = "id<=1000000000";
                            }
                            dt = new sqlite_learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, where, "update_time desc,id desc", out totalCount);
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                        {
                            // For Local users the online list comes from the per-type tables
                            // cached on LoginUser, which btnRefreshList_Click reloads, rather than
                            // from a fresh GetOnlineQuestionData call.
                            DataTable dt2 = null;
                            switch (LoginUser.cur_tx)
                            {
                                case "danxuan":
                                    dt2 = LoginUser.danxuanOnlineDT;
                                    break;
                                case "duoxuan":
                                    dt2 = LoginUser.duoxuanOnlineDT;
                                    break;
                                case "panduan":
                                    dt2 = LoginUser.panduanOnlineDT;
                                    break;
                                case "jiexi":
                                    dt2 = LoginUser.jiexiOnlineDT;
                                    break;
                            }
                            // When the cached table has no rows, neither questionOnlineDT nor
                            // totalCount is assigned here, so both keep the values from the
                            // previous load.
                            if (dt2.Rows.Count > 0)
                            {
                                DataTable dt_temp = new DataTable();
                                dt2 = DataTableHelper.ToDataTable(dt2.Select("class_list like '%," + LoginUser.cur_category_id + ",%'"));
                                if (dt2 != null)
                                {
                                    dt_temp = dt2.Clone();
                                    // Same dedupe as the Lan branch, but the already-stored ids
                                    // come from the SQLite table.
                                    DataTable dt_than = new sqlite_learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetIdList(int.Parse(LoginUser.cur_category_id));
                                    for (int i = 0; i < dt2.Rows.Count; i++)
                                    {
                                        if (dt_than.Select("id=" + dt2.Rows[i]["id"].ToString()).Length == 0)
                                        {
                                            dt_temp.ImportRow(dt2.Rows[i]);
                                        }
                                    }
                                }
                                if (dt_temp != null)
                                {
                                    totalCount = dt_temp.Rows.Count;
                                }
                                else
                                {
                                    totalCount = 0;
                                }
                                LoginUser.questionOnlineDT = PagingHelper.CreatePagingTable(dt_temp, pageSize, page);
                            }
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Private)
                        {
                            string where = string.Empty;
                            if (_where != string.Empty)
                            {
                                where = _where + " and id>1000000000";
                            }
                            else
                            {
                                where = "id>1000000000";
                            }
                            dt = new sqlite_learn_question_xuan("spt_", "learn_question_" + LoginUser.cur_tx).GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, where, "id desc", out totalCount);
                        }
                    }
                    // The table is converted to model objects through JSON so each encrypted field
                    // can be decrypted by property. For Online sources dt is still the empty table
                    // created above; the rows shown for Online come from questionOnlineDT.
                    List<learn_question_xuan_full> list_lqf = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(JsonHelper.DataTableToJSON(dt));
                    for (int i = 0; i < list_lqf.Count; i++)
                    {
                        // If Decrypt throws, the row is still added. Fields decrypted before the
                        // failure keep their plain values and the rest stay as stored. For
                        // example, a bad options_json leaves content decrypted and the answer and
                        // details encrypted.
                        try
                        {
                            //这里做解密处理
                            string encrypt_content = list_lqf[i].content;
                            string encrypt_options_json = list_lqf[i].options_json;
                            string encrypt_standard_answer = list_lqf[i].standard_answer;
                            string encrypt_details = list_lqf[i].details;
                            //解密赋值
                            if (encrypt_content != string.Empty)
                            {
                                list_lqf[i].content = SymeTec.Common.DESEncrypt.Decrypt(encrypt_content);
                            }
                            if (encrypt_options_json != string.Empty)
                            {
                                list_lqf[i].options_json = SymeTec.Common.DESEncrypt.Decrypt(encrypt_options_json);
                            }
                            if (encrypt_standard_answer != string.Empty)
                            {
                                list_lqf[i].standard_answer = SymeTec.Common.DESEncrypt.Decrypt(encrypt_standard_answer);
                            }
                            if (encrypt_details != string.Empty)
                            {
                                list_lqf[i].details = SymeTec.Common.DESEncrypt.Decrypt(encrypt_details);
                            }
                            lst2.Add(list_lqf[i]);
                        }
                        catch (Exception)
                        {
                            lst2.Add(list_lqf[i]);
                        }
                    }
                    // With no rows, dt keeps the table returned by the query. Otherwise it is
                    // rebuilt from the model list, so its columns follow the
                    // learn_question_xuan_full properties rather than the query.
                    if (lst2.Count > 0)
                    {
                        dt = SymeTec.Common.JsonHelper.ListToDataSet<learn_question_xuan_full>(lst2).Tables[0];
                    }

                    // DataBind reads questionLanDT for the School source and questionDT for Local
                    // and Private, which is why the result is stored by user type.
                    if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                    {
                        LoginUser.questionLanDT = dt;
                    }
                    else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                    {
                        LoginUser.questionDT = dt;
                    }
                }
                // Operation questions use learn_question_jiexi, whose constructor takes no table
                // name. Only content_details is encrypted in this model.
                if (LoginUser.cur_tx == "jiexi")
                {
                    DataTable dt = new DataTable();
                    List<learn_question_jiexi_full> lst2 = new List<learn_question_jiexi_full>();
                    if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                    {
                        if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                        {
                            // School page for operation questions, ordered by update_time
                            // descending.
                            dt = new MineVo.BLL.learn_question_jiexi("spt_").GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, _where, "update_time desc", out totalCount);
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                        {
                            DataTable dt_all = DataLoadHelper.GetOnlineQuestionData(LoginUser.cur_tx);
                            DataTable dt_temp = new DataTable();
                            // Unlike the choice-type branch, the filtered rows are sorted by
                            // add_time descending before the dedupe, so the online page lists the
                            // newest additions first.
                            dt_all = DataTableHelper.ToDataTable(dt_all.Select("class_list like '%," + LoginUser.cur_category_id + ",%'").OrderByDescending(x => x["add_time"]).ToArray());
                            if (dt_all != null)
                            {
                                dt_temp = dt_all.Clone();
                                DataTable dt_than = new MineVo.BLL.learn_question_jiexi("spt_").GetIdList(int.Parse(LoginUser.cur_category_id));
                                for (int i = 0; i < dt_all.Rows.Count; i++)
                                {
                                    if (dt_than.Select("id=" + dt_all.Rows[i]["id"].ToString()).Length == 0)
                                    {
                                        dt_temp.ImportRow(dt_all.Rows[i]);
                                    }
                                }
                            }
                            if (dt_temp != null)
                            {
                                totalCount = dt_temp.Rows.Count;
                            }
                            else
                            {
                                totalCount = 0;
                            }
                            LoginUser.questionOnlineDT = PagingHelper.CreatePagingTable(dt_temp, pageSize, page);
                        }
                    }
                    // Only the Local and Online sources are handled for operation questions here.
                    // For any other source dt stays empty and totalCount keeps its previous value.
                    if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                    {
                        if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                        {
                            // Local operation questions use _where as given, without the id-range
                            // condition that the choice types add.
                            dt = new sqlite_learn_question_jiexi("spt_").GetListFull(int.Parse(LoginUser.cur_category_id), pageSize, page, _where, "id desc", out totalCount);
                        }
                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                        {
                            DataTable dt_all = DataLoadHelper.GetOnlineQuestionData(LoginUser.cur_tx);
                            // Reads the online list fresh for this type. An empty list leaves
                            // questionOnlineDT and totalCount unchanged.
                            if (dt_all.Rows.Count > 0)
                            {
                                string strWhere = string.Empty;
                                DataTable dt_temp = new DataTable();
                                // Every user name except that one value gets the extra is_show<128
                                // condition, so rows with is_show of 128 or more are hidden from
                                // them.
                                if (LoginUser.username != "8888888888")
                                {
                                    strWhere = "class_list like '%," + LoginUser.cur_category_id + ",%' and is_show<128";
                                }
                                else
                                {
                                    strWhere = "class_list like '%," + LoginUser.cur_category_id + ",%'";
                                }
                                dt_all = DataTableHelper.ToDataTable(dt_all.Select(strWhere).OrderByDescending(x => x["add_time"]).ToArray());
                                if (dt_all != null)
                                {
                                    dt_temp = dt_all.Clone();
                                    DataTable dt_than = new sqlite_learn_question_jiexi("spt_").GetIdList(int.Parse(LoginUser.cur_category_id));
                                    for (int i = 0; i < dt_all.Rows.Count; i++)
                                    {
                                        if (dt_than.Select("id=" + dt_all.Rows[i]["id"].ToString()).Length == 0)
                                        {
                                            dt_temp.ImportRow(dt_all.Rows[i]);
                                        }
                                    }
                                }
                                if (dt_temp != null)
                                {
                                    totalCount = dt_temp.Rows.Count;
                                }
                                else
                                {
                                    totalCount = 0;
                                }
                                LoginUser.questionOnlineDT = PagingHelper.CreatePagingTable(dt_temp, pageSize, page);
                            }
                        }
                    }
                    // Same JSON round trip as the choice types, so content_details can be
                    // decrypted per row.
                    List<learn_question_jiexi_full> list_lqf = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(JsonHelper.DataTableToJSON(dt));
                    for (int i = 0; i < list_lqf.Count; i++)
                    {
                        try
                        {
                            //这里做解密处理
                            string encrypt_content_details = list_lqf[i].content_details;
                            //解密赋值
                            if (encrypt_content_details != string.Empty)
                            {
                                // A failing decrypt falls to the catch below and the row keeps its
                                // stored content_details.
                                list_lqf[i].content_details = SymeTec.Common.DESEncrypt.Decrypt(encrypt_content_details);
                            }
                            lst2.Add(list_lqf[i]);
                        }
                        catch
                        {
                            lst2.Add(list_lqf[i]);
                        }
                    }
                    if (lst2.Count > 0)
                    {
                        dt = SymeTec.Common.JsonHelper.ListToDataSet<learn_question_jiexi_full>(lst2).Tables[0];
                    }

                    if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                    {
                        LoginUser.questionLanDT = dt;
                    }
                    else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                    {
                        LoginUser.questionDT = dt;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the branches above ends the load with a message box. Tables
                // assigned before the failure keep their new values.
                System.Windows.MessageBox.Show(ex.Message, "错误提示");
            }
        }

        /// <summary>
        /// Shows btnReload once a user name is known and puts the current major's title in the
        /// header.
        /// </summary>
        public void RefreshIndexWindows()
        {
            if (LoginUser.modelUser.user_name != null)
            {
                btnReload.Visibility = Visibility.Visible;
            }
            txtMajorTitle.Text = LoginUser.cur_major_title;
        }

        /// <summary>
        /// Full reload used after most actions. It unchecks the header box, sets the first-level
        /// category from the current major's subjects, rechecks the user level, rebuilds the tree,
        /// runs LoadData on the UI thread, and binds the grid.
        /// </summary>
        public void Refresh()
        {
            if (cbHeader != null)
            {
                cbHeader.IsChecked = false;
            }

            // For an ordered major matching cur_major_id, the first subject in its config_json
            // becomes the first-level category. If several entries match, the last one wins.
            foreach (SymeTec.Model.learn_order_major item in LoginUser.listOrderMajor)
            {
                if (item.major_id == LoginUser.cur_major_id)
                {
                    List<SymeTec.Model.learn_major_subject> list_sub = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_major_subject>>(item.config_json);
                    if (list_sub.Count > 0)
                    {
                        LoginUser.cur_first_level_category_id = list_sub[0].subject_id;
                    }
                }
            }
            // The user level is rechecked before the tree and data reload, so visibility and
            // paging rules below see the current level.
            DataLoadHelper.ChkUserLevel();
            txtMajorTitle.Text = LoginUser.cur_major_title;
            this.loadTree();
            this.LoadData();
            // Falls back to the full id list when no single category has been chosen, so later
            // loads have a category value.
            if (LoginUser.cur_category_id == null)
            {
                LoginUser.cur_category_id = LoginUser.cur_category_id_list;
            }
            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, txtKeywords.Text.ToString());
        }

        /// <summary>
        /// Walks up the visual tree with VisualTreeHelper.GetParent until it reaches an element of
        /// type T, and returns null if it reaches the root first. The search starts at the parent,
        /// so reference itself is never returned. For example, GetAncestor&lt;DataGridRow&gt; on a
        /// checkbox inside a cell returns the row that holds it.
        /// </summary>
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(reference);
            for (; !(parent is T) && parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
            }
            if (parent != null)
            {
                return (T)parent;
            }
            return default(T);
        }



        /// <summary>
        /// Binds the category tree and picks its first node as the first-level category. It then
        /// selects the cbTx entry for cur_tx (0 danxuan, 1 duoxuan, 2 panduan, 3 jiexi, the same
        /// mapping as ComboBox_SelectionIndexChanged) and shows the source buttons the user type
        /// allows.
        /// </summary>
        public void loadTree()
        {
            if (LoginUser.listCategory != null)
            {
                // The tree shows the shared listCategory, and the first-level id is taken from its
                // first entry.
                tv.ItemsSource = LoginUser.listCategory;
                LoginUser.cur_first_level_category_id = LoginUser.listCategory[0].id;
            }
            switch (LoginUser.cur_tx)
            {
                case "danxuan":
                    cbTx.SelectedIndex = 0;
                    break;
                case "duoxuan":
                    cbTx.SelectedIndex = 1;
                    break;
                case "panduan":
                    cbTx.SelectedIndex = 2;
                    break;
                case "jiexi":
                    cbTx.SelectedIndex = 3;
                    break;
            }
            // Lan users see the Lan source button, plus the Online one only at VIP identity.
            if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
            {
                btnItemLocal.Visibility = Visibility.Collapsed;
                btnItemLan.Visibility = Visibility.Visible;
                if (LoginUser.sysUseIdentity == LearnUserIdentityEnum.VIP)
                {
                    btnItemOnline.Visibility = Visibility.Visible;
                }
                else
                {
                    btnItemOnline.Visibility = Visibility.Collapsed;
                }
            }
            // Local users see the Local and Online source buttons and never the Lan one.
            if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
            {
                btnItemLocal.Visibility = Visibility.Visible;
                btnItemLan.Visibility = Visibility.Collapsed;
                btnItemOnline.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Chooses the table and toolbar for the current source, then binds. Local and Private bind
        /// questionDT, School binds questionLanDT and Online binds questionOnlineDT. btnReload
        /// reads 刷新 for Local and School, 下载 for Online, and is hidden for Private. Only Online
        /// shows the list-refresh button and only Private shows import. sender must be a DataGrid.
        /// A non-empty where narrows the rows without changing the pager total.
        /// </summary>
        private void DataBind(object sender, string str_category_id, string keywords = "", string where = "")
        {
            if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
            {
                txtDataTitle.Text = "本机试题";
                // The type suffix follows the same mapping in every source branch: danxuan 单选题,
                // duoxuan 多选题, panduan 判断题, jiexi 操作题.
                if (LoginUser.cur_tx == "danxuan")
                {
                    txtTx.Text = " > 单选题";
                }
                if (LoginUser.cur_tx == "duoxuan")
                {
                    txtTx.Text = " > 多选题";
                }
                if (LoginUser.cur_tx == "panduan")
                {
                    txtTx.Text = " > 判断题";
                }
                if (LoginUser.cur_tx == "jiexi")
                {
                    txtTx.Text = " > 操作题";
                }
                btnQuery.Visibility = Visibility.Visible;
                btnToBasket.Visibility = Visibility.Visible;
                btnReload.Content = "刷新";
                btnReload.Visibility = Visibility.Visible;
                btnRefleshList.Visibility = Visibility.Collapsed;
                btnImport.Visibility = Visibility.Collapsed;
                dtNew = LoginUser.questionDT;
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
            {
                txtDataTitle.Text = "校库试题";
                if (LoginUser.cur_tx == "danxuan")
                {
                    txtTx.Text = " > 单选题";
                }
                if (LoginUser.cur_tx == "duoxuan")
                {
                    txtTx.Text = " > 多选题";
                }
                if (LoginUser.cur_tx == "panduan")
                {
                    txtTx.Text = " > 判断题";
                }
                if (LoginUser.cur_tx == "jiexi")
                {
                    txtTx.Text = " > 操作题";
                }
                btnQuery.Visibility = Visibility.Visible;
                btnToBasket.Visibility = Visibility.Visible;
                btnReload.Content = "刷新";
                btnReload.Visibility = Visibility.Visible;
                btnRefleshList.Visibility = Visibility.Collapsed;
                btnImport.Visibility = Visibility.Collapsed;
                dtNew = LoginUser.questionLanDT;
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
            {
                txtDataTitle.Text = "云库试题";
                if (LoginUser.cur_tx == "danxuan")
                {
                    txtTx.Text = " > 单选题";
                }
                if (LoginUser.cur_tx == "duoxuan")
                {
                    txtTx.Text = " > 多选题";
                }
                if (LoginUser.cur_tx == "panduan")
                {
                    txtTx.Text = " > 判断题";
                }
                if (LoginUser.cur_tx == "jiexi")
                {
                    txtTx.Text = " > 操作题";
                }
                btnQuery.Visibility = Visibility.Visible;
                // The online view has no basket button, because its rows are not yet stored and
                // must be downloaded first.
                btnToBasket.Visibility = Visibility.Collapsed;
                btnReload.Content = "下载";
                // btnReload is re-enabled here because SelectedCellsChangedDo may have disabled it
                // while the Local source was active.
                btnReload.IsEnabled = true;
                btnReload.Visibility = Visibility.Visible;
                btnRefleshList.Visibility = Visibility.Visible;
                btnImport.Visibility = Visibility.Collapsed;
                dtNew = LoginUser.questionOnlineDT;
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.Private)
            {
                txtDataTitle.Text = "私库试题";
                if (LoginUser.cur_tx == "danxuan")
                {
                    txtTx.Text = " > 单选题";
                }
                if (LoginUser.cur_tx == "duoxuan")
                {
                    txtTx.Text = " > 多选题";
                }
                if (LoginUser.cur_tx == "panduan")
                {
                    txtTx.Text = " > 判断题";
                }
                if (LoginUser.cur_tx == "jiexi")
                {
                    txtTx.Text = " > 操作题";
                }
                btnQuery.Visibility = Visibility.Visible;
                btnToBasket.Visibility = Visibility.Visible;
                btnReload.Content = "下载";
                btnReload.IsEnabled = true;
                btnReload.Visibility = Visibility.Collapsed;
                btnRefleshList.Visibility = Visibility.Collapsed;
                btnImport.Visibility = Visibility.Visible;
                dtNew = LoginUser.questionDT;
            }

            // When dtNew exists, this view is replaced by the DefaultView of the processed table
            // below. Otherwise the view built here is the one bound.
            DataView dv = new DataView(dtNew);

            if (dtNew != null)
            {
                // The processed table replaces dtNew, so later Select calls in btnDownAll_Click
                // and btnToBasket_Click run on the processed rows.
                dtNew = DataLoadHelper.ReDoQuestionData(dtNew);
                if (where != "")
                {
                    // CopyToDataTable throws on an empty row set, so a filter that matches nothing
                    // clears the table instead of copying it.
                    DataRow[] rows = dtNew.Select(where);
                    if (rows.Length > 0)
                    {
                        dtNew = dtNew.Select(where).CopyToDataTable();
                    }
                    else
                    {
                        dtNew.Clear();
                    }
                }
                // btnTip is shown only when the bound table ends up with no rows.
                if (dtNew.Rows.Count > 0)
                {
                    btnTip.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnTip.Visibility = Visibility.Visible;
                }
                dv = dtNew.DefaultView;
            }
            // The pager uses totalCount from LoadData, not the row count of dtNew, so its page
            // count ignores the extra where filter.
            PageList.TotalCount = totalCount;
            PageList.PageSize = pageSize;
            PageList.PageIndex = page;
            ((DataGrid)sender).ItemsSource = dv;
            ((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
            // The empty-list label also follows totalCount. A filtered-out page can therefore show
            // btnTip while the label stays hidden.
            if (totalCount == 0)
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// For the Local source only, starts a background check of the selected row against the
        /// server to decide whether btnReload is enabled. The task is not awaited, so the handler
        /// returns at once.
        /// </summary>
        private void DataGrid_TaskList_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            var datarow = (DataRowView)DataGrid_TaskList.SelectedItem; // 获得你选中的Row
            if (datarow != null)
            {
                var Column0 = Convert.ToInt32(datarow.Row[0]);
                if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                {
                    SelectedCellsChangedDo(datarow);
                }
            }
        }

        /// <summary>
        /// Runs inside Task.Run. It stores the row id, reads pro_bar and update_time, then asks the
        /// server for its update time for that id. btnReload is enabled when the server returns
        /// nothing, a newer time, or the row's pro_bar is below 100. It is disabled when there is
        /// no connection or the server check fails. Button changes go through
        /// Dispatcher.BeginInvoke because this code is off the UI thread.
        /// </summary>
        private async Task SelectedCellsChangedDo(object obj)
        {
            await Task.Run(() =>
            {
                var datarow = (DataRowView)obj;
                // Both dates start at DateTime.MinValue. A row with no update_time therefore
                // compares older than any time the server returns.
                DateTime sDate = new DateTime();
                DateTime eDate = new DateTime();

                id = Convert.ToInt32(datarow.Row[0]);
                int pro_bar = Convert.ToInt32(datarow.Row["pro_bar"]);
                var s_date = datarow.Row["update_time"];
                if (s_date != DBNull.Value)
                {
                    sDate = (DateTime)s_date;
                }
                string updTime = string.Empty;
                // Two checks run before the request: general connectivity, then reachability of
                // the question server. Either failure disables btnReload and ends the task.
                if (XNetRequest.IsConnectInternet())
                {
                    if (XNetRequest.IsConnectInternet2("www.question-bank.example"))//要校验一下连接的服务器是否正常
                    {
                        updTime = XNetRequest.PostUrl(LoginUser.apiurl + "/tools/app_ajax.ashx?action=get_question_updatetime&tx=" + LoginUser.cur_tx + "&id=" + id.ToString(), "");
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            btnReload.IsEnabled = false;
                        }));
                        return;
                    }
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnReload.IsEnabled = false;
                    }));
                    return;
                }
                // An empty reply leaves eDate at MinValue, and the next condition treats an empty
                // reply as "enable".
                if (updTime.Length > 0)
                {
                    eDate = Convert.ToDateTime(updTime);
                }
                int b = DateTime.Compare(sDate, eDate);
                // Example: if the local update_time is earlier than the server time, Compare
                // returns a negative value and the button is enabled. If the times are equal and
                // pro_bar is 100, it is disabled. A pro_bar of 60 enables it whatever the times
                // are.
                if (updTime.Length == 0 || (updTime.Length > 0 && (b < 0 || pro_bar < 100)))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnReload.IsEnabled = true;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnReload.IsEnabled = false;
                    }));
                }
            });
        }


        /// <summary>
        /// Moves to the page chosen in the pager and reloads through Refresh. When listOrderMajor
        /// has no entry for the current major, pages 4 and above show a message and no reload
        /// happens, so such users can view only pages 1 to 3.
        /// </summary>
        private void PageChanging_Click(Object sender, PageChangingEventArgs e)
        {
            page = e.NewPageIndex;

            if (LoginUser.listOrderMajor.Find(delegate (SymeTec.Model.learn_order_major p) { return (p.major_id == LoginUser.cur_major_id); }) == null && page > 3)
            {
                MessageBox.Show("非授权用户仅允许浏览1~3页！", "错误提示");
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Builds a keyword filter on the content column and reloads on the UI thread. Single
        /// quotes are doubled for the filter syntax; for example, O'Neil becomes content like
        /// '%O''Neil%'.
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            _where = "content like '%" + txtKeywords.Text.ToString().Replace("'", "''") + "%'";
            this.LoadData();
            DataBind(DataGrid_TaskList, LoginUser.cur_category_id_list, txtKeywords.Text.ToString());
        }


        /// <summary>
        /// Downloads the current major's question list for the current type into
        /// cache_path\callindex\&lt;type&gt;.xc through the modal DownloadProcessForm. It then
        /// reloads all four online tables from the cache and points questionOnlineDT at the one for
        /// the current type before refreshing.
        /// </summary>
        private void btnRefreshList_Click(object sender, RoutedEventArgs e)
        {
            var cat_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";
            if (!Directory.Exists(cat_path))
            {
                Directory.CreateDirectory(cat_path);
            }
            ArrayList alFiles = new ArrayList();
            // Each download entry is "local path|remote url", the same format every alFiles list
            // in this page uses.
            alFiles.Add(cat_path + LoginUser.cur_tx + ".xc|http://www.question-bank.example/tools/app_ajax.ashx?action=major_question_list&tx=" + LoginUser.cur_tx + "&major_id=" + LoginUser.cur_major_id.ToString());
            System.Windows.Forms.Form form = new DownloadProcessForm(alFiles);
            form.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            form.ShowDialog();
            // The tables are read after ShowDialog returns, so they see the file the dialog has
            // just written.
            LoginUser.danxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("danxuan");
            LoginUser.duoxuanOnlineDT = DataLoadHelper.GetOnlineQuestionData("duoxuan");
            LoginUser.panduanOnlineDT = DataLoadHelper.GetOnlineQuestionData("panduan");
            LoginUser.jiexiOnlineDT = DataLoadHelper.GetOnlineQuestionData("jiexi");
            switch (LoginUser.cur_tx)
            {
                case "danxuan":
                    LoginUser.questionOnlineDT = LoginUser.danxuanOnlineDT;
                    break;
                case "duoxuan":
                    LoginUser.questionOnlineDT = LoginUser.duoxuanOnlineDT;
                    break;
                case "panduan":
                    LoginUser.questionOnlineDT = LoginUser.panduanOnlineDT;
                    break;
                case "jiexi":
                    LoginUser.questionOnlineDT = LoginUser.jiexiOnlineDT;
                    break;
            }
            Refresh();
        }

        /// <summary>
        /// Fetches the full record of every checked, realized grid row by its id and writes it into
        /// the database: Update for the School and Local sources, Add for Online. Images and
        /// attachments are queued and downloaded in one dialog at the end, then the page refreshes.
        /// An empty server reply stops the whole pass; rows written before it stay written. Any
        /// exception shows its message and skips the refresh.
        /// </summary>
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            var wlurl = "http://www.question-bank.example";
            string newname = string.Empty;
            string fullpath = string.Empty;
            ArrayList alFiles = new ArrayList();
            try
            {
                // ContainerFromIndex returns null for rows that have no generated container, such
                // as rows scrolled out of view under virtualization, so such rows are skipped even
                // when checked.
                for (int row = 0; row < DataGrid_TaskList.Items.Count; row++)
                {
                    var dgr = (DataGridRow)DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(row);
                    if (dgr != null)
                    {
                        // The row checkbox is the element named myCB in column 0's template. Its
                        // Tag holds the question id used in every request below.
                        var cp = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dgr);
                        var cb = (CheckBox)cp.ContentTemplate.FindName("myCB", cp);
                        if (cb.IsChecked.GetValueOrDefault())
                        {
                            var cachepath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\";
                            var strDetails = XNetRequest.PostUrl("http://www.question-bank.example/tools/app_ajax.ashx?action=question_content&tx=" + LoginUser.cur_tx + "&id=" + cb.Tag.ToString(), "");
                            if (strDetails == "")
                            {
                                System.Windows.MessageBox.Show("连接服务器失败，无法获取数据源，请检查网络是否连通，或稍后再试！");
                                return;
                            }
                            // The three choice types differ only in table name and share
                            // learn_question_xuan_full. Operation questions use
                            // learn_question_jiexi_full and have no image step.
                            switch (LoginUser.cur_tx)
                            {
                                case "danxuan":
                                    List<learn_question_xuan_full> lst = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(strDetails);
                                    if (lst.Count > 0)
                                    {
                                        // is_show is tested as bit flags. The Biao bit blocks
                                        // every user name except that one value. The Bi bit blocks
                                        // users with no ordered majors, again except that user
                                        // name. The continue skips to the next grid row, so that
                                        // row's attachments are not fetched either.
                                        var show = lst[0].is_show;
                                        if ((show & (int)IsShow.Biao) == (int)IsShow.Biao && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else if ((show & (int)IsShow.Bi) == (int)IsShow.Bi && LoginUser.listOrderMajor.Count == 0 && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else
                                        {
                                            // Lan users write through the BLL class and Local
                                            // users through the sqlite_ class. For any other
                                            // source pairing nothing is written, but images and
                                            // attachments are still queued.
                                            if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                                            {
                                                MineVo.BLL.learn_question_xuan ldx = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_danxuan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                                                {
                                                    ldx.Update(lst[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst[0]);
                                                }
                                            }
                                            else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                                            {
                                                sqlite_learn_question_xuan ldx = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                                {
                                                    ldx.Update(lst[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst[0]);
                                                }
                                            }
                                        }

                                        if (lst[0].img_url != null && lst[0].img_url != "")
                                        {
                                            if (!Directory.Exists(cachepath + cb.Tag.ToString() + "\\"))
                                            {
                                                Directory.CreateDirectory(cachepath + cb.Tag.ToString() + "\\");
                                            }
                                            fullpath = wlurl + lst[0].img_url;
                                            newname = cachepath + cb.Tag.ToString() + "\\" + FileHelper.GetFileName(fullpath);
                                            alFiles.Add(newname + "|" + fullpath);
                                        }
                                    }
                                    break;
                                case "duoxuan":
                                    List<learn_question_xuan_full> lst3 = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(strDetails);
                                    if (lst3.Count > 0)
                                    {
                                        var show = lst3[0].is_show;
                                        if ((show & (int)IsShow.Biao) == (int)IsShow.Biao && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else if ((show & (int)IsShow.Bi) == (int)IsShow.Bi && LoginUser.listOrderMajor.Count == 0 && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else
                                        {
                                            if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                                            {
                                                MineVo.BLL.learn_question_xuan ldx = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_duoxuan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                                                {
                                                    ldx.Update(lst3[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst3[0]);
                                                }
                                            }
                                            else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                                            {
                                                sqlite_learn_question_xuan ldx = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                                {
                                                    ldx.Update(lst3[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst3[0]);
                                                }
                                            }
                                        }
                                        if (lst3[0].img_url != null && lst3[0].img_url != "")
                                        {
                                            if (!Directory.Exists(cachepath + cb.Tag.ToString() + "\\"))
                                            {
                                                Directory.CreateDirectory(cachepath + cb.Tag.ToString() + "\\");
                                            }
                                            fullpath = wlurl + lst3[0].img_url;
                                            newname = cachepath + cb.Tag.ToString() + "\\" + FileHelper.GetFileName(fullpath);
                                            alFiles.Add(newname + "|" + fullpath);
                                        }
                                    }
                                    break;
                                case "panduan":
                                    List<learn_question_xuan_full> lst2 = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(strDetails);
                                    if (lst2.Count > 0)
                                    {
                                        var show = lst2[0].is_show;
                                        if ((show & (int)IsShow.Biao) == (int)IsShow.Biao && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else if ((show & (int)IsShow.Bi) == (int)IsShow.Bi && LoginUser.listOrderMajor.Count == 0 && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else
                                        {
                                            if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                                            {
                                                MineVo.BLL.learn_question_xuan ldx = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_panduan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                                                {
                                                    ldx.Update(lst2[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst2[0]);
                                                }
                                            }
                                            else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                                            {
                                                sqlite_learn_question_xuan ldx = new sqlite_learn_question_xuan("spt_", "learn_question_panduan");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                                {
                                                    ldx.Update(lst2[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst2[0]);
                                                }
                                            }

                                        }
                                        if (lst2[0].img_url != null && lst2[0].img_url != "")
                                        {
                                            if (!Directory.Exists(cachepath + cb.Tag.ToString() + "\\"))
                                            {
                                                Directory.CreateDirectory(cachepath + cb.Tag.ToString() + "\\");
                                            }
                                            fullpath = wlurl + lst2[0].img_url;
                                            newname = cachepath + cb.Tag.ToString() + "\\" + FileHelper.GetFileName(fullpath);
                                            alFiles.Add(newname + "|" + fullpath);
                                        }
                                    }
                                    break;
                                case "jiexi":
                                    List<learn_question_jiexi_full> lst4 = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(strDetails);
                                    if (lst4.Count > 0)
                                    {
                                        var show = lst4[0].is_show;
                                        if ((show & (int)IsShow.Biao) == (int)IsShow.Biao && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else if ((show & (int)IsShow.Bi) == (int)IsShow.Bi && LoginUser.listOrderMajor.Count == 0 && LoginUser.modelUser.user_name != "8888888888")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                        else
                                        {
                                            if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                                            {
                                                MineVo.BLL.learn_question_jiexi ldx = new MineVo.BLL.learn_question_jiexi("spt_");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
                                                {
                                                    ldx.Update(lst4[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst4[0]);
                                                }
                                            }
                                            else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                                            {
                                                sqlite_learn_question_jiexi ldx = new sqlite_learn_question_jiexi("spt_");
                                                if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                                {
                                                    ldx.Update(lst4[0]);
                                                }
                                                else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                                {
                                                    ldx.Add(lst4[0]);
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            // The attachment list is fetched for every written row of any type. A
                            // reply of "[]" or an empty string means there is nothing to queue.
                            var attachs = XNetRequest.PostUrl("http://www.question-bank.example/tools/app_ajax.ashx?action=get_question_attach&tx=" + LoginUser.cur_tx + "&id=" + cb.Tag.ToString(), "");
                            if (attachs != string.Empty && attachs != "[]")
                            {
                                if (!Directory.Exists(cachepath + cb.Tag.ToString() + "\\"))
                                {
                                    Directory.CreateDirectory(cachepath + cb.Tag.ToString() + "\\");
                                }
                                List<SymeTec.Model.sys_attach> lst5 = JsonHelper.JSONToObject<List<SymeTec.Model.sys_attach>>(attachs);
                                foreach (var item in lst5)
                                {
                                    fullpath = wlurl + item.file_path;
                                    // A ".py.txt" name is saved without its ".txt" suffix; for
                                    // example, main.py.txt is stored as main.py.
                                    if (item.file_name.Contains(".py.txt"))
                                    {
                                        item.file_name = item.file_name.Replace(".py.txt", ".py");
                                    }
                                    newname = cachepath + cb.Tag.ToString() + "\\" + item.file_name;
                                    // File names that resolve outside the question's folder, such
                                    // as "..\x.dll", fail IsPathInFolder and are left out of the
                                    // queue.
                                    if (!IsPathInFolder(cachepath + cb.Tag.ToString() + "\\", newname))
                                    {
                                        continue;
                                    }
                                    alFiles.Add(newname + "|" + fullpath);
                                }
                            }
                        }
                    }
                }
                // One dialog downloads every queued file after all rows are processed. The
                // database writes above have already happened by then.
                if (alFiles.Count > 0)
                {
                    MineVo.WinForms.DownloadProcessForm form = new MineVo.WinForms.DownloadProcessForm(alFiles);
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Queues every displayed row whose pro_bar is below 100: its content as
        /// cachepath\&lt;id&gt;.q plus its attachments. All of it is downloaded in one dialog, then
        /// the header box is cleared and the page refreshes. Unlike btnReload_Click it ignores the
        /// checkboxes, writes nothing to the database itself, and fetches each attachment list on
        /// the UI thread while building the queue.
        /// </summary>
        private void btnDownAll_Click(object sender, RoutedEventArgs e)
        {
            var wlurl = "http://www.question-bank.example";
            string newname = string.Empty;
            string fullpath = string.Empty;
            ArrayList alFiles = new ArrayList();
            // When _where is set it is joined to "pro_bar<100" with "and"; an empty _where
            // filters on pro_bar alone.
            List<DataRow> xlds = dtNew.Select((_where != string.Empty ? _where + " and " : "") + "pro_bar<100 ").ToList();
            foreach (DataRow item in xlds)
            {
                var uid = item["id"].ToString();
                var cachepath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\";
                // The question content is saved as a file named by id with the .q extension
                // instead of being written to the database here.
                alFiles.Add(cachepath + uid + ".q|http://www.question-bank.example/tools/app_ajax.ashx?action=question_content&tx=" + LoginUser.cur_tx + "&id=" + uid);
                var attachs = XNetRequest.PostUrl("http://www.question-bank.example/tools/app_ajax.ashx?action=get_question_attach&tx=" + LoginUser.cur_tx + "&id=" + uid, "");
                if (attachs != string.Empty && attachs != "[]")
                {
                    if (!Directory.Exists(cachepath + uid + "\\"))
                    {
                        Directory.CreateDirectory(cachepath + uid + "\\");
                    }
                    List<SymeTec.Model.sys_attach> list_att2 = JsonHelper.JSONToObject<List<SymeTec.Model.sys_attach>>(attachs);
                    foreach (var item2 in list_att2)
                    {
                        fullpath = wlurl + item2.file_path;
                        newname = cachepath + uid + "\\" + item2.file_name;
                        // The same containment check as in btnReload_Click keeps attachment names
                        // inside the question folder.
                        if (!IsPathInFolder(cachepath + uid + "\\", newname))
                        {
                            continue;
                        }
                        alFiles.Add(newname + "|" + fullpath);
                    }
                }
            }
            // An empty queue, meaning no displayed row with pro_bar below 100, shows a prompt and
            // downloads nothing.
            if (alFiles.Count == 0)
            {
                System.Windows.MessageBox.Show("请选择操作对象！", "提示");
                return;
            }
            MineVo.WinForms.DownloadProcessForm form = new MineVo.WinForms.DownloadProcessForm(alFiles);
            form.ShowDialog();
            if (cbHeader != null)
            {
                cbHeader.IsChecked = false;
            }

            Refresh();
        }
        /// <summary>
        /// Returns true when path resolves to a location inside folder. Both are normalised with
        /// Path.GetFullPath, so ".." segments are resolved before the comparison. The separator is
        /// appended so that a folder C:\q\12 does not accept C:\q\123\x. The prefix test ignores
        /// case. Any exception from GetFullPath, such as invalid characters, gives false.
        /// </summary>
        private static bool IsPathInFolder(string folder, string path)
        {
            try
            {
                string baseFull = Path.GetFullPath(folder);
                if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseFull += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches files for a test into AppData\Temp\&lt;test id&gt;, relative to the current
        /// directory. Each single-choice question with an img_url gets a folder into which an image
        /// is downloaded as 1.jpg. Each operation question gets its a, b and yz attachments, with a
        /// second copy of the a set in abak. A folder that already exists is skipped, so earlier
        /// downloads are not repeated.
        /// </summary>
        private void DownSuCai(SymeTec.Model.learn_test lt)
        {
            if (lt.danxuan_json != string.Empty)
            {
                string path = "AppData\\Temp\\" + lt.id.ToString() + "\\danxuan\\";
                List<SymeTec.Model.learn_question_xuan> list_ldx = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan>>(lt.danxuan_json);
                foreach (var item in list_ldx)
                {
                    string pathid = path + item.id.ToString() + "\\";
                    if (item.img_url != string.Empty)
                    {
                        if (!FileHelper.Exists(pathid))
                        {
                            FileHelper.CreateDirectory(pathid);
                        }
                        FileHelper.DownFile("http://www.question-bank.example/upload/201803/19/201803192103382434.png", pathid + "1.jpg");
                    }
                }
            }
            if (lt.jiexi_json != string.Empty)
            {
                string path = "AppData\\Temp\\" + lt.id.ToString() + "\\";
                MineVo.BLL.sys_attach bll_att = new MineVo.BLL.sys_attach("net_", "learn_question_jiexi_attach");
                List<SymeTec.Model.learn_question_jiexi> list_ldx = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_jiexi>>(lt.jiexi_json);
                foreach (var item in list_ldx)
                {
                    string pathidA = path + item.id.ToString() + "\\a\\";
                    string pathidAbak = path + item.id.ToString() + "\\abak\\";
                    string pathidB = path + item.id.ToString() + "\\b\\";
                    string pathidYangZhang = path + item.id.ToString() + "\\yz\\";
                    // Each attachment kind is checked separately; an empty reference or an
                    // existing folder skips only that kind.
                    if (item.su_cai_a != string.Empty && !FileHelper.Exists(pathidA))
                    {
                        FileHelper.CreateDirectory(pathidA);
                        FileHelper.CreateDirectory(pathidAbak);
                        bll_att.DownAttach("http://www.question-bank.example", item.su_cai_a, pathidA, pathidAbak);
                    }
                    if (item.su_cai_b != string.Empty && !FileHelper.Exists(pathidB))
                    {
                        FileHelper.CreateDirectory(pathidB);
                        bll_att.DownAttach("http://www.question-bank.example", item.su_cai_b, pathidB);
                    }
                    if (item.yang_zhang != string.Empty && !FileHelper.Exists(pathidYangZhang))
                    {
                        FileHelper.CreateDirectory(pathidYangZhang);
                        bll_att.DownAttach("http://www.question-bank.example", item.yang_zhang, pathidYangZhang);
                    }
                }
            }
        }
        /// <summary>
        /// Lays out choice options as one text block and inserts it with the font named 宋体, left
        /// aligned. Width is measured in bytes of Encoding.Default rather than in characters. The
        /// first pass finds the count, the widest option, and the widest option in odd positions
        /// (num4) and in even positions (num5). The second pass picks one of four layouts from
        /// those widths.
        /// </summary>
        private void ExportOption(SpireDocHelper myword, Document docx, List<option_keys> listOk)
        {
            string str = string.Empty;
            string str2 = string.Empty;
            int length = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            int num5 = 0;
            int num6 = 0;
            foreach (SymeTec.Model.option_keys item in listOk)
            {
                num2++;
                str2 = SymeTec.Common.Utils.ToTxt(item.t.ToString());
                length = Encoding.Default.GetByteCount(str2);
                // num3 is the widest of all options. num4 covers the 1st, 3rd and later odd
                // positions, and num5 covers the even ones, so the two columns of a two-per-line
                // layout can be sized separately.
                if (length > num3)
                {
                    num3 = length;
                }
                if ((num2 % 2) != 0)
                {
                    if (length > num4)
                    {
                        num4 = length;
                    }
                }
                else if (length > num5)
                {
                    num5 = length;
                }
            }
            num6 = num2;
            num2 = 0;
            foreach (SymeTec.Model.option_keys item in listOk)
            {
                num2++;
                str2 = SymeTec.Common.Utils.ToTxt(item.t.ToString());
                length = Encoding.Default.GetByteCount(str2);
                // Widest option at most 18 bytes: every option is padded to 18 and all stay on one
                // line. For example, widths 10, 12, 8 and 16 give four 18-byte cells on a single
                // 72-byte line.
                if (num3 <= 0x12)
                {
                    string str3 = string.Empty;
                    str3 = str3.PadRight(0x12 - length);
                    str2 = str2 + str3;
                    str = str.ToString() + str2;
                }
                else if (num3 <= 30)
                {
                    string str4 = string.Empty;
                    str4 = str4.PadRight(30 - length);
                    str2 = str2 + str4;
                    str = str.ToString() + str2;
                    if (((num2 % 2) == 0) && (num2 != num6))
                    {
                        str = str.ToString() + "\r\n";
                    }
                }
                else if ((num4 + num5) <= 70)
                {
                    string str5 = string.Empty;
                    if ((num2 % 2) != 0)
                    {
                        str5 = str5.PadRight((num4 - length) + 2);
                    }
                    else
                    {
                        str5 = str5.PadRight(num5 - length);
                    }
                    str2 = str2 + str5;
                    str = str.ToString() + str2;
                    if (((num2 % 2) == 0) && (num2 != num6))
                    {
                        str = str.ToString() + "\r\n";
                    }
                }
                else
                {
                    // Anything wider puts one option per line, with no break after the last.
                    str = str.ToString() + str2;
                    if (num2 != num6)
                    {
                        str = str.ToString() + "\r\n";
                    }
                }
            }
            myword.InsertContent(docx, str.ToString(), 150, 12, "宋体", Spire.Doc.Documents.HorizontalAlignment.Left, false);
        }

        /// <summary>
        /// Copies the files of a test whose names contain _考试素材_ from AppData\t\&lt;test id&gt;
        /// under the current directory into the user's work path. The first part of the name before
        /// '_' picks the subfolder and the third part becomes the file name; for example,
        /// a1_考试素材_data.xlsx is copied to &lt;work path&gt;\a1\data.xlsx. Existing files are
        /// overwritten. Any failure shows 启动失败 and stops the remaining copies.
        /// </summary>
        private void Copy(int test_id)
        {
            try
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.IO.Directory.GetCurrentDirectory() + "\\AppData\\t\\" + test_id.ToString() + "\\");
                System.IO.FileInfo[] arrfi = dir.GetFiles("*_考试素材_*.*");
                if (arrfi.Length > 0)
                {
                    if (!FileHelper.Exists(LoginUser.user_fullpath + LoginUser.user_workpath + "\\"))
                    {
                        FileHelper.CreateDirectory(LoginUser.user_fullpath, LoginUser.user_workpath + "\\");
                    }
                }
                foreach (System.IO.FileInfo fi in arrfi)
                {
                    string filename = fi.Name;
                    string filefullname = fi.FullName;
                    string[] foldername = filename.Split('_');
                    if (!FileHelper.Exists(LoginUser.user_fullpath + LoginUser.user_workpath + "\\" + foldername[0] + "\\"))
                    {
                        FileHelper.CreateDirectory(LoginUser.user_fullpath, LoginUser.user_workpath + "\\" + foldername[0] + "\\");
                    }
                    System.IO.File.Copy(filefullname, LoginUser.user_fullpath + LoginUser.user_workpath + "\\" + foldername[0] + "\\" + foldername[2], true); //true代表可以覆盖同名文件
                }
            }
            catch
            {
                MessageBox.Show("启动失败！", "提示");
            }
        }

        /// <summary>
        /// Switches the page to the clicked tree node. It resets to page 1, sets the first-level
        /// and current category, picks a question type the node allows, and reloads. The
        /// first-level id is element 1 of class_list split on commas; for example, ",3,12," splits
        /// into "", "3", "12", "" and gives 3.
        /// </summary>
        private void tv_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SymeTec.Model.XNodeItem item = ((SymeTec.Model.XNodeItem)tv.SelectedItem);
            page = 1;
            if (item != null)
            {
                if (item.class_list != null && item.class_list != "")
                {
                    string[] list_sc = item.class_list.Split(',');
                    if (list_sc.Length > 0)
                    {
                        LoginUser.cur_first_level_category_id = int.Parse(list_sc[1]);
                    }
                }
                LoginUser.cur_category_id = item.id.ToString();
                if (item.tag != null && item.tag != "")
                {
                    var arrRS = item.tag.Split(',');
                    if (arrRS.Length > 0)
                    {
                        // tag lists the question types allowed for this node. Contains is a
                        // substring test, and when it fails element 1 is used; for example, tag
                        // ",jiexi," makes cur_tx "jiexi".
                        if (!item.tag.Contains(LoginUser.cur_tx))
                        {
                            LoginUser.cur_tx = arrRS[1];
                        }
                        // cur_tx is already updated, so ComboBox_SelectionIndexChanged finds no
                        // type change and does not reload; the load below is the one that runs.
                        switch (LoginUser.cur_tx)
                        {
                            case "danxuan":
                                cbTx.SelectedIndex = 0;
                                break;
                            case "duoxuan":
                                cbTx.SelectedIndex = 1;
                                break;
                            case "panduan":
                                cbTx.SelectedIndex = 2;
                                break;
                            case "jiexi":
                                cbTx.SelectedIndex = 3;
                                break;
                        }
                    }
                }
                else
                {
                    // A node with no tag selects the single-choice index. If the type was
                    // different, ComboBox_SelectionIndexChanged switches to danxuan and loads
                    // before the load below runs again.
                    cbTx.SelectedIndex = 0;
                }
                this.LoadData();
                DataBind(DataGrid_TaskList, item.id.ToString(), txtKeywords.Text.ToString());
            }
        }

        /// <summary>
        /// Adds checked, realized rows to the basket for the current type. Each row's
        /// standard_score is set first (3 single choice, 3 multiple choice, 2 true/false), the row
        /// is copied only if its id is not already in the basket, and its checkbox is tinted green.
        /// Operation questions are then scored by software, and the host window's basket button
        /// shows the total across all four baskets.
        /// </summary>
        private void btnToBasket_Click(object sender, RoutedEventArgs e)
        {
            for (int row = 0; row < DataGrid_TaskList.Items.Count; row++)
            {
                var dgr = (DataGridRow)DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(row);
                if (dgr != null)
                {
                    var cp = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dgr);
                    var cb = (CheckBox)cp.ContentTemplate.FindName("myCB", cp);
                    if (cb.IsChecked.GetValueOrDefault())
                    {
                        DataRow[] xlds = dtNew.Select("id=" + cb.Tag.ToString());
                        if (LoginUser.cur_tx == "danxuan")
                        {
                            // The score is written to the dtNew row before ImportRow copies it, so
                            // the basket copy carries the new score.
                            xlds[0]["standard_score"] = 3;
                            if (LoginUser.danxuanBasket != null)
                            {
                                // The cap is checked before adding, with a limit of 100 for single
                                // choice, 50 for multiple choice and true/false, and 20 for
                                // operation questions. A basket with 99 rows still takes one more;
                                // the next checked row shows the message and break stops the rest
                                // of the loop.
                                if (LoginUser.danxuanBasket.Rows.Count >= 100)
                                {
                                    System.Windows.MessageBox.Show("单选题总数不能超过100道！");
                                    break;
                                }
                                if (LoginUser.danxuanBasket.Select("id=" + cb.Tag.ToString()).Length == 0)
                                {
                                    LoginUser.danxuanBasket.ImportRow(xlds[0]);
                                }
                            }
                            else
                            {
                                // The first row creates the basket with dtNew's schema. No cap
                                // applies at that point because the basket then holds exactly one
                                // row.
                                LoginUser.danxuanBasket = xlds.CopyToDataTable();
                            }
                        }
                        if (LoginUser.cur_tx == "duoxuan")
                        {
                            xlds[0]["standard_score"] = 3;
                            if (LoginUser.duoxuanBasket != null)
                            {
                                if (LoginUser.duoxuanBasket.Rows.Count >= 50)
                                {
                                    System.Windows.MessageBox.Show("多选题总数不能超过50道！");
                                    break;
                                }
                                if (LoginUser.duoxuanBasket.Select("id=" + cb.Tag.ToString()).Length == 0)
                                {
                                    LoginUser.duoxuanBasket.ImportRow(xlds[0]);
                                }
                            }
                            else
                            {
                                LoginUser.duoxuanBasket = xlds.CopyToDataTable();
                            }
                        }
                        if (LoginUser.cur_tx == "panduan")
                        {
                            xlds[0]["standard_score"] = 2;
                            if (LoginUser.panduanBasket != null)
                            {
                                if (LoginUser.panduanBasket.Rows.Count >= 50)
                                {
                                    System.Windows.MessageBox.Show("判断题总数不能超过50道！");
                                    break;
                                }
                                if (LoginUser.panduanBasket.Select("id=" + cb.Tag.ToString()).Length == 0)
                                {
                                    LoginUser.panduanBasket.ImportRow(xlds[0]);
                                }
                            }
                            else
                            {
                                LoginUser.panduanBasket = xlds.CopyToDataTable();
                            }
                        }
                        if (LoginUser.cur_tx == "jiexi")
                        {
                            if (LoginUser.jiexiBasket != null)
                            {
                                if (LoginUser.jiexiBasket.Rows.Count >= 20)
                                {
                                    System.Windows.MessageBox.Show("操作题总数不能超过20道！");
                                    break;
                                }
                                if (LoginUser.jiexiBasket.Select("id=" + cb.Tag.ToString()).Length == 0)
                                {
                                    LoginUser.jiexiBasket.ImportRow(xlds[0]);
                                }
                            }
                            else
                            {
                                LoginUser.jiexiBasket = xlds.CopyToDataTable();
                            }
                        }

                        cb.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)0, (byte)100, (byte)0));
                    }
                }
            }

            // Window.GetWindow returns null when the page is not hosted in a window. In that case
            // the scores and the button text are not updated.
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                int total_count = 0;
                if (LoginUser.danxuanBasket != null)
                {
                    total_count += LoginUser.danxuanBasket.Rows.Count;
                }
                if (LoginUser.duoxuanBasket != null)
                {
                    total_count += LoginUser.duoxuanBasket.Rows.Count;
                }
                if (LoginUser.panduanBasket != null)
                {
                    total_count += LoginUser.panduanBasket.Rows.Count;
                }
                if (LoginUser.jiexiBasket != null)
                {
                    // Every operation-question row in the basket is rescored by its software
                    // column on each call: 8 for WINDOWS10 and EXPLORER; 50 for WINWORD, EXCEL,
                    // WPSDOC and WPSXLS; 40 for POWERPNT, WPSPPT, MSACCESS, PHOTOSHOP and MYSQL;
                    // 20 for MSDEV and PYTHON. Any other value keeps its existing score.
                    for (int i = 0; i < LoginUser.jiexiBasket.Rows.Count; i++)
                    {
                        if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "WINDOWS10")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 8;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "EXPLORER")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 8;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "WINWORD")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 50;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "EXCEL")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 50;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "POWERPNT")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 40;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "WPSDOC")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 50;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "WPSXLS")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 50;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "WPSPPT")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 40;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "MSACCESS")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 40;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "PHOTOSHOP")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 40;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "MYSQL")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 40;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "MSDEV")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 20;
                        }
                        else if (LoginUser.jiexiBasket.Rows[i]["software"].ToString() == "PYTHON")
                        {
                            LoginUser.jiexiBasket.Rows[i]["standard_score"] = 20;
                        }
                    }
                    total_count += LoginUser.jiexiBasket.Rows.Count;
                }
                ((IndexWindow)win).btnQuestionBasket.Content = "试题篮(" + total_count.ToString() + ")";
            }
            if (cbHeader != null)
            {
                cbHeader.IsChecked = false;
            }
            // Refresh rebuilds the grid, so the green tint on the checkboxes lasts only until the
            // reload.
            Refresh();
        }

        /// <summary>
        /// Closes the AlertForm that raised the event; sender must be that form.
        /// </summary>
        private void buttonCancelAlertForm_Click(object sender, EventArgs e)
        {
            ((AlertForm)sender).Close();
        }

        /// <summary>
        /// Keeps the header checkbox for later resets and copies its state to each realized row
        /// checkbox that is enabled. Disabled boxes and rows without containers keep their state.
        /// Any exception is shown in a message box.
        /// </summary>
        private void CheckBox_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                cbHeader = (CheckBox)sender;
                for (int row = 0; row < DataGrid_TaskList.Items.Count; row++)
                {
                    var dgr = (DataGridRow)DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(row);
                    if (dgr != null)
                    {
                        var cp = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dgr);
                        var cb = (CheckBox)cp.ContentTemplate.FindName("myCB", cp);
                        if (cb.IsEnabled)
                        {
                            cb.IsChecked = cbHeader.IsChecked;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Maps the list index to a source (0 Local, 1 School, 2 Online, 3 Private). Any other
        /// index keeps the current source but still reloads page 1. An empty category falls back to
        /// the full id list before loading.
        /// </summary>
        private void listboxSource_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                switch ((sender as System.Windows.Controls.ListBox).SelectedIndex)
                {
                    case 0:
                        LoginUser.sysDataSource = LearnDataSourceEnum.Local;
                        break;
                    case 1:
                        LoginUser.sysDataSource = LearnDataSourceEnum.School;
                        break;
                    case 2:
                        LoginUser.sysDataSource = LearnDataSourceEnum.Online;
                        break;
                    case 3:
                        LoginUser.sysDataSource = LearnDataSourceEnum.Private;
                        break;
                }
                page = 1;
                if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
                {
                    LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                }
                LoadData();
                DataBind(DataGrid_TaskList, LoginUser.cur_category_id, txtKeywords.Text.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Switches the question type to the selected index, points questionDT, questionLanDT and
        /// questionOnlineDT at that type's cached tables, and reloads. Nothing happens when the
        /// index names the current type, so reselecting does not reload. txtKeywords and
        /// DataGrid_TaskList are null-checked because the event may fire while the page is still
        /// being built.
        /// </summary>
        private void ComboBox_SelectionIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string keywords = string.Empty;
            if (txtKeywords != null)
            {
                keywords = txtKeywords.Text.ToString();
            }
            switch (cbTx.SelectedIndex)
            {
                case 0:
                    if (LoginUser.cur_tx != "danxuan")
                    {
                        LoginUser.cur_tx = "danxuan";
                        // LoadData then overwrites the table for the active user type and source
                        // with the fresh page, so these assignments mostly matter for the tables
                        // it does not touch.
                        LoginUser.questionDT = LoginUser.danxuanDT;
                        LoginUser.questionLanDT = LoginUser.danxuanLanDT;
                        LoginUser.questionOnlineDT = LoginUser.danxuanOnlineDT;
                        if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
                        {
                            LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                        }
                        this.LoadData();
                        if (DataGrid_TaskList != null)
                        {
                            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, keywords);
                        }
                    }
                    break;
                case 1:
                    if (LoginUser.cur_tx != "duoxuan")
                    {
                        LoginUser.cur_tx = "duoxuan";
                        LoginUser.questionDT = LoginUser.duoxuanDT;
                        LoginUser.questionLanDT = LoginUser.duoxuanLanDT;
                        LoginUser.questionOnlineDT = LoginUser.duoxuanOnlineDT;
                        if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
                        {
                            LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                        }
                        this.LoadData();
                        if (DataGrid_TaskList != null)
                        {
                            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, keywords);
                        }
                    }
                    break;
                case 2:
                    if (LoginUser.cur_tx != "panduan")
                    {
                        LoginUser.cur_tx = "panduan";
                        LoginUser.questionDT = LoginUser.panduanDT;
                        LoginUser.questionLanDT = LoginUser.panduanLanDT;
                        LoginUser.questionOnlineDT = LoginUser.panduanOnlineDT;
                        if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
                        {
                            LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                        }
                        this.LoadData();
                        if (DataGrid_TaskList != null)
                        {
                            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, keywords);
                        }
                    }
                    break;
                case 3:
                    if (LoginUser.cur_tx != "jiexi")
                    {
                        LoginUser.cur_tx = "jiexi";
                        LoginUser.questionDT = LoginUser.jiexiDT;
                        LoginUser.questionLanDT = LoginUser.jiexiLanDT;
                        LoginUser.questionOnlineDT = LoginUser.jiexiOnlineDT;
                        if (LoginUser.cur_category_id == null || LoginUser.cur_category_id == "")
                        {
                            LoginUser.cur_category_id = LoginUser.cur_category_id_list;
                        }
                        this.LoadData();
                        if (DataGrid_TaskList != null)
                        {
                            DataBind(DataGrid_TaskList, LoginUser.cur_category_id, keywords);
                        }
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Opens a context menu for the selected row on any source except Online. The menu has an
        /// edit item, enabled only for Private, and a delete item, both tagged with the row's id.
        /// Nothing opens when no row is selected.
        /// </summary>
        private void dataGrid_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (LoginUser.sysDataSource != LearnDataSourceEnum.Online)
            {
                int current_id = 0;
                var dgr = (DataRowView)DataGrid_TaskList.SelectedItem;
                if (dgr != null)
                {
                    current_id = int.Parse(dgr.Row["id"].ToString());
                    System.Windows.Controls.ContextMenu cm = new ContextMenu();
                    System.Windows.Controls.MenuItem edit = new MenuItem();
                    edit.Header = "编辑行";
                    edit.Tag = current_id;
                    edit.Click += new RoutedEventHandler(item_Click);
                    cm.Items.Add(edit);
                    if (LoginUser.sysDataSource == LearnDataSourceEnum.Private)
                    {
                        edit.IsEnabled = true;
                    }
                    else
                    {
                        edit.IsEnabled = false;//都无权编辑
                    }
                    System.Windows.Controls.MenuItem del = new MenuItem();
                    del.Header = "删除行";
                    del.Tag = current_id;
                    del.Click += new RoutedEventHandler(item_Click);
                    cm.Items.Add(del);
                    cm.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Acts on a context-menu item by source and by its Header text, so it depends on the
        /// labels set in dataGrid_MouseRightButtonDown. Local deletes from the SQLite tables,
        /// School deletes through the BLL classes, and Private either deletes from SQLite or opens
        /// EditXuanWindow. The Online branch does nothing. Refresh follows a delete prompt even
        /// when the user cancels it.
        /// </summary>
        private void item_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menu = (System.Windows.Controls.MenuItem)sender;
            if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)//本机/插入学习试题
            {
                if (menu.Header.ToString() == "删除行")
                {
                    if (MessageBox.Show("确定要删除吗?，删除后不可恢复", "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        bool flag = false;
                        id = int.Parse((menu.Tag.ToString()));
                        if (LoginUser.cur_tx == "danxuan")
                        {
                            // The table is picked by cur_tx; operation questions use the jiexi
                            // class, which takes no table name.
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "duoxuan")
                        {
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "panduan")
                        {
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_panduan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "jiexi")
                        {
                            flag = new sqlite_learn_question_jiexi("spt_").Delete(id);
                        }
                    }
                    Refresh();

                }
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
            {
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.Private)
            {
                if (menu.Header.ToString() == "编辑行")
                {
                    id = int.Parse(menu.Tag.ToString());
                    IndexWindow win = (IndexWindow)Window.GetWindow(this);
                    // The edit window gets the row id, the current type and the host IndexWindow.
                    // ChildrenWindowClosed refreshes the page when it closes, and the return skips
                    // the delete branch.
                    EditXuanWindow xuan = new EditXuanWindow(id, LoginUser.cur_tx, win);
                    Application.Current.MainWindow = xuan;
                    xuan.Closed += ChildrenWindowClosed;
                    xuan.ShowDialog();
                    return;
                }
                if (menu.Header.ToString() == "删除行")
                {
                    if (MessageBox.Show("确定要删除吗?，删除后不可恢复", "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        bool flag = false;
                        id = int.Parse((menu.Tag.ToString()));
                        if (LoginUser.cur_tx == "danxuan")
                        {
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "duoxuan")
                        {
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "panduan")
                        {
                            flag = new sqlite_learn_question_xuan("spt_", "learn_question_panduan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "jiexi")
                        {
                            flag = new sqlite_learn_question_jiexi("spt_").Delete(id);
                        }
                    }
                    Refresh();
                }
            }
            else if (LoginUser.sysDataSource == LearnDataSourceEnum.School)
            {
                if (menu.Header.ToString() == "删除行")
                {
                    if (MessageBox.Show("确定要删除吗?，删除后不可恢复", "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        bool flag = false;
                        id = int.Parse((menu.Tag.ToString()));
                        if (LoginUser.cur_tx == "danxuan")
                        {
                            flag = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_danxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "duoxuan")
                        {
                            flag = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_duoxuan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "panduan")
                        {
                            flag = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_panduan").Delete(id);
                        }
                        if (LoginUser.cur_tx == "jiexi")
                        {
                            flag = new MineVo.BLL.learn_question_jiexi("spt_").Delete(id);
                        }
                    }
                    Refresh();

                }
            }
        }

        /// <summary>
        /// Opens the import window modally with the host IndexWindow. Its Closed event runs Refresh
        /// so imported rows appear.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            IndexWindow win = (IndexWindow)Window.GetWindow(this);
            ImportXuanWindow xuan = new ImportXuanWindow(win);
            Application.Current.MainWindow = xuan;
            xuan.Closed += ChildrenWindowClosed;
            xuan.ShowDialog();
        }

        /// <summary>
        /// Shared Closed handler for the edit and import windows; it reloads the page.
        /// </summary>
        void ChildrenWindowClosed(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Downloads the current major's category data again, with the second argument true, then
        /// Refresh rebuilds the tree from it.
        /// </summary>
        private void btnRefreshCategory_Click(object sender, RoutedEventArgs e)
        {
            DataLoadHelper.DownCategoryData(LoginUser.cur_major_id, true);
            Refresh();
        }

        /// <summary>
        /// On load, selects index 3 of the host IndexWindow's SkillsCEE selector when the page is
        /// hosted in a window.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                ((IndexWindow)win).SkillsCEE.SelectedIndex = 3;
            }
        }

        /// <summary>
        /// After one confirmation, deletes every checked, realized row, but only for Local users;
        /// the Lan branch does nothing. Each successful delete reloads that type's cached table
        /// through GetOnlineQuestionData and removes the question's folder. One Refresh follows the
        /// loop, and any exception is shown in a message box.
        /// </summary>
        private void btnDeleteSelect_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("确定要删除吗？删除后不可恢复", "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question);
            try
            {
                if (result == MessageBoxResult.OK)
                {
                    for (int row = 0; row < DataGrid_TaskList.Items.Count; row++)
                    {
                        var dgr = (DataGridRow)DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(row);
                        if (dgr != null)
                        {
                            var cp = (ContentPresenter)DataGrid_TaskList.Columns[0].GetCellContent(dgr);
                            var cb = (CheckBox)cp.ContentTemplate.FindName("myCB", cp);
                            if (cb.IsChecked.GetValueOrDefault())
                            {
                                int current_id = int.Parse(cb.Tag.ToString());
                                if (LoginUser.sysUserType == LearnUserTypeEnum.Lan)
                                {
                                }
                                else if (LoginUser.sysUserType == LearnUserTypeEnum.Local)
                                {
                                    if (LoginUser.cur_tx == "danxuan")
                                    {
                                        bool flag = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan").Delete(current_id);
                                        if (flag)
                                        {
                                            // The per-type table is reloaded only when Delete
                                            // reports success; a failed delete leaves the cache
                                            // and the folder alone.
                                            LoginUser.danxuanDT = DataLoadHelper.GetOnlineQuestionData("danxuan");
                                            FileHelper.DelDir(LoginUser.cache_path + "\\" + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + current_id.ToString() + "\\"); //删除/素材文件夹附件
                                        }
                                    }
                                    if (LoginUser.cur_tx == "duoxuan")
                                    {
                                        bool flag = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").Delete(current_id);
                                        if (flag)
                                        {
                                            LoginUser.duoxuanDT = DataLoadHelper.GetOnlineQuestionData("duoxuan");
                                            FileHelper.DelDir(LoginUser.user_fullpath + "\\" + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + current_id.ToString() + "\\"); //删除/素材文件夹附件
                                        }
                                    }
                                    if (LoginUser.cur_tx == "panduan")
                                    {
                                        bool flag = new sqlite_learn_question_xuan("spt_", "learn_question_panduan").Delete(current_id);
                                        if (flag)
                                        {
                                            LoginUser.panduanDT = DataLoadHelper.GetOnlineQuestionData("panduan");
                                            FileHelper.DelDir(LoginUser.user_fullpath + "\\" + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + current_id.ToString() + "\\"); //删除/素材文件夹附件
                                        }
                                    }
                                    if (LoginUser.cur_tx == "jiexi")
                                    {
                                        bool flag = new sqlite_learn_question_jiexi("spt_").Delete(current_id);
                                        if (flag)
                                        {
                                            LoginUser.jiexiDT = DataLoadHelper.GetOnlineQuestionData("jiexi");
                                            FileHelper.DelDir(LoginUser.user_fullpath + "\\" + LoginUser.cur_major_callindex + "\\" + LoginUser.cur_tx + "\\" + current_id.ToString() + "\\"); //删除/素材文件夹附件
                                        }
                                    }
                                }
                            }
                        }
                    }
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
