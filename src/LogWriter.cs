/*
 * Appends timestamped lines to the console or to a file, or drops them, depending on the
 * destination chosen at construction.
 */
using System;
using System.IO;

namespace MPlayer_FormVer {
    /// <summary>
    /// 1行ずつ時刻付きでログを書き出す
    /// </summary>
    public class LogWriter {
        /// <summary>出力先 (settings の DebugOut / LogOut: 0, 1, 2)</summary>
        public enum OUTPUT_DEST { NONE, CONSOLE, FILE }

        private readonly OUTPUT_DEST dest;
        private readonly string path;

        public LogWriter(OUTPUT_DEST dest, string path) {
            this.dest = dest;
            this.path = path;
            // The folder is created up front so that later appends do not fail on a missing
            // directory.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        public void Write(string format, params object[] args) {
            Write(string.Format(format, args));
        }

        public void Write(string text) {
            // Each line starts with local time to the millisecond, then a space.
            var line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff ") + text;
            if (dest == OUTPUT_DEST.CONSOLE) {
                Console.WriteLine(line);
            } else if (dest == OUTPUT_DEST.FILE) {
                // Locking on this instance keeps concurrent Write calls from interleaving their
                // appends.
                lock (this) File.AppendAllText(path, line + Environment.NewLine);
            }
        }
    }
}
