/*
 * Lets a student assemble an exam paper from a saved composition plan and store it. ShowInfo lists
 * the current user's plans in cbTestPlan and selects the one flagged is_default; it runs again
 * after the plan editor closes. The save button branches on LoginUser.sysUserType: offline
 * students go through CreateLanTest with the "spt_" BLL classes, and online students go through
 * CreateOnlineTest with the sqlite_ classes. Both paths check the title, load the chosen plan by
 * its plan_no tag, draw single-choice, multiple-choice, judgment and analysis questions under an
 * id filter, and store a learn_test_full record before calling UpdateDone with the drawn ids. The
 * online path also copies each question's cached files into a folder named by the new test_no.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SymeTec.Common;
using static SymeTec.Common.XNetEnums;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// AutoCreateTestSetupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AutoCreateTestSetupWindow : Window
    {
        public AutoCreateTestSetupWindow()
        {
            InitializeComponent();
            // Fills the plan list as soon as the controls exist, so the save handlers can read
            // cbTestPlan.SelectedItem.
            ShowInfo();
        }

        /// <summary>
        /// Rebuilds the plan list from the store that matches the user type. Each item shows the
        /// plan title and carries its plan_no in Tag, which CreateLanTest and CreateOnlineTest pass
        /// to GetModel.
        /// </summary>
        private void ShowInfo()
        {
            DataTable modelLocation = null;
            // Clearing first keeps repeated calls, such as the one after the plan editor closes,
            // from stacking duplicate items.
            cbTestPlan.Items.Clear();

            BLL.learn_test_config bllLocation = new BLL.learn_test_config("spt_");
            sqlite_learn_test_config bllLocationDb = new sqlite_learn_test_config();

            // Both queries filter by the current major and the user's id. The id comes from
            // LoginUser.stuModel for offline students and from LoginUser.modelUser for online
            // students.
            if (LoginUser.sysUserType == LearnUserTypeEnum.OfflineStudent)
            {
                //获取组卷方案数据表
                modelLocation = bllLocation.GetList("major_id=" + LoginUser.cur_major_id.ToString() + " and user_id=" + LoginUser.stuModel.id.ToString()).Tables[0];
            }
            else if (LoginUser.sysUserType == LearnUserTypeEnum.OnlineStudent)
            {
                modelLocation = bllLocationDb.GetList("major_id=" + LoginUser.cur_major_id.ToString() + " and user_id=" + LoginUser.modelUser.id.ToString()).Tables[0];
            }

            // Falls back to the first plan when no row is flagged. If several rows have is_default
            // 1, the last one wins because the loop keeps overwriting; for example, flags on rows
            // 1 and 3 select index 3.
            int default_index = 0;
            for (int i = 0; i < modelLocation.Rows.Count; i++)
            {
                ComboBoxItem comboBoxItem = new ComboBoxItem();
                comboBoxItem.Content = modelLocation.Rows[i]["title"].ToString();//组卷方案标题
                comboBoxItem.Tag = modelLocation.Rows[i]["plan_no"].ToString();//组卷方案标识
                cbTestPlan.Items.Add(comboBoxItem);

                // is_default is read as text and parsed, so a value that is not an integer throws
                // here.
                if (int.Parse(modelLocation.Rows[i]["is_default"].ToString()) == 1)
                {
                    default_index = i;
                }
            }

            // The table row index equals the combo index because items are added in row order.
            cbTestPlan.SelectedIndex = default_index;

        }

        //保存
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {   
           // Only the two student types have a save path; any other type leaves the window open
           // with nothing stored.
           if(LoginUser.sysUserType== LearnUserTypeEnum.OfflineStudent)
            {
                CreateLanTest();
            }
           else if (LoginUser.sysUserType == LearnUserTypeEnum.OnlineStudent)
            {
                CreateOnlineTest();
            }
        }

        //取消
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //题库方案设置
        private void btnTestPlan_Click(object sender, RoutedEventArgs e)
        {
            TestPlanWindow testPlanWindow = new TestPlanWindow();
            testPlanWindow.ShowDialog();
            // ShowDialog blocks until the plan editor closes, so this reload picks up plans added
            // or changed there. The earlier selection is replaced by the default plan.
            ShowInfo();
        }


        //创建局域网考试
        private void CreateLanTest()
        {
            // The same config object loads the plan and, after the paper is stored, records the
            // drawn questions through UpdateDone.
            BLL.learn_test_config bllTestConfig = new BLL.learn_test_config("spt_");
            // Any exception from loading, drawing, serializing or storing ends in the message in
            // the catch block, and no step is retried.
            try
            {
               
                    string title = tbTitle.Text.Trim();
                    // An empty or whitespace-only title just moves focus back to the box, with no
                    // message.
                    if (title == string.Empty)
                    {
                        tbTitle.Focus();
                        return;
                    }

                    // The plan number comes from the selected item's Tag, which ShowInfo sets from
                    // the plan_no column.
                    string testPlanNo = (cbTestPlan.SelectedItem as ComboBoxItem).Tag as string; //获取本卷使用的组卷方案
                    SymeTec.Model.learn_test_config tnTestConfigModel = new SymeTec.Model.learn_test_config();
                    tnTestConfigModel = bllTestConfig.GetModel(testPlanNo);
                    if (tnTestConfigModel == null)
                    {
                        MessageBox.Show("获取组卷方案失败，请检查！");
                        return;
                    }

                    // The radio buttons split the question bank at id 1000000000. With rbPublic,
                    // id 1000000000 is included and 1000000001 is not; rbPrivate is the reverse.
                    // With neither checked, the filter stays an empty string.
                    string file_id_where = string.Empty;

                    if (rbPublic.IsChecked == true)
                    {
                        file_id_where = "id<=1000000000";
                    }
                    else if (rbPrivate.IsChecked == true)
                    {
                        file_id_where = "id>1000000000";
                    }


                    // Each CreateTest call fills its id list and the type's total score. The
                    // scores feed standard_score and the id lists feed UpdateDone.
                    string danxuan_idlist = string.Empty, duoxuan_idlist = string.Empty, panduan_idlist = string.Empty, jiexi_idlist = string.Empty;
                    string danxuan_json = string.Empty, duoxuan_json = string.Empty, panduan_json = string.Empty, jiexi_json = string.Empty;
                    int danxuan = 0, duoxuan = 0, panduan = 0, jiexi = 0;

                    DataTable modelDanxuan = new DataTable(), modelDuoxuan = new DataTable(), modelPanduan = new DataTable(), modelJiexi = new DataTable();


                    // Single-choice, multiple-choice and judgment questions share the
                    // learn_question_xuan class and differ only by the table name given to its
                    // constructor. Analysis questions use learn_question_jiexi.
                    learn_question_xuan bllTest1 = new learn_question_xuan("spt_", "learn_question_danxuan");


                    modelDanxuan = bllTest1.CreateTest(tnTestConfigModel, file_id_where, ref danxuan_idlist, ref danxuan);


                    learn_question_xuan bllTest2 = new learn_question_xuan("spt_", "learn_question_duoxuan");
                    modelDuoxuan = bllTest2.CreateTest(tnTestConfigModel, file_id_where, ref duoxuan_idlist, ref duoxuan);



                    learn_question_xuan bllTest3 = new learn_question_xuan("spt_", "learn_question_panduan");
                    modelPanduan = bllTest3.CreateTest(tnTestConfigModel, file_id_where, ref panduan_idlist, ref panduan);



                    learn_question_jiexi bllTest4 = new learn_question_jiexi("spt_");
                    modelJiexi = bllTest4.CreateTest(tnTestConfigModel, file_id_where, ref jiexi_idlist, ref jiexi);


                    // The paper is rejected only when all three choice types came back empty and
                    // fewer analysis questions were drawn than the plan's jiexi_count. For
                    // example, with jiexi_count 5, zero choice rows and 3 analysis rows abort, and
                    // zero choice rows and 5 analysis rows go on. A single choice row lets the
                    // paper through whatever the analysis count.
                    if ((modelDanxuan.Rows.Count+ modelDuoxuan.Rows.Count+ modelPanduan.Rows.Count==0) && modelJiexi.Rows.Count <tnTestConfigModel.jiexi_count)
                    {
                        // is_from picks the message: 0 and 2 each have their own text, and any
                        // other value returns with no message. Nothing has been stored or marked
                        // done at this point.
                        if (tnTestConfigModel.is_from == 0)
                        {
                            MessageBox.Show("【未做题】存量不足，组卷失败！建议更改组卷方案！", "提示");
                        }
                        else if (tnTestConfigModel.is_from == 2)
                        {
                            MessageBox.Show("题库为空，组卷失败！", "提示");
                        }

                        return;
                    }


                   
                    //json转换
                    if (modelDanxuan.Rows.Count > 0)
                       danxuan_json = JsonHelper.DataTableToJSON(modelDanxuan);
                    // As with single-choice, a type with no rows keeps an empty JSON string
                    // instead of a serialized empty table.
                    if (modelDuoxuan.Rows.Count > 0)
                                 duoxuan_json = JsonHelper.DataTableToJSON(modelDuoxuan);
                    if (modelPanduan.Rows.Count > 0)
                        panduan_json = JsonHelper.DataTableToJSON(modelPanduan);
                    if (modelJiexi.Rows.Count > 0)
                        jiexi_json = JsonHelper.DataTableToJSON(modelJiexi);

                    SymeTec.Model.learn_test_full learnTestModel = new SymeTec.Model.learn_test_full();
                    BLL.learn_test bllTest = new BLL.learn_test("spt_");
                    learnTestModel.major_id = LoginUser.cur_major_id;
                    learnTestModel.test_no = "M" + Utils.GetDateNumber(17);
                    // The category id, title and class list all come from the first entry of
                    // LoginUser.listCategory. An empty list throws and ends in the catch message.
                    learnTestModel.category_id = LoginUser.listCategory[0].id;
                    learnTestModel.title = title;
                    learnTestModel.description = "";
                    learnTestModel.danxuan = danxuan_idlist;
                    learnTestModel.duoxuan = duoxuan_idlist;
                    learnTestModel.panduan = panduan_idlist;
                    learnTestModel.jiexi = jiexi_idlist;
                    learnTestModel.danxuan_json = danxuan_json;
                    learnTestModel.duoxuan_json = duoxuan_json;
                    learnTestModel.panduan_json = panduan_json;
                    learnTestModel.jiexi_json = jiexi_json;
                    // Only single-choice, multiple-choice and judgment questions count toward the
                    // score; analysis questions add nothing. CreateTest returns each type's total
                    // score, for example 20 single at 2 + 10 multiple at 3 + 10 judgment at 1 gives 80.
                    learnTestModel.standard_score = danxuan + duoxuan + panduan;
                    learnTestModel.startTime = System.DateTime.Now;
                    // Each DateTime.Now is read separately, so endTime is six calendar months
                    // after a moment slightly later than startTime.
                    learnTestModel.endTime = System.DateTime.Now.AddMonths(6);
                    learnTestModel.time_limit = tnTestConfigModel.time_limit;
                    learnTestModel.is_show = 268435490 + 2; //发布+状态：审核通过+未冻结+未解冻+不绑定分校
                    learnTestModel.is_repeat = 1;
                    learnTestModel.is_survey = 0;    //试卷类型 -》考试
                    learnTestModel.copies = 1;
                    learnTestModel.file_path = string.Empty;
                    learnTestModel.sort_id = 99;
                    learnTestModel.point = 0;
                    learnTestModel.grouplist = "";
                    learnTestModel.orglist = "";
                    learnTestModel.submitter = 0;
                    learnTestModel.user_id = LoginUser.modelUser.id;
                    learnTestModel.user_name = LoginUser.modelUser.user_name;
                    learnTestModel.add_time = DateTime.Now;
                    // update_time reuses add_time so both fields hold the same instant.
                    learnTestModel.update_time = learnTestModel.add_time;

                    learnTestModel.category_title = LoginUser.listCategory[0].display_name;
                    learnTestModel.class_list = LoginUser.listCategory[0].class_list;

                    // UpdateDone runs only when Add reports a positive result, so a failed store
                    // leaves the plan's done-question record unchanged. The window also closes
                    // only on success, so the user can retry after either message.
                    if (bllTest.Add(learnTestModel) > 0)
                    {
                        //更新已做题
                        bllTestConfig.UpdateDone(tnTestConfigModel.id, danxuan_idlist, duoxuan_idlist, panduan_idlist, jiexi_idlist);
                        MessageBox.Show("组卷成功！", "提示");
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("存储试卷失败！", "提示");
                        return;
                    }
              
            }
            catch (Exception ex)
            {
                // An exception thrown by UpdateDone arrives here after the paper has already been
                // stored.
                MessageBox.Show("组卷失败，错误提示：" + ex.Message, "错误");
            }

        }

        //创建校验网考试
        private void CreateOnlineTest()
        {
            // Follows CreateLanTest step for step but uses the sqlite_ classes, which return the
            // id lists and scores through out parameters. The extra work is gathering and copying
            // each drawn question's cached files.
            sqlite_learn_test_config bllTestConfig = new sqlite_learn_test_config();
            try
            {
               
                string title = tbTitle.Text.Trim();
                    if (title == string.Empty)
                    {
                        tbTitle.Focus();
                        return;
                    }

                    string testPlanNo = (cbTestPlan.SelectedItem as ComboBoxItem).Tag as string; //获取本卷使用的组卷方案
                    SymeTec.Model.learn_test_config tnTestConfigModel = new SymeTec.Model.learn_test_config();
                    tnTestConfigModel = bllTestConfig.GetModel(testPlanNo);
                    if (tnTestConfigModel == null)
                    {
                        MessageBox.Show("获取组卷方案失败，请检查！");
                        return;
                    }

                    string file_id_where = string.Empty;

                    if (rbPublic.IsChecked == true)
                    {
                        file_id_where = "id<=1000000000";
                    }
                    else if (rbPrivate.IsChecked == true)
                    {
                        file_id_where = "id>1000000000";
                    }


                    string danxuan_idlist = string.Empty, duoxuan_idlist = string.Empty, panduan_idlist = string.Empty, jiexi_idlist = string.Empty;
                    string danxuan_json = string.Empty, duoxuan_json = string.Empty, panduan_json = string.Empty, jiexi_json = string.Empty;
                    int danxuan = 0, duoxuan = 0, panduan = 0, jiexi = 0;

                    DataTable modelDanxuan = new DataTable(), modelDuoxuan = new DataTable(), modelPanduan = new DataTable(), modelJiexi = new DataTable();


                    // Question folders sit under the cache root and the current major's call
                    // index, with one subfolder per question type and one per question id.
                    string cache_path = LoginUser.cache_path + LoginUser.cur_major_callindex + @"\";

                    // Each entry is "id|folder"; for example, single-choice question 15 gives
                    // "15|" followed by cache_path + "danxuan\15\". The split before copying
                    // relies on the path holding no '|'.
                    ArrayList Files = new ArrayList();

                    sqlite_learn_question_xuan bllTest1 = new sqlite_learn_question_xuan("spt_", "learn_question_danxuan");


                    modelDanxuan = bllTest1.CreateTest(tnTestConfigModel, file_id_where, out danxuan_idlist, out danxuan);
                    //获取单选ID
                    for (int i = 0; i < modelDanxuan.Rows.Count; i++)
                    {
                        string danxuan_id = modelDanxuan.Rows[i]["id"].ToString();
                        Files.Add(danxuan_id + "|" + cache_path + @"danxuan\" + danxuan_id + @"\");
                    }


                    sqlite_learn_question_xuan bllTest2 = new sqlite_learn_question_xuan("spt_", "learn_question_duoxuan");
                    modelDuoxuan = bllTest2.CreateTest(tnTestConfigModel, file_id_where, out duoxuan_idlist, out duoxuan);
                    //获取多选ID
                    for (int i = 0; i < modelDuoxuan.Rows.Count; i++)
                    {
                        string duoxuan_id = modelDuoxuan.Rows[i]["id"].ToString();
                        Files.Add(duoxuan_id + "|" + cache_path + @"duoxuan\" + duoxuan_id + @"\");
                    }



                    sqlite_learn_question_xuan bllTest3 = new sqlite_learn_question_xuan("spt_", "learn_question_panduan");
                    modelPanduan = bllTest3.CreateTest(tnTestConfigModel, file_id_where, out panduan_idlist, out panduan);
                    //获取判断ID
                    for (int i = 0; i < modelPanduan.Rows.Count; i++)
                    {
                        string panduan_id = modelPanduan.Rows[i]["id"].ToString();
                        Files.Add(panduan_id + "|" + cache_path + @"panduan\" + panduan_id + @"\");
                    }



                    sqlite_learn_question_jiexi bllTest4 = new sqlite_learn_question_jiexi("spt_");
                    modelJiexi = bllTest4.CreateTest(tnTestConfigModel, file_id_where, out jiexi_idlist, out jiexi);
                    //获取解析ID
                    for (int i = 0; i < modelJiexi.Rows.Count; i++)
                    {
                        string jiexi_id = modelJiexi.Rows[i]["id"].ToString();
                        Files.Add(jiexi_id + "|" + cache_path + @"jiexi\" + jiexi_id + @"\");
                    }


                    // Files is filled before this check, but nothing is copied on an abort, so a
                    // rejected paper leaves the cache untouched.
                    if ((modelDanxuan.Rows.Count + modelDuoxuan.Rows.Count + modelPanduan.Rows.Count == 0) && modelJiexi.Rows.Count < tnTestConfigModel.jiexi_count)
                    {
                        if (tnTestConfigModel.is_from == 0)
                        {
                            MessageBox.Show("【未做题】存量不足，组卷失败！建议更改组卷方案！", "提示");
                        }
                        else if (tnTestConfigModel.is_from == 2)
                        {
                            MessageBox.Show("题库为空，组卷失败！", "提示");
                        }
                        return;
                    }

                    //json转换
                    if (modelDanxuan.Rows.Count > 0)
                        danxuan_json = JsonHelper.DataTableToJSON(modelDanxuan);
                    if (modelDuoxuan.Rows.Count > 0)
                        duoxuan_json = JsonHelper.DataTableToJSON(modelDuoxuan);
                    if (modelPanduan.Rows.Count > 0)
                        panduan_json = JsonHelper.DataTableToJSON(modelPanduan);
                    if (modelJiexi.Rows.Count > 0)
                        jiexi_json = JsonHelper.DataTableToJSON(modelJiexi);

                    SymeTec.Model.learn_test_full learnTestModel = new SymeTec.Model.learn_test_full();
                    sqlite_learn_test bllTest = new sqlite_learn_test("spt_");
                    learnTestModel.major_id = LoginUser.cur_major_id;
                    // This test_no also names the folder that the question files are copied into
                    // once the paper is stored.
                    learnTestModel.test_no = "M" + Utils.GetDateNumber(17);
                    learnTestModel.category_id = LoginUser.listCategory[0].id;
                    learnTestModel.title = title;
                    learnTestModel.description = "";
                    learnTestModel.danxuan = danxuan_idlist;
                    learnTestModel.duoxuan = duoxuan_idlist;
                    learnTestModel.panduan = panduan_idlist;
                    learnTestModel.jiexi = jiexi_idlist;
                    learnTestModel.danxuan_json = danxuan_json;
                    learnTestModel.duoxuan_json = duoxuan_json;
                    learnTestModel.panduan_json = panduan_json;
                    learnTestModel.jiexi_json = jiexi_json;
                    learnTestModel.standard_score = danxuan + duoxuan + panduan;
                    learnTestModel.startTime = System.DateTime.Now;
                    learnTestModel.endTime = System.DateTime.Now.AddMonths(6);
                    learnTestModel.time_limit = tnTestConfigModel.time_limit;
                    learnTestModel.is_show = 268435490 + 2; //发布+状态：审核通过+未冻结+未解冻+不绑定分校
                    learnTestModel.is_repeat = 1;
                    learnTestModel.is_survey = 0;    //试卷类型 -》考试
                    learnTestModel.copies = 1;
                    learnTestModel.file_path = string.Empty;
                    learnTestModel.sort_id = 99;
                    learnTestModel.point = 0;
                    learnTestModel.grouplist = "";
                    learnTestModel.orglist = "";
                    learnTestModel.submitter = 0;
                    learnTestModel.user_id = LoginUser.modelUser.id;
                    learnTestModel.user_name = LoginUser.modelUser.user_name;
                    learnTestModel.add_time = DateTime.Now;
                    learnTestModel.update_time = learnTestModel.add_time;
                    learnTestModel.category_title = LoginUser.listCategory[0].display_name;
                    learnTestModel.class_list = LoginUser.listCategory[0].class_list;
                    //添加试卷写入题库
                    if (bllTest.Add(learnTestModel) > 0)
                    {
                        //增加到缓存目录
                        string file_load_path = LoginUser.cache_path + LoginUser.cur_major_callindex + @"\test\" + learnTestModel.test_no + @"\";
                        // Copying happens only after Add succeeds, into a folder named after
                        // test_no.
                        if (!Directory.Exists(file_load_path))
                        {
                            Directory.CreateDirectory(file_load_path);
                        }
                        // Entries are copied in the order gathered: single-choice,
                        // multiple-choice, judgment, then analysis.
                        for (int i = 0; i < Files.Count; i++)
                        {
                            // args[0] is the question id and args[1] its cache folder.
                            string[] args = Files[i].ToString().Split('|');
                            // A question with no cache folder is skipped, so questions without
                            // cached files add nothing.
                            if (Directory.Exists(args[1]))
                            {
                                DirectoryInfo dir_path = new DirectoryInfo(args[1]);
                                foreach (FileInfo file in dir_path.GetFiles("*.*"))
                                {
                                    // Each file gets its question id as a prefix, so a.png of
                                    // question 15 and a.png of question 22 land as 15_a.png and
                                    // 22_a.png. An existing file with the same name is
                                    // overwritten.
                                    File.Copy(file.FullName, file_load_path + args[0] + "_" + file.Name, true);
                                }
                            }
                        }
                        //更新已做题
                        bllTestConfig.UpdateDone(tnTestConfigModel.id, danxuan_idlist, duoxuan_idlist, panduan_idlist, jiexi_idlist);

                        MessageBox.Show("组卷成功！", "提示");
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("存储试卷失败！","提示");
                        return;
                    }
               
            }
            catch (Exception ex)
            {
                // A failing copy or UpdateDone lands here after the paper row is already stored; a
                // failing copy also means UpdateDone is not called.
                MessageBox.Show("组卷失败，错误提示：" + ex.Message, "错误");
            }



        }
     
    }
}
