/*
 * Parses integers with a fixed culture, so results do not depend on the user's regional settings.
 */
using System.Globalization;

namespace MPlayer_FormVer.DataProcessing {
    public static class StrParse {
        /// <summary>カルチャに依存しない整数の変換</summary>
        public static bool TryInt32(string value, out int result) {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }
    }
}
