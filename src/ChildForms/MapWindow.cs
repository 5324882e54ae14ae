using System;
using System.Drawing;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 地図ウィンドウ。メイン画面に埋め込むか、独立したウィンドウとして表示する
    /// </summary>
    public class MapWindow : Form
    {
        /// <summary>Map page (MPlayer_FormVer.WebBrowser)</summary>
        public WebBrowser Browser { get; }

        /// <summary>Floating size saved before docking</summary>
        public Size PreviousSize { get; set; }

        public MapWindow()
        {
            Text = Properties.Resources.STRING_MAP;
            Browser = new WebBrowser { Dock = DockStyle.Fill, ObjectForScripting = MainForm.Instance };

            var toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            toolStrip.Items.Add(CreateButton(Properties.Resources.STRING_MAP_DETACH, () => MainForm.Instance?.DetachMapWindow()));
            toolStrip.Items.Add(CreateButton(Properties.Resources.STRING_MAP_ATTACH, () => MainForm.Instance?.AttachMapWindow()));
            toolStrip.Items.Add(CreateButton(Properties.Resources.STRING_MAP_HIDE, () => MainForm.Instance?.HideMapPanel()));
            toolStrip.Items.Add(CreateButton(Properties.Resources.STRING_MAP_REFRESH, () => MainForm.Instance?.RefreshPage()));

            // The fill control is added first so that the tool strip docks above it.
            Controls.Add(Browser);
            Controls.Add(toolStrip);
        }

        private static ToolStripButton CreateButton(string text, Action action)
        {
            var button = new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
            button.Click += (s, e) => action();
            return button;
        }

        /// <summary>
        /// 独立表示中にユーザーが閉じた場合は閉じずにメイン画面へ戻す
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (TopLevel && e.CloseReason == CloseReason.UserClosing && MainForm.Instance != null)
            {
                e.Cancel = true;
                MainForm.Instance.AttachMapWindow();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
