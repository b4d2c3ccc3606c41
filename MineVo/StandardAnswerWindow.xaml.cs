/*
 * Shows an answer page, whose address is built from the content string, in an embedded WebView2
 * control. If the control cannot start, the address is handed to the system's default handler
 * instead.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SymeTec.Common;
using SymeTec.Model;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Web;
using MineVo.SModel;
using MineVo.BLL;

namespace MineVo
{
    /// <summary>
    /// StandardAnswerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StandardAnswerWindow : Window
    {
        string url = string.Empty;

        public StandardAnswerWindow(string content)
        {
            InitializeComponent();
            url = "http://answers.example/answer/show-" + content + ".html";
            SetPath();
        }

        /// <summary>
        /// Because this is async void, the constructor returns before navigation, and exceptions
        /// must be caught here since none can reach a caller.
        /// </summary>
        private async void SetPath()
        {
            #region

            try
            {
                if (!Directory.Exists(LoginUser.root_path + "\\MineVoUserEx\\"))
                {
                    Directory.CreateDirectory(LoginUser.root_path + "\\MineVoUserEx\\");
                }
                // The control keeps its browser data in a WebCache folder under
                // root_path\MineVoUserEx, whose parent folder is created just above.
                CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, LoginUser.root_path + "\\MineVoUserEx\\WebCache\\", null);
                await myWebView.EnsureCoreWebView2Async(env);
                myWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                myWebView.Source = new Uri(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // On any failure the page address is passed to Process.Start instead.
                System.Diagnostics.Process.Start(url);
            }

            #endregion
        }

        

    }
}
