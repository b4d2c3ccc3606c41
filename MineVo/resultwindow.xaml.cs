/*
 * Shows a submitted test result, with one page for each question group the result contains. The
 * constructor deserializes four JSON fields of the result and, for each non-empty group, shows its
 * button and registers a page under that button's label. It then navigates to the first group
 * found. Switching groups looks pages up by the clicked button's Content, so dictionary keys must
 * equal the button labels. A separate button updates the result record's status field.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SymeTec.Model;
using SymeTec.Common;
using MineVo.SModel;
using MineVo.WinForms;

namespace MineVo
{
    /// <summary>
    /// ResultWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ResultWindow : Window
    {
        /// <summary>
        /// Number of pages added so far. Only the first addition navigates the frame.
        /// </summary>
        int count = 0;
        List<learn_question_xuan> listDanxuan = new List<learn_question_xuan>();
        List<learn_question_xuan> listDuoxuan = new List<learn_question_xuan>();
        List<learn_question_xuan> listPanduan = new List<learn_question_xuan>();
        List<learn_question_jiexi> listJiexi = new List<learn_question_jiexi>();
        /// <summary>
        /// Keys must match the Content of btnDanxuan, btnDuoxuan, btnPanduan and btnJiexi, or
        /// Navigate lookups throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, Page> pageDic= new Dictionary<string, System.Windows.Controls.Page>();
        learn_test_result ltrModel = new learn_test_result();
        public ResultWindow(learn_test_result modelLTR)
        {
            InitializeComponent();

            #region 获取窗体大小
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            // Centers the window in the work area before it is maximized. For example, a 1920 wide
            // area and a 1200 wide window give Left = 360 + workArea.Left.
            this.Left = (workArea.Width - this.Width) / 2 + workArea.Left;
            this.Top = (workArea.Height - this.Height) / 2 + workArea.Top;
            #endregion

            WindowState = WindowState.Maximized;

            ltrModel = modelLTR;
            this.Title = "答卷 - 来自试卷：" + modelLTR.test_title;

            // A null field leaves the empty list in place. Deserialization may still return null,
            // so the checks below test for null as well as for Count.
            if (ltrModel.result_danxuan != null)
            {
                listDanxuan = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan>>(ltrModel.result_danxuan);
            }
            if (ltrModel.result_duoxuan != null)
            {
                listDuoxuan = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan>>(ltrModel.result_duoxuan);
            }
            if (ltrModel.result_panduan != null)
            {
                listPanduan = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_xuan>>(ltrModel.result_panduan);
            }
            if (ltrModel.result_jiexi != null)
            {
                listJiexi = JsonHelper.JSONToObject<List<SymeTec.Model.learn_question_jiexi>>(ltrModel.result_jiexi);
            }

            //单选页面
            if (listDanxuan != null && listDanxuan.Count > 0)
            {
                this.btnDanxuan.Visibility = Visibility.Visible;
                pageDic.Add("单选题", new PageResultXuan("danxuan",ltrModel) );
                count++;
                if (count == 1)
                {
                    pageFrame.Navigate(pageDic[this.btnDanxuan.Content.ToString()]);
                }
            }
            if (listDuoxuan != null && listDuoxuan.Count > 0)
            {
                this.btnDuoxuan.Visibility = Visibility.Visible;
                pageDic.Add("多选题", new PageResultXuan("duoxuan",ltrModel) );
                count++;
                if (count == 1)
                {
                    pageFrame.Navigate(pageDic[this.btnDuoxuan.Content.ToString()]);
                }
            }
            if (listPanduan != null && listPanduan.Count > 0)
            {
                this.btnPanduan.Visibility = Visibility.Visible;
                pageDic.Add("判断题", new PageResultXuan("panduan",ltrModel) );
                count++;
                if (count == 1)
                {
                    pageFrame.Navigate(pageDic[this.btnPanduan.Content.ToString()]);
                }
            }
            if (listJiexi != null && listJiexi.Count > 0)
            {
                this.btnJiexi.Visibility = Visibility.Visible;
                // The jiexi group uses PageResult, while the other three use PageResultXuan with
                // their group name.
                pageDic.Add("操作题", new PageResult(ltrModel) );
                count++;
                if (count == 1)
                {
                    pageFrame.Navigate(pageDic[this.btnJiexi.Content.ToString()]);
                }
            }
            // The continue button is hidden for results with no task (task_id 0) and whenever the
            // current identity is Teacher.
            if (ltrModel.task_id == 0 || LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.Teacher)
            {
                this.btnContinue.Visibility = Visibility.Hidden;
            }
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Uses the clicked button's label as the dictionary key for the page to show.
            pageFrame.Navigate(pageDic[button.Content.ToString()]);
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            // Sets status=1 on this result. The success message appears only when UpdateField
            // reports more than zero affected rows; otherwise nothing is shown.
            if (new BLL.learn_test_result("spt_").UpdateField(ltrModel.id, "status=1") > 0)
            {
                MessageBox.Show("处理断点续考成功！" + ltrModel.id.ToString());
            }
        }
    }
}
