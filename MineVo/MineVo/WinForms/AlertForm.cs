/*
 * Shows a fixed, always-on-top dialog with a message line, a progress bar and a cancel button.
 * Callers set Message, ProgressMaximum and ProgressValue while their work runs, and they subscribe
 * to Canceled to learn that the user asked to stop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MineVo.WinForms
{
    /// <summary>A small progress window: a message, a progress bar and a cancel button.</summary>
    public class AlertForm : Form
    {
        private readonly Label labelMessage = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 20, Maximum = 100 };
        private readonly Button buttonCancel = new Button { Text = "取消", Dock = DockStyle.Bottom, Height = 28 };

        /// <summary>Raised when the cancel button is clicked.</summary>
        public event EventHandler<EventArgs> Canceled;

        public AlertForm()
        {
            Text = "请稍等";
            ClientSize = new Size(360, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box the window has no close button, so only the cancel button or the
            // caller can end it.
            ControlBox = false;
            TopMost = true;
            Padding = new Padding(10, 5, 10, 5);
            // Docked controls are laid out starting from the last one added, so the label sits on
            // top, the bar goes under it and the button sits at the bottom.
            Controls.Add(buttonCancel);
            Controls.Add(progressBar);
            Controls.Add(labelMessage);
            buttonCancel.Click += (s, e) => Canceled?.Invoke(this, e);
        }

        public string Message
        {
            get { return labelMessage.Text; }
            set { labelMessage.Text = value; }
        }

        public int ProgressValue
        {
            get { return progressBar.Value; }
            // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped first:
            // with Maximum 100, 150 becomes 100 and -5 becomes 0.
            set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
        }

        public int ProgressMaximum
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }
    }
}
