/*
 * Shows two progress bars while it downloads each "local path|url" entry in turn: the upper bar
 * tracks the current file's percentage and the lower bar counts the entries handled. The work
 * starts once the window is shown and runs on the UI thread through await, so the controls are
 * updated directly. The window closes itself after the last entry.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace MineVo.WinForms
{
    /// <summary>
    /// Downloads a list of files, each given as "local path|url", one after the other, showing the
    /// progress; it closes when all are done. A file that fails is reported and skipped.
    /// </summary>
    public class DownloadProcessForm : Form
    {
        private readonly ArrayList items;
        private readonly Label labelFile = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar progressFile = new ProgressBar { Dock = DockStyle.Top, Height = 20 };
        private readonly ProgressBar progressAll = new ProgressBar { Dock = DockStyle.Top, Height = 20 };

        public DownloadProcessForm(ArrayList items)
        {
            this.items = items;
            Text = "正在下载";
            ClientSize = new Size(420, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Padding = new Padding(10, 5, 10, 5);
            // With an empty list the loop never runs and the form closes at once; the floor of 1
            // keeps the overall bar's range above zero.
            progressAll.Maximum = Math.Max(1, items.Count);
            Controls.Add(progressAll);
            Controls.Add(progressFile);
            Controls.Add(labelFile);
            Shown += async (s, e) =>
            {
                // One WebClient serves every file, and each download is awaited before the next
                // one starts, since a WebClient runs one operation at a time.
                using (WebClient client = new WebClient())
                {
                    client.DownloadProgressChanged += (c, p) => progressFile.Value = p.ProgressPercentage;
                    for (int i = 0; i < this.items.Count; i++)
                    {
                        string[] item = this.items[i].ToString().Split('|');
                        labelFile.Text = "(" + (i + 1) + "/" + this.items.Count + ") " + Path.GetFileName(item[0]);
                        try
                        {
                            // The target folder is made first, because the download does not
                            // create missing folders.
                            Directory.CreateDirectory(Path.GetDirectoryName(item[0]));
                            await client.DownloadFileTaskAsync(item[1], item[0]);
                        }
                        catch (Exception ex)
                        {
                            // The error replaces the file name and the loop goes on with the next
                            // entry.
                            labelFile.Text = "下载失败：" + item[1] + "，" + ex.Message;
                        }
                        // A failed entry still counts toward the overall bar.
                        progressAll.Value = i + 1;
                    }
                }
                Close();
            };
        }
    }
}
