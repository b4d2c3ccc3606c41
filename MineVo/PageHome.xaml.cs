/*
 * Hosts a WebView2 home page. The constructor starts SetPath, which creates a MineVoUserEx folder
 * under LoginUser.root_path and builds a WebView2 environment whose user data lives in its
 * WebCache subfolder. It then waits for the control to initialise and navigates to the fixed url.
 */
using System;
using System.IO;

using System.Windows;

using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace MineVo
{
    /// <summary>
    /// PageHome.xaml 的交互逻辑
    /// </summary>
    public partial class PageHome : Page
    {
        private string url = string.Empty;
        public PageHome()
        {
            InitializeComponent();
            //get screen resolution
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            url = "http://www.portal.example/app-index.html";
            SetPath();
        }

        private async void SetPath()
        {
            try
            {
                if (!Directory.Exists(LoginUser.root_path + @"\MineVoUserEx\"))
                {
                    Directory.CreateDirectory(LoginUser.root_path + @"\MineVoUserEx\");
                }
                var webView2Environment = await CoreWebView2Environment.CreateAsync(null, LoginUser.root_path + @"\MineVoUserEx\WebCache\");
                // CoreWebView2 is null until this await completes, so the settings and Source are
                // set only after it.
                await myWebView.EnsureCoreWebView2Async(webView2Environment);
                myWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
                myWebView.Source = new Uri(url);
            }
            catch(Exception)
            {
            }
        }
    }   
}
