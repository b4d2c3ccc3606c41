/*
 * Sends the typed text to the DeepSeek helper and shows the reply in a rich text box, one
 * character per timer tick, as a typing effect. The click handler stores the whole reply in
 * _apiResponse and resets _currentIndex before starting the timer. Each tick then appends the
 * character at that index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SymeTec.API;
using SymeTec.API.DeepSeek;

namespace MineVo
{
    public partial class PageAI : Page
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private string _apiResponse = string.Empty;
        private int _currentIndex = 0;
        public PageAI()
        {
            InitializeComponent();
            // At a 10 ms interval the reply appears at up to about 100 characters a second. A
            // 500-character reply takes roughly five seconds.
            _timer.Interval = TimeSpan.FromMilliseconds(10); // 设置动画速度
            _timer.Tick += Timer_Tick;
        }

        private async void btnSend_Click(object sender, RoutedEventArgs e)
        {
            string message = tbMessage.Text;
            if (!string.IsNullOrWhiteSpace(message))
            {
                try
                {
                    // Echoes the prompt and a waiting line before the await, so they appear while
                    // the request is running.
                    rtbResult.AppendText(message + "\n正在思考......\n\n");
                    // Call the DeepSeek API
                    _apiResponse = await DeepSeekHelper.CallDeepSeekAPI(message);

                    // After a previous reply, the index is left at that reply's length. Without
                    // this reset, a shorter new reply would stop the timer on its first tick and
                    // show nothing.
                    _currentIndex = 0; // Reset the index
                    _timer.Start();    // Start the animation timer
                }
                catch (Exception ex)
                {
                    rtbResult.AppendText($"Error: {ex.Message}");
                }
            }
            else
            {
                MessageBox.Show("Please enter a request.");
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Once the index reaches the reply length, this branch stops the timer, ending the
            // animation.
            if (_currentIndex < _apiResponse.Length)
            {
                // Append one character at a time
                rtbResult.AppendText(_apiResponse[_currentIndex].ToString());
                _currentIndex++;

                // Auto-scroll to the end of the text
                rtbResult.ScrollToEnd();
            }
            else
            {
                _timer.Stop(); // Stop the animation when all characters are displayed
                btnSend.IsEnabled = true; // 重新启用按钮
            }
        }

    }
}
