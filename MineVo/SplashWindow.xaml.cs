/*
 * Shows a splash screen with version text and looping progress animations while caller-supplied
 * initialization runs on a BackgroundWorker thread, then fades out and closes. Animations start by
 * two paths: storyboards from resources begin on window Loaded, and code-built animations begin
 * when the main grid loads. A 100 ms timer also sets the bar's width directly. ShowWithProgress
 * ties these together and stops the timer and animations once the work finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace MineVo
{
    public partial class SplashWindow : Window
    {
        private readonly DispatcherTimer _progressTimer;
        /// <summary>
        /// Cycles through 0, 5, … 95 and then wraps to 0, so it never reaches 100.
        /// </summary>
        private int _progressValue = 0;
        private Storyboard _progressAnimation;
        private Storyboard _dotsAnimation;

        public SplashWindow(string versionName)
        {
            InitializeComponent();
            
            // 使用传入的版本名称
            tbVersionName.Text = versionName;
            tbVersion.Text =  "MineVo V" + LoginUser.cur_version;

            _progressTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _progressTimer.Tick += ProgressTimer_Tick;

            Loaded += SplashWindow_Loaded;
        }

        private void SplashWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _progressAnimation = (Storyboard)this.FindResource("ProgressAnimation");
            _dotsAnimation = (Storyboard)this.FindResource("DotsAnimation");
            
            // Begun with isControllable true so the storyboards can later be controlled through
            // the same target elements.
            _progressAnimation?.Begin(ProgressFill, true);
            _dotsAnimation?.Begin(LoadingDots, true);
        }

        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            StartAnimations();
        }

        private void StartAnimations()
        {
            // 进度条动画
            var progressAnimation = new DoubleAnimation
            {
                From = 0,
                To = 300, // 设置动画为固定宽度
                Duration = TimeSpan.FromSeconds(2),
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            };
            // Grows ProgressFill from 0 to 300 wide and back. One full cycle takes 4 s because
            // AutoReverse replays the 2 s run in reverse.
            ProgressFill.BeginAnimation(WidthProperty, progressAnimation);

            // 加载中文字动画
            var dotsAnimation = new StringAnimationUsingKeyFrames
            {
                KeyFrames =
                {
                    new DiscreteStringKeyFrame("", KeyTime.FromTimeSpan(TimeSpan.Zero)),
                    new DiscreteStringKeyFrame(".", KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))),
                    new DiscreteStringKeyFrame("..", KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))),
                    new DiscreteStringKeyFrame("...", KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5)))
                },
                Duration = TimeSpan.FromSeconds(2),
                RepeatBehavior = RepeatBehavior.Forever
            };
            // Shows "", ".", "..", "..." at half-second steps and restarts every 2 s.
            LoadingDots.BeginAnimation(TextBlock.TextProperty, dotsAnimation);
        }

        public void ShowWithProgress(Action initializationWork)
        {
            Show();
            _progressTimer.Start();

            var worker = new BackgroundWorker();

            worker.DoWork += (sender, e) =>
            {
                // Runs off the UI thread, so the work has to reach the UI through something like
                // UpdateProgress or UpdateStatus, which go through Dispatcher.Invoke.
                initializationWork?.Invoke();
            };

            // Raised after the work ends, including when it threw; the error is not inspected
            // here.
            worker.RunWorkerCompleted += (sender, e) =>
            {
                _progressTimer.Stop();
                StopAnimations();

                // 添加淡出动画
                var fadeOut = new DoubleAnimation
                {
                    From = 1,
                    To = 0,
                    Duration = TimeSpan.FromSeconds(0.5)
                };
                // Close waits until the 0.5 s fade has finished.
                fadeOut.Completed += (s, args) => Close();
                BeginAnimation(OpacityProperty, fadeOut);
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Passing null to BeginAnimation removes each animation, so Width and Text fall back to
        /// their non-animated values.
        /// </summary>
        private void StopAnimations()
        {
            // 停止所有动画
            ProgressFill.BeginAnimation(WidthProperty, null);
            LoadingDots.BeginAnimation(TextBlock.TextProperty, null);
        }

        private void ProgressTimer_Tick(object sender, EventArgs e)
        {
            // For example, 95 + 5 = 100, and 100 % 100 wraps the value back to 0.
            _progressValue = (_progressValue + 5) % 100;
            UpdateProgress(_progressValue);
        }

        public void UpdateProgress(int percent)
        {
            // Scales the percent onto the 300-wide bar; for example, 45 gives 300 * 45 / 100.0 =
            // 135.
            Dispatcher.Invoke(() =>
            {
                // 确保进度条能显示0%到100%
                ProgressFill.Width = 300 * percent / 100.0;
            });
        }

        public void UpdateStatus(string status)
        {
            Dispatcher.Invoke(() =>
            {
            });
        }
    }
}
