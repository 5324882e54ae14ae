/*
 * Holds ADAS warnings as a time offset and a type code, and ADASDataSet groups them under the info
 * file path.
 */
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
    /// <summary>
    /// ADAS 警告
    /// </summary>
    public class ADASData {
        /// <summary>ファイルの最初のサンプルからの ms</summary>
        public double Time { get; set; }
        /// <summary>
        /// Raw ADAS code from the info file; DataCreate only builds entries with nonzero codes.
        /// </summary>
        public int Type { get; set; }
    }

    public class ADASDataSet {
        public string InfoPath { get; set; }
        public List<ADASData> Datas { get; set; }
    }
}
