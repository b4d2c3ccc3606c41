/*
 * Displays XPS course books chosen from a tree bound to LoginUser.listBook. Clicking a node stores
 * its id in book_id and starts a BackgroundWorker, which opens the matching .xps from the cache
 * folder into the shared doc field. When the worker finishes without error, the page binds doc to
 * documentViewer and shows the page counter. The arrow buttons page through the viewer, and
 * loadTree sets which source buttons are visible from the user type and identity.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.IO;
using SymeTec.Model;
using SymeTec.Common;

namespace MineVo
{
    public partial class PageBookShow : Page
    {
        /// <summary>
        /// 目录id
        /// </summary>
        private int book_id = 0;
        /// <summary>
        /// Written on the worker thread and read in DataBind after the worker completes, so it
        /// holds whichever book was opened last.
        /// </summary>
        private XpsDocument doc;

        public PageBookShow()
        {
            InitializeComponent();
            txtMajorTitle.Text = LoginUser.cur_major_title;
            loadTree();
        }

        /// <summary>
        /// DxUser hides the local button and shows the LAN one, adding the online button only for
        /// the QsUser identity. GrUser shows only the local button. Other user types keep the
        /// visibility set in XAML.
        /// </summary>
        private void loadTree()
        {
            tv.ItemsSource = LoginUser.listBook;
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.DxUser)
            {
                btnItemLocal.Visibility = System.Windows.Visibility.Collapsed;
                btnItemLan.Visibility = System.Windows.Visibility.Visible;
                if (LoginUser.sysUseIdentity == XNetEnums.LearnUserIdentityEnum.QsUser)
                {
                    btnItemOnline.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    btnItemOnline.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            if (LoginUser.sysUserType == XNetEnums.LearnUserTypeEnum.GrUser)
            {
                btnItemLocal.Visibility = System.Windows.Visibility.Visible;
                btnItemLan.Visibility = System.Windows.Visibility.Collapsed;
                btnItemOnline.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Only the Local data source binds doc into the viewer passed as sender. Db and Cloud just
        /// set the title text and leave the viewer's document unchanged. str_category_id and
        /// keywords are not read.
        /// </summary>
        private void DataBind(object sender, string str_category_id, string keywords = "")
        {
            if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Local)
            {
                txtDataTitle.Text = "本机教程";
                ((DocumentViewer)sender).Document = doc.GetFixedDocumentSequence();
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Db)
            {
                txtDataTitle.Text = "校库教程";
            }
            else if (LoginUser.sysDataSource == XNetEnums.LearnDataSourceEnum.Cloud)
            {
                txtDataTitle.Text = "云库教程";
            }
        }
        private void listboxSource_Click(object sender, MouseButtonEventArgs e)
        {
        }

        private void tv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            XNodeItem node = (XNodeItem)tv.SelectedItem;
            if (node != null)
            {
                // node.id is converted through its string form, so a non-numeric id throws here on
                // the UI thread before any worker starts. book_id must be set before
                // RunWorkerAsync because DoWork reads it.
                book_id = int.Parse(node.id.ToString());
                //击触该结点时的操作
                BackgroundWorker worker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                worker.DoWork += Worker_DoWork;
                worker.ProgressChanged += Worker_ProgressChanged;
                worker.RunWorkerCompleted += Worker_Completed;
                worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrowUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.documentViewer.PreviousPage();
            // The counter reads 第N页 / 共M页, with N taken from MasterPageNumber after the move.
            this.txtCurPage.Text = "第" + this.documentViewer.MasterPageNumber.ToString() + "页 / 共" + this.documentViewer.PageCount.ToString() + "页";
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void btnArrowDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.documentViewer.NextPage();
            this.txtCurPage.Text = "第" + this.documentViewer.MasterPageNumber.ToString() + "页 / 共" + this.documentViewer.PageCount.ToString() + "页";
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The path is cache_path, then the current major's callindex, then \book\, then the
            // book id and .xps, so book 12 resolves to ...\book\12.xps. A missing file makes the
            // XpsDocument constructor throw, and that exception arrives as e.Error in
            // Worker_Completed.
            string str_file_path = LoginUser.cache_path + LoginUser.cur_major_callindex + "\\book\\" + book_id + ".xps";
            doc = new XpsDocument(str_file_path, FileAccess.Read);
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// If DoWork threw, the viewer is left as it was and nothing is bound.
        /// </summary>
        private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                return;
            }
            // The binding is queued on the page's dispatcher, so documentViewer and txtCurPage are
            // touched on the UI thread.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                DataBind(this.documentViewer, "", "");
                this.txtCurPage.Text = "第" + this.documentViewer.MasterPageNumber.ToString() + "页 / 共" + this.documentViewer.PageCount.ToString() + "页";
            }));
        }
    }
}
