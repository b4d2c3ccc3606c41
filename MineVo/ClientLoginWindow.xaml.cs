/*
 * Login window for the exam client. It fills the work area and offers saved user names read from
 * an XML config file. Clicking login validates the input and starts two BackgroundWorkers side by
 * side: one preloads MySQL data, the other checks the user. The checking worker reports progress
 * text to the tip label and fills the static LoginUser state with the major, license, identity,
 * categories and books. The completion handler then opens the window that matches the identity and
 * saves the login name. The research checkbox swaps the connection settings before login.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.ComponentModel;
using System.Windows;
using SymeTec.Common;
using SymeTec.Model;
using Microsoft.Win32;
using MaterialDesignThemes.Wpf;

namespace MineVo
{
	/// <summary>
	/// ClientLoginWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ClientLoginWindow : Window
	{
		/// <summary>
		/// These fields are written by btnLogin_Click and read on the worker thread and in
		/// Worker_Completed. userType is only read here, so it stays empty.
		/// </summary>
		users userModel = new users();
		string userType = string.Empty;
		string userName = string.Empty;
		string userPwd = string.Empty;

		public ClientLoginWindow()
		{
			InitializeComponent();
			// The window is placed at the top-left corner and sized to the work area, which leaves
			// the taskbar area uncovered.
			Rect rect = SystemParameters.WorkArea;
            WindowState = WindowState.Normal;

            Top = (double)0;
            Left = (double)0;
            Width = (double)rect.Width;
            Height = (double)rect.Height;

            string xmlPath = LoginUser.root_path + "\\MineVoUserData\\LanUser.config";
			// When the config file is missing, neither the school name nor the version text is
			// set.
			if (File.Exists(xmlPath))
			{
				List<string> itemsList = new List<string>();
				XmlDocument xmlDoc = new XmlDocument();
				try
				{
					// A file that fails to parse is deleted and the constructor returns early. The
					// next successful login recreates the file through SaveLoginName.
					xmlDoc.Load(xmlPath);
				}
				catch (Exception)
				{
					File.Delete(xmlPath);
					return;
				}

				tbSchoolName.Text = LoginUser.schoolname;
				// Child order is kept, and SaveLoginName puts the most recent name first, so the
				// dropdown lists the latest login at the top.
				XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("SysConfig/SavedLoginNames").ChildNodes;
				for (int i = 0; i < xmlNodeList.Count; i++)
				{
					itemsList.Add(xmlNodeList[i].InnerText);
				}
				txtUserName.ItemsSource = itemsList;
				tbVersion.Text = "客户端版本V" + LoginUser.cur_version;
			}
		}

		/// <summary>
		/// 登录按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnLogin_Click(object sender, RoutedEventArgs e)
		{
			// Both values are trimmed before validation, so an entry of only spaces counts as
			// empty.
			userName = txtUserName.Text.Trim();
			userPwd = txtPassword.Password.Trim();
            if (userName.Equals(""))
            {
                txtUserName.Focus();
                txtTip.Text = "请输入用户名";
                return;
            }
            else if (userPwd.Equals(""))
            {
                txtPassword.Focus();
                txtTip.Text = "请输入密码";
                return;
            }

            //本机测试数据连接
            if (cbResearch.IsChecked==false)
            {
                DataLoadHelper.ReadSysConfig();
                DataLoadHelper.UpDateConnectionStrings();
            }
            LoginUser.sysUserType = SymeTec.Common.XNetEnums.LearnUserTypeEnum.Student;
            LoginUser.sysDataSource = SymeTec.Common.XNetEnums.LearnDataSourceEnum.MySql;

            #region 预加载MySQL
            // This preload worker runs at the same time as the user check below. Neither worker
            // waits for the other.
            BackgroundWorker loadMySQLWorker = new BackgroundWorker();
            loadMySQLWorker.WorkerReportsProgress = true;
            loadMySQLWorker.WorkerSupportsCancellation = true;
            loadMySQLWorker.DoWork += DataLoadHelper.MySQLWorker_DoWork;
            loadMySQLWorker.ProgressChanged += DataLoadHelper.MySQLWorker_ProgressChanged;
            loadMySQLWorker.RunWorkerCompleted += DataLoadHelper.MySQLWorker_Completed;
            loadMySQLWorker.RunWorkerAsync();
            #endregion

            #region 验证用户信息
            BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;
			worker.DoWork += Worker_DoWork;
			worker.ProgressChanged += Worker_ProgressChanged;
			worker.RunWorkerCompleted += Worker_Completed;
			worker.RunWorkerAsync();
            #endregion
        }

		//主工作任务
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Every early exit sets e.Cancel, so Worker_Completed sees Cancelled and does nothing,
			// and the last progress message stays as the visible error.
			BackgroundWorker worker = sender as BackgroundWorker;
            MineVo.SModel.learn_users stuModel = new MineVo.SModel.learn_users();
            worker.ReportProgress(0, "正在验证服务器...");
			// Fails fast when the configured LAN server is unreachable, before any database call.
			if (!XNetRequest.CheckIPVisit(LoginUser.lanip))
            {
				e.Cancel = true; worker.ReportProgress(0, "连接服务器失败，请检查IP设置是否正确！");
				return;
			}

            try
            {
                worker.ReportProgress(0, "正在验证用户...");
                // Returns null when no user matches, which maps to the wrong-password message
                // below.
                stuModel = new MineVo.BLL.learn_users("spt_").GetModel(userName, userPwd, false);
                if (stuModel != null)
                {
                    // A user without a default major (id 0 or below) cannot log in, because the
                    // category data loaded later is keyed by cur_major_id.
                    if (stuModel.default_major_id > 0)
                    {
                        LoginUser.cur_major_id = stuModel.default_major_id;
                        LoginUser.cur_major_title = stuModel.default_major_title;
                        LoginUser.cur_major_callindex = stuModel.default_major_callindex;
                    }
                    else
                    {
                        e.Cancel = true;
                        worker.ReportProgress(0, "验证用户失败，请检查用户专业设置！");
                        return;
                    }
                }
                else
                {
                    e.Cancel = true;
                    worker.ReportProgress(0, "用户不存在或密码错误！");
                    return;
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                worker.ReportProgress(0, "读取用户数据失败！");
                // The exception text is shown in a message box directly from the worker thread, on
                // top of the progress tip.
                MessageBox.Show(ex.Message, "错误提示");
                return;
            }
            
            if (stuModel != null)
			{
				worker.ReportProgress(0, "验证用户成功！");
				LoginUser.username = userName;
				LoginUser.password = userPwd;
				LoginUser.stuModel = stuModel;

                //验证专业授权信息
                try
                {
                    MineVo.BLL.learn_cache bllCache = new MineVo.BLL.learn_cache("spt_");
                    MineVo.SModel.learn_cache modelCache = new MineVo.SModel.learn_cache();
                    // The license is stored as JSON in the cache row "license". Only status 1
                    // fills listOrderMajor; a missing row or another status leaves it unchanged
                    // without failing the login.
                    modelCache = bllCache.GetModel("license");
                    if (modelCache != null)
                    {
                        Msg msg = JsonHelper.JSONToObject<Msg>(modelCache.content);
                        if (msg.status == 1)
                        {
                            LoginUser.listOrderMajor = msg.listOrderMajor;
                        }
                    }
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                    worker.ReportProgress(0, "读取许可证失败，请检查授权是否到期！");
                    MessageBox.Show(ex.Message);
                    return;
                }

                if (LoginUser.stuModel != null)
				{
					// identity_id values 1, 2 and 3 map to Student, Teacher and Marker. Any other
					// value leaves sysUseIdentity as it was.
					if (LoginUser.stuModel.identity_id == 1)
					{
						LoginUser.sysUseIdentity = SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student;
					}
					if (LoginUser.stuModel.identity_id == 2)
					{
						LoginUser.sysUseIdentity = SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Teacher;
					}
					if (LoginUser.stuModel.identity_id == 3)
					{
						LoginUser.sysUseIdentity = SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Marker;
					}

					//初始化用户的目录
					worker.ReportProgress(0, "正在创建用户目录...");
					DataLoadHelper.InitUserPath();

					//下载部分数据
					worker.ReportProgress(0, "正在加载数据...");
					LoginUser.cur_tx = "danxuan";
					//加载分类信息
					worker.ReportProgress(0, "正在加载专业数据...");
					// These three loads depend on cur_major_id set above and fill the static state
					// read by the windows opened after login.
					LoginUser.cur_category_id_list = DataLoadHelper.GetFirstLevelCategoryIdList(LoginUser.cur_major_id);
					LoginUser.listCategory = DataLoadHelper.DownCategoryData(LoginUser.cur_major_id, false);
					LoginUser.listBook = DataLoadHelper.GetBookList();
				}
				// Worker_Completed reads e.Result only when the run was not cancelled, which is
				// when this value is set.
				e.Result = "登录成功！";
			}
			else
			{
				e.Cancel = true;
				worker.ReportProgress(0, "验证用户失败，账号或密码错误！");
			}
		}

		//工作状态返回
		private void Worker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
		{
			// ProgressChanged runs on the UI thread because the worker was started from the click
			// handler, so the label can be updated directly. Every ReportProgress call passes a
			// string.
			txtTip.Text = e.UserState.ToString();
		}

		//工作完成
		private void Worker_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// A successful run opens IndexWindow for teachers or ClientSelectWindow for students.
			// For any other identity the login window stays open and shows a tip.
			if (!e.Cancelled && e.Error == null)
			{
				txtTip.Text = e.Result.ToString();
				if (LoginUser.stuModel != null)
				{
					if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Teacher)
					{
						//打开主界面
						IndexWindow indexWindow = new IndexWindow();
						// The next window becomes Application.MainWindow before this window
						// closes.
						System.Windows.Application.Current.MainWindow = indexWindow;
						indexWindow.Show();
					}
					else if (LoginUser.sysUseIdentity == SymeTec.Common.XNetEnums.LearnUserIdentityEnum.Student)
					{
						//打开主界面
						ClientSelectWindow indexWindow = new ClientSelectWindow();
						System.Windows.Application.Current.MainWindow = indexWindow;
						indexWindow.Show();
					}
					else
					{
						txtTip.Text = "当前用户身份无法使用客户端！";
						return;
					}
				}
				// Runs only after a Teacher or Student window opens; the unsupported-identity
				// branch returns first and leaves the login window open.
				SaveLoginName(userType, userName);
				this.Close();
			}
		}

		/// <summary>
		/// 退出按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnLogout_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 保存登录信息
		/// </summary>
		/// <param name="loginType"></param>
		/// <param name="loginName"></param>
		private async void SaveLoginName(string loginType, string loginName)
		{
			XmlDocument doc = null;
			// The one-millisecond await returns control to the caller. The rest of the method runs
			// on the UI thread, which is what allows cbSaveName to be read here.
			await Task.Delay(1);
			try
			{
				string xmlPath = LoginUser.root_path + "\\MineVoUserData\\LanUser.config";
				if (!SymeTec.Common.FileHelper.FileExists(xmlPath))
				{
					// A missing file is created with a SysConfig root and an empty SavedLoginNames
					// element, so the lookups below find both nodes.
					if (XmlHelper.CreateXML(xmlPath, "SysConfig", "SavedLoginNames"))
					{
						doc = XmlHelper.LoadXmlDoc(xmlPath);
					}
				}
				else
				{
					doc = XmlHelper.LoadXmlDoc(xmlPath);
				}
				if (doc != null)
				{
					XmlNode rootX = doc.SelectSingleNode("SysConfig");//查找<LoginType>
					XmlNode typeNode = rootX.SelectSingleNode("LoginType");
					if (typeNode == null)
					{
						typeNode = doc.CreateElement("LoginType");
						typeNode.InnerText = userType;
						rootX.AppendChild(typeNode);
					}
					else
					{
						typeNode.InnerText = userType;
					}
					List<string> savedItemsList = XmlHelper.GetNodesToList(rootX, "SavedLoginNames");
					if (savedItemsList != null)
					{
						// A new name is stored only when "save name" is ticked, and it is
						// prepended so it is offered first next time.
						if (!savedItemsList.Contains(loginName))
						{
							if (cbSaveName.IsChecked == true)
							{
								XmlNode item = rootX.SelectSingleNode("SavedLoginNames");
								XmlNode childNode = doc.CreateElement("LoginName");
								childNode.InnerText = loginName;
								item.PrependChild(childNode);
							}
						}
						else if (savedItemsList.Contains(loginName))
						{
							// With just one saved name it is already first, so the method returns
							// before the save and nothing is written.
							if (savedItemsList.Count == 1)
							{
								return;
							}
							XmlNode item = rootX.SelectSingleNode("SavedLoginNames");
							foreach (XmlNode cnode in item.ChildNodes)
							{
								if (loginName.Equals(cnode.InnerText))
								{
									// Removing and then prepending the same node moves it to the
									// front. The break is needed because the loop walks
									// ChildNodes, which that move changes.
									XmlNode itempnew = cnode;
									item.RemoveChild(cnode);
									item.PrependChild(itempnew);
									break;
								}
							}
						}
					}
					doc.Save(xmlPath);
				}
			}
			catch (Exception) { }
		}
		private async void RemoveLoginName(string loginName)
		{
			await Task.Delay(1);
			try
			{
				List<string> savedItemsList = new List<string>();
				string xmlPath = LoginUser.root_path + "\\MineVoUserData\\LanUser.config";
				XmlDocument doc = XmlHelper.LoadXmlDoc(xmlPath);
				XmlNode item = doc.SelectSingleNode("SysConfig/SavedLoginNames");
				// The loop walks backward, so removing a node does not shift the indexes still to
				// be visited. Every duplicate of the name is removed.
				for (int i = item.ChildNodes.Count - 1; i >= 0; i--)
				{
					XmlElement xn = (XmlElement)item.ChildNodes.Item(i);
					if (xn.InnerText == loginName)
						item.RemoveChild(xn);
				}
				doc.Save(xmlPath);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 删除按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DeleteButton_Click(object sender, RoutedEventArgs e)
		{
			List<string> items = txtUserName.ItemsSource as List<string>;
			Button button = (Button)sender;
			// The button's Tag carries the name shown in its row. The same list instance is edited
			// in place.
			items.Remove(button.Tag.ToString());
			// The list raises no change events, so the ItemsSource is cleared and set again to
			// make the combo box redraw.
			txtUserName.ItemsSource = null;
			txtUserName.ItemsSource = items;
			RemoveLoginName(((System.Windows.Controls.Button)sender).Tag.ToString());
		}

		/// <summary>
		/// 设置按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCommSetup_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				CommSetupWindow commSetupWindow = new CommSetupWindow("支撑软件");
				System.Windows.Application.Current.MainWindow = commSetupWindow;
				commSetupWindow.Closed += CommSetupWindowClosed;
				// ShowDialog blocks until the settings window closes, and CommSetupWindowClosed
				// has run by then.
				commSetupWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message);
			}
		}

		public void CommSetupWindowClosed(object sender, EventArgs e)
		{
			// Reloads the config the settings window may have changed, then refreshes the school
			// name shown on the login form.
			DataLoadHelper.ReadSysConfig();
			this.Dispatcher.BeginInvoke(
				new Action(
				delegate
				{
					tbSchoolName.Text = LoginUser.schoolname;
				}
			));
		}

		private void cbResearch_Checked(object sender, RoutedEventArgs e)
		{
			// Points the client at the research host and database, with the user and password
			// taken from appSettings. btnLogin_Click skips ReadSysConfig while the box is checked,
			// so these values hold for the login.
			LoginUser.lanip = "lan.research.example";
			LoginUser.database = "db_spt";
			LoginUser.userid = System.Configuration.ConfigurationManager.AppSettings["researchuserid"];
			LoginUser.pwd = System.Configuration.ConfigurationManager.AppSettings["researchpwd"];
			DataLoadHelper.UpDateConnectionStrings();
		}

		private void cbResearch_UnChecked(object sender, RoutedEventArgs e)
		{
			// Restores the saved system config and rebuilds the connection strings from it.
			DataLoadHelper.ReadSysConfig();
			DataLoadHelper.UpDateConnectionStrings();
		}
	}
}
