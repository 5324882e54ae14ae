namespace MPlayer_FormVer.DataClass {
    /// <summary>
    /// イベント (1: 手動, 2: 事故, 3: 駐車) またはファイル開始 (0)
    /// </summary>
    public class EventData {
        public int Type { get; set; }
        public LocationData Location { get; set; }
        /// <summary>動画のプレイリスト上の番号</summary>
        public int FileIndex { get; set; }
        /// <summary>ファイルの最初のサンプルからの ms</summary>
        public double Time { get; set; }
    }
}
