/*
 * Shows the main form's product name and file version, centred in a small fixed dialog with one OK
 * button that also answers Enter.
 */
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 製品名とバージョンの表示
    /// </summary>
    public class VersionDialog : Form {
        internal readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public VersionDialog(MainForm mainForm) {
            Text = Properties.Resources.STRING_MENU_ABOUT_APP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 110);
            // The newline puts the version on its own line under the product name.
            label.Text = mainForm.ProductName + "\nVersion " + mainForm.Version.FileVersion;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
