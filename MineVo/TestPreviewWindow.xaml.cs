/*
 * Shows the question basket as a paper preview and saves it as a test paper. The paper is either
 * new, built from the shared baskets in LoginUser, or an edit of a saved paper whose question
 * tables come from its JSON fields. The constructor builds one PageBasket per question type, keeps
 * them in pageDic, opens the first non-empty one and totals the badge; the side list handler then
 * swaps pages in the frame. Scores are set by ticking rows, opening SetupScoreWindow and applying
 * cur_score in its Closed handler, which in create mode writes the table back to the basket.
 * Saving validates the form and scores, then fills the model. It stores the model through the JSON
 * or SQLite BLL chosen by LoginUser.sysUserType, copies the files found in each question's cache
 * folder into the paper's folder and, when an owner is set, empties the baskets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SymeTec.Model;
using SymeTec.Common;
using MineVo.BLL;
using System.IO;

namespace MineVo
{
    /// <summary>
    /// TestPreviewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestPreviewWindow : Window
    {
        //定义页面字典对象
        Dictionary<string, Page> pageDic = new Dictionary<string, Page>();
        /// <summary>
        /// Number of question types that have at least one row; the first such type is the page
        /// shown on open.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Total question count across all four types, shown on the create button's badge.
        /// </summary>
        private int n = 0;
        /// <summary>
        /// Score applied to every ticked row when the score window closes; it is public so that
        /// window can set it.
        /// </summary>
        public int cur_score = 0;
        /// <summary>
        /// Paper being built or edited: a blank model in create mode, replaced by the caller's
        /// model in edit mode so that a save keeps its id and other stored fields.
        /// </summary>
        learn_test_full testModel = new learn_test_full();
        /// <summary>
        /// One table per question type (single, multiple, judgement, operation). A null table means
        /// the type is absent: its page button is disabled, it adds nothing to the badge, and
        /// saving skips its ids, score and JSON.
        /// </summary>
        public DataTable dtDanxuan;
        public DataTable dtDuoxuan;
        public DataTable dtPanduan;
        public DataTable dtJiexi;
        /// <summary>
        /// Set once in the constructor. It decides whether saving adds or updates, whether the
        /// model is filled from scratch, and whether score changes are written back to the
        /// LoginUser baskets.
        /// </summary>
        private bool is_edit;

        /// <summary>
        /// Create mode works on the shared basket tables in LoginUser. Edit mode rebuilds the
        /// tables from the saved paper's JSON, and a type whose list is null or empty keeps a null
        /// table.
        /// </summary>
        public TestPreviewWindow(Window owner = null, bool is_edit = false, learn_test_full model = null)
        {
            // Must run first, since the rest of the constructor sets Left, Top, Title and the
            // named controls from the XAML.
            InitializeComponent(); 
            //调用弹出窗口显示位置算法，使弹出窗口在桌面上居中显示
            Rect rc = SystemParameters.WorkArea; //获取工作区大小
            // Centres the window in the work area, e.g. a 1920 wide area with this 1000 wide
            // window gives Left 460.
            this.Left = (rc.Width - this.Width)/2 + rc.Left;
            // Same centring for height, offset by the work area's top edge.
            this.Top = (rc.Height - this.Height)/2 + rc.Top;
            // Kept so a successful save can reset the owner's basket button; the owner is cast to
            // IndexWindow there.
            Owner = owner;//设置父窗体
            this.is_edit = is_edit; //设置编辑方式
            //判断编辑方式
            if (!is_edit)
            {
                // These are references to the basket tables, not copies, so changes made through
                // these fields are visible through LoginUser as well.
                dtDanxuan = LoginUser.danxuanBasket;//获取静态类中临时存储的试题
                dtDuoxuan = LoginUser.duoxuanBasket;
                dtPanduan = LoginUser.panduanBasket;
                dtJiexi = LoginUser.jiexiBasket;
            }
            else
            {
                // In edit mode the model must not be null, since its JSON fields are read next.
                testModel = model;
                // Each JSON field is parsed into a list of question objects and turned into a
                // one-table DataSet. Single, multiple and judgement share the choice-question
                // type; operation questions use their own type.
                List<SymeTec.Model.learn_question_xuan_full> listDanxuan = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan_full>>(model.danxuan_json);
                if (listDanxuan != null && listDanxuan.Count > 0)
                {
                    dtDanxuan = JsonHelper.ListToDataSet<SymeTec.Model.learn_question_xuan_full>(listDanxuan).Tables[0];
                }
                List<SymeTec.Model.learn_question_xuan_full> listDuoxuan = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan_full>>(model.duoxuan_json);
                if (listDuoxuan != null && listDuoxuan.Count > 0)
                {
                    // Multiple, judgement and operation tables are built the same way. A null or
                    // empty list leaves the table null, so the type's button is disabled below.
                    dtDuoxuan = JsonHelper.ListToDataSet<SymeTec.Model.learn_question_xuan_full>(JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan_full>>(model.duoxuan_json)).Tables[0];
                }
                List<SymeTec.Model.learn_question_xuan_full> listPanduan = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan_full>>(model.panduan_json);
                if (listPanduan != null && listPanduan.Count > 0)
                {
                    dtPanduan = JsonHelper.ListToDataSet<SymeTec.Model.learn_question_xuan_full>(JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan_full>>(model.panduan_json)).Tables[0];
                }
                List<SymeTec.Model.learn_question_jiexi_full> listJiexi = SymeTec.Common.JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_jiexi_full>>(model.jiexi_json);
                if (listJiexi != null && listJiexi.Count > 0)
                {
                    dtJiexi = JsonHelper.ListToDataSet<SymeTec.Model.learn_question_jiexi_full>(JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_jiexi_full>>(model.jiexi_json)).Tables[0];
                }
                
                this.Title = "修改试卷";//修改窗口标题
                // Only the paper's name and time limit are preset from the model; the subject box
                // is filled later and starts at its first item whatever the saved category is.
                this.txtTitle.Text = model.title;//给标题赋值
                // time_limit is stored in seconds and shown in minutes, so 3600 displays as 60.
                if (model.time_limit.ToString() != "")
                {
                    //时间
                    int timelimit = int.Parse(model.time_limit.ToString());
                    //转化为分钟
                    this.txtTimeLimit.Text = (timelimit/60).ToString();
                }
                // One button serves both modes; btnCreate_Click branches on is_edit.
                this.btnCreate.Content = "保存修改";
            }

            //加载栏目到下拉框控件中，作为学科
            foreach (XNodeItem item in LoginUser.listCategory[0].children)
            {
                // Each subject item shows its display name and carries its category id in Tag,
                // which the save and selection handlers parse with int.Parse.
                ComboBoxItem xselector = new ComboBoxItem();
                xselector.Content = item.display_name;
                xselector.Tag = item.id;
                cbSubject.Items.Add(xselector);
            }
            // Selecting an item raises SelectionChanged, which fills cbChapter with that subject's
            // chapters.
            cbSubject.SelectedIndex = 0;//设置第一项为默认选项

            //页面初始化（包装试题篮基本信息）
            //初始化单选题页面
            pageDic.Add("单选题", new PageBasket("danxuan", dtDanxuan, is_edit));
            // A null table and an empty table both disable the button. Only a non-null table adds
            // to n, and only a non-empty one counts toward the first page. For example, single
            // empty and multiple with 4 rows opens the multiple page with a badge of 4.
            if (dtDanxuan != null)
            {
                n += dtDanxuan.Rows.Count;
                if (dtDanxuan.Rows.Count > 0)
                {
                    // A non-empty type enables its button so the side list can return to this
                    // page.
                    btnDanxuan.IsEnabled = true; 
                    // Types are checked in the order single, multiple, judgement, operation, and
                    // only the first non-empty one is navigated to.
                    this.count++; if (this.count == 1) pageFrame.Navigate(pageDic["单选题"]);
                }
                else
                {
                    btnDanxuan.IsEnabled = false;
                }
            }
            else
            {
                btnDanxuan.IsEnabled = false;
            }

            //初始化多选题页面
            pageDic.Add("多选题", new PageBasket("duoxuan", dtDuoxuan, is_edit));
            // Same steps as the single-choice block: add the rows to n, enable the button, and
            // open this page only if no earlier type had rows.
            if (dtDuoxuan != null)
            {
                n += dtDuoxuan.Rows.Count;
                if (dtDuoxuan.Rows.Count > 0)
                {
                    btnDuoxuan.IsEnabled = true;
                    this.count++; if (this.count == 1) pageFrame.Navigate(pageDic["多选题"]);
                }
                else
                {
                    btnDuoxuan.IsEnabled = false;
                }
            }
            else
            {
                btnDuoxuan.IsEnabled = false;
            }

            //初始化判断题页面
            pageDic.Add("判断题", new PageBasket("panduan", dtPanduan, is_edit));
            // Judgement questions, same steps as above.
            if (dtPanduan != null)
            {
                n += dtPanduan.Rows.Count;
                if (dtPanduan.Rows.Count > 0)
                {
                    btnPanduan.IsEnabled = true;
                    this.count++; if (this.count == 1) pageFrame.Navigate(pageDic["判断题"]);
                }
                else
                {
                    btnPanduan.IsEnabled = false;
                }
            }
            else
            {
                btnPanduan.IsEnabled = false;
            }

            //初始化解析题页面
            pageDic.Add("操作题", new PageBasket("jiexi", dtJiexi, is_edit));
            // Operation questions, checked last, so this page opens first only when the three
            // other types are all empty or null.
            if (dtJiexi != null)
            {
                n += dtJiexi.Rows.Count;
                if (dtJiexi.Rows.Count > 0)
                {
                    btnJiexi.IsEnabled = true;
                    this.count++; if (this.count == 1) pageFrame.Navigate(pageDic["操作题"]);
                }
                else
                {
                    btnJiexi.IsEnabled = false;
                }
            }
            else
            {
                btnJiexi.IsEnabled = false;
            }
            // Badge total counts only types whose table is not null.
            this.badgedCreate.Badge = n.ToString();
        }
        //左侧按钮选项卡事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The index follows the ListBoxItem order in the XAML. The handler is wired to
            // PreviewMouseLeftButtonUp, so the sender is the ListBox.
            switch ((sender as ListBox).SelectedIndex)
            {
                // Indexes outside 0 to 3, such as -1 when nothing is selected, navigate nowhere
                // and the current page stays.
                case 0:
                    pageFrame.Navigate(pageDic["单选题"]);
                    break;
                case 1:
                    pageFrame.Navigate(pageDic["多选题"]);
                    break;
                case 2:
                    pageFrame.Navigate(pageDic["判断题"]);
                    break;
                case 3:
                    pageFrame.Navigate(pageDic["操作题"]);
                    break;
            }
        }

        /// <summary>
        /// Steps run in this order: reject an empty basket, check the time limit, category and
        /// title, total the scores and build the id lists, fill the model, create the paper folder,
        /// save, copy files, then clear the baskets. A failed check returns before the model or
        /// storage is touched; only the zero-score case shows a message.
        /// </summary>
        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            // Returns with no message when no type has a table.
            if(dtDanxuan == null && dtDuoxuan == null && dtPanduan == null && dtJiexi == null)return;//判断是否存在共享数据
            // category_id stays 0 unless a selected item's Tag parses to a non-zero id; 0 is
            // treated below as no category chosen.
            int category_id = 0; string category_title = string.Empty;//题库分类
            // Minutes become seconds, e.g. 90 gives 5400. An empty or unreadable box focuses the box and returns.
            string title = txtTitle.Text; int time_limit;//获取试卷名称和时间（将输入的分钟转换为秒）
            if (!int.TryParse(txtTimeLimit.Text.Trim(), out time_limit))
            {
                // Focus and return without a message; nothing has been changed yet.
                txtTimeLimit.Focus(); return;
            }
            // The model stores seconds, which matches the constructor's division by 60 when an
            // existing paper is opened.
            time_limit *= 60;
            //查询用户是否选择了栏目
            if (cbChapter.SelectedItem == null)
            {
                // A chapter wins over its subject. With subject 5 and chapter 12 selected the
                // paper files under 12; with no chapter chosen, for instance when the subject has
                // no chapters, it files under 5.
                if (cbSubject.SelectedItem == null)//判断一级栏目是否选择
                {
                    cbSubject.Focus();//焦点聚焦
                    return;
                }
                else
                {
                    //获取定义的栏目编号
                    category_id = int.Parse(((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString());
                    category_title = ((ComboBoxItem)cbSubject.SelectedItem).Content.ToString();
                }
            }
            else
            {
                //获取定义的栏目编号
                category_id = int.Parse(((ComboBoxItem)cbChapter.SelectedItem).Tag.ToString());
                category_title = ((ComboBoxItem)cbChapter.SelectedItem).Content.ToString();
            }
            //判断分类编号不为零，必须选择分类
            if (category_id == 0)
            { 
                // Focus goes to the chapter box even when the zero came from the subject's Tag.
                cbChapter.Focus();
                return;
            }
            //判断必须填写试卷的名称
            if (title.Equals(""))
            {
                txtTitle.Focus();return;
            }

            //试题总分
            decimal standard_score = 0;
            //定义试题编码
            string danxuan = string.Empty; string duoxuan = string.Empty; string panduan = string.Empty; string jiexi = string.Empty;
            //定义试题ID的StringBuilder对象集
            StringBuilder sb = new StringBuilder();
            // Each question's files are looked for under the current major's cache folder, in a
            // sub folder named by type and then by question id.
            string cacheTestPath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\";//缓存试题完整文件路径
            // Each entry is "id|folder", split on '|' when the files are copied after saving.
            ArrayList arrTestID = new ArrayList();//存储试题文件夹，数组集包含了完整的试题路径和试题所属的文件夹名称
            //试题单选
            if (dtDanxuan != null)
            {
                // For each row: append its id to the comma list, record its id and folder for the
                // copy step, and add its score. int.Parse throws on a row whose score is empty or
                // not a whole number.
                for (int i = 0; i < dtDanxuan.Rows.Count; i++)
                {
                    string danxuanID = dtDanxuan.Rows[i]["id"].ToString();
                    sb.AppendFormat("{0},", danxuanID);
                    // For id 15 the entry holds 15, a bar, then the cache folder ending in
                    // danxuan\15\, so the copy step can split the id from the folder.
                    arrTestID.Add(danxuanID + "|" + cacheTestPath + "danxuan\\" + danxuanID + "\\");//试题ID+试题所属文件夹名称
                    //读取试题分值
                    int score = int.Parse(dtDanxuan.Rows[i]["standard_score"].ToString());
                    // Any zero score stops the whole save before anything is written.
                    if (score == 0)
                    {
                        MessageBox.Show("在单选题中，存在试题未设置分值，请完成后再试！");return;
                    }
                    standard_score += score;//总分计算
                }
                // Each type gets its own comma list built from the appended "id," entries; a type
                // with a null table keeps string.Empty.
                danxuan = Utils.DelLastChar(sb.ToString(), ",");
                // Cleared so the next type's id list starts empty.
                sb.Clear();
            }
            //试题多选
            if (dtDuoxuan != null)
            {
                // Same steps as the single-choice loop, with the multiple-choice folder and
                // message.
                for (int i = 0; i < dtDuoxuan.Rows.Count; i++)
                {
                    string duoxuanID = dtDuoxuan.Rows[i]["id"].ToString();
                    sb.AppendFormat("{0},", duoxuanID);
                    arrTestID.Add(duoxuanID + "|" + cacheTestPath + "duoxuan\\" + duoxuanID + "\\");//试题ID+试题所属文件夹名称
                    //读取试题分值
                    int score = int.Parse(dtDuoxuan.Rows[i]["standard_score"].ToString());
                    if (score == 0)
                    {
                        MessageBox.Show("在多选题中，存在试题未设置分值，请完成后再试！");return;
                    }
                    standard_score += score;//总分计算
                }
                duoxuan = Utils.DelLastChar(sb.ToString(), ",");
                sb.Clear();
            }
            //试题判断
            if (dtPanduan != null)
            {
                // Same steps again for judgement questions.
                for (int i = 0; i < dtPanduan.Rows.Count; i++)
                {
                    string panduanID = dtPanduan.Rows[i]["id"].ToString();
                    sb.AppendFormat("{0},", panduanID);
                    arrTestID.Add(panduanID + "|" + cacheTestPath + "panduan\\" + panduanID + "\\");//试题ID+试题所属文件夹名称
                    //读取试题分值
                    int score = int.Parse(dtPanduan.Rows[i]["standard_score"].ToString());
                    if (score == 0)
                    {
                        MessageBox.Show("在判断题中，存在试题未设置分值，请完成后再试！");return;
                    }
                    standard_score += score;//总分计算
                }
                panduan = Utils.DelLastChar(sb.ToString(), ",");
                sb.Clear();
            }
            //试题解析
            if (dtJiexi != null)
            {
                // Same steps for operation questions; this list is built last, so sb is not
                // cleared afterwards.
                for (int i = 0; i < dtJiexi.Rows.Count; i++)
                {
                    string jiexiID = dtJiexi.Rows[i]["id"].ToString();
                    sb.AppendFormat("{0},", jiexiID);
                    arrTestID.Add(jiexiID + "|" + cacheTestPath + "jiexi\\" + jiexiID + "\\");//试题ID+试题所属文件夹名称
                    //读取试题分值
                    int score = int.Parse(dtJiexi.Rows[i]["standard_score"].ToString());
                    if (score == 0)
                    {
                        MessageBox.Show("在操作题中，存在试题未设置分值，请完成后再试！");return;
                    }
                    standard_score += score;//总分计算
                }
                jiexi = Utils.DelLastChar(sb.ToString(), ",");
            }
            // Create fills every field. Edit keeps id, test_no, owner and the other stored values,
            // changing only what the form controls.
            if (!is_edit)
            {
                // Id 0 and a fresh test_no mark a new paper; test_no also names the paper's cache
                // folder below.
                testModel.id = 0;//编号
                testModel.major_id = LoginUser.cur_major_id;//专业编号
                testModel.test_no = "M" + SymeTec.Common.Utils.GetDateNumber(17);//试卷编码
                testModel.category_id = category_id;//分类编号
                testModel.title = title;//试卷名称
                // Fixed values given to every new paper; none of them come from the form.
                testModel.is_repeat = 1;//是否允许重考
                testModel.is_show = 268435492;//信息状态
                testModel.orglist = string.Empty;//权限设置
                testModel.sort_id = 99;//排序编号
                testModel.description = "";
                testModel.copies = 0;//份数
                testModel.startTime = DateTime.Now;//开始时间
                // The paper's window runs from now to 60 days later.
                testModel.endTime = DateTime.Now.AddDays(60);//考试时限
                testModel.time_limit = time_limit;//时间限制
                testModel.danxuan = danxuan;//单选编号
                testModel.duoxuan = duoxuan;//多选编号
                testModel.panduan = panduan;//判断编号
                testModel.jiexi = jiexi;//解析编号
                // A null table leaves that JSON field at the model's default.
                if (dtDanxuan != null) testModel.danxuan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtDanxuan);//单选内容
                if (dtDuoxuan != null) testModel.duoxuan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtDuoxuan);//多选内容
                if (dtPanduan != null) testModel.panduan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtPanduan);//判断内容
                if (dtJiexi != null) testModel.jiexi_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtJiexi);//解析内容
                // The total covers all four types, matching the ids saved in the four lists.
                testModel.standard_score = standard_score;//总分
                //获取用户基本的信息
                testModel.user_id = LoginUser.modelUser.id;//用户ID
                testModel.user_name = LoginUser.modelUser.user_name;//用户名称
                testModel.add_time = DateTime.Now;//添加时间
                testModel.update_time = testModel.add_time;//更新时间(默认为创建时间)
                testModel.category_title = category_title;//栏目名称
                testModel.class_list = ",";//授权栏目列表
                testModel.class_list += LoginUser.cur_first_level_category_id;//一级栏目编号
                // The class list is comma wrapped, e.g. ",1,5,12," for first level 1, subject 5,
                // chapter 12.
                testModel.class_list += "," + ((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString();
                // The chapter id is appended only when a chapter is selected, so a paper without a
                // chapter gives e.g. ",1,5,".
                if (cbChapter.SelectedItem != null) testModel.class_list += "," + ((ComboBoxItem)cbChapter.SelectedItem).Tag.ToString();
                testModel.class_list += ",";
            }
            else
            {
                // Edit mode keeps id, test_no, user, add_time, class_list and category_title. A
                // category change here therefore updates category_id but not category_title or
                // class_list.
                testModel.category_id = category_id;//分类编号
                testModel.title = title;//试卷名称
                testModel.time_limit = time_limit;//时间限制
                testModel.danxuan = danxuan;//单选编号
                testModel.duoxuan = duoxuan;//多选编号
                testModel.panduan = panduan;//判断编号
                testModel.jiexi = jiexi;//解析编号
                // A type that had no questions when the paper was opened still has a null table.
                // Its stored JSON is left as it was, while its id list becomes empty.
                if (dtDanxuan != null) testModel.danxuan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtDanxuan);//单选内容
                if (dtDuoxuan != null) testModel.duoxuan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtDuoxuan);//多选内容
                if (dtPanduan != null) testModel.panduan_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtPanduan);//判断内容
                if (dtJiexi != null) testModel.jiexi_json = SymeTec.Common.JsonHelper.DataTableToJSON(dtJiexi);//解析内容
                testModel.standard_score = standard_score;//总分
                // Only update_time moves on edit; add_time stays as saved.
                testModel.update_time = DateTime.Now;//更新时间
            }

            #region 构造缓存文件目录开始
            //字符串变量（缓存数据文件目录）
            string cachePath = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\test\\" + testModel.test_no + "\\";
            // In edit mode test_no is the saved paper's, so files go into its existing folder. The
            // folder is created before the save, so it exists even when the save fails or the
            // storage type matches neither branch.
            if (!Directory.Exists(cachePath))
            {
                //创建试卷文件夹
                Directory.CreateDirectory(cachePath);
            }
            #endregion
            //添加试卷数据和添加试卷信息JSON数据，并做判断是否是编辑方式
            if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.JSON)
            {
                //定义操作数据
                int flag = 0;
                //实例化试卷BLL类库
                MineVo.BLL.learn_test testBLL = new MineVo.BLL.learn_test("spt_");
                //判断创建方式
                if (!is_edit) flag = testBLL.Add(testModel);//创建试卷
                else flag = testBLL.Update(testModel) == true ? 1 : 0;//修改试卷
                //判断创建试卷返回值（成功则继续执行）
                if (flag > 0)
                {
                    //循环完成试题的转移操作
                    for (int v = 0; v < arrTestID.Count; v++)
                    {
                        // Files are copied only after the save returned success, with the question
                        // id as prefix, e.g. question 15's a.png becomes 15_a.png, overwriting an
                        // existing copy.
                        string[] arrTest = arrTestID[v].ToString().Split('|');
                        //判断缓存目录是否存在
                        if (FileHelper.Exists(arrTest[1]))
                        {
                            #region 文件操作
                            //实例化目录对象
                            DirectoryInfo d = new DirectoryInfo(arrTest[1]);
                            //循环目录下所有符合条件的文件
                            foreach (FileInfo info in d.GetFiles("*.*"))
                            {
                                //转移图像试题
                                File.Copy(info.FullName, cachePath + arrTest[0] + "_" + info.Name, true);

                            }
                            #endregion
                        }
                    }
                    //刷新虚拟机课程题库数据
                    LoginUser.testLanDT = DataLoadHelper.GetLanTestData();
                    //判断父窗体是否存在（如果存在修改相应的数据）
                    if (Owner != null)
                    {
                        //首先清空共享数据
                        dtDanxuan = null; dtDuoxuan = null; dtPanduan = null; dtJiexi = null;
                        // Baskets are cleared only when there is an owner; without one they keep
                        // their questions after a save. Before this point the JSON branch has also
                        // nulled the window's own tables and reloaded LoginUser.testLanDT.
                        LoginUser.danxuanBasket = null;
                        LoginUser.duoxuanBasket = null;
                        LoginUser.panduanBasket = null;
                        LoginUser.jiexiBasket = null;
                        //主窗体中修改试题篮数目
                        ((IndexWindow)Owner).btnQuestionBasket.Content = "试题篮(0)";
                    }
                    //最后关闭对话框
                    this.Close();
                    
                }
            }
            else if (LoginUser.sysUserType == SymeTec.Common.XNetEnums.LearnUserTypeEnum.SQLite)
            {
                //定义操作数据
                int flag = 0;
                //实例化试卷BLL类库
                MineVo.BLL.sqlite_learn_test testBLL = new MineVo.BLL.sqlite_learn_test("spt_");
                //判断创建方式
                if (!is_edit) flag = testBLL.Add(testModel);//创建试卷
                else flag = testBLL.Update(testModel) == true ? 1 : 0;//修改试卷
                //判断创建试卷返回值（成功则继续执行）
                if (flag > 0)
                {
                    //循环完成试题的转移操作
                    for (int v = 0; v < arrTestID.Count; v++)
                    {
                        // Unlike the JSON branch, this branch closes the window whether or not
                        // the save succeeded.
                        string[] arrTest = arrTestID[v].ToString().Split('|');
                        //判断缓存目录是否存在
                        if (Directory.Exists(arrTest[1]))
                        {
                            #region 文件操作
                            //实例化目录对象
                            DirectoryInfo d = new DirectoryInfo(arrTest[1]);
                            //循环目录下所有符合条件的文件
                            foreach (FileInfo info in d.GetFiles("*.*"))
                            {
                                //转移图像试题
                                File.Copy(info.FullName, cachePath + arrTest[0] + "_" + info.Name, true);
                            }
                            #endregion
                        }
                    }
                    //判断父窗体是否存在（如果存在修改相应的数据）
                    if (Owner != null)
                    {
                        // This branch clears only the LoginUser baskets: the window's tables keep
                        // their rows and testLanDT is not reloaded.
                        LoginUser.danxuanBasket = null;
                        LoginUser.duoxuanBasket = null;
                        LoginUser.panduanBasket = null;
                        LoginUser.jiexiBasket = null;
                        //主窗体中修改试题篮数目
                        ((IndexWindow)Owner).btnQuestionBasket.Content = "试题篮(0)";
                    }
                }
                //最后关闭对话框
                this.Close();
            }
        }

        /// <summary>
        /// Rebuilds the chapter list from the children of the selected subject, found by id among
        /// the first category's children.
        /// </summary>
        private void cbSubject_SelectionIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            //获取一级栏目的ID
            int categoryID = int.Parse(((ComboBoxItem)cbSubject.SelectedItem).Tag.ToString());
            //获取栏目列表中对应栏目的编号和实体，将二级栏目加载到下拉框控件中
            XNodeItem info = LoginUser.listCategory[0].children.Find(p => p.id == categoryID);
            //首先清空控件的原始数据记录
            cbChapter.Items.Clear();
            // When no subject matches the id, the chapter box stays empty and saving falls back to
            // the subject.
            if (info != null)
            {
                foreach (XNodeItem item in info.children)
                {
                    ComboBoxItem xselector = new ComboBoxItem();
                    xselector.Content = item.display_name;
                    xselector.Tag = item.id;
                    cbChapter.Items.Add(xselector);
                }
            }
        }

        private void cbChapter_SelectionIndexChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        //设置分值
        private void btnSetupScore_Click(object sender, RoutedEventArgs e)
        {
            //获取当前页
            PageBasket myPage = (PageBasket)pageFrame.Content;
            //判断页面对象是否存在
            bool flag = false;//判定标识（默认不存在选择题）
            // pageFrame.Content is null until a page is shown, which happens only when some type
            // has rows, so an all-empty basket gets the error message.
            if (myPage != null)
            {
                //获取DataGrid的行数
                int jHang = 0;
                // Items.Count counts every row, but only rows that have a generated container are
                // checked below.
                jHang = myPage.DataGrid_TaskList.Items.Count;
                // ContainerFromIndex returns null for rows whose container has not been generated,
                // and those rows are skipped.
                for (int i = 0; i < jHang; i++)
                {
                    //获得行对象
                    System.Windows.Controls.DataGridRow Row = (DataGridRow)myPage.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i); //包装 DataGridRow
                    if (Row != null)
                    {
                        System.Windows.Controls.ContentPresenter cellContent = (System.Windows.Controls.ContentPresenter)myPage.DataGrid_TaskList.Columns[0].GetCellContent(Row); //包装 DataGrid 单元格中的内容
                        // The tick box is found by the name myCB inside the first column's cell
                        // template, not through a field on the page.
                        System.Windows.Controls.CheckBox myCheckBox = cellContent.ContentTemplate.FindName("myCB", cellContent) as System.Windows.Controls.CheckBox;//获取复选框控件
                        // A tick box whose IsChecked is null counts as not ticked.
                        bool ck = myCheckBox.IsChecked.GetValueOrDefault();//判断是否选中
                        if (ck)
                        {
                            // The loop keeps going after the first ticked row; one tick is enough
                            // to open the score window.
                            flag = true;
                        }
                    }
                }
            }
            //处理业务逻辑
            if (flag == false)
            {
                // No visible row is ticked, so no score window is opened.
                MessageBox.Show("请勾选需要设置分值的试题！", "错误提示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                //弹出分值设置窗口
                try
                {
                    //调出窗口
                    SetupScoreWindow SetScore = new SetupScoreWindow(this);
                    // The score window is made the application's main window before it is shown.
                    Application.Current.MainWindow = SetScore;//设置为当前主窗口
                    SetScore.Closed += new EventHandler(SetupScoreWindowClosed);
                    // ShowDialog blocks until the score window closes, and then the Closed handler
                    // applies cur_score.
                    SetScore.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
        }
        /// <summary>
        /// Runs after the score window closes and writes cur_score into the standard_score of each
        /// ticked row, matched by the id held in the tick box's Tag. If the window set 5, every
        /// ticked row with a generated container gets 5. If the window left cur_score untouched,
        /// rows get its previous value, 0 at first, which a later save rejects.
        /// </summary>
        public void SetupScoreWindowClosed(object sender, EventArgs e)
        {
            //获取页面对象
            PageBasket myPage = (PageBasket)pageFrame.Content;
            // Reads the page shown now, which is the page whose rows were ticked, since the score
            // window was shown modally.
            for (int i = 0; i < myPage.DataGrid_TaskList.Items.Count; i++)
            {
                //获得行对象
                System.Windows.Controls.DataGridRow Row = (DataGridRow)myPage.DataGrid_TaskList.ItemContainerGenerator.ContainerFromIndex(i); //包装 DataGridRow
                if (Row != null)
                {
                    System.Windows.Controls.ContentPresenter cellContent = (System.Windows.Controls.ContentPresenter)myPage.DataGrid_TaskList.Columns[0].GetCellContent(Row); //包装 DataGrid 单元格中的内容
                    System.Windows.Controls.CheckBox myCheckBox = cellContent.ContentTemplate.FindName("myCB", cellContent) as System.Windows.Controls.CheckBox;//获取复选框控件
                    bool ck = myCheckBox.IsChecked.GetValueOrDefault();//判断是否选中
                    if (ck)
                    {
                        //获取选中试题的ID编号
                        string ss = myCheckBox.Tag.ToString();
                        //将选中的试题分值修改到内存（内存操作）
                        DataRow[] dr = myPage.dt.Select("id=" + ss);
                        if (dr.Length > 0)
                        {
                            // The change is made in the table in memory; nothing is written to
                            // storage here.
                            dr[0]["standard_score"] = cur_score;
                        }
                    }
                }
            }
            //分值设置完成后，将内存数据实体表保存到静态类中，以供下次页面操作使用
            if (is_edit) return;
            // In create mode the page's table, chosen by its tx kind, replaces the matching
            // LoginUser basket so the change outlives this window. Edit mode returned above,
            // leaving the changes only in the page's table.
            if (myPage.tx == "danxuan")
            {
                LoginUser.danxuanBasket = myPage.dt;
            }
            else if (myPage.tx == "duoxuan")
            {
                LoginUser.duoxuanBasket = myPage.dt;
            }
            else if (myPage.tx == "panduan")
            {
                LoginUser.panduanBasket = myPage.dt;
            }
            else if (myPage.tx == "jiexi")
            {
                LoginUser.jiexiBasket = myPage.dt;
            }
        }

        /// <summary>
        /// Marking a key handled stops the text box from taking it. Text that arrives another way,
        /// such as a paste, is left to the TextChanged handler.
        /// </summary>
        private void txtTimeLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Only top-row and numeric-pad digits reach the box; every other key is marked
            // handled.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)//数字
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)//小键盘数字
            {
                e.Handled = false;
            }
            else//非数字截获
            {
                e.Handled = true;
            }
        }
        //限制输入最大空间
        private void txtTimeLimit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text that int.Parse rejects, such as letters or a number too large for int, is
            // caught and shown in a message box.
            try
            {
                if ("" == txtTimeLimit.Text || null == txtTimeLimit.Text)
                {
                    // An empty box is allowed here; the save handler rejects it later when
                    // TryParse fails.
                    return;
                }
                //限制输入框内的数字大小
                int num = int.Parse(txtTimeLimit.Text);
                // Rewriting the parsed number drops leading zeros, e.g. "007" becomes "7".
                txtTimeLimit.Text = num.ToString();
                if (num > 999)//控制输入框只允许输入 999 ，超过999 自动截取
                {
                    // Remove(2) keeps only the first two characters, e.g. 1000 becomes "10" and
                    // 4567 becomes "45"; the caret then moves to the end.
                    txtTimeLimit.Text = txtTimeLimit.Text.Remove(2);
                    txtTimeLimit.SelectionStart = txtTimeLimit.Text.Length;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        //一键清空事件
        private void btnOneClickClear_Click(object sender, RoutedEventArgs e)
        {
            // Empties every basket and closes without saving.
            LoginUser.danxuanBasket = null;
            LoginUser.duoxuanBasket = null;
            LoginUser.panduanBasket = null;
            LoginUser.jiexiBasket = null;
            // Unlike a successful save, this leaves the owner's basket button text as it was.
            this.Close();
        }
    }
}
