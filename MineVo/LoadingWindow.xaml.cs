/*
 * Strips the border from a loading window and centers it in the screen work area, the area the
 * taskbar does not cover, at construction.
 */
using System.Windows;
using System.Windows.Controls;
using MineVo.SModel;

namespace MineVo
{
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            this.InitializeComponent();

            // 窗体在屏幕居中显示
            this.WindowStyle = WindowStyle.None;//去掉窗口边框
            Rect rect = SystemParameters.WorkArea;//获取工作区大小
            // Adding rect.Left keeps the window centered when the work area is offset. For
            // example, width 1920, Left 0 and window width 400 give Left 760.
            this.Left = (rect.Width - this.Width) / 2 + rect.Left;
            this.Top = (rect.Height - this.Height) / 2 + rect.Top;//垂直居中
        }
    }
}
