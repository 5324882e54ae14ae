/*
 * Turns comma-separated info files into the app's data objects. ReadCed parses each file once into
 * rows that bundle a location, a chart sample and an ADAS code. The public methods then derive
 * routes from rows with a fix, and events and ADAS warnings from the first row of each run of the
 * same nonzero code. All times are milliseconds from the file's first parsed row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.DataProcessing {
    /// <summary>
    /// CED 情報ファイルから位置・チャート・イベント・ADAS のデータを作る
    /// </summary>
    public class DataCreate {
        /// <summary>CED 1行: 位置, チャート, ADAS コード</summary>
        private class CedLine {
            public LocationData Location;
            public ChartData Chart;
            public int Adas;
        }

        /// <summary>
        /// 全動画の CED から、ルート・イベント・ファイル開始点を作る
        /// </summary>
        public void GetDatasFromAllCed(ref Dictionary<string, DCFInfo> videoLists, out List<LocationDataSet> routes,
            out List<EventData> events, out List<EventData> fileStarts) {
            routes = new List<LocationDataSet>();
            events = new List<EventData>();
            fileStarts = new List<EventData>();
            // Counts every video, including those without an info file, so FileIndex stays equal
            // to the video's playlist position.
            var fileIndex = 0;
            foreach (var video in videoLists.Values) {
                if (File.Exists(video.InfoFilePath)) {
                    var lines = ReadCed(video.InfoFilePath);
                    routes.Add(GetRoute(lines, video.InfoFilePath));
                    events.AddRange(GetEvents(lines, fileIndex));
                    // The file start is the first row with a GPS fix; a file with none gets no
                    // start point.
                    var start = lines.FirstOrDefault(l => l.Location.IsValid);
                    if (start != null) {
                        fileStarts.Add(new EventData { Type = 0, Location = start.Location, FileIndex = fileIndex, Time = GetTime(lines, start) });
                    }
                }
                fileIndex++;
            }
        }

        /// <summary>
        /// fileName とその次の動画の CED から、ルート・全行の位置・チャート・ADAS・イベントを作る
        /// </summary>
        public void GetDatasFromDCFInfo(string fileName, ref Dictionary<string, DCFInfo> videoLists,
            out List<LocationDataSet> lds, out List<LocationDataSet> ldsM, out List<ChartDataSet> cds,
            out List<ADASDataSet> ads, out List<EventData> eds) {
            lds = new List<LocationDataSet>();
            ldsM = new List<LocationDataSet>();
            cds = new List<ChartDataSet>();
            ads = new List<ADASDataSet>();
            eds = new List<EventData>();
            var videos = videoLists.Values.ToList();
            // -1 when fileName is not in the list, which makes the loop run zero times.
            var current = videos.FindIndex(v => v.FilePath == fileName);
            // Covers the current video and the one after it, if any. For current 4 of 5 videos,
            // only index 4 is read.
            for (var i = current; i >= 0 && i < videos.Count && i <= current + 1; i++) {
                var path = videos[i].InfoFilePath;
                // A missing info file gives an empty list, so its sets are still added but hold no
                // data.
                var lines = ReadCed(path);
                lds.Add(GetRoute(lines, path));
                ldsM.Add(new LocationDataSet { Path = path, Datas = lines.Select(l => l.Location).ToList() });
                cds.Add(new ChartDataSet { Path = path, Datas = lines.Select(l => l.Chart).ToList() });
                ads.Add(new ADASDataSet {
                    InfoPath = path,
                    Datas = lines.Where((l, n) => l.Adas != 0 && (n == 0 || lines[n - 1].Adas != l.Adas))
                        .Select(l => new ADASData { Time = GetTime(lines, l), Type = l.Adas }).ToList(),
                });
                // The list position i becomes the FileIndex, matching playlist order.
                eds.AddRange(GetEvents(lines, i));
            }
        }

        /// <summary>
        /// 速度のないサンプルに直前の速度を入れ、設定が mph なら mph にしたチャートデータ
        /// </summary>
        public List<ChartData> RebuildChartDatas(List<ChartData> datas) {
            // SpeedUnit true selects miles, so 100 km/h becomes 62.1371.
            var unit = MainForm.Instance.Settings.SpeedUnit ? 0.621371 : 1;
            // Starts at 0, so NaN rows before the first real speed show 0.
            var speed = 0.0;
            var result = new List<ChartData>();
            foreach (var d in datas) {
                // Carries the last known speed forward, so speeds 50, NaN, NaN, 52 become 50, 50,
                // 50, 52.
                if (!double.IsNaN(d.Speed)) speed = d.Speed;
                // New objects are built, so the input list is left unchanged.
                result.Add(new ChartData {
                    XValue = d.XValue, YValue = d.YValue, ZValue = d.ZValue, Speed = speed * unit,
                    InfoBlinkerLeft = d.InfoBlinkerLeft, InfoBlinkerRight = d.InfoBlinkerRight,
                    InfoBrake = d.InfoBrake, InfoBack = d.InfoBack,
                });
            }
            return result;
        }

        /// <summary>
        /// time,lat,lon,speed,heading,gx,gy,gz,event,carinfo,adas の行を読む。読めない行は飛ばす
        /// </summary>
        private List<CedLine> ReadCed(string path) {
            var lines = new List<CedLine>();
            if (!File.Exists(path)) return lines;
            var inv = CultureInfo.InvariantCulture;
            foreach (var text in File.ReadAllLines(path, Encoding.UTF8)) {
                var f = text.Split(',');
                DateTime time;
                // Rows with fewer than 11 fields, or a time not in this exact format, are skipped
                // before any other parsing.
                if (f.Length < 11 || !DateTime.TryParseExact(f[0], "yyyy/MM/dd HH:mm:ss.fff", inv, DateTimeStyles.None, out time)) continue;
                try {
                    // A fix needs both latitude and longitude; otherwise both are stored as 0.
                    var isValid = f[1] != "" && f[2] != "";
                    var hasHeading = f[4] != "";
                    // An empty speed becomes NaN, which RebuildChartDatas later fills in.
                    var speed = f[3] == "" ? double.NaN : double.Parse(f[3], inv);
                    // Bits 0 to 3 give the left blinker, right blinker, brake and InfoBack flags.
                    // A value of 5 sets the left blinker and brake to 1 and the rest to 0.
                    var carInfo = int.Parse(f[9], inv);
                    var location = new LocationData(time, isValid ? double.Parse(f[2], inv) : 0, isValid ? double.Parse(f[1], inv) : 0,
                        path, speed, hasHeading ? double.Parse(f[4], inv) : 0, isValid, hasHeading, int.Parse(f[8], inv), lines.Count);
                    var chart = new ChartData {
                        XValue = double.Parse(f[5], inv), YValue = double.Parse(f[6], inv), ZValue = double.Parse(f[7], inv), Speed = speed,
                        InfoBlinkerLeft = carInfo & 1, InfoBlinkerRight = carInfo >> 1 & 1, InfoBrake = carInfo >> 2 & 1, InfoBack = carInfo >> 3 & 1,
                    };
                    // If any field fails to parse, the FormatException handler drops the whole
                    // row.
                    lines.Add(new CedLine { Location = location, Chart = chart, Adas = int.Parse(f[10], inv) });
                } catch (FormatException) {
                }
            }
            return lines;
        }

        private static LocationDataSet GetRoute(List<CedLine> lines, string path) {
            // Only rows with a fix are kept, so a route can have fewer points than the file has
            // rows.
            return new LocationDataSet { Path = path, Datas = lines.Where(l => l.Location.IsValid).Select(l => l.Location).ToList() };
        }

        /// <summary>0 でなく直前の行と違うイベントごとに1つ</summary>
        private static IEnumerable<EventData> GetEvents(List<CedLine> lines, int fileIndex) {
            // Same run rule as the ADAS warnings: one event each time the type changes to a
            // nonzero value.
            return lines.Where((l, n) => l.Location.EventType != 0 && (n == 0 || lines[n - 1].Location.EventType != l.Location.EventType))
                .Select(l => new EventData { Type = l.Location.EventType, Location = l.Location, FileIndex = fileIndex, Time = GetTime(lines, l) });
        }

        /// <summary>ファイルの最初のサンプルからの ms</summary>
        private static double GetTime(List<CedLine> lines, CedLine line) {
            // The first parsed row is time zero, so rows at 10:00:00.000 and 10:00:01.500 give
            // 1500 ms; lines must not be empty.
            return (line.Location.Time - lines[0].Location.Time).TotalMilliseconds;
        }
    }
}
