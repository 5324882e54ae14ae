/*
 * Carries one info-file row's three G-sensor axes, speed and four vehicle signal flags.
 * ChartDataSet groups such rows under a file path.
 */
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
    /// <summary>
    /// CED 1行分の G センサー・速度・車両情報
    /// </summary>
    public class ChartData {
        public double XValue { get; set; }
        public double YValue { get; set; }
        public double ZValue { get; set; }
        /// <summary>速度がない行は NaN</summary>
        public double Speed { get; set; }
        /// <summary>
        /// Each Info flag is 0 or 1, taken by DataCreate from one bit of the row's car info field.
        /// </summary>
        public int InfoBlinkerLeft { get; set; }
        public int InfoBlinkerRight { get; set; }
        public int InfoBrake { get; set; }
        public int InfoBack { get; set; }
    }

    public class ChartDataSet {
        public string Path { get; set; }
        public List<ChartData> Datas { get; set; }
    }
}
