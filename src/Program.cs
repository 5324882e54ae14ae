/*
 * Runs the main form with visual styles, passing it the first command-line argument, or null when
 * there is none.
 */
using System;
using System.Windows.Forms;

namespace MPlayer_FormVer {
    static class Program {
        /// <summary>
        /// アプリのエントリポイント。引数があれば UI のロケール (例: ja-JP)
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
        }
    }
}
