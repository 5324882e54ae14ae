/*
 * Lists videos, pictures and events in three read-only, single-select grid tabs, and turns a
 * double-click on a row into playing or showing that item. Row indices are the link between grids
 * and data. A video row is a playlist index, a picture row indexes pictures, and an event row
 * indexes events, so each grid must be filled in the same order as its list. Thumbnails are
 * decoded on a background worker and written into rows on the UI thread through progress reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 動画・画像・イベントの一覧ウィンドウ
    /// </summary>
    public class PlayListWindow : Form {
        /// <summary>
        /// Tells PlayItem which grid, and so which list, a row index belongs to.
        /// </summary>
        public enum PLAY_TARGET { FILE, EVENT, PICTURE }

        public DataGridView FileList { get; } = new DataGridView();
        internal readonly DataGridView pictureList = new DataGridView();
        internal readonly DataGridView eventList = new DataGridView();

        private readonly VideoPlayer player;
        private readonly MainForm mainForm;
        /// <summary>
        /// Picture paths in row order; PlayItem indexes it with a picture row number.
        /// </summary>
        private List<string> pictures = new List<string>();
        /// <summary>
        /// Events in row order; this is the caller's list itself, not a copy.
        /// </summary>
        private List<EventData> events = new List<EventData>();
        /// <summary>
        /// Latest thumbnail worker, kept so CancelThumbs can stop it.
        /// </summary>
        private BackgroundWorker thumbWorker;
        /// <summary>
        /// Set only while the password dialog is being shown.
        /// </summary>
        private LoginDlg loginDlg;

        public PlayListWindow(VideoPlayer player, MainForm mainForm) {
            this.player = player;
            this.mainForm = mainForm;
            Text = Properties.Resources.STRING_PLAYLIST;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            Size = new Size(380, 520);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            AddTab(tabs, Properties.Resources.STRING_TAB_VIDEO, FileList, PLAY_TARGET.FILE,
                new DataGridViewTextBoxColumn { HeaderText = "No.", FillWeight = 20 },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_NAME },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_DATE });
            AddTab(tabs, Properties.Resources.STRING_TAB_PICTURE, pictureList, PLAY_TARGET.PICTURE,
                new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null }, FillWeight = 40 },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_NAME },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_DATE });
            AddTab(tabs, Properties.Resources.STRING_TAB_EVENT, eventList, PLAY_TARGET.EVENT,
                new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null }, FillWeight = 20 },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_DATE },
                new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.STRING_COL_VIDEO });
            pictureList.RowTemplate.Height = 48;
            Controls.Add(tabs);
        }

        private void AddTab(TabControl tabs, string title, DataGridView grid, PLAY_TARGET target, params DataGridViewColumn[] columns) {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.AddRange(columns);
            // A negative row index means the header was double-clicked, which is ignored.
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) PlayItem(e.RowIndex, target); };
            var page = new TabPage(title);
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
        }

        public void LoadFiles(Dictionary<string, DCFInfo> videos) {
            FileList.Rows.Clear();
            foreach (var video in videos.Values) {
                // The first column is a 1-based running number taken from the row count before the
                // add.
                FileList.Rows.Add(FileList.Rows.Count + 1, Path.GetFileName(video.FilePath), video.RecordTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// 画像の行を作り、Settings.MaxThumbCache 枚までのサムネイルを裏で作る
        /// </summary>
        public void LoadPictures(Dictionary<string, DCFInfo> pictureLists) {
            // A dictionary's Keys and Values enumerate in matching order, so pictures[i] is the
            // path shown in row i.
            pictures = pictureLists.Keys.ToList();
            pictureList.Rows.Clear();
            foreach (var picture in pictureLists.Values) {
                pictureList.Rows.Add(null, Path.GetFileName(picture.FilePath), picture.RecordTime.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            // Only the first MaxThumbCache pictures get thumbnails; later rows keep an empty image
            // cell.
            var paths = pictures.Take(mainForm.Settings.MaxThumbCache).ToList();
            // Each call starts a new worker, and the field then points to the new one.
            var worker = thumbWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) => {
                // Cancellation is checked between images, so a cancel takes effect once the
                // current decode finishes.
                for (var i = 0; i < paths.Count && !worker.CancellationPending; i++) {
                    try {
                        using (var stream = Decrypt.Open(paths[i]))
                        using (var image = Image.FromStream(stream)) {
                            // The row index travels as the progress value and the 64x48 thumbnail
                            // as user state. The thumbnail is a separate image, so it outlives the
                            // decoded picture being disposed.
                            worker.ReportProgress(i, image.GetThumbnailImage(64, 48, null, IntPtr.Zero));
                        }
                    } catch (Exception ex) {
                        // A failed picture is logged and skipped, its cell stays empty, and the
                        // loop moves on.
                        MainForm.Log.Write("thumbnail {0}: {1}", paths[i], ex.Message);
                    }
                }
            };
            worker.ProgressChanged += (s, e) => {
                // Runs on the UI thread that started the worker, which is why the grid can be
                // written here; reports arriving after a cancel are dropped.
                if (!worker.CancellationPending) pictureList.Rows[e.ProgressPercentage].Cells[0].Value = e.UserState;
            };
            worker.RunWorkerAsync();
        }

        public void CancelThumbs() {
            thumbWorker?.CancelAsync();
        }

        public void LoadEvents(List<EventData> eventDatas) {
            events = eventDatas;
            eventList.Rows.Clear();
            // Indexed directly by the event type, so position n holds the icon for type n, and
            // type 0 gets no icon.
            var icons = new Image[] { null, Properties.Resources.manual, Properties.Resources.Accident, Properties.Resources.Parking };
            foreach (var ev in events) {
                // The video column shows the file name of the playlist entry that the event's
                // FileIndex points to.
                eventList.Rows.Add(icons[ev.Type], ev.Location.Time.ToString("yyyy/MM/dd HH:mm:ss"), Path.GetFileName(player.PlayList[ev.FileIndex]));
            }
        }

        /// <summary>
        /// 動画を再生、イベントの動画をその時刻から再生、または画像を表示する
        /// </summary>
        public void PlayItem(int index, PLAY_TARGET target) {
            // Each branch checks the index against its own list, so an out-of-range row does
            // nothing.
            if (target == PLAY_TARGET.FILE && index >= 0 && index < player.PlayList.Count) {
                player.Play(index);
            } else if (target == PLAY_TARGET.EVENT && index >= 0 && index < events.Count) {
                player.Play(events[index].FileIndex);
                // Event times are milliseconds from the file's first sample, and dividing by 1000
                // gives the seconds the position is set to.
                player.CurrentPosition = events[index].Time / 1000;
            } else if (target == PLAY_TARGET.PICTURE && index >= 0 && index < pictures.Count) {
                mainForm.ShowPicture(pictures[index]);
            }
        }

        /// <summary>
        /// 暗号化されたファイルならパスワードを尋ねる
        /// </summary>
        public void ChkEncrypted(string path) {
            // Plain files return without showing any dialog.
            if (!Decrypt.IsEncrypted(path)) return;
            // The field holds the dialog while ShowDialog blocks, and that is what
            // IsLoginDlgOpened reports.
            using (loginDlg = new LoginDlg()) {
                loginDlg.ShowDialog(this);
            }
            loginDlg = null;
        }

        public bool IsLoginDlgOpened() {
            return loginDlg != null;
        }
    }
}
