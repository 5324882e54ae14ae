/*
 * Shows a borderless, always-on-top dark box with centred white text for load progress, updated
 * through SetLabelText.
 */
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.Drawling;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 読み込み中の待機ダイアログ
    /// </summary>
    public class WaitingDlg : Form {
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White };

        public WaitingDlg() {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(360, 80);
            BackColor = GUISetting.Dark;
            Controls.Add(label);
        }

        public void SetLabelText(string text) {
            label.Text = text;
            // Refresh repaints at once, so the text appears even while the UI thread is busy
            // loading and not handling paint messages.
            label.Refresh();
        }
    }
}
