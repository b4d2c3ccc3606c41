/*
 * Checks the portal server for question and test updates for the current major, lists them in a
 * grid and, on demand, downloads and stores each one. The constructor starts a background pass
 * that sends the newest local update time of each of five content kinds and loads the server's
 * reply into the shared table `dt`, which backs the grid. The update button starts a second pass
 * over a snapshot of that table. For each row it fetches the full record, writes it through the
 * data-access layer matching the login mode, and patches the matching in-memory table on
 * `LoginUser`. It also queues image and attachment downloads, then removes the row from the grid.
 * Once every row is done, each changed in-memory table is written back to its cache file, and
 * `IsInsideFolder` keeps all planned local paths under their target folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using SymeTec.Model;
using SymeTec.Common;
using System;
using MineVo.WinForms;
using LearnUserTypeEnum = SymeTec.Common.XNetEnums.LearnUserTypeEnum;
using LearnDataSourceEnum = SymeTec.Common.XNetEnums.LearnDataSourceEnum;

namespace MineVo
{
    public partial class CheckAndUpdateWindow : Window
    {
        /// <summary>
        /// Pending update list. The check pass fills it, the grid binds to its default view, and
        /// the update pass removes each row once handled, so an empty table means nothing is left
        /// to update.
        /// </summary>
        private DataTable dt = new DataTable();
        private DataTable dt2 = new DataTable();
        /// <summary>
        /// `InitializeComponent` runs first because the worker's completion handler binds
        /// `DataGrid_TaskList` and toggles `btnUpdate` and `btnTip`, all of which must exist by
        /// then.
        /// </summary>
        public CheckAndUpdateWindow()
        {
            InitializeComponent();
            
            // Progress and cancellation are enabled on the worker, but `Worker_ProgressChanged`
            // has no body, so no progress reaches the window through it.
            BackgroundWorker worker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_Completed;
            // The check starts as soon as the window is built, so the grid stays unbound until
            // `Worker_Completed` runs.
            worker.RunWorkerAsync();          
        }
        #region 查询更新的任务
        /// <summary>
        /// Runs on a worker thread. It makes sure the cache folder for the current major exists,
        /// reads the newest stored update time of each content kind, posts them to the update-total
        /// action, and turns the JSON reply into `dt`.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each column is added only if it is missing, so running this body again on the same
            // table does not throw a duplicate-column error. The update pass later looks rows up
            // by `id` and `type`.
            if (!dt.Columns.Contains("id"))
            {
                dt.Columns.Add("id", typeof(string));
            }
            if (!dt.Columns.Contains("type"))
            {
                dt.Columns.Add("type", typeof(string));
            }
            if (!dt.Columns.Contains("title"))
            {
                dt.Columns.Add("title", typeof(string));
            }
            if (!dt.Columns.Contains("update_time"))
            {
                dt.Columns.Add("update_time", typeof(string));
            }
            // Cache root plus the current major's call index, for example `cache\m1\`. The
            // per-kind folders and the `.xc` files written by the update pass live under this
            // folder.
            string savePath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";            
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            // `DataLoadHelper.CacheLoader` is called before the SQLite readers below are created,
            // so it runs first on every check.
            DataLoadHelper.CacheLoader();
            // t1 to t3 come from one SQLite reader class pointed at three tables (single choice,
            // multiple choice and true/false), each with the `spt_` prefix. Each call returns that
            // table's newest stored time as a string.
            string t1 = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan").MaxDateTimeString();
            string t2 = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan").MaxDateTimeString();
            string t3 = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan").MaxDateTimeString();
            // t4 covers the operation-question table and t5 the test table. Each has its own
            // reader class, but both use the same `MaxDateTimeString` call.
            string t4 = new MineVo.BLL.sqlite_learn_question_jiexi("spt_").MaxDateTimeString();
            string t5 = new MineVo.BLL.sqlite_learn_test("spt_").MaxDateTimeString();
            // `orgId` stays 0 when the logged-in user has no organisation model, so the request
            // always carries an `org_id` value.
            int orgId = 0;
            if (LoginUser.modelUser.orgModel != null)
            {
                orgId = LoginUser.modelUser.orgModel.id;
            }
            // The arguments are joined in by hand, and the time strings are not encoded. For
            // example, user 7 with no organisation and major 3 gives
            // `user_id=7&org_id=0&major_id=3&t1=...&t5=...`.
            string requestArg = "user_id=" + LoginUser.modelUser.id.ToString() + "&org_id=" + orgId.ToString()+"&major_id="+LoginUser.cur_major_id.ToString()+ "&t1=" + t1 + "&t2=" + t2 + "&t3=" + t3 + "&t4=" + t4 + "&t5=" + t5;
            // The arguments go in the query string and the POST body is empty. `PostUrl` returns
            // the reply text, which is parsed into the table on the next line.
            string result = SymeTec.Common.XNetRequest.PostUrl("http://www.learnportal.example/tools/app_ajax.ashx?action=major_question_update_total&" + requestArg,"") ;
            // This reassignment replaces the table prepared above with the one
            // `JsonHelper.ToDataTable` builds from the reply. Its rows and columns are whatever
            // the server returned.
            dt = SymeTec.Common.JsonHelper.ToDataTable(result);
        }
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// Binds the grid to the fetched list. When that list has no rows, it disables the update
        /// button and shows the tip, because there is nothing to download.
        /// </summary>
        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The grid binds to the table's default view. Because of that, rows the update
                // pass later removes from `dt` disappear from the grid once the view is refreshed.
                DataGrid_TaskList.ItemsSource = dt.DefaultView;
                if (dt.Rows.Count == 0)
                {
                    btnUpdate.IsEnabled = false;
                    btnTip.Visibility = Visibility.Visible;
                }
            }));
        }
        #endregion
        #region 点击更新
        /// <summary>
        /// Starts the update pass on a new background worker, so the downloads and database writes
        /// do not block the window. Each click creates and starts its own worker.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            worker.DoWork += WorkerUpdate_DoWork;
            worker.ProgressChanged += WorkerUpdate_ProgressChanged;
            worker.RunWorkerCompleted += WorkerUpdate_Completed;
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Handles each pending row in turn: map its type label to a folder key, fetch the full
        /// record, check the visibility bits, store the record, patch the shared in-memory table,
        /// and collect image and attachment downloads. The row is then removed from the grid and
        /// the download dialog is shown. After the loop, the `.xc` cache file of every content kind
        /// that changed is rewritten.
        /// </summary>
        private void WorkerUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the loop, so a row whose type label matches no case keeps the key
            // left by the previous row, or the empty string on the first row. An empty key makes
            // no request, which leads to the empty-reply branch below.
            string str_type_path = string.Empty;
            // Holds `localPath|url` strings for the download dialog. It is created once for the
            // whole pass, and every row's images and attachments are appended to it.
            ArrayList ListReources = new ArrayList();
            // The loop walks a copy because rows are removed from `dt` while it runs. Indexing the
            // live table would shift the positions of the rows not yet handled.
            DataTable dtCopy = dt.Copy();

            //开始下载资源
            bool[] b_XCInsert = new bool[5];
            // `b_XCInsert` (declared just above) has one flag per content kind, in the order
            // single choice, multiple choice, true/false, operation question, test. A flag is set
            // whenever that kind's in-memory table was changed, and only flagged kinds get their
            // `.xc` file rewritten. The row count is taken once from the snapshot.
            int rowCount = dtCopy.Rows.Count;
            for (int index = 0; index < rowCount; index++)
            {
                // `dr` comes from the snapshot, so its `id` and `type` stay readable even after
                // the matching row in `dt` has been removed.
                DataRow dr = dtCopy.Rows[index];
                try
                {
                    string type = dr["type"].ToString();
                    // Maps the server's type label to the folder key used in request URLs, cache
                    // paths and the later switches: danxuan, duoxuan, panduan, jiexi or test.
                    switch (type)
                    {
                        case "单选题":
                            str_type_path = "danxuan";
                            break;
                        case "多选题":
                            str_type_path = "duoxuan";
                            break;
                        case "判断题":
                            str_type_path = "panduan";
                            break;
                        case "操作题":
                            str_type_path = "jiexi";
                            break;
                        case "试卷":
                            str_type_path = "test";
                            break;
                    }

                    // Default save folder for this kind, for example `cache\m1\danxuan\`. Question
                    // files go in a subfolder named by id. The test branch later replaces this
                    // path with one named by the test number.
                    string currentSavePath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\" + str_type_path + "\\";



                    //根据获得的ID进行资源的更新

                    string str_app_url = "", str_content = "";
                    // The four question kinds share one content action, with the kind passed as
                    // `tx`. Tests use a separate action on a different handler.
                    switch (str_type_path)
                    {
                        case "danxuan":
                        case "duoxuan":
                        case "panduan":
                        case "jiexi":
                            str_app_url = "http://www.learnportal.example/tools/app_ajax.ashx?action=question_content&tx=" + str_type_path + "&id=" + dr["id"].ToString();
                            str_content = SymeTec.Common.XNetRequest.PostUrl(str_app_url,"");
                            break;
                        case "test":
                            str_app_url = "http://www.learnportal.example/tools/learn_ajax.ashx?action=get_test_content&id=" + dr["id"].ToString();
                            str_content = SymeTec.Common.XNetRequest.PostUrl(str_app_url, "");
                            break;
                    }
                    // An empty reply ends the whole pass, not just this row. The worker returns
                    // after the message box is dismissed, so later rows stay in the grid and no
                    // `.xc` file is rewritten.
                    if (str_content == "")
                    {
                        System.Windows.MessageBox.Show("连接服务器失败，无法获取数据源，请检查网络是否连通，或稍后再试！");
                        return;
                    }

                    // Each case decodes the reply as a list and works on its first element. The
                    // three choice kinds share the same record type and differ only in table name,
                    // in-memory table and flag index.
                    switch (str_type_path)
                    {
                        case "danxuan":
                            // The reply is a JSON array. A non-empty array is required to enter
                            // the block below, but the image step after that block also reads
                            // element 0.
                            List<learn_question_xuan_full> list_full_question_danxuan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(str_content);
                            if (list_full_question_danxuan.Count > 0)
                            {
                                // `is_show` is a bit field. Only bits 128 and 64 are tested here.
                                // For example, 192 has both bits set, and the 128 check runs
                                // first, so a user it blocks never reaches the 64 check.
                                int is_show = list_full_question_danxuan[0].is_show;
                                // With bit 128 set, any user whose name differs from the literal
                                // compared here gets a message and the row is skipped. The skip
                                // uses `continue`, so the row is not removed from the grid and no
                                // download dialog opens for it.
                                if ((is_show & 128) == 128)
                                {
                                    if (LoginUser.modelUser.user_name != "0000000000")
                                    {
                                        System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                        continue;
                                    }
                                }
                                // With bit 64 set, a user who has no ordered majors and whose name
                                // differs from the literal is blocked the same way. A user with at
                                // least one entry in `listOrderMajor` passes.
                                if ((is_show & 64) == 64)
                                {
                                    // Only the count of `listOrderMajor` is tested, so any ordered
                                    // major unlocks these records, not just the current one.
                                    if (LoginUser.listOrderMajor.Count == 0)
                                    {
                                        if (LoginUser.modelUser.user_name != "0000000000")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                    }
                                }
                                //更新数据
                                if (LoginUser.sysUserType == LearnUserTypeEnum.Normal)
                                {
                                    // Normal users write through the non-SQLite data layer. With a
                                    // Local data source the record is updated in place; with an
                                    // Online data source it is added. Neither result is checked
                                    // here, and no in-memory table is touched on this path.
                                    MineVo.BLL.learn_question_xuan bll = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_danxuan");
                                    if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                    {
                                        bll.Update(list_full_question_danxuan[0]);
                                    }
                                    else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                    {
                                        bll.Add(list_full_question_danxuan[0]);
                                    }
                                }
                                else if (LoginUser.sysUserType == LearnUserTypeEnum.LocalTest)
                                {
                                    // LocalTest users go through the SQLite layer. The record is
                                    // updated when its id already exists and added otherwise. The
                                    // shared `danxuanOnlineDT` table is then patched.
                                    MineVo.BLL.sqlite_learn_question_xuan bll = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_danxuan");
                                    // The same reply is decoded a second time into the smaller
                                    // summary type. Its first element is used only when the shared
                                    // table has to be rebuilt from scratch below.
                                    List<learn_question_mini> list_mini_question_danxuan = JsonHelper.JSONToObject<List<learn_question_mini>>(str_content);
                                    // Whether the record exists is checked by the id in the
                                    // decoded record, while the in-memory lookups below use the id
                                    // from the pending row.
                                    if (bll.Exists(list_full_question_danxuan[0].id))
                                    {
                                        if (bll.Update(list_full_question_danxuan[0]))
                                        {
                                            // The stale copy is removed from the in-memory table
                                            // only after a successful `Update` (true) or `Add`
                                            // (above 0), so a failed write leaves the old row in
                                            // place.
                                            if (LoginUser.danxuanOnlineDT.Rows.Count > 0)
                                            {
                                                // `Select` builds a filter expression from the id
                                                // with no quotes, so the id is matched as a number
                                                // against the `id` column. Only the first match is
                                                // removed.
                                                DataRow[] drarr = LoginUser.danxuanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.danxuanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // `Add` returns a number here, and only a positive result
                                        // counts as success for the in-memory cleanup below.
                                        if (bll.Add(list_full_question_danxuan[0]) > 0)
                                        {
                                            if (LoginUser.danxuanOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.danxuanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.danxuanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    // This count is read after the removal above. If the table
                                    // held only this record, removing it drops the count to 0 and
                                    // the else branch rebuilds the table. For example: 1 row with
                                    // id 5, update id 5, remove it, count becomes 0, rebuild.
                                    if (LoginUser.danxuanOnlineDT.Rows.Count > 0)
                                    {
                                        DataRow drRow = LoginUser.danxuanOnlineDT.NewRow();
                                        drRow["id"] = list_full_question_danxuan[0].id;
                                        drRow["element_type"] = list_full_question_danxuan[0].element_type;
                                        // The record's content arrives encrypted and is decrypted
                                        // with `DESEncrypt.Decrypt` before it goes into the
                                        // in-memory row. So the table, and the `.xc` file written
                                        // from it, hold the plain text.
                                        drRow["content"] = DESEncrypt.Decrypt(list_full_question_danxuan[0].content);
                                        drRow["category_id"] = list_full_question_danxuan[0].category_id;
                                        drRow["category_title"] = list_full_question_danxuan[0].category_title;
                                        drRow["class_list"] = list_full_question_danxuan[0].class_list;
                                        drRow["difficulty"] = list_full_question_danxuan[0].difficulty;
                                        drRow["is_show"] = list_full_question_danxuan[0].is_show;
                                        drRow["add_time"] = list_full_question_danxuan[0].add_time;
                                        drRow["update_time"] = list_full_question_danxuan[0].update_time;
                                        LoginUser.danxuanOnlineDT.Rows.Add(drRow);                                       
                                        b_XCInsert[0] = true;
                                    }
                                    else
                                    {
                                        // When the table is empty, its schema comes from the
                                        // summary object. The object is turned back into JSON,
                                        // wrapped in brackets as a one-element array, and parsed
                                        // into a one-row table.
                                        string jsonMini = JsonHelper.ObjectToJSON(list_mini_question_danxuan[0]);
                                        DataTable dtJson = JsonHelper.ToDataTable(@"[" + jsonMini + "]");
                                        // Only an empty table is replaced by a schema clone.
                                        // `Clone` copies columns but not rows, and the new table
                                        // is assigned to the shared `LoginUser` field.
                                        if (LoginUser.danxuanOnlineDT.Rows.Count == 0)
                                        {
                                            // Replacing the field means any code still holding the
                                            // old table instance will not see the rows added from
                                            // here on.
                                            LoginUser.danxuanOnlineDT = dtJson.Clone();
                                        }
                                        // `ImportRow` copies the row between tables with the same
                                        // column names, so the freshly cloned table accepts it.
                                        LoginUser.danxuanOnlineDT.ImportRow(dtJson.Rows[0]);
                                        b_XCInsert[0] = true;
                                    }
                                }
                            }
                            //有图片则更新图片
                            if (list_full_question_danxuan[0].img_url != null && list_full_question_danxuan[0].img_url != "")
                            {
                                // The image goes into a folder named by the question id, for
                                // example `cache\m1\danxuan\42\`. The folder is created before the
                                // path is queued so the download has somewhere to write.
                                if (!Directory.Exists(currentSavePath + dr["id"].ToString() + "\\"))
                                {
                                    Directory.CreateDirectory(currentSavePath + dr["id"].ToString() + "\\");
                                }
                                // `img_url` from the record is appended to the server base
                                // address. The local file name below is taken from that full
                                // address.
                                string imgResoureUrl = "http://www.learnportal.example" + list_full_question_danxuan[0].img_url;
                                string str_img_local_path = currentSavePath + dr["id"].ToString() + "\\" + SymeTec.Common.FileHelper.GetFileName(imgResoureUrl);
                                // Queued as `localPath|url`. The image is fetched later by the
                                // download dialog, not here.
                                ListReources.Add(str_img_local_path + "|" + imgResoureUrl);
                            }
                            break;
                        case "duoxuan":
                            // Same flow as single choice, but against the multiple-choice table,
                            // `duoxuanOnlineDT` and flag index 1.
                            List<learn_question_xuan_full> list_full_question_duoxuan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(str_content);
                            if (list_full_question_duoxuan.Count > 0)
                            {
                                int is_show = list_full_question_duoxuan[0].is_show;
                                // The same bit 128 and bit 64 rules apply to multiple-choice
                                // records, with the same skip that leaves the row pending.
                                if ((is_show & 128) == 128)
                                {
                                    if (LoginUser.modelUser.user_name != "0000000000")
                                    {
                                        System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                        continue;
                                    }
                                }
                                if ((is_show & 64) == 64)
                                {
                                    if (LoginUser.listOrderMajor.Count == 0)
                                    {
                                        if (LoginUser.modelUser.user_name != "0000000000")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                    }
                                }
                                //更新数据
                                if (LoginUser.sysUserType == LearnUserTypeEnum.Normal)
                                {
                                    // Normal users: a Local source updates and an Online source
                                    // adds, in the multiple-choice table.
                                    MineVo.BLL.learn_question_xuan bll = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_duoxuan");
                                    if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                    {
                                        bll.Update(list_full_question_duoxuan[0]);
                                    }
                                    else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                    {
                                        bll.Add(list_full_question_duoxuan[0]);
                                    }
                                }
                                else if (LoginUser.sysUserType == LearnUserTypeEnum.LocalTest)
                                {
                                    // LocalTest users: SQLite update or add, then the
                                    // `duoxuanOnlineDT` patch, including the rebuild when the
                                    // table ends up empty.
                                    MineVo.BLL.sqlite_learn_question_xuan bll = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_duoxuan");
                                    List<learn_question_mini> list_mini_question_duoxuan = JsonHelper.JSONToObject<List<learn_question_mini>>(str_content);
                                    if (bll.Exists(list_full_question_duoxuan[0].id))
                                    {
                                        if (bll.Update(list_full_question_duoxuan[0]))
                                        {
                                            if (LoginUser.duoxuanOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.duoxuanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.duoxuanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (bll.Add(list_full_question_duoxuan[0]) > 0)
                                        {
                                            if (LoginUser.duoxuanOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.duoxuanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.duoxuanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    // As with single choice, removing the only row before this
                                    // check sends control to the rebuild branch instead of
                                    // `NewRow`.
                                    if (LoginUser.duoxuanOnlineDT.Rows.Count > 0)
                                    {
                                        DataRow drRow = LoginUser.duoxuanOnlineDT.NewRow();
                                        drRow["id"] = list_full_question_duoxuan[0].id;
                                        drRow["element_type"] = list_full_question_duoxuan[0].element_type;
                                        drRow["content"] = DESEncrypt.Decrypt(list_full_question_duoxuan[0].content);
                                        drRow["category_id"] = list_full_question_duoxuan[0].category_id;
                                        drRow["category_title"] = list_full_question_duoxuan[0].category_title;
                                        drRow["class_list"] = list_full_question_duoxuan[0].class_list;
                                        drRow["difficulty"] = list_full_question_duoxuan[0].difficulty;
                                        drRow["is_show"] = list_full_question_duoxuan[0].is_show;
                                        drRow["add_time"] = list_full_question_duoxuan[0].add_time;
                                        drRow["update_time"] = list_full_question_duoxuan[0].update_time;
                                        LoginUser.duoxuanOnlineDT.Rows.Add(drRow);
                                        // Marks the multiple-choice cache file for rewriting after
                                        // the loop.
                                        b_XCInsert[1] = true;
                                    }
                                    else
                                    {
                                        string jsonMini = JsonHelper.ObjectToJSON(list_mini_question_duoxuan[0]);
                                        DataTable dtJson = JsonHelper.ToDataTable(@"[" + jsonMini + "]");
                                        if (LoginUser.duoxuanOnlineDT.Rows.Count == 0)
                                        {
                                            LoginUser.duoxuanOnlineDT = dtJson.Clone();
                                        }
                                        LoginUser.duoxuanOnlineDT.ImportRow(dtJson.Rows[0]);
                                        b_XCInsert[1] = true;
                                    }
                                }
                            }
                            //有图片则更新图片
                            if (list_full_question_duoxuan[0].img_url != null && list_full_question_duoxuan[0].img_url != "")
                            {
                                if (!Directory.Exists(currentSavePath + dr["id"].ToString() + "\\"))
                                {
                                    Directory.CreateDirectory(currentSavePath + dr["id"].ToString() + "\\");
                                }
                                string imgResoureUrl = "http://www.learnportal.example" + list_full_question_duoxuan[0].img_url;
                                string str_img_local_path = currentSavePath + dr["id"].ToString() + "\\" + SymeTec.Common.FileHelper.GetFileName(imgResoureUrl);
                                ListReources.Add(str_img_local_path + "|" + imgResoureUrl);
                            }
                            break;
                        case "panduan":
                            // True/false records reuse the choice record type, with the true/false
                            // table, `panduanOnlineDT` and flag index 2.
                            List<learn_question_xuan_full> list_full_question_panduan = JsonHelper.JSONToObject<List<learn_question_xuan_full>>(str_content);
                            if (list_full_question_panduan.Count > 0)
                            {
                                // The same visibility bit checks as the choice kinds apply before
                                // anything is stored.
                                int is_show = list_full_question_panduan[0].is_show;
                                if ((is_show & 128) == 128)
                                {
                                    if (LoginUser.modelUser.user_name != "0000000000")
                                    {
                                        System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                        continue;
                                    }
                                }
                                if ((is_show & 64) == 64)
                                {
                                    if (LoginUser.listOrderMajor.Count == 0)
                                    {
                                        if (LoginUser.modelUser.user_name != "0000000000")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                    }
                                }
                                //更新数据
                                if (LoginUser.sysUserType == LearnUserTypeEnum.Normal)
                                {
                                    // Normal users: the true/false table is updated or added
                                    // depending on the data source. Any other data source value
                                    // writes nothing.
                                    MineVo.BLL.learn_question_xuan bll = new MineVo.BLL.learn_question_xuan("spt_", "learn_question_panduan");
                                    if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                    {
                                        bll.Update(list_full_question_panduan[0]);
                                    }
                                    else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                    {
                                        bll.Add(list_full_question_panduan[0]);
                                    }
                                }
                                else if (LoginUser.sysUserType == LearnUserTypeEnum.LocalTest)
                                {
                                    // LocalTest users: SQLite write, then patch `panduanOnlineDT`
                                    // and set flag index 2.
                                    MineVo.BLL.sqlite_learn_question_xuan bll = new MineVo.BLL.sqlite_learn_question_xuan("spt_", "learn_question_panduan");
                                    List<learn_question_mini> list_mini_question_panduan = JsonHelper.JSONToObject<List<learn_question_mini>>(str_content);
                                    if (bll.Exists(list_full_question_panduan[0].id))
                                    {
                                        if (bll.Update(list_full_question_panduan[0]))
                                        {
                                            if (LoginUser.panduanOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.panduanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.panduanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (bll.Add(list_full_question_panduan[0]) > 0)
                                        {
                                            if (LoginUser.panduanOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.panduanOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.panduanOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    if (LoginUser.panduanOnlineDT.Rows.Count > 0)
                                    {
                                        DataRow drRow = LoginUser.panduanOnlineDT.NewRow();
                                        drRow["id"] = list_full_question_panduan[0].id;
                                        drRow["element_type"] = list_full_question_panduan[0].element_type;
                                        drRow["content"] = DESEncrypt.Decrypt(list_full_question_panduan[0].content);
                                        drRow["category_id"] = list_full_question_panduan[0].category_id;
                                        drRow["category_title"] = list_full_question_panduan[0].category_title;
                                        drRow["class_list"] = list_full_question_panduan[0].class_list;
                                        drRow["difficulty"] = list_full_question_panduan[0].difficulty;
                                        drRow["is_show"] = list_full_question_panduan[0].is_show;
                                        drRow["add_time"] = list_full_question_panduan[0].add_time;
                                        drRow["update_time"] = list_full_question_panduan[0].update_time;
                                        LoginUser.panduanOnlineDT.Rows.Add(drRow);
                                        // Marks the true/false cache file for rewriting after the
                                        // loop.
                                        b_XCInsert[2] = true;
                                    }
                                    else
                                    {
                                        string jsonMini = JsonHelper.ObjectToJSON(list_mini_question_panduan[0]);
                                        DataTable dtJson = JsonHelper.ToDataTable(@"[" + jsonMini + "]");
                                        if (LoginUser.panduanOnlineDT.Rows.Count == 0)
                                        {
                                            LoginUser.panduanOnlineDT = dtJson.Clone();
                                        }
                                        LoginUser.panduanOnlineDT.ImportRow(dtJson.Rows[0]);
                                        b_XCInsert[2] = true;
                                    }
                                }
                            }
                            //有图片则更新图片
                            if (list_full_question_panduan[0].img_url != null && list_full_question_panduan[0].img_url != "")
                            {
                                if (!Directory.Exists(currentSavePath + dr["id"].ToString() + "\\"))
                                {
                                    Directory.CreateDirectory(currentSavePath + dr["id"].ToString() + "\\");
                                }
                                string imgResoureUrl = "http://www.learnportal.example" + list_full_question_panduan[0].img_url;
                                string str_img_local_path = currentSavePath + dr["id"].ToString() + "\\" + SymeTec.Common.FileHelper.GetFileName(imgResoureUrl);
                                ListReources.Add(str_img_local_path + "|" + imgResoureUrl);
                            }
                            break;
                        case "jiexi":
                            // Operation questions use their own full record type. Both decodings
                            // of the reply happen before the count check, so the summary list is
                            // ready for the rebuild branch.
                            List<learn_question_jiexi_full> list_full_question_jiexi = JsonHelper.JSONToObject<List<learn_question_jiexi_full>>(str_content);
                            // The summary decode is shared by all of this case's branches, unlike
                            // the choice cases, which decode it inside the LocalTest branch.
                            List<learn_question_mini> list_mini_question_jiexi = JsonHelper.JSONToObject<List<learn_question_mini>>(str_content);
                            if (list_full_question_jiexi.Count > 0)
                            {
                                int is_show = list_full_question_jiexi[0].is_show;
                                // The same visibility rules as the choice kinds: bit 128 and bit
                                // 64 each skip the row for users who fail the check.
                                if ((is_show & 128) == 128)
                                {
                                    if (LoginUser.modelUser.user_name != "0000000000")
                                    {
                                        System.Windows.MessageBox.Show("该试题正在调试中，您无权下载或更新！", "错误提示");
                                        continue;
                                    }
                                }
                                if ((is_show & 64) == 64)
                                {
                                    if (LoginUser.listOrderMajor.Count == 0)
                                    {
                                        if (LoginUser.modelUser.user_name != "0000000000")
                                        {
                                            System.Windows.MessageBox.Show("该试题仅授权VIP会员使用，您无权下载或更新！", "错误提示");
                                            continue;
                                        }
                                    }
                                }
                                //更新数据
                                if (LoginUser.sysUserType == LearnUserTypeEnum.Normal)
                                {
                                    // The operation-question data layer takes only the table
                                    // prefix, since it has just one table.
                                    MineVo.BLL.learn_question_jiexi bll = new MineVo.BLL.learn_question_jiexi("spt_");
                                    if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                    {
                                        bll.Update(list_full_question_jiexi[0]);
                                    }
                                    else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                    {
                                        bll.Add(list_full_question_jiexi[0]);
                                    }
                                }
                                else if (LoginUser.sysUserType == LearnUserTypeEnum.LocalTest)
                                {
                                    // LocalTest users: SQLite update or add by id, then patch
                                    // `jiexiOnlineDT` the same way as the choice tables.
                                    MineVo.BLL.sqlite_learn_question_jiexi bll = new MineVo.BLL.sqlite_learn_question_jiexi("spt_");
                                    if (bll.Exists(list_full_question_jiexi[0].id))
                                    {
                                        if (bll.Update(list_full_question_jiexi[0]))
                                        {
                                            if (LoginUser.jiexiOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.jiexiOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.jiexiOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (bll.Add(list_full_question_jiexi[0]) > 0)
                                        {
                                            if (LoginUser.jiexiOnlineDT.Rows.Count > 0)
                                            {
                                                DataRow[] drarr = LoginUser.jiexiOnlineDT.Select("id=" + dr["id"].ToString());
                                                if (drarr.Length > 0)
                                                {
                                                    LoginUser.jiexiOnlineDT.Rows.Remove(drarr[0]);
                                                }
                                            }
                                        }
                                    }
                                    if (LoginUser.jiexiOnlineDT.Rows.Count > 0)
                                    {
                                        DataRow drRow = LoginUser.jiexiOnlineDT.NewRow();
                                        drRow["id"] = list_full_question_jiexi[0].id;
                                        drRow["element_type"] = list_full_question_jiexi[0].element_type;
                                        // Unlike the choice kinds, the content is copied without
                                        // decryption.
                                        drRow["content"] = list_full_question_jiexi[0].content;
                                        drRow["category_id"] = list_full_question_jiexi[0].category_id;
                                        drRow["category_title"] = list_full_question_jiexi[0].category_title;
                                        drRow["class_list"] = list_full_question_jiexi[0].class_list;
                                        drRow["difficulty"] = list_full_question_jiexi[0].difficulty;
                                        drRow["is_show"] = list_full_question_jiexi[0].is_show;
                                        drRow["add_time"] = list_full_question_jiexi[0].add_time;
                                        drRow["update_time"] = list_full_question_jiexi[0].update_time;
                                        LoginUser.jiexiOnlineDT.Rows.Add(drRow);
                                        // Flag index 3 marks the operation-question cache file.
                                        // This case queues no image from the record, and its
                                        // attachments are handled in the attachment switch below.
                                        b_XCInsert[3] = true;
                                    }
                                    else
                                    {
                                        string jsonMini = JsonHelper.ObjectToJSON(list_mini_question_jiexi[0]);
                                        DataTable dtJson = JsonHelper.ToDataTable(@"[" + jsonMini + "]");
                                        if (LoginUser.jiexiOnlineDT.Rows.Count == 0)
                                        {
                                            LoginUser.jiexiOnlineDT = dtJson.Clone();
                                        }
                                        LoginUser.jiexiOnlineDT.ImportRow(dtJson.Rows[0]);
                                        b_XCInsert[3] = true;
                                    }
                                }
                            }
                            // The image switch below does nothing for operation questions, so
                            // their files come only through the attachment step.
                            break;
                        case "test":
                            // Tests decode into their own full and summary types. The summary list
                            // is used only when `testOnlineDT` must be rebuilt.
                            List<learn_test_full> list_full = JsonHelper.JSONToObject<List<learn_test_full>>(str_content);
                            List<learn_test_mini> list_mini = JsonHelper.JSONToObject<List<learn_test_mini>>(str_content);
                            if (list_full.Count > 0)
                            {
                                // Element 0 is checked for null as well, since a JSON array can
                                // hold a null entry.
                                learn_test_full model_full = list_full[0];
                                if (model_full != null)
                                {
                                    // Test files live under the major's `test` folder in a
                                    // subfolder named by `test_no`. This replaces the default path
                                    // set earlier for the row.
                                    string testFolder = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\";
                                    currentSavePath = testFolder + model_full.test_no + "\\";
                                    // `test_no` comes from the server and becomes part of a path.
                                    // A value such as `..\x` would resolve outside the test
                                    // folder, so the row is skipped and nothing is written or
                                    // created for it.
                                    if (!IsInsideFolder(currentSavePath, testFolder))
                                    {
                                        continue;
                                    }
                                    if (!Directory.Exists(currentSavePath))
                                    {
                                        Directory.CreateDirectory(currentSavePath);
                                    }

                                    //更新数据
                                    if (LoginUser.sysUserType == LearnUserTypeEnum.Normal)
                                    {
                                        // Normal users: the test table is updated for a Local
                                        // source or added for an Online source.
                                        MineVo.BLL.learn_test bll = new MineVo.BLL.learn_test("spt_");
                                        if (LoginUser.sysDataSource == LearnDataSourceEnum.Local)
                                        {
                                            bll.Update(list_full[0]);
                                        }
                                        else if (LoginUser.sysDataSource == LearnDataSourceEnum.Online)
                                        {
                                            bll.Add(list_full[0]);
                                        }
                                    }
                                    else if (LoginUser.sysUserType == LearnUserTypeEnum.LocalTest)
                                    {
                                        // LocalTest users: SQLite update or add by id, then patch
                                        // `testOnlineDT`.
                                        MineVo.BLL.sqlite_learn_test bll = new MineVo.BLL.sqlite_learn_test("spt_");
                                        if (bll.Exists(list_full[0].id))
                                        {
                                            if (bll.Update(list_full[0]))
                                            {
                                                if (LoginUser.testOnlineDT.Rows.Count > 0)
                                                {
                                                    DataRow[] drarr = LoginUser.testOnlineDT.Select("id=" + dr["id"].ToString());
                                                    if (drarr.Length > 0)
                                                    {
                                                        LoginUser.testOnlineDT.Rows.Remove(drarr[0]);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (bll.Add(list_full[0]) > 0)
                                            {
                                                if (LoginUser.testOnlineDT.Rows.Count > 0)
                                                {
                                                    DataRow[] drarr = LoginUser.testOnlineDT.Select("id=" + dr["id"].ToString());
                                                    if (drarr.Length > 0)
                                                    {
                                                        LoginUser.testOnlineDT.Rows.Remove(drarr[0]);
                                                    }
                                                }
                                            }
                                        }
                                        // The same empty-after-removal rule applies: if this test
                                        // was the only row, the table is rebuilt from the summary
                                        // object instead.
                                        if (LoginUser.testOnlineDT.Rows.Count > 0)
                                        {
                                            DataRow drRow = LoginUser.testOnlineDT.NewRow();
                                            drRow["id"] = list_full[0].id;
                                            // Test rows carry `test_no` and `title` and have no
                                            // content, element type or difficulty columns, unlike
                                            // the question tables.
                                            drRow["test_no"] = list_full[0].test_no;
                                            drRow["title"] = list_full[0].title;
                                            drRow["category_id"] = list_full[0].category_id;
                                            drRow["category_title"] = list_full[0].category_title;
                                            drRow["class_list"] = list_full[0].class_list;
                                            drRow["is_show"] = list_full[0].is_show;
                                            drRow["add_time"] = list_full[0].add_time;
                                            drRow["update_time"] = list_full[0].update_time;
                                            LoginUser.testOnlineDT.Rows.Add(drRow);
                                            b_XCInsert[4] = true;
                                        }
                                        else
                                        {
                                            // Rebuild path for an empty test table: the summary
                                            // object becomes a one-row table whose schema is
                                            // cloned into `testOnlineDT`.
                                            string jsonMini = JsonHelper.ObjectToJSON(list_mini[0]);
                                            DataTable dtJson = JsonHelper.ToDataTable(@"[" + jsonMini + "]");
                                            if (LoginUser.testOnlineDT.Rows.Count == 0)
                                            {
                                                LoginUser.testOnlineDT = dtJson.Clone();
                                            }
                                            LoginUser.testOnlineDT.ImportRow(dtJson.Rows[0]);
                                            b_XCInsert[4] = true;
                                        }
                                    }
                                }
                            }
                            break;

                    }



                    //图片下载逻辑
                    switch (str_type_path)
                    {
                        // Question images were already queued from `img_url` in the record cases
                        // above, so only tests make an extra image request here.
                        case "danxuan":
                        case "duoxuan":
                        case "panduan":
                        case "jiexi":
                            break;
                        case "test":
                            // Test images come from a separate action keyed by the test id. An
                            // empty reply queues nothing.
                            string result = SymeTec.Common.XNetRequest.PostUrl("http://www.learnportal.example/tools/learn_ajax.ashx?action=get_test_img&id=" + dr["id"].ToString(), "");
                            if (result != string.Empty)
                            {
                                // Each image is decoded into the `learn_question` type, whose `id`
                                // and `img_url` fields are used below.
                                List <learn_question> imglist = JsonHelper.JSONToObject<List<learn_question>>(result);
                                foreach (learn_question model_img in imglist)
                                {
                                    string imgResoureUrl = "http://www.learnportal.example" + model_img.img_url;
                                    // The local name is built from the current `cur_tx` value, the
                                    // image id and the extension of its URL. For example, tx `a`
                                    // and id 9 with a `.png` URL give `img_a_9.png` in the test
                                    // folder.
                                    string str_img_local_path = currentSavePath + "img_" + LoginUser.cur_tx + "_" + model_img.id + "." + SymeTec.Common.Utils.GetFileExt(model_img.img_url);
                                    // Image ids and extensions come from the server, so each built
                                    // path is checked to resolve inside the test folder. Paths
                                    // that do not are dropped.
                                    if (!IsInsideFolder(str_img_local_path, currentSavePath))
                                    {
                                        continue;
                                    }
                                    ListReources.Add(str_img_local_path + "|" + imgResoureUrl);
                                }
                            }
                            break;
                    }

                    //附件下载逻辑
                    switch (str_type_path)
                    {
                        // The four question kinds share one attachment action, keyed by `tx` and
                        // the question id.
                        case "danxuan":
                        case "duoxuan":
                        case "panduan":
                        case "jiexi":
                            // A reply of `[]` or an empty string means there are no attachments,
                            // and then no per-id folder is created.
                            string result_attach = SymeTec.Common.XNetRequest.PostUrl("http://www.learnportal.example/tools/app_ajax.ashx?action=get_question_attach&tx=" + str_type_path + "&id=" + dr["id"].ToString(),"");
                            if (result_attach != string.Empty && result_attach != "[]")
                            {
                                if (!Directory.Exists(currentSavePath + dr["id"].ToString() + "\\"))
                                {
                                    Directory.CreateDirectory(currentSavePath + dr["id"].ToString() + "\\");
                                }
                                // Each attachment is saved under the question's id folder, using
                                // its own file name.
                                List<sys_attach> listAttach = JsonHelper.JSONToObject<List<sys_attach>>(result_attach);
                                foreach (sys_attach attach in listAttach)
                                {
                                    string attachResoureUrl = "http://www.learnportal.example" + attach.file_path;
                                    // A name containing `.py.txt` is saved as `.py`. For example,
                                    // `demo.py.txt` becomes `demo.py` locally, while the server
                                    // path stays unchanged.
                                    if (attach.file_name.Contains(".py.txt"))
                                    {
                                        attach.file_name = attach.file_name.Replace(".py.txt", ".py");
                                    }
                                    string attachLocalUrl = currentSavePath + dr["id"].ToString() + "\\" + attach.file_name;
                                    // `file_name` comes from the server, so a name with `..`
                                    // segments or a rooted path would resolve outside the id
                                    // folder. Such attachments are skipped.
                                    if (!IsInsideFolder(attachLocalUrl, currentSavePath + dr["id"].ToString() + "\\"))
                                    {
                                        continue;
                                    }
                                    ListReources.Add(attachLocalUrl + "|" + attachResoureUrl);
                                }
                            }
                            break;
                        case "test":
                            // Test attachments use a different action, keyed by `test_id`. Only an
                            // empty reply is treated as having none.
                            string result_attach3 = SymeTec.Common.XNetRequest.PostUrl("http://www.learnportal.example/tools/learn_ajax.ashx?action=get_test_attach&test_id=" + dr["id"].ToString(),"");
                            if (result_attach3 != string.Empty)
                            {
                                List<sys_attach> listAttach = JsonHelper.JSONToObject<List<sys_attach>>(result_attach3);
                                foreach (sys_attach attach in listAttach)
                                {
                                    string attachResoureUrl = "http://www.learnportal.example" + attach.file_path;
                                    // Test attachments are saved flat in the test folder, with the
                                    // parent id as a name prefix. For example, parent 12 and
                                    // `a.xlsx` give `12_a.xlsx`.
                                    string attachLocalUrl = currentSavePath + attach.parent_id + "_" + attach.file_name;
                                    if (!IsInsideFolder(attachLocalUrl, currentSavePath))
                                    {
                                        continue;
                                    }
                                    ListReources.Add(attachLocalUrl + "|" + attachResoureUrl);
                                }
                            }
                            break;
                    }
                }
                catch
                {
                    // Any exception while handling a row skips it. The row stays in the grid, no
                    // download dialog opens for it, and the loop moves on to the next row.
                    continue;
                }
                

                //移除本条已经更新完毕的数据
                Dispatcher.Invoke(new Action(() =>
                {
                    // Runs on the UI thread through `Dispatcher.Invoke` because `dt` backs the
                    // bound grid. The row is matched by both id and type, since the same id can
                    // appear under two kinds. Only the removal step in this pass takes rows from
                    // `dt`, so each snapshot row is expected to match once.
                    DataRow[] drMove = dt.Select("id='" + dr["id"].ToString() + "' and type='" + dr["type"].ToString() + "'");
                    // Removing the row from `dt` is what marks it as done.
                    // `WorkerUpdate_Completed` disables the button only when no row is left.
                    dt.Rows.Remove(drMove[0]);
                }));
                //通过内部方法修改了 dt ，直接刷新界面，更新界面显示
                if (index % 2 == 0 || index == rowCount - 1)
                {
                    // The view is refreshed after every other row and after the last one. For
                    // example, with 5 rows the refresh follows indices 0, 2 and 4. Rows skipped by
                    // `continue` trigger no refresh.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The grid's default view is refreshed so that the removals made through
                        // the table show up in the grid.
                        System.Windows.Data.CollectionViewSource.GetDefaultView(DataGrid_TaskList.ItemsSource).Refresh();
                    }));
                }


                //资源集合不为空则下载
                if (ListReources.Count > 0)
                {
                    // The dialog gets the whole collected list. `ShowDialog` blocks this worker
                    // until the form closes, so the next row waits for the downloads.
                    DownloadProcessForm downloadFrm = new DownloadProcessForm(ListReources);
                    downloadFrm.ShowDialog();
                }
            }

            //下载完毕返回写入相关的xc文件
            str_type_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";
            // Writes the cache file only for kinds whose flag was set. The order matches the flag
            // indices: 0 single choice, 1 multiple choice, 2 true/false, 3 operation question, 4
            // test.
            for (int i=0;i<5;i++)
            {
                // A kind with no changed row keeps its existing `.xc` file untouched.
                if (b_XCInsert[i])
                {
                    switch(i)
                    {
                        case 0:
                            // `File.CreateText` overwrites the file, so it ends up holding exactly
                            // the current shared table serialised as one JSON line.
                            StreamWriter sr = File.CreateText(str_type_path + "\\danxuan.xc");
                            sr.WriteLine(JsonHelper.DataTableToJSON(LoginUser.danxuanOnlineDT));
                            sr.Flush();
                            sr.Close();
                            break;
                        case 1:
                            StreamWriter sr2 = File.CreateText(str_type_path + "\\duoxuan.xc");
                            sr2.WriteLine(JsonHelper.DataTableToJSON(LoginUser.duoxuanOnlineDT));
                            sr2.Flush();
                            sr2.Close();
                            break;
                        case 2:
                            StreamWriter sr3 = File.CreateText(str_type_path + "\\panduan.xc");
                            sr3.WriteLine(JsonHelper.DataTableToJSON(LoginUser.panduanOnlineDT));
                            sr3.Flush();
                            sr3.Close();
                            break;
                        case 3:
                            StreamWriter sr4 = File.CreateText(str_type_path + "\\jiexi.xc");
                            sr4.WriteLine(JsonHelper.DataTableToJSON(LoginUser.jiexiOnlineDT));
                            sr4.Flush();
                            sr4.Close();
                            break;
                        case 4:
                            // The test cache file is written from `testOnlineDT`, which may have
                            // been rebuilt from the summary schema during the loop.
                            StreamWriter sr5 = File.CreateText(str_type_path + "\\test.xc");
                            sr5.WriteLine(JsonHelper.DataTableToJSON(LoginUser.testOnlineDT));
                            sr5.Flush();
                            sr5.Close();
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Resolves both paths to full form and checks that the first begins with the second,
        /// compared without regard to case. For example, with folder `C:\c\test\`, the path
        /// `C:\c\test\..\x` resolves to `C:\c\x` and gives false.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            // `GetFullPath` collapses `.` and `..` segments, so a path cannot appear to be inside
            // the folder through a relative segment.
            string fullFolder = Path.GetFullPath(folder);
            // The trailing separator keeps sibling folders from matching by prefix. Without it,
            // `C:\c\test2\a` would start with `C:\c\test` and count as inside.
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            // `GetFullPath` throws on malformed paths. Inside the update loop, that exception
            // lands in the row's catch block and the row is skipped.
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Has no body. The update pass does not report progress through the worker, and its only
        /// visible progress is the grid refresh.
        /// </summary>
        private void WorkerUpdate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// After the update pass, the button is disabled and the tip shown only when every pending
        /// row was removed. Any skipped row keeps the button enabled.
        /// </summary>
        private void WorkerUpdate_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // `dt` is read on the UI thread here, after the worker has finished changing it.
                if (dt.Rows.Count == 0)
                {
                    btnUpdate.IsEnabled = false;
                    btnTip.Visibility = Visibility.Visible;
                }
            }));

        }
        #endregion
    }
}
