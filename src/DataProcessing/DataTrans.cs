/*
 * Formats a count of seconds as hours, minutes and seconds for display.
 */
using System;

namespace MPlayer_FormVer.DataProcessing {
    public static class DataTrans {
        /// <summary>秒を hh:mm:ss にする</summary>
        public static string ToTimeString(double seconds) {
            // Fractions are dropped first, so 3725.9 gives 01:02:05; hh shows hours within a day,
            // so whole days are dropped.
            return TimeSpan.FromSeconds(Math.Floor(seconds)).ToString(@"hh\:mm\:ss");
        }
    }
}
