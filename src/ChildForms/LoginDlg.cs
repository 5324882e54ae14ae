/*
 * Asks for a password in a fixed modal dialog and, when OK is pressed, hands the text to Decrypt
 * so later opens of encrypted files can derive their key. Enter triggers OK and Escape triggers
 * Cancel through the accept and cancel buttons.
 */
using System;
using System.Windows.Forms;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 暗号化された録画のパスワード入力
    /// </summary>
    public class LoginDlg : Form {
        internal readonly TextBox passwordBox = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };
        internal readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Left };

        public LoginDlg() {
            Text = Properties.Resources.STRING_PASSWORD;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(280, 56);
            var cancel = new Button { Text = Properties.Resources.STRING_CANCEL, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            okButton.Click += OkButton_Click;
            Controls.AddRange(new Control[] { okButton, cancel, passwordBox });
            AcceptButton = okButton;
            CancelButton = cancel;
        }

        /// <summary>入力されたパスワードを復号に渡す</summary>
        private void OkButton_Click(object sender, EventArgs e) {
            // This runs before the dialog closes with OK. Cancel never reaches here, so whatever
            // key was stored before stays in place.
            Decrypt.SetPassword(passwordBox.Text);
        }
    }
}
