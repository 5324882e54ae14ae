/*
 * Pairs a video or picture path with the path of its info file and the time shown as its recording
 * time.
 */
using System;

namespace MPlayer_FormVer.DataClass {
    /// <summary>
    /// 動画・画像ファイルとその情報ファイル (CED)
    /// </summary>
    public class DCFInfo {
        public string FilePath { get; set; }
        public string InfoFilePath { get; set; }
        /// <summary>ファイルの最終更新日時</summary>
        public DateTime RecordTime { get; set; }
    }
}
