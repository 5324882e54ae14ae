/*
 * Ties the main window's video playback to the sensor data recorded with each clip, and handles
 * the menus, dialogs and layout around it. When the player reports a new file, the location, chart
 * and ADAS records whose info path matches that file are loaded into the shared arrays. Each
 * slider timer tick converts the player position to a sample index and pushes that sample to the
 * chart marker, value labels, speed meter, scope, car-info icons and map marker. chartIndex,
 * mediaLength, trackBarIsAuto and the data arrays are the state these steps share. Language and
 * speed-unit changes save the settings and restart the application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataProcessing;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Drawling;
using MPlayer_FormVer.Plugin;

namespace MPlayer_FormVer {
    public partial class MainForm : Form,IMessageFilter {

        /// <summary>
        /// Returns the window to its empty state: playback stopped, lists and data arrays emptied,
        /// chart and images cleared. It then draws a zero speed meter and a one-point default
        /// chart, so the controls look the same as at first start.
        /// </summary>
        private void ResetDatas() {
            // プレイヤ停止
            if (player.PlayState != VideoPlayer.PLAYSTATE.STOPPED) {
                // Stop is only called when the player is not already stopped.
                player.Stop();
            }
            // プレイリスト削除
            player.ClearPlayList();
            // DCFInfoリスト削除
            videoLists.Clear();
            // チャート・メーター類の準備
            this.chartData = new ChartData[0];
            // Empty arrays rather than null, so later code can use Length and Count() without null
            // checks.
            this.locationData = new LocationData[0];
            this.initLocationDatas = new List<LocationDataSet>();

            // イベントデータ関連
            this.previousFilePath = null;
            // previousFilePath is set to null so that the next media change never equals it and
            // always reloads the sensor data.
            this.eventDatas = new List<EventData>();
            this.startFileDatas = new List<EventData>();

            this.chartDataList = new List<ChartDataSet>();

            this.ClearChart();

            lineOnChart.Visible = false;
            this.picBoxSpeedMeter.Image = null;
            this.picboxScope.Image = null;
            this.SetLabelInfo(null);
            // An empty array clears the ADAS markers drawn on the position bar.
            this.trackBarPlayPosition.AdasHappen = new ADASData[]{};
            Decrypt.Init();

            /* ここから下は、フォーム起動時にも行う本当の初期化処理 */
            // メーターの表示
            this.DrawSpeedMeter(0);
            // チャートの初期表示
            this.DrawChart(new[] { new ChartData() });
        }

        /// <summary>
        /// ビデオファイルのパスからそのファイルのDCFInfoを得る
        /// </summary>
        public DCFInfo GetVideoDCFInfo(string filePath) {
            // Looks up the dictionary directly, so a path that was never loaded throws instead of
            // returning null.
            return videoLists[filePath];
        }

        /// <summary>
        /// 画像ファイルのパスからそのファイルのDCFInfoを得る
        /// </summary>
        public DCFInfo GetPictureDCFInfo(string filePath) {
            // Same direct lookup as for videos, on the picture dictionary.
            return pictureLists[filePath];
        }
        /// <summary>
        /// CEDに関するデータを取得
        /// </summary>
        /// <param name="fileName_"></param>
        private void GetDataOfCurrentCED(string fileName_) {
            // Loads the sensor data for one video into locationData, chartData and adasData,
            // selecting the records whose path equals the video's info file path. When the video
            // is not in videoLists it returns at once and the arrays from the previous file
            // remain.
            var infoFilePath = "";
            if(videoLists.ContainsKey(fileName_))
                infoFilePath = videoLists[fileName_].InfoFilePath;
            else {
                Console.WriteLine("infoファイルのパス取得失敗");
                return;
            }


            // The arrays are emptied before loading, so a missing info file or a path with no
            // matching record leaves them empty rather than holding another file's data.
            locationData = new LocationData[0];
            chartData = new ChartData[0];
            adasData = new ADASData[] {};
            ClearChart();

            // The sets returned here can hold data for several info files, which is why each one
            // is then filtered by path.
            dataCreate.GetDatasFromDCFInfo(fileName_, ref videoLists, out _, out var ldsM, out var cds, out var ads, out _);

            // The label reports whether the info file exists on disk; data is only taken from the
            // loaded sets when it does.
            if (File.Exists(infoFilePath)) {
                labelDCFNo.Text = Path.GetFileName(infoFilePath) + " Found";

                var ldMatched = ldsM.FirstOrDefault(dat => dat.Path == infoFilePath);
                if (ldMatched != null)
                    locationData = ldMatched.Datas.ToArray();

                // RebuildChartDatas is applied to the raw chart records before they become the
                // array used for drawing and indexing.
                var chdMatched = cds.FirstOrDefault(dat => dat.Path == infoFilePath);
                if (chdMatched != null)
                    chartData = dataCreate.RebuildChartDatas(chdMatched.Datas).ToArray();

                var adasMatched = ads.FirstOrDefault(dat => dat.InfoPath == infoFilePath);
                if (adasMatched != null)
                    adasData = adasMatched.Datas.ToArray();

                // The chart is only drawn when at least one sample exists; otherwise it stays
                // cleared from the ClearChart call above.
                if (chartData.Count() > 0)
                    this.DrawChart(chartData);
             } else {
                labelDCFNo.Text = Path.GetFileName(infoFilePath) + " Not Found";
            }

            // Runs on both branches, so the position bar's ADAS markers always match the current
            // file, and are empty when nothing was found.
            trackBarPlayPosition.AdasHappen = adasData;
        }

        /// <summary>
        /// チャートのデータ点を描画
        /// </summary>
        /// <param name="chDatas">描画したいデータ。ロケーションデータから変換したもの</param>
        private void DrawChart(ChartData[] chDatas) {

            // スケールタイプのため、配列にメモして細工する
            Double xMaxBuf = -5;
            // The max values start at -5 and the min values at 5, so the range always includes ±5
            // when samples stay inside it. With no samples, maxVal becomes 5 and the axis spans -5
            // to 5.
            Double yMaxBuf = -5;
            Double zMaxBuf = -5;
            Double xMin = 5;
            Double yMin = 5;
            Double zMin = 5;
            
            // Starts below any realistic speed so the first sample always replaces it.
            Double spMax = -10;
            
            foreach (ChartData chd in chDatas)
            {
                if (chd.XValue > xMaxBuf)
                    xMaxBuf = chd.XValue;
                if (chd.XValue < xMin)
                    xMin = chd.XValue;

                if (chd.YValue > yMaxBuf)
                    yMaxBuf = chd.YValue;
                if (chd.YValue < yMin)
                    yMin = chd.YValue;

                if (chd.ZValue > zMaxBuf)
                    zMaxBuf = chd.ZValue;
                if (chd.ZValue < zMin)
                    zMin = chd.ZValue;

                if (chd.Speed > spMax)
                    spMax = chd.Speed;

                // Every point is given X = 0. With all X values zero the chart places points by
                // position starting at 1, which is why the marker line uses
                // ValueToPixelPosition(index + 1).
                chartAccel.Series[0].Points.Add(new DataPoint(0, chd.XValue));
                chartAccel.Series[1].Points.Add(new DataPoint(0, chd.YValue));
                chartAccel.Series[2].Points.Add(new DataPoint(0, chd.ZValue));
                chartAccel.Series[3].Points.Add(new DataPoint(0, chd.Speed));
            }

            // Negative extremes are turned positive so one symmetric limit covers both directions.
            var xMinAbs = Math.Abs(xMin);
            var yMinAbs = Math.Abs(yMin);
            var zMinAbs = Math.Abs(zMin);

            // Example: X from -0.3 to 1.2, Y from -2.4 to 0.5, Z from 0.8 to 1.1 gives max(1.2,
            // 0.5, 1.1, 0.3, 2.4, 0.8) = 2.4.
            var maxVal = new List<Double> { xMaxBuf, yMaxBuf, zMaxBuf, xMinAbs, yMinAbs, zMinAbs }.Max();

            // Sets a symmetric acceleration axis from -d to d with two steps per half. The guard
            // is always met for the argument used below, because a ceiling is never below its
            // input.
            var setAccelMax = new Action<Double>((d) => {
                if (maxVal <= d) {
                    chartAccel.ChartAreas[0].AxisY.Maximum = d;
                    chartAccel.ChartAreas[0].AxisY.Interval = d / 2;
                    chartAccel.ChartAreas[0].AxisY.Minimum = -d;
                }
            });

            // Sets the secondary (speed) axis only when d is at least the highest speed, with four
            // intervals.
            var setSpeedMax = new Action<Double>((d) => {
                if (spMax <= d) {
                    chartAccel.ChartAreas[0].AxisY2.Maximum = d;
                    chartAccel.ChartAreas[0].AxisY2.Interval = d / 4;
                }
            });

            // Continuing the example, ceil(2.4) = 3 gives an axis from -3 to 3 with interval 1.5.
            // A maxVal of 0 or less falls back to ±1.
            setAccelMax(0 < Math.Ceiling(maxVal) ? Math.Ceiling(maxVal) : 1);
            // Called from largest to smallest, so the last call that passes wins and the axis ends
            // at the smallest of 240, 180 and 120 that still covers spMax. Example: spMax 150
            // passes 240 and 180 but not 120, so the maximum is 180 with interval 45. Above 240,
            // none pass and the axis keeps its previous settings.
            setSpeedMax(240);
            setSpeedMax(180);
            setSpeedMax(120);

            // エリアの背景をグラデーションに設定
            chartAccel.ChartAreas[0].BackColor = Color.FromArgb(51, 191, 220, 255);
            // ClearChart sets these colours back to flat dark, so the gradient shows only while
            // data is drawn.
            chartAccel.ChartAreas[0].BackSecondaryColor = Color.FromArgb(25, 0, 0, 0);
            chartAccel.ChartAreas[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.LeftRight;

            // 線を配置
            if (this.chartAccel.Series[0].Points.Count > 0)
            {
                // The probe call's result is only written to the console. If it throws, the method
                // returns before the line is placed or shown.
                try
                {
                    Console.WriteLine(this.chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(1));
                }
                catch
                {
                    return;
                }
                // Puts the marker on the first sample.
                this.lineOnChart.Left
                    = (int)(this.chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(1));                    
            }
            this.lineOnChart.Visible = true;
        }
        

        /// <summary>
        /// チャートのデータ点を全て削除
        /// </summary>
        private void ClearChart() {
            // Removes the points from every series, including speed, so DrawChart can add to empty
            // series.
            foreach (var ser in chartAccel.Series) {
                ser.Points.Clear();
            }
            chartAccel.ChartAreas[0].BackColor = chartAccel.ChartAreas[0].BackSecondaryColor = GUISetting.Dark;
            chartAccel.ChartAreas[0].BackGradientStyle = GradientStyle.None;
            lineOnChart.Visible = false;

        
        }

        /// <summary>
        /// チャートの上の線の位置を移動
        /// </summary>
        private void MoveLineOnChartPosition(int index) {
            // A negative index hides the marker, and Player_MediaChanged sets chartIndex to -1
            // after a file change. Index 0 maps to chart position 1 because points are placed from
            // 1.
            if (index >= 0) {            
                lineOnChart.Left = (int)(this.chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(index+1));
                lineOnChart.Visible = true;
            }else
                lineOnChart.Visible = false;
            
            
        }
        /// <summary>
        /// playPosition_ is in milliseconds and is divided by 1000; mediaLength_ is used as is. A
        /// length of zero, negative or NaN shows the placeholder text.
        /// </summary>
        private void SetTimeDisplay(Double playPosition_, Double mediaLength_) {
            this.labelTimeDisplay.Text = !(mediaLength_ > 0)?
                "----/--/-- --:--:--"
                : DataTrans.ToTimeString(playPosition_ / 1000) + "/" + DataTrans.ToTimeString(mediaLength_);

            // Refresh repaints the label immediately instead of waiting for the message loop.
            this.labelTimeDisplay.Refresh();
        }

        /// <summary>
        /// 再生位置の下の数値表示を更新
        /// </summary>
        /// <param name="chData"></param>
        private void SetLabelInfo(ChartData chData) {
            // Updates the value labels under the position bar for one sample, or blanks them all
            // when given null. The legend labels are hidden on both paths.
            this.labelGXInfo.AutoSize = this.labelGYInfo.AutoSize = this.labelGZInfo.AutoSize = true;

            labelGXLegend.Visible = labelGYLegend.Visible = labelGZLegend.Visible = false;
            
            if (chData == null) {
                this.labelGXInfo.Text = this.labelGYInfo.Text
                    = this.labelGZInfo.Text = this.labelSpeedInfo.Text = String.Empty;
                return;
            }

            // Accelerations are shown to five decimals and speed to one.
            this.labelGXInfo.Text = string.Format("GX: {0:f5}", chData.XValue);
            this.labelGYInfo.Text = string.Format("GY: {0:f5}", chData.YValue);
            this.labelGZInfo.Text = string.Format("GZ: {0:f5}", chData.ZValue);
            this.labelSpeedInfo.Text = string.Format("Speed: {0:f1}", chData.Speed);
        }

        /// <summary>
        /// スピードメーター表示
        /// </summary>
        /// <param name="speed"></param>
        private void DrawSpeedMeter(double speed) {
            // Settings.SpeedUnit chooses the second dial bitmap when true and the first when
            // false; the needle is shared by both.
            Bitmap meterBmp;
            if (Settings.SpeedUnit)
                meterBmp = speedMeterBmps[1];
            else
                meterBmp = speedMeterBmps[0];
            
            // The needle angle is (speed - 90) / 180 * 270 degrees, capped at 270. Examples: 0
            // gives -135, 90 gives 0, 180 gives 135, and 270 or above gives 270.
            using (var rotatedNeedle = ImageProcess.RotateBmp(speedNeedleBmp,Math.Min(270, (float)(speed - 90) / 180 * 270))) {
                using (var speedVal = new Bitmap(meterBmp.Width, meterBmp.Height)) {
                    using (Graphics g = Graphics.FromImage(speedVal)) {
                        using (Font font = new Font("Arial", 21.24f, FontStyle.Regular)) {
                            // 速度を中央に描画
                            var str = ((int)speed).ToString();
                            var strSize = g.MeasureString(str, font);
                            // The whole-number speed is centred on a transparent layer of the
                            // dial's size, one pixel below centre, and drawn over the dial
                            // together with the needle.
                            g.DrawString(str, font, Brushes.White, new Point((int)((speedVal.Width - strSize.Width) / 2), (int)((speedVal.Height - strSize.Height)/ 2) + 1));
                            var previous = picBoxSpeedMeter.Image;
                            picBoxSpeedMeter.Image = ImageProcess.OverlayBmp(meterBmp, new[] { rotatedNeedle, speedVal });
                            // The old image is disposed only after the new one is assigned, so the
                            // PictureBox never shows a disposed bitmap.
                            previous?.Dispose();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each indicator shows its "on" picture when its field is nonzero and its "off" picture
        /// when it is 0. When car info display is turned off, all eight pictures are hidden.
        /// </summary>
        private void DrawCarInfoIcon(ChartData chartdt){
            // アイコンを点灯表示にする
            if(this.isCarInfoDisplaying){
                if(chartdt.InfoBlinkerLeft == 0){
                    picCIWkLOn.Visible = false;
                    picCIWkLOff.Visible = true;
                } else {
                    picCIWkLOff.Visible = false;
                    picCIWkLOn.Visible = true;
                }
                if(chartdt.InfoBrake == 0){
                    picCIBrkOn.Visible = false;
                    picCIBrkOff.Visible = true;
                } else {
                    picCIBrkOff.Visible = false;
                    picCIBrkOn.Visible = true;
                }
                if(chartdt.InfoBlinkerRight == 0){
                    picCIWkROn.Visible = false;
                    picCIWkROff.Visible = true;
                } else {
                    picCIWkROff.Visible = false;
                    picCIWkROn.Visible = true;
                }
                if(chartdt.InfoBack == 0){
                    picCIBakOn.Visible = false;
                    picCIBakOff.Visible = true;
                } else {
                    picCIBakOff.Visible = false;
                    picCIBakOn.Visible = true;
                }
            } else {
                picCIWkLOn.Visible 	= picCIBrkOn.Visible = picCIWkROn.Visible = picCIBakOn.Visible= false;
                picCIWkLOff.Visible	= picCIBrkOff.Visible = picCIWkROff.Visible = picCIBakOff.Visible = false;
            }
        }

        /// <summary>
        /// ぶつかりレーダー表示
        /// </summary>
        /// <param name="index"></param>
        private void DrawScope(int index) {
            // Same swap-then-dispose order as the speed meter. scopeMaxValue is passed on as the
            // scale for the scope image.
            var previous = picboxScope.Image;
            picboxScope.Image = ImageProcess.GetScopeImage(chartData, index, scopeMaxValue, picboxScope.Size);            
            previous?.Dispose();
        }

        /// <summary>
        /// スコープ用の最大値変更ボタン
        /// </summary>
        private void ChangeScopeMaxValue() {
            // Steps the scope scale through 0.5, 1.0 … 4.0 in 0.5 steps and goes back to 0.5 after
            // 4.0.
            scopeMaxValue = 4 <= scopeMaxValue ? 0.5 : scopeMaxValue + .5;

            buttonScale.Text = string.Format("{0:f1}G", scopeMaxValue);

            var index = 0;
            if (chartData.Count() > 0) {
                // Converts the position bar's millisecond value into a sample index. Example: a 60
                // s clip with 600 samples gives 100 ms per sample, so 12345 ms is index 123.
                index = (int)(trackBarPlayPosition.Value / GetCEDInterval(mediaLength, chartData.Count()));
            }
            // The scope is only redrawn when the index is inside the data. With no data, index 0
            // fails this test and nothing is drawn.
            if (chartData.Count() > index) {

                this.DrawScope(index);
            }
        }

        /// <summary>
        /// フォルダ開くダイアログ表示
        /// </summary>
        private void ShowFolderDialog() {
            // 新規フォルダ作成ボタン無効
            this.folderDialog.ShowNewFolderButton = false;
            // DIR指定
            try {
                // Opens the dialog at the first subfolder of the backup path when there is one. If
                // the backup path cannot be read, the dialog keeps its previous selection.
                var dirs = Directory.GetDirectories(Settings.BackupPath);
                this.folderDialog.SelectedPath = (dirs.Length > 0) ? dirs[0] : Settings.BackupPath;
            }
            catch {
                Console.WriteLine("指定フォルダが無い");
            }
            // 開くダイアログ表示
            if (folderDialog.ShowDialog() == DialogResult.Cancel) {
                return;
            }
            var folderpath = folderDialog.SelectedPath;
            // When the user picks a folder named DCIM, its parent folder is loaded instead.
            if (Path.GetFileName(folderpath) == "DCIM") {
                this.folderDialog.SelectedPath = Path.GetDirectoryName(folderpath);
            }
            // Clears the drive selection so the combo box no longer shows a drive that differs
            // from the chosen folder.
            comboBox_Drives.SelectedIndex = -1;
            RefreshPlayList(folderDialog.SelectedPath);
        }

        /// <summary>
        /// バックアップウィンドウ表示
        /// </summary>
        private void ShowBackupWindow() {
            // The backup window is only opened when at least one video or picture is loaded.
            if (videoLists.Count() == 0 && pictureLists.Count() == 0) {
                MessageBox.Show(Properties.Resources.STRING_ERROR_NO_DATA_LOADED);
                return;
            }

            player.Stop();

            // The dialog receives new lists made from the dictionary values, not the dictionaries
            // themselves.
            var lists = new List<DCFInfo>(videoLists.Values);
            var listp = new List<DCFInfo>(pictureLists.Values);

            using (var f = new BackupWindow(lists, listp, baseFolder)) {
                f.ShowDialog();
            }
        }

        /// <summary>
        /// 位置情報とイベントをkmz/kmlファイルにエクスポート
        /// </summary>
        private void ExportToKmz() {
            // Export needs loaded videos. The KML is built from initLocationDatas and eventDatas,
            // not from the per-file arrays.
            if (videoLists.Count() == 0) {
                MessageBox.Show(Properties.Resources.STRING_ERROR_NO_DATA_LOADED);
                return;
            }
            player.Stop();

            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = Properties.Resources.STRING_KMZ_FILTER;
                dialog.DefaultExt = ".kmz";
                dialog.OverwritePrompt = true;
                dialog.AddExtension = true;
                if (dialog.ShowDialog() == DialogResult.Cancel) {
                    return;
                }
                var kmlCreate = new KmlCreate();
                // The extension comparison is case-sensitive, so only an exact ".kmz" passes true
                // to CreateKml.
                var isKmz = Path.GetExtension(dialog.FileName) == ".kmz";
                kmlCreate.CreateKml(dialog.FileName, initLocationDatas, eventDatas, isKmz);
                MessageBox.Show(Properties.Resources.STRING_KML_CREATED);
            }
        }

        /// <summary>
        /// UIカルチャ変更
        /// </summary>
        private bool SetLanguage(String locale) {
            // Returns true only when the UI culture really changed. An unknown locale name makes
            // the CultureInfo constructor throw, which returns false, and so does a locale whose
            // LCID equals the current one. The caller restarts only on true.
            try {
                var cul = Thread.CurrentThread.CurrentUICulture;
                var newCul = new System.Globalization.CultureInfo(locale, false);
                if (cul.LCID == newCul.LCID) {
                    return false;
                }
                Thread.CurrentThread.CurrentUICulture = newCul;
                Settings.LCID = newCul.LCID;
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// 速度単位変更
        /// </summary>
        private bool SetSpeedUnit(int value) {
            try {
                // Convert.ToBoolean gives true for any nonzero value. Exceptions are caught and
                // reported as false.
                Settings.SpeedUnit = Convert.ToBoolean(value);
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// アプリを閉じて設定を保存し、再起動
        /// </summary>
        private void RestartApp() {
            // Settings are written before the new instance starts, so it starts with the changed
            // language or unit.
            new XmlParser().WriteXml(Settings);
            using (var process = new Process()) {
                process.StartInfo.FileName = Application.ExecutablePath;
                process.Start();
            }
            this.Close();
        }

        /// <summary>
        /// 車両情報アイコンの角を丸くする
        /// </summary>
        private void TransformCarinfoIcon() {

            // The eight points trace the 76 × 20 rectangle with each corner cut by 2 pixels. A
            // type of 1 marks a line segment, so the path is an octagon.
            Rectangle r = new Rectangle(0, 0, 76, 20);
            int radius = 2;

            Point[] points = {
									new Point(r.Left,r.Top + radius),
									new Point(r.Left + radius,r.Top),
									new Point(r.Right - radius,r.Top),
									new Point(r.Right,r.Top + radius),
									new Point(r.Right,r.Bottom - radius),
									new Point(r.Right - radius,r.Bottom),
									new Point(r.Left + radius,r.Bottom),
									new Point(r.Left,r.Bottom - radius),
								};
            byte[] types ={
							  1, 1,
							  1, 1,
							  1, 1,
							  1, 1
						  };


            GraphicsPath path = new GraphicsPath(points, types);
            // All eight indicator pictures are given one shared Region built from the path.
            picCIWkLOn.Region
                = picCIWkROn.Region
                = picCIBrkOn.Region
                = picCIBakOn.Region
                = picCIWkLOff.Region
                = picCIWkROff.Region
                = picCIBrkOff.Region
                = picCIBakOff.Region
                = new Region(path);

        }

        /// <summary>
        /// 車両情報アイコンを線でつなぎ合わせる
        /// </summary>
        private void LineInCarinfoIcon() {

            // Lays out the car-info indicators along the top of the media panel. Back and brake
            // sit left of the centre, the left and right blinkers right of it, with gaps derived
            // from the brake icon's width.
            picCIWkROn.Visible 
                = picCIWkLOn.Visible 
                = picCIBakOn.Visible 
                = picCIBrkOn.Visible 
                = picCIWkROff.Visible 
                = picCIWkLOff.Visible 
                = picCIBakOff.Visible 
                = picCIBrkOff.Visible 
                = false;

            var panelWidth = panel_MediaPlayer.ClientSize.Width;
            var panelHeight = panel_MediaPlayer.ClientSize.Height;


            // Example: panel width 800 and icon width 76 give gap_x 38 and a centre at X 400. Then
            // back sits at 400 - 19 - 76 = 305 and brake at 305 - 38 - 76 = 191. The left blinker
            // sits at 419 and the right blinker at 419 + 76 + 38 = 533.
            int gap_x = picCIBrkOn.Width / 2;
            // All icons take the brake-on icon's size, and the positions above are computed from
            // that size.
            picCIWkLOn.Size
                = picCIWkROn.Size
                = picCIBakOn.Size
                = picCIBrkOn.Size
                = picCIWkLOff.Size
                = picCIWkROff.Size
                = picCIBakOff.Size
                = picCIBrkOff.Size
                = picCIBrkOn.Size;

            // 点灯中心を決める
            Point center = new Point(panelWidth / 2, picCIBrkOn.Height / 2);

            // Every icon first gets the centre point; that sets the shared Y, and only Left is
            // changed below.
            picCIWkLOn.Location
                = picCIWkROn.Location
                = picCIBakOn.Location
                = picCIBrkOn.Location
                = picCIWkLOff.Location
                = picCIWkROff.Location
                = picCIBakOff.Location
                = picCIBrkOff.Location
                = center;

            // 左の二つ
            picCIBakOn.Left = center.X - gap_x / 2 - picCIBakOn.Width;
            picCIBrkOn.Left
                = picCIBakOn.Left - gap_x - picCIBrkOn.Width;

            // 右の二つ
            picCIWkLOn.Left = center.X + gap_x / 2;
            picCIWkROn.Left
                = picCIWkLOn.Left + picCIWkLOn.Width + gap_x;

            // 消灯はon下地なのでonと同じ位置を基準に
            picCIBrkOff.Location
                = picCIBrkOn.Location;
            picCIBakOff.Location
                = picCIBakOn.Location;
            picCIWkLOff.Location
                = picCIWkLOn.Location;
            picCIWkROff.Location
                = picCIWkROn.Location;

            // 車両情報表示中は消灯アイコンを表示
            if (isCarInfoDisplaying) {
                // Only the "off" pictures are shown here. DrawCarInfoIcon switches them per sample
                // on the next tick.
                picCIWkROff.Visible
                    = picCIWkLOff.Visible
                    = picCIBakOff.Visible
                    = picCIBrkOff.Visible
                    = true;
            }
        }

        /// <summary>
        /// 例外捕捉したらログとイベントログに記録
        /// </summary>
        public static void ExceptionConduct(string funcname, Exception e) {
            // Overload that logs with an empty parameter text.
            ExceptionConduct(funcname, "", e);
        }
        public static void ExceptionConduct(string funcname, string param, Exception e) {
            // The log entry is written first, so it is kept even when the event log write below
            // fails.
            stdLog.Write(string.Format("Unhandled例外発生:{0} {1}", funcname, param) + " {0}", e);
            try {
                var msg = funcname + "\n\n" + param + "\n\n";
                // Writes an Error entry with event ID 1000 to the Windows Application log. If
                // writing fails, a message box shows the failure together with the function and
                // parameter text.
                using (var eventLog = new EventLog("Application")) {
                    eventLog.Source = "Application Error";
                    if (e != null) {
                        msg += e.ToString() + "\n\n";
                    }
                    eventLog.WriteEntry(msg, EventLogEntryType.Error, 1000);
                }
            }
            catch (Exception eL) {
                MessageBox.Show(string.Format("EventLog例外発生:{0} {1} {2} e:{3}",
                            Application.ExecutablePath, funcname, param, eL));
            }
        }

        /// <summary>
        /// ドライブ変更
        /// </summary>
        private void ComboBox_Drives_SelectedIndexChanged(object sender, EventArgs e) {
            // The Text is expected to start with a drive letter and colon, as in "E: (Removable)".
            // Its first two characters plus a backslash give "E:\" as the root to load.
            if ((comboBox_Drives.Items.Count == 0) || (comboBox_Drives.SelectedIndex < 0) || (comboBox_Drives.Text.Length < 2)) {
                return;

            }
            RefreshPlayList(comboBox_Drives.Text.Substring(0, 2) + @"\");
        }

        /// <summary>
        /// MenuStrip内Select Dirクリック時
        /// </summary>
        private void SelectDirMenuItem_Click(object sender, EventArgs e) {
            this.ShowFolderDialog();
        }

        /// <summary>
        /// MenuStrip内Back Upクリック時
        /// </summary>
        private void BackupMenuItem_Click(object sender, EventArgs e) {
            this.ShowBackupWindow();
        }

        /// <summary>
        /// MenuStrip内Export Kmzクリック時
        /// </summary>
        private void ExportKmzMenuItem_Click(object sender, EventArgs e) {
            this.ExportToKmz();
        }

        /// <summary>
        /// MenuStrip内Exitクリック時
        /// </summary>
        private void ExitAppMenuItem_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// MenuStrip内Versionクリック時
        /// </summary>
        private void VersionMenuItem_Click(object sender, EventArgs e) {
            // The version dialog receives this form and is disposed when it closes.
            using (var f = new VersionDialog(this)) {
                f.ShowDialog();
            }
        }

        /// <summary>
        /// この下はラジオボタンメニューの制御
        /// </summary>

        private void AdasTrackbarIconMenuItem_DropDownOpening(object sender, EventArgs e) {
            // The checks are refreshed each time the menu opens, so they follow the position bar's
            // current setting.
            adasOnMenuItem.Checked = this.trackBarPlayPosition.AdasDisplay;
            adasOffMenuItem.Checked = !this.trackBarPlayPosition.AdasDisplay;
        }
        private void AdasDispOnMenuItem_Click(object sender, EventArgs e) {
            this.trackBarPlayPosition.AdasDisplay = true;
        }
        private void AdasDispOffMenuItem_Click(object sender, EventArgs e) {
            this.trackBarPlayPosition.AdasDisplay = false;
        }

        private void SpeedMeterMenuItem_DropDownOpening(object sender, EventArgs e) {
            meterOnMenuItem.Checked = panelSpeedMeter.Visible;
            meterOffMenuItem.Checked = !panelSpeedMeter.Visible;
        }
        private void SpeedMeterDispOnMenuItem_Click(object sender, EventArgs e) {
            // Showing the speed meter also enables the secondary axis, speed series 3 and the
            // speed label. The Off handler turns all four off together.
            panelSpeedMeter.Visible = true;
            chartAccel.ChartAreas[0].AxisY2.Enabled
                = AxisEnabled.True;
            chartAccel.Series[3].Enabled = true;

            labelSpeedInfo.Visible = true;
        }
        private void SpeedMeterDispOffMenuItem_Click(object sender, EventArgs e) {
            panelSpeedMeter.Visible = false;
            chartAccel.ChartAreas[0].AxisY2.Enabled
                = AxisEnabled.False;
            chartAccel.Series[3].Enabled = false;

            labelSpeedInfo.Visible = false;
        }

        private void CarInfoMenuItem_DropDownOpening(object sender, EventArgs e) {
            carinfoDispOnMenuItem.Checked = isCarInfoDisplaying;
            carinfoDispOffMenuItem.Checked = !isCarInfoDisplaying;
        }
        private void CarInfoDispOnMenuItem_Click(object sender, EventArgs e) {
            // The chart is cleared and redrawn only when data exists, then the indicators are laid
            // out again.
            isCarInfoDisplaying = true;
            this.ClearChart();
            if (chartData.Count() > 0) {
                this.DrawChart(chartData);
            }
            this.LineInCarinfoIcon();
        }

        private void LanguageMenuItem_DropDownOpening(object sender, EventArgs e) {
            foreach (ToolStripMenuItem item in languageMenuItem.DropDownItems) {
                // Each item's Tag holds a locale name, and the item is checked when that locale's
                // LCID equals the current UI culture's.
                item.Checked = new System.Globalization.CultureInfo((string)item.Tag).LCID == Thread.CurrentThread.CurrentUICulture.LCID;
            }
        }
        private void LanguageItem_Click(object sender, EventArgs e) {
            if (SetLanguage((string)((ToolStripMenuItem)sender).Tag)) RestartApp();
        }
        private void SpeedUnitItem_Click(object sender, EventArgs e) {
            // The Tag is converted to an int and handed to SetSpeedUnit, where nonzero means true.
            if (SetSpeedUnit(Convert.ToInt32(((ToolStripMenuItem)sender).Tag))) RestartApp();
        }

        /// <summary>
        /// 着脱可能ドライブをドライブ一覧に入れる
        /// </summary>
        private void RegisterChangeNotify() {
            // Rebuilds the list from scratch. It adds only removable drives that are ready, each
            // written as the drive name without its trailing backslash plus " (Removable)".
            comboBox_Drives.Items.Clear();
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady)) {
                comboBox_Drives.Items.Add(drive.Name.TrimEnd('\\') + " (Removable)");
            }
        }

        /// <summary>
        /// ドライブの抜き差しで一覧を更新し、画面ロックで再生を一時停止する
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            // Returning false on every path lets all messages, including the ones handled here,
            // reach their normal handlers.
            if (m.Msg == WM_DEVICECHANGE) {
                RegisterChangeNotify();
            } else if (m.Msg == WM_WTSSESSION_CHANGE && m.WParam.ToInt32() == WTS_SESSION_LOCK) {
                player?.Pause();
            }
            return false;
        }

        private void RegistTimer() {
            sliderTimer.Tick += SliderTimer_Tick;
        }

        private void CtrlTimer(TimerActions action) {
            // Any action other than TIMER_START stops the timer.
            if (action == TimerActions.TIMER_START) sliderTimer.Start();
            else sliderTimer.Stop();
        }

        /// <summary>
        /// CED 1サンプルあたりの動画の長さ (ms)
        /// </summary>
        private double GetCEDInterval(double mediaLength, int count) {
            // mediaLength is in seconds and the result in milliseconds per sample. Example: 60 s
            // and 600 samples give 100 ms. Callers check that count is above zero first.
            return mediaLength * 1000 / count;
        }

        /// <summary>
        /// 再生位置にトラックバー・時刻・チャート・メーター・地図を合わせる
        /// </summary>
        private void SliderTimer_Tick(object sender, EventArgs e) {
            // Nothing is updated while no media is loaded. CheckMediaEnd runs before the position
            // is read.
            if (player.PlayState == VideoPlayer.PLAYSTATE.UNLOAD) return;
            player.CheckMediaEnd();
            var position = player.CurrentPosition * 1000;
            // The bar follows playback only while not being dragged, and the value is capped at
            // the bar's maximum.
            if (trackBarIsAuto) trackBarPlayPosition.Value = Math.Min((int)position, trackBarPlayPosition.Maximum);
            SetTimeDisplay(position, mediaLength);
            if (chartData.Length == 0) return;

            // The index is clamped to 0 … Length - 1, so the end of the clip never indexes past
            // the data.
            var index = (int)Math.Max(0, Math.Min(chartData.Length - 1, position / GetCEDInterval(mediaLength, chartData.Length)));
            // The displays are only redrawn when the sample changes, not on every tick.
            if (index == chartIndex) return;
            chartIndex = index;
            MoveLineOnChartPosition(index);
            SetLabelInfo(chartData[index]);
            DrawSpeedMeter(chartData[index].Speed);
            if (panelScope.Visible) DrawScope(index);
            DrawCarInfoIcon(chartData[index]);
            // The map marker moves only while the map window is open and a location exists for
            // this index, since locationData can be shorter than chartData.
            if (mapWindow != null && !mapWindow.IsDisposed && locationData.Length > index) {
                Maps.MoveCurrentMarker(locationData[index], mapWindow.Browser);
            }
        }

        private void TrackBarPlayPosition_MouseDown(object sender, MouseEventArgs e) {
            // Stops the timer from moving the bar while the user drags it.
            trackBarIsAuto = false;
        }
        private void TrackBarPlayPosition_MouseUp(object sender, MouseEventArgs e) {
            // The bar value is in milliseconds and CurrentPosition in seconds. Automatic tracking
            // resumes only after the seek.
            player.CurrentPosition = trackBarPlayPosition.Value / 1000.0;
            trackBarIsAuto = true;
        }

        /// <summary>
        /// 再生ファイルが変わったら CED を読み込み、プレイリストの行を選ぶ
        /// </summary>
        private void Player_MediaChanged(object sender, EventArgs e) {
            // Sensor data is reloaded only when the file path differs. Setting chartIndex to -1
            // makes the next tick redraw even at index 0.
            if (player.CurrentFile != previousFilePath) {
                GetDataOfCurrentCED(player.CurrentFile);
                previousFilePath = player.CurrentFile;
                chartIndex = -1;
            }
            mediaLength = player.Duration;
            // The position bar works in milliseconds, so its maximum is the duration times 1000.
            trackBarPlayPosition.Maximum = (int)(mediaLength * 1000);
            AttachPictureboxToWindow(false);
            playlistWindow.FileList.ClearSelection();
            // The playlist row is only selected when the player index is within the grid's rows.
            if (player.CurrentIndex < playlistWindow.FileList.Rows.Count) {
                playlistWindow.FileList.Rows[player.CurrentIndex].Selected = true;
            }
        }

        private void Player_StatusChanged(object sender, EventArgs e) {
            label_PlayState.Text = player.PlayState.ToString();
        }

        private void Player_MediaErrorOccurred(object sender, ErrorEventArgs e) {
            Log.Write("Player_MediaErrorOccurred {0}", e.GetException());
            label_PlayState.Text = Properties.Resources.STRING_NO_FILE;
        }

        private void Player_DoubleClicked(object sender, EventArgs e) {
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void ButtonPlay_Click(object sender, EventArgs e) {
            if (player.PlayState == VideoPlayer.PLAYSTATE.PLAYING) player.Pause();
            else player.Play();
        }

        private void Button_Stop_Click(object sender, EventArgs e) {
            player.Stop();
        }

        /// <summary>
        /// 再生速度を 1/2, 1, 2, 4, 8, 16 倍の順に切り替える
        /// </summary>
        private void ButtonSpeed_Click(object sender, EventArgs e) {
            // multiply cycles through the btSpeed indices and the rate is 2^(multiply - 1).
            // Example: 0 gives 0.5, 1 gives 1 and 3 gives 4; after the last index it returns to 0.
            multiply = (multiply + 1) % btSpeed.Length;
            playbackSpeed = Math.Pow(2, multiply - 1);
            buttonSpeed.Image = btSpeed[multiply];
            buttonSpeed.Text = "x" + playbackSpeed;
            player.Rate = playbackSpeed;
        }
        private void ButtonSpeed_MouseDown(object sender, MouseEventArgs e) {
            // The pressed image matches the current speed and is replaced by the normal image on
            // release.
            buttonSpeed.Image = btSpeed_Press[multiply];
        }
        private void ButtonSpeed_MouseUp(object sender, MouseEventArgs e) {
            buttonSpeed.Image = btSpeed[multiply];
        }

        private void ButtonShowMap_Click(object sender, EventArgs e) {
            ShowMapPanel();
        }
        private void ButtonScale_Click(object sender, EventArgs e) {
            ChangeScopeMaxValue();
        }

        /// <summary>
        /// 再生を止めて画像を動画の場所に表示
        /// </summary>
        public void ShowPicture(string path) {
            // Playback is stopped before the picture is shown in place of the video.
            player.Stop();
            picWindow.LoadImage(path);
            AttachPictureboxToWindow(true);
        }
    }
}
