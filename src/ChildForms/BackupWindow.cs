/*
 * Copies the loaded videos and pictures, plus any info files that exist beside them, into a new
 * timestamped folder under the backup path in the main form's settings. The constructor merges
 * both lists and lays out a path label, browse button, status label, progress bar and start
 * button. Browse writes the shared setting. Start runs Backup on the UI thread and pumps messages
 * after each copy so the progress bar repaints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 動画・画像と CED を Settings.BackupPath の日時フォルダにコピーする
    /// </summary>
    public class BackupWindow : Form {
        /// <summary>
        /// Videos first, then pictures, merged into a new list at construction, so later changes to
        /// the caller's lists are not seen.
        /// </summary>
        private readonly List<DCFInfo> files;
        /// <summary>
        /// Root that every copied path is made relative to, so each file path must start with it.
        /// </summary>
        private readonly string baseFolder;
        private readonly Label pathLabel = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        private readonly Label stateLabel = new Label { Dock = DockStyle.Bottom };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom };

        public BackupWindow(List<DCFInfo> videos, List<DCFInfo> pictures, string baseFolder) {
            files = videos.Concat(pictures).ToList();
            this.baseFolder = baseFolder;
            Text = Properties.Resources.STRING_MENU_BACKUP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 110);
            pathLabel.Text = MainForm.Instance.Settings.BackupPath;
            var browse = new Button { Text = Properties.Resources.STRING_BROWSE, Dock = DockStyle.Right };
            var start = new Button { Text = Properties.Resources.STRING_BACKUP_START, Dock = DockStyle.Bottom };
            browse.Click += Browse_Click;
            start.Click += (s, e) => Backup();
            var row = new Panel { Dock = DockStyle.Top, Height = 28 };
            row.Controls.AddRange(new Control[] { pathLabel, browse });
            Controls.AddRange(new Control[] { row, stateLabel, progressBar, start });
        }

        private void Browse_Click(object sender, EventArgs e) {
            using (var dialog = new FolderBrowserDialog { SelectedPath = MainForm.Instance.Settings.BackupPath }) {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // The choice goes into the shared settings as well as the label, so the next
                // Backup and the next browse dialog start from it.
                MainForm.Instance.Settings.BackupPath = pathLabel.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// BackupPath/yyyyMMdd_HHmmss/ に読み込んだフォルダからの相対パスでコピーし、そのフォルダを返す
        /// </summary>
        public string Backup() {
            // Each run gets a folder named to the second, so two runs in the same second share a
            // folder and the later copies overwrite the earlier ones.
            var destination = Path.Combine(MainForm.Instance.Settings.BackupPath, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            // All media paths come first, followed by only those info paths that exist on disk.
            var copies = files.Select(f => f.FilePath).Concat(files.Select(f => f.InfoFilePath).Where(File.Exists)).ToList();
            progressBar.Maximum = copies.Count;
            progressBar.Value = 0;
            foreach (var file in copies) {
                // Strips the base folder and one separator. With base C:\Rec\ and file
                // C:\Rec\A\1.MP4, TrimEnd gives C:\Rec (length 6), so Substring(7) leaves A\1.MP4
                // and the subfolder layout is kept under the destination.
                var target = Path.Combine(destination, file.Substring(baseFolder.TrimEnd(Path.DirectorySeparatorChar).Length + 1));
                // Creates any missing subfolders, including the timestamped root on the first
                // file.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
                progressBar.Value++;
                // The loop runs on the UI thread, so pending messages are processed here to let
                // the progress bar repaint between copies.
                Application.DoEvents();
            }
            stateLabel.Text = Properties.Resources.STRING_BACKUP_DONE;
            return destination;
        }
    }
}
