/*
 * Holds one info-file row's time, position, speed, heading, event type and row index as an
 * immutable record. LocationDataSet groups such rows under the info file's path.
 */
using System;
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
    /// <summary>
    /// CED 1行分の位置情報
    /// </summary>
    public class LocationData {
        /// <summary>
        /// Longitude comes before latitude here, while the info file stores latitude first, so
        /// callers must pass them in this order.
        /// </summary>
        public LocationData(DateTime time, double longitude, double latitude, string path, double speed,
            double direction, bool isValid, bool isDirectionValid, int eventType, int index) {
            Time = time;
            Longitude = longitude;
            Latitude = latitude;
            Path = path;
            Speed = speed;
            Direction = direction;
            IsValid = isValid;
            IsDirectionValid = isDirectionValid;
            EventType = eventType;
            Index = index;
        }

        public DateTime Time { get; }
        /// <summary>
        /// DataCreate sets this to 0 when the row has no fix, so check IsValid before using it.
        /// </summary>
        public double Longitude { get; }
        public double Latitude { get; }
        /// <summary>CED ファイルのパス</summary>
        public string Path { get; }
        /// <summary>km/h, 測位なしは NaN</summary>
        public double Speed { get; }
        /// <summary>
        /// 0 when IsDirectionValid is false.
        /// </summary>
        public double Direction { get; }
        /// <summary>GPS 測位あり</summary>
        public bool IsValid { get; }
        public bool IsDirectionValid { get; }
        /// <summary>
        /// 0 means no event.
        /// </summary>
        public int EventType { get; }
        /// <summary>ファイル内の行番号</summary>
        public int Index { get; }
    }

    /// <summary>
    /// CED 1ファイル分の位置情報
    /// </summary>
    public class LocationDataSet {
        public string Path { get; set; }
        public List<LocationData> Datas { get; set; }
    }
}
