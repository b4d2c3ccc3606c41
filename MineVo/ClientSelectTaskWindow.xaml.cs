/*
 * Task list window. It loads one page of tasks for a category on a BackgroundWorker, adds display
 * columns, and stores the table in the static LoginUser.taskLanDT. When the load finishes,
 * DataBind filters that table into a DataView for the grid and updates the pager. Refresh sets the
 * page field and reruns the same worker; Worker_DoWork reads the page field, so the field must be
 * set first. Entering a task opens ClientSelectTestWindow modally and then closes this window.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace MineVo
{
	/// <summary>
	/// ClientSelectTaskWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ClientSelectTaskWindow : Window
	{
		/// <summary>
		/// totalCount is filled by GetList on the worker thread and read by DataBind to size the
		/// pager. page is the current page index, starting at 1.
		/// </summary>
		int totalCount = 0;
		int page = 1;
		int category_id = 0;
		public ClientSelectTaskWindow(int category_id = 0)
		{
			InitializeComponent();
			this.category_id = category_id;

            Rect rect = SystemParameters.WorkArea;
            Top = 0;
            Left = 0;
            Width = rect.Width;
            Height = rect.Height;

            string strTitle = string.Empty;
			// Category ids 2 to 5 have titles. Any other id leaves the heading empty but still
			// loads tasks.
			switch (category_id)
			{
				case 2: strTitle = "选择学习任务"; break;
				case 3: strTitle = "选择练习任务"; break;
				case 4: strTitle = "选择考试任务"; break;
				case 5: strTitle = "选择实验任务"; break;
			}
			tbSelectTask.Text = strTitle;

			BackgroundWorker bgWorker = new BackgroundWorker();
			bgWorker.WorkerReportsProgress = true;
			bgWorker.WorkerSupportsCancellation = true;
			bgWorker.DoWork += Worker_DoWork;
			bgWorker.ProgressChanged += Worker_ProgressChanged;
			bgWorker.RunWorkerCompleted += Worker_Completed;
			bgWorker.RunWorkerAsync();
		}

		//主工作任务
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			DataTable dt = new DataTable();
			string sqlWhere = string.Empty;
			BackgroundWorker worker = sender as BackgroundWorker;

			if (category_id > 0)
			{
				// A category_id of 0 adds no category filter, so tasks from every category are
				// listed.
				sqlWhere += " and category_id=" + category_id.ToString();
			}

			//学员类型才过滤
			if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
			{
				// Class lists are stored with commas at both ends. Class 7 gives "like '%,7,%'",
				// which matches ",3,7,12," and not ",17,".
				sqlWhere += " and allow_class_list like '%," + LoginUser.stuModel.class_id.ToString() + ",%'";
			}
			// Fetches page `page` of 20 rows, newest update first, and writes the total row count
			// into totalCount.
			dt = new MineVo.BLL.learn_task("spt_").GetList(1, 20, page, sqlWhere, "update_time desc", out totalCount).Tables[0];


			// Each display column is added only if the query did not return it, so a rerun on a
			// table that already has the column does not fail.
			if (!dt.Columns.Contains("allow_class_name")) { dt.Columns.Add("allow_class_name", typeof(string)); }
			if (!dt.Columns.Contains("str_allow_view_answer")) { dt.Columns.Add("str_allow_view_answer", typeof(string)); }
			if (!dt.Columns.Contains("str_add_time")) { dt.Columns.Add("str_add_time", typeof(string)); }
			if (!dt.Columns.Contains("str_update_time")) { dt.Columns.Add("str_update_time", typeof(string)); }

			MineVo.BLL.sys_category bllClassCategory = new MineVo.BLL.sys_category("spt_", "learn_class");
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow dr = dt.Rows[i];
				string allow_class_list = SymeTec.Common.Utils.DelFLComma(dr["allow_class_list"].ToString());
				dr["allow_class_name"] = bllClassCategory.GetTitleList(allow_class_list);


				// allow_view_answer is a bit field. 1 gives "作答时", 2 gives "交卷后", 3 gives both
				// joined by "、", and 0 or below gives "无".
				int allow_view_answer = int.Parse(dr["allow_view_answer"].ToString());
				if (allow_view_answer > 0)
				{
					if ((allow_view_answer & 1) == 1)
					{
						dr["str_allow_view_answer"] = "作答时";
					}
					if ((allow_view_answer & 2) == 2)
					{
						if ((allow_view_answer & 1) == 1)
						{
							dr["str_allow_view_answer"] += "、";
						}
						dr["str_allow_view_answer"] += "交卷后";
					}
				}
				else
				{
					dr["str_allow_view_answer"] = "无";
				}
				// The dates become yyyyMMdd text, for example 20240105.
				dr["str_add_time"] = string.Format("{0:yyyyMMdd}", dr["add_time"]);
				dr["str_update_time"] = string.Format("{0:yyyyMMdd}", dr["update_time"]);
			}
			// The table is handed over through static state; DataBind reads it back on the UI
			// thread.
			LoginUser.taskLanDT = dt;

			worker.ReportProgress(100, null);
		}

		//工作状态返回
		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		//工作完成
		private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// The UI work is queued on the dispatcher and always binds with the category string
			// "1" and the current page.
			this.Dispatcher.BeginInvoke(
				new Action(
				delegate
				{
					DataBind(DataGrid_TaskList, "1", page);
				}
			));
		}

		/// <summary>
		/// str_category_id is a comma-separated list of ids. Rows pass when their title contains
		/// the keywords and their class_list contains any of the ids.
		/// </summary>
		void DataBind(object sender, string str_category_id, int page, string keywords = "")
		{
			DataTable dt = new DataTable();
			dt = LoginUser.taskLanDT;
			DataView dv = new DataView(dt);

			if (dt != null)
			{
				dv = dt.DefaultView;
				if (dt.Rows.Count > 0)
				{
					// With the default empty keywords, this becomes "title like '%%'", which
					// matches every row.
					string qStr = "title like '%" + keywords + "%'";
					if (str_category_id.Length > 0)
					{
						// For "1,4" the filter grows to " and (class_list like '%,1,%' or
						// class_list like '%,4,%')".
						string[] arrCategory = str_category_id.Split(new char[] { ',' });
						for (int i = 0; i < arrCategory.Length; i++)
						{
							if (i == 0)
							{
								qStr += " and (class_list like '%," + arrCategory[i] + ",%'";
							}
							else
							{
								qStr += " or class_list like '%," + arrCategory[i] + ",%'";
							}
						}
						qStr += ")";
					}
					else
					{
						// An empty id list adds " and 1=0", which hides every row.
						qStr += " and 1=0";
					}
					dv.RowFilter = qStr;
					// Sorting by id descending reorders the page locally, separately from the
					// update_time order used by the query.
					dv.Sort = "id desc";
				}
			}

			// The pager uses the server-side total and the page field, not the count of filtered
			// rows.
			PageList.TotalCount = totalCount;
			PageList.PageSize = 20;
			PageList.PageIndex = this.page;
			((DataGrid)sender).ItemsSource = dv;
			((DataGrid)sender).GridLinesVisibility = DataGridGridLinesVisibility.All;
		}

		private void DataGrid_TaskList_DoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Nothing happens when no row is selected.
			DataRowView dv = (DataRowView)DataGrid_TaskList.SelectedItem;
			if (dv != null)
			{
				int taskId = Convert.ToInt32(dv.Row["id"]);
				string taskName = dv.Row["title"].ToString();
				string categoryName = dv.Row["category_title"].ToString();
				if (MineVo.UI.XMessageBox.Show("确认要进入如下任务吗?" + "\r\n"+"\r\n任务名称：" + taskName+"\r\n所属分类："+categoryName, "询问", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
				{
					ClientSelectTestWindow clientSelectTestWindow = new ClientSelectTestWindow(taskId);
					System.Windows.Application.Current.MainWindow = clientSelectTestWindow;
					// This window closes only after the modal test window returns.
					clientSelectTestWindow.ShowDialog();
					this.Close();
				}
			}
		}

		/// <summary>
		/// Does the same as a double-click on a row.
		/// </summary>
		private void btnEnter_Click(object sender, RoutedEventArgs e)
		{
			DataRowView dv = (DataRowView)DataGrid_TaskList.SelectedItem;
			if (dv != null)
			{
				int taskId = Convert.ToInt32(dv.Row["id"]);
				string taskName = dv.Row["title"].ToString();
				string categoryName = dv.Row["category_title"].ToString();
				if (MineVo.UI.XMessageBox.Show("确认要进入如下任务吗?" + "\r\n" + "\r\n任务名称：" + taskName + "\r\n所属分类：" + categoryName, "询问", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
				{
					ClientSelectTestWindow clientSelectTestWindow = new ClientSelectTestWindow(taskId);
					System.Windows.Application.Current.MainWindow = clientSelectTestWindow;
					clientSelectTestWindow.ShowDialog();
					this.Close();
				}
			}	
		}

		/// <summary>
		/// 返回按钮点击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnReturn_Click(object sender, RoutedEventArgs e)
		{
			// Returning opens a new selection window instead of reusing an earlier one.
			ClientSelectWindow mainWindow = new ClientSelectWindow();
			System.Windows.Application.Current.MainWindow = mainWindow;
			mainWindow.Show();
			this.Close();
		}
		/// <summary>
		/// 退出按钮点击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnLogout_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		private void PageChanging_Click(object sender, MineVo.UI.PageChangingEventArgs e)
		{
			Refresh(e.NewPageIndex);
		}
		public void Refresh(int page)
		{
			// The field must be set before the worker starts, because Worker_DoWork and DataBind
			// both read it.
			this.page = page;
			BackgroundWorker bgWorker = new BackgroundWorker();
			bgWorker.WorkerReportsProgress = true;
			bgWorker.WorkerSupportsCancellation = true;
			bgWorker.DoWork += Worker_DoWork;
			bgWorker.ProgressChanged += Worker_ProgressChanged;
			bgWorker.RunWorkerCompleted += Worker_Completed;
			bgWorker.RunWorkerAsync();
		}
	}
}
