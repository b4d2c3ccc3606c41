/*
 * Progress window that binds to itself and counts Progress from 0 up to max after it loads, then
 * closes itself. Each Progress change raises PropertyChanged so the bound view refreshes. The
 * caller must set max before the window is shown, because the loop reads it once loading starts.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MineVo
{
    /// <summary>
    /// ProgressbarWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressbarWindow : Window, INotifyPropertyChanged
    {
        private double _progress;
        public long max;

        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ProgressbarWindow()
        {
            InitializeComponent();
            DataContext = this;
            Loaded += async (sender, e) => await UpdateProgressAsync();
        }

        /// <summary>
        /// The counting runs on a pool thread, and Close follows the await, which runs once every
        /// step has finished.
        /// </summary>
        private async Task UpdateProgressAsync()
        {
            // 模拟进度条更新
            await Task.Run(async () =>
            {
                // The bound is inclusive: with max at 100 the loop runs 101 times, about 5 seconds
                // of 50 ms delays, and with max at 0 it still runs once.
                for (int i = 0; i <= max; i++)
                {
                    await Task.Delay(50); // 模拟加载时间
                    Progress = i;
                }
            });

            // 进度完成后关闭窗体
            Close();
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
