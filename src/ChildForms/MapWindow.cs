/*
 * Hosts the map page in a WebBrowser whose script calls go to the main form. Its toolbar has four
 * buttons that forward detach, attach, hide and refresh requests to that same form. The window
 * works either embedded or as its own top-level window. When the user closes the top-level window,
 * it is re-attached instead of closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 地図ウィンドウ。メイン画面に埋め込むか、独立したウィンドウとして表示する
    /// </summary>
    public class MapWindow : Form {
        /// <summary>
        /// Initialised together with the form, so MainForm.Instance must already exist when a
        /// MapWindow is constructed.
        /// </summary>
        public WebBrowser Browser { get; } = new WebBrowser { Dock = DockStyle.Fill, ObjectForScripting = MainForm.Instance };
        /// <summary>埋め込む前の独立ウィンドウの大きさ</summary>
        public Size PreviousSize { get; set; }

        public MapWindow() {
            Text = Properties.Resources.STRING_MAP;
            var toolStrip = new ToolStrip { Dock = DockStyle.Top };
            AddButton(toolStrip, Properties.Resources.STRING_MAP_DETACH, () => MainForm.Instance.DetachMapWindow());
            AddButton(toolStrip, Properties.Resources.STRING_MAP_ATTACH, () => MainForm.Instance.AttachMapWindow());
            AddButton(toolStrip, Properties.Resources.STRING_MAP_HIDE, () => MainForm.Instance.HideMapPanel());
            AddButton(toolStrip, Properties.Resources.STRING_MAP_REFRESH, () => MainForm.Instance.RefreshPage());
            // Docking lays out the later-added control first, so adding Browser before the toolbar
            // lets the toolbar take the top edge and the browser fill the rest.
            Controls.Add(Browser);
            Controls.Add(toolStrip);
        }

        private static void AddButton(ToolStrip toolStrip, string text, Action action) {
            toolStrip.Items.Add(text, null, (s, e) => action());
        }

        /// <summary>
        /// 独立表示中にユーザーが閉じたら、閉じずにメイン画面へ戻す
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            // Only a user's close of the top-level window is vetoed; when embedded, or for other
            // close reasons, the form closes normally.
            if (TopLevel && e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                MainForm.Instance.AttachMapWindow();
            }
            base.OnFormClosing(e);
        }
    }
}
