/*
 * Runs the main window of a viewer that plays video, shows pictures, plots acceleration and speed,
 * and draws routes and events on a map hosted in a browser control. The constructor scales fonts
 * to undo screen DPI, reads settings, and opens two logs. It applies the UI culture before any
 * resource text is read, then builds marker images, the video player, the playlist window and a
 * docked picture window. RefreshPlayList drives a folder load: it resolves a mapped drive to a UNC
 * path, collects the video and picture dictionaries, derives route, event and file-start lists,
 * fills the playlist and map, and plays the first file. While a load runs, a waiting dialog on a
 * worker thread shows progress; it learns of changes only through volatile flags and a message
 * string. The map and picture windows can each be docked into a panel or detached into their own
 * top-level window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.Drawling;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace MPlayer_FormVer
{
    [ComVisibleAttribute(true)]
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Filled by XmlParser.ReadXml in the constructor. Its DebugOut, LogOut, LCID, Volume and
        /// SpeedUnit values drive setup, and LCID is written back with the culture actually
        /// applied.
        /// </summary>
        XmlParser.Settings settings = new XmlParser.Settings();
        /// <summary>
        /// Supplies the Menu and Chart helpers that the constructor uses to configure the menu
        /// strip and the acceleration chart.
        /// </summary>
        GUISetting gui = new GUISetting();
        
        /// dictionary for video file content
        private Dictionary<string, DCFInfo> videoLists = new Dictionary<string, DCFInfo>();
        /// dictionary for picture file content
        private Dictionary<string, DCFInfo> pictureLists = new Dictionary<string, DCFInfo>();

        /// <summary>
        /// Builds the video and picture dictionaries from baseFolder and adds the videos to the
        /// player during RefreshPlayList.
        /// </summary>
        private FileTreat fileTreat = new FileTreat();
        /// <summary>
        /// Turns the video dictionary into the route, event and file-start lists during
        /// RefreshPlayList.
        /// </summary>
        private DataCreate dataCreate = new DataCreate();

        /// <summary>
        /// Route sets drawn by LoadPage; the first point of the first set centers the map. This
        /// list and the two event lists below are replaced through out parameters on each folder
        /// load.
        /// </summary>
        List<LocationDataSet> initLocationDatas = new List<LocationDataSet>();
        List<EventData> eventDatas = new List<EventData>();
        List<EventData> startFileDatas = new List<EventData>();
        List<ChartDataSet> chartDataList = new List<ChartDataSet>();
        /// <summary>
        /// These arrays start with zero length rather than as null.
        /// </summary>
        LocationData[] locationData = new LocationData[0];
        ChartData[] chartData = new ChartData[0];
        /// <summary>global data for ADAS meta datas</summary>
        private ADASData[] adasData = new ADASData[0];
        
        /// global var for video frames multiplier
        private int multiply = 1;
        /// global var for center rate as X axis avalable all app 
        private double centerRateX = .5;
        /// global var for center rate as Y axis avalable all app 
        private double centerRateY = .5;
        /// global bool for play status recognition in play list double click event
        private bool trackBarIsAuto = true;
        // global var for playback speed
        private double playbackSpeed = 1.0;
        /// global var max value of y-axis of scope
        private double scopeMaxValue = 0.5;
        /// <summary>Speedometer background image(Index 0: KM/H, Index1: MP/H) </summary>
        private Bitmap[] speedMeterBmps = new Bitmap[2];

        /// <summary>Version numbe of this App</summary>
        private FileVersionInfo version = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);

		/// Image resource Array for speed button
        private Image[] btSpeed = {Properties.Resources.bt_X1_2, Properties.Resources.bt_X1,
                                     Properties.Resources.bt_X2,Properties.Resources.bt_X4,
                                     Properties.Resources.bt_X8,Properties.Resources.bt_X16};

        /// <summary>
        /// Pressed-state images kept in the same order as btSpeed, so one speed index picks both
        /// the normal and the pressed image, from x1/2 at index 0 to x16 at index 5.
        /// </summary>
        private Image[] btSpeed_Press = {Properties.Resources.bt_X1_2_press, Properties.Resources.bt_X1_press,
                                           Properties.Resources.bt_X2_press,Properties.Resources.bt_X4_press,
                                           Properties.Resources.bt_X8_press,Properties.Resources.bt_X16_press};

        private string previousFilePath = string.Empty;

        /// <summary>
        /// A WinForms timer, so once enabled its ticks run on the UI thread, 20 ms apart.
        /// </summary>
        System.Windows.Forms.Timer sliderTimer = new System.Windows.Forms.Timer()
        {
            Interval = 20,
        };

        /// <summary>このプロセスのメインウィンドウ</summary>
        static MainForm mainForm;
        /// <summary>
        /// Returns the static set by the constructor: null before any MainForm is built, otherwise
        /// the most recently constructed one.
        /// </summary>
        public static MainForm Instance => mainForm;
        /// <summary>settings.xml とログを置くアプリのフォルダ</summary>
        public string AppFilesPath { get; private set; }
        /// <summary>DPI を打ち消すフォント倍率</summary>
        float FontMulti;
        public XmlParser.Settings Settings => settings;

        /// <summary>
        /// Both are static and created only in the constructor, so Log and StdLog are null until
        /// then. They write to DSP.log and std.log under AppFilesPath, with destinations set by the
        /// DebugOut and LogOut settings.
        /// </summary>
        static LogWriter log, stdLog;
        public static LogWriter Log => log;
        public static LogWriter StdLog => stdLog;

        /// <summary>地図に渡すマーカー画像 (Base64)</summary>
        public List<string> CurrentMarkers, CurrentMarker_Disable, EventMarkerB64;
        /// <summary>
        /// Base64 of the file-start marker image, built once in the constructor.
        /// </summary>
        public string FileStartMarkerB64;

        /// <summary>
        /// Created in DSP mode in the constructor and hosted in panel_MediaPlayer; the playlist
        /// window receives this same instance.
        /// </summary>
        internal VideoPlayer player;
        internal PlayListWindow playlistWindow;
        internal MapWindow mapWindow;
        internal PictureWindow picWindow;
        /// <summary>
        /// Needle image scaled to picBoxSpeedMeter.Size, the same size as the two meter
        /// backgrounds.
        /// </summary>
        Bitmap speedNeedleBmp;
        /// <summary>
        /// Holds the folder after GetUNCPath has run, so a mapped drive appears here as its network
        /// path.
        /// </summary>
        string baseFolder;
        bool isCarInfoDisplaying;
        /// <summary>再生中の動画の長さ (秒)</summary>
        double mediaLength;
        /// <summary>チャートに表示中のサンプル番号</summary>
        int chartIndex = -1;

        /// <summary>待機ダイアログとワーカースレッドで共有するフラグ</summary>
        volatile bool isLoadWaiting, LoadWaitingActivate, isLoadWaitingMsg;
        /// <summary>
        /// Assigned before the volatile isLoadWaitingMsg flag is raised. The worker checks the flag
        /// first, so it sees the new text once it sees the flag.
        /// </summary>
        string LoadWaitingMsg;
        /// <summary>FileTreat が {0} = 件数, {1} = 総数 で整形する待機メッセージ</summary>
        public string LoadWaitingSaveMsg;

        /// <summary>
        /// Read from the executable's file version information when the form is created.
        /// </summary>
        public FileVersionInfo Version => version;

        /// <summary>
        /// Start or stop argument passed to CtrlTimer.
        /// </summary>
        enum TimerActions { TIMER_START, TIMER_STOP }

        /// <summary>
        /// Windows message sent when devices are added or removed.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219;
        /// <summary>
        /// Windows message that reports session changes once WTSRegisterSessionNotification has
        /// succeeded for this window.
        /// </summary>
        const int WM_WTSSESSION_CHANGE = 0x02B1;
        /// <summary>
        /// The wParam value of WM_WTSSESSION_CHANGE that reports a session lock.
        /// </summary>
        const int WTS_SESSION_LOCK = 7;

        /// <summary>
        /// Used by SessionChangeHandler with flag 0, which requests notifications for the current
        /// session only.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

        /// <summary>
        /// Called from OnHandleDestroyed to undo the registration while the handle still exists.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

        /// <summary>
        /// Maps a local drive name such as "Z:" to its remote name. It returns 0 on success, and
        /// length gives the buffer size in characters.
        /// </summary>
        [DllImport("mpr.dll", SetLastError = true)]
        static extern int WNetGetConnection(string localName, System.Text.StringBuilder remoteName, ref int length);

        /// <summary>
        /// A null or empty locale falls back to the LCID stored in settings; any other value must
        /// be a valid culture name or CultureInfo throws.
        /// </summary>
        public MainForm(string locale = null)
        {
            InitializeComponent();
            // Example: at 144 DPI the multiplier is 96/144, about 0.667, so a 12 pt font becomes 8
            // pt and keeps its 96-DPI pixel size. Reading Handle here forces the window handle to
            // be created.
            FontMulti = 96.0f / Graphics.FromHwnd(Handle).DpiX;
            // The loop casts every item to ToolStripMenuItem, so it must run before the combo-box
            // host is inserted further down, or the cast would throw.
            foreach(ToolStripMenuItem item in menuStrip.Items)
            {
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);
            }
            // Same rescaling for the controls whose fonts are not covered by the menu and status
            // strips.
            foreach (var item in new List<Control> { 
                comboBox_Drives, buttonShowMap,
                label_PlayState, labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo, labelTimeDisplay,
                labelGXLegend, labelGYLegend, labelGZLegend
            })
            {
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);
            }
            foreach (ToolStripStatusLabel item in statusStrip1.Items)
            {
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);
            }
            // Double buffering reduces flicker while the meter and chart repaint.
            DoubleBuffered = true;
            // Instance becomes valid from here on, before the child windows that receive this form
            // are created.
            mainForm = this;
            Application.AddMessageFilter(this);
            // Set before the logs are created, because both log files are placed in this folder.
            AppFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MOTORCYCLE_CAM_VIEWER");

            // Settings must be read first: the log destinations, culture, volume and speed unit
            // below all come from them.
            new XmlParser().ReadXml(ref settings);

            // The integer settings value is cast directly to the log's output-destination enum.
            log = new LogWriter((LogWriter.OUTPUT_DEST)settings.DebugOut, Path.Combine(AppFilesPath, "DSP.log"));
            Log.Write("settings.xml read process end");

            stdLog = new LogWriter((LogWriter.OUTPUT_DEST)settings.LogOut, Path.Combine(AppFilesPath, "std.log"));
            StdLog.Write("settings.xml read process end");

            // Hides the display, speed-unit and ADAS-icon menus from the user.
            displayMenuItem.Visible = false;
            speedUnitMenuItem.Visible = false;
            adasTrackbarIconMenuItem.Visible = false;

            // get desided cultureInfo from config and set focused application
            CultureInfo cultInfo = string.IsNullOrEmpty(locale) ?
                new CultureInfo(settings.LCID) : new CultureInfo(locale, false);

            // Only this thread's UI culture changes, and that is enough for every
            // Properties.Resources lookup below to return that language. LCID is written back so
            // settings reflects a locale passed in as an argument.
            Thread.CurrentThread.CurrentUICulture = cultInfo;
            settings.LCID = Thread.CurrentThread.CurrentUICulture.LCID;
            // Hides these language choices from the language menu.
            nbMenuItem.Visible = huMenuItem.Visible = false;
            plMenuItem.Visible = ruMenuItem.Visible = neMenuItem.Visible = ptMenuItem.Visible = svMenuItem.Visible =
                czMenuItem.Visible = fiMenuItem.Visible = itMenuItem.Visible = deMenuItem.Visible = false;
            Log.Write("Language & CultureInfo OK");

            //Regist Message for HIDE Window
            Application.AddMessageFilter(this);

            RegisterChangeNotify();
            // Throws Win32Exception if registration fails, which stops the form from being
            // constructed.
            SessionChangeHandler();
            Log.Write("Message Regist OK");

            // Wraps the drive combo box so it can live in the menu strip; index 1 places it right
            // after the first menu item.
            ToolStripControlHost host = new ToolStripControlHost(comboBox_Drives);
            menuStrip.Items.Insert(1, host);

            // Runs after the insert, so it sees the strip that includes the combo-box host.
            gui.Menu.SetMenu(menuStrip);

            // Set UI-Text
            Text = ProductName;
            // Resolved in the culture set above, so the menus follow the chosen language.
            fileMenuItem.Text = Properties.Resources.STRING_MENU_FILE;
            displayMenuItem.Text = Properties.Resources.STRING_MENU_DISPLAY;
            settingMenuItem.Text = Properties.Resources.STRING_MENU_SETTING;
            recorderSettingMenuItem.Text = Properties.Resources.STRING_MENU_DRV_SETTING;
            languageMenuItem.Text = Properties.Resources.STRING_MENU_LANGUAGE;
            speedUnitMenuItem.Text = Properties.Resources.STRING_SP_UNIT;
            adasTrackbarIconMenuItem.Text = Properties.Resources.STRING_MENU_ADAS_ICON;
            meterMenuItem.Text = Properties.Resources.STRING_MENU_METER;
            helpMenuItem.Text = Properties.Resources.STRING_MENU_HELP;
            seleDirMenuItem.Text = Properties.Resources.STRING_MENU_BROWSE_FOLDER;
            backupMenuItem.Text = Properties.Resources.STRING_MENU_BACKUP;
            exportKmzMenuItem.Text = Properties.Resources.STRING_MENU_EXPORTTOKMZ;
            exitAppMenuItem.Text = Properties.Resources.STRING_MENU_EXIT_APP;
            kmhMenuItem.Text = Properties.Resources.STRING_SP_KMH;
            mphMenuItem.Text = Properties.Resources.STRING_SP_MPH;
            adasOnMenuItem.Text = Properties.Resources.STRING_MENU_ADAS_ICON_ON;
            adasOffMenuItem.Text = Properties.Resources.STRING_MENU_ADAS_ICON_OFF;
            meterOnMenuItem.Text = Properties.Resources.STRING_MENU_METER_ON;
            meterOffMenuItem.Text = Properties.Resources.STRING_MENU_METER_OFF;
            versionMenuItem.Text = Properties.Resources.STRING_MENU_ABOUT_APP;
            videoPlayerModeMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE;
            wmpMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE_WMP;
            dspMenuItem.Text = Properties.Resources.STRING_MENU_VIDEO_PLAYER_MODE_DSP;
            Log.Write("Text resource dispatch OK");

            // The second axis caption is the mile-based unit when Settings.SpeedUnit is true;
            // otherwise it is the default speed unit. The labels are the value readouts and
            // legends the chart updates.
            gui.Chart.SetChart(ref chartAccel, new List<string> { Properties.Resources.STRING_G,
                Settings.SpeedUnit ? Properties.Resources.STRING_SP_MILE : Properties.Resources.STRING_SP },
                new List<Label> { labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo, labelGXLegend, labelGYLegend, labelGZLegend }, lineOnChart);

            Log.Write("Chart setting OK");

            // Set Thumbnail class
            CurrentMarkers = new List<string>();
            CurrentMarker_Disable = new List<string>();
            // Both marker canvases take the size of the CurrentPos resource, so the enabled and
            // disabled rotations match.
            var size = Properties.Resources.CurrentPos.Size;
            using (Bitmap bmp = new Bitmap(size.Width, size.Height))
            using (Bitmap bmp_Disable = new Bitmap(size.Width, size.Height))
            using (Graphics gra = Graphics.FromImage(bmp))
            using (Graphics gra_Disable = Graphics.FromImage(bmp_Disable))
            {
                gra.DrawImage(Properties.Resources.CurrentPos, new Rectangle(0, 0, bmp.Width, bmp.Height));
                gra_Disable.DrawImage(Properties.Resources.CurrentPos_Disable, new Rectangle(0, 0, bmp.Width, bmp.Height));
                // With 72 steps each rotation is 360/72 = 5 degrees, so list index k holds the
                // marker turned k*5 degrees; for example, index 18 is 90 degrees.
                var div = 72;
                for (var i = 0; i < div; i++)
                {
                    CurrentMarkers.Add(ImageProcess.GetBase64FromImage(ImageProcess.RotateBmp(bmp, i * (360f / div)), System.Drawing.Imaging.ImageFormat.Png));
                    CurrentMarker_Disable.Add(ImageProcess.GetBase64FromImage(ImageProcess.RotateBmp(bmp_Disable, i * (360f / div)), System.Drawing.Imaging.ImageFormat.Png));
                }
            }

            FileStartMarkerB64 = ImageProcess.GetBase64FromImage(Properties.Resources.fileStartMarker, null);
            EventMarkerB64 = new List<string>();
            // Index 0 holds an empty string, so the manual, accident and parking images sit at
            // indexes 1, 2 and 3.
            EventMarkerB64.Add(string.Empty);
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Properties.Resources.manual, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Properties.Resources.Accident, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Properties.Resources.Parking, null));
            Log.Write("Image resource dispatch OK");

            RegistTimer();
            CtrlTimer(TimerActions.TIMER_START);
            Log.Write("Timer start OK");
            
            // The mode is fixed to DSP, and the mode menu item is removed so no other mode can be
            // chosen.
            VideoPlayer.PLAYER_MODE pmode = VideoPlayer.PLAYER_MODE.DSP;
            helpMenuItem.DropDownItems.Remove(videoPlayerModeMenuItem);

            // The player needs its host panel and volume before the event handlers are wired;
            // those handlers react to media, status, error and double-click events.
            player = new VideoPlayer(panel_MediaPlayer, pmode);
            player.Volume = settings.Volume;
            player.MediaChanged += this.Player_MediaChanged;
            player.StatusChanged += this.Player_StatusChanged;
            player.MediaErrorOccurred += this.Player_MediaErrorOccurred;
            player.DoubleClicked += Player_DoubleClicked;
            Log.Write("Media Palyer setting OK");

            // Initialize Play list
            playlistWindow = new PlayListWindow(player, this);
            // Created after the player because the playlist window drives playback through it.
            playlistWindow.Show();
            Log.Write("Playlist window preparation OK");
            
            // A maximum of 0 keeps the position slider inert until media is loaded.
            trackBarPlayPosition.Maximum = 0;

            // Index 0 is the km/h dial and index 1 the mph dial, matching speedMeterBmps. Both are
            // scaled to the meter picture box.
            Bitmap[] bmpList = { Properties.Resources.meter, Properties.Resources.meter_mile };
            for (int i=0; i<bmpList.Length; i++)
            {
                speedMeterBmps[i] = ImageProcess.Resource2Bitmap(bmpList[i], picBoxSpeedMeter.Size);
            }

            speedNeedleBmp = ImageProcess.Resource2Bitmap(Properties.Resources.needle, picBoxSpeedMeter.Size);
            Log.Write("Image resource dispatch OK");

            // Initialize GUI
            panelScope.Visible = false;
            splitterSpeedMeter.Visible = false;
            splitterScope.Visible = false;
            buttonScale.Visible = false;
            // Starts with the map panel hidden and only the show-map button panel visible.
            HideMapPanel();
            
            // This pictureWindow owns ADAS image
            picWindow = new PictureWindow();
            // Docks the new picture window into the player panel but keeps it hidden until a
            // picture is shown.
            AttachPictureboxToWindow(false);
            
            carinfoMenuItem.Visible = false;

            // Registered last, so failures during construction are not routed through this
            // handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Log.Write("Construction done");
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the sender and the event args, tells the user to check the log, then hands the
            // exception to ExceptionConduct.
            Log.Write($"例外発生:UnhandledException {sender}" + " {0}", e);
            MessageBox.Show("UnhandledExceptionが発生しました。\nログを確認してください。");
            ExceptionConduct(sender.ToString(), $"UnhandledException {sender}", (Exception)e.ExceptionObject);
        }

        /// <summary>
        /// playlistViewで指定したマーカーに切り替える
        /// </summary>
        /// <param name="value">指定する値</param>
        public void OnEventMarkerClick(string value)
        {
            // Values that do not parse as Int32 are ignored. A parsed value is used as a row index
            // in the playlist's event list.
            if (StrParse.TryInt32(value, out int target))
            {
                playlistWindow.PlayItem(target, PlayListWindow.PLAY_TARGET.EVENT);
            }
        }
        /// <summary>
        /// FileをPlayListViewに表示されているファイルに切り替える
        /// </summary>
        /// <param name="value">FileリストのIndex番号</param>
        public void OnFileMarkerClick(string value)
        {
            // Same parsing rule, but the index selects a row in the file list.
            if (StrParse.TryInt32(value, out int target))
            {
                playlistWindow.PlayItem(target, PlayListWindow.PLAY_TARGET.FILE);
            }
        }

        /// <summary>
        /// PictureをPlayListViewに表示されている画像に切り替える
        /// </summary>
        /// <param name="value">PictureリストのIndex番号</param>
        public void OnPictureMarkerClick(string value)
        {
            // Same parsing rule, but the index selects a row in the picture list.
            if (StrParse.TryInt32(value, out int target))
            {
                playlistWindow.PlayItem(target, PlayListWindow.PLAY_TARGET.PICTURE);
            }
        }
        /// <summary>
        /// WindowsAPI：対象セッションにおけるイベントのMSGHookを設定する
        /// <see href="https://docs.microsoft.com/ja-jp/windows/win32/api/wtsapi32/nf-wtsapi32-wtsregistersessionnotification">WTSRegisterSessionNotification function</see>
        /// </summary>
        public void SessionChangeHandler()
        {
            // Flag 0 asks for notifications about this session only. On failure the Win32 error
            // code is wrapped and thrown to the caller.
            if (!WTSRegisterSessionNotification(Handle, 0))
            {
                var err = Marshal.GetLastWin32Error();
                throw new Win32Exception(err);
            }
        }

        /// <summary>
        /// ハンドル破棄時の処理を定義する
        /// </summary>
        /// <param name="e"><inheritdoc/></param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Unregisters before base.OnHandleDestroyed while Handle is still valid. Failures are
            // only logged, so teardown always reaches the base call.
            try
            {
                if( !WTSUnRegisterSessionNotification(Handle) )
                {
                    StdLog.Write("WTSUnRegisterSessionNotification failler");
                }
            }
            catch (Exception ex)
            {
                StdLog.Write($"WTSUnRegisterSessionNotification exception", ex);
            }
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Show Map Panel
        /// </summary>
        public void ShowMapPanel()
        {
            // Shows the map panel and hides the button panel. A live MapWindow is reused, so a
            // repeat call only toggles panels and keeps the current page.
            panelMap.Visible = splitterMap.Visible = true;
            panelButtonMap.Visible = splitterButtonMap.Visible = false;
            if (mapWindow != null && !mapWindow.IsDisposed) return;

            // Draw GMap
            mapWindow = new MapWindow();
            // A Form must stop being top-level before it can be added to another control's
            // Controls collection.
            mapWindow.TopLevel = false;
            panelMap.Controls.Add(mapWindow);
            mapWindow.FormBorderStyle = FormBorderStyle.None;
            mapWindow.Dock = DockStyle.Fill;
            mapWindow.Show();
            mapWindow.BringToFront();
            // Builds the start page and, if route data is already loaded, adds its layers.
            LoadPage(1);
        }

        /// <summary>
        /// Hide Map Panel
        /// </summary>
        public void HideMapPanel()
        {
            panelMap.Visible = splitterMap.Visible = false;
            panelButtonMap.Visible = splitterButtonMap.Visible = true;
        }

        /// <summary>
        /// Attatch MapWindow to MainWindow
        /// </summary>
        public void AttachMapWindow()
        {
            // Remembers the floating size so the next detach can restore it.
            if (mapWindow == null) return;
            mapWindow.PreviousSize = mapWindow.Size;
            mapWindow.TopLevel = false;
            panelMap.Controls.Add(mapWindow);
            mapWindow.FormBorderStyle = FormBorderStyle.None;
            mapWindow.Dock = DockStyle.Fill;
            mapWindow.BringToFront();
            // Changing the height and then restoring it forces a resize, so the newly docked map
            // lays itself out to fill the panel.
            panelMap.Height += 1;
            panelMap.Height -= 1;
            // mapWindow already exists here, so ShowMapPanel only switches the panels and does not
            // rebuild the page.
            ShowMapPanel();
        }

        /// <summary>
        /// Detatch MapWindow from MainWindow
        /// </summary>
        public void DetachMapWindow()
        {
            // Removes the map from the panel before making it top-level, since a top-level form
            // cannot stay inside a control.
            if (mapWindow == null) return;

            panelMap.Controls.Remove(mapWindow);
            panelMap.Visible = splitterMap.Visible = false;

            mapWindow.TopLevel = true;
            // Settings for New Window
            mapWindow.WindowState = FormWindowState.Normal;
            mapWindow.FormBorderStyle = FormBorderStyle.Sizable;
            // A zero PreviousSize means the map has never been attached since creation; the
            // playlist window's size is used instead.
            mapWindow.Size = mapWindow.PreviousSize == new Size(0, 0) ? playlistWindow.Size : mapWindow.PreviousSize;
        }

        /// <summary>
        /// Attatch PictureBox to PictureWindow
        /// </summary>
        public void AttachPictureboxToWindow(bool windowVisible)
        {
            // Docks the picture window over the whole player panel, anchored on all four sides so
            // it resizes with the panel, with full screen turned off.
            if (picWindow == null) return;
            picWindow.TopLevel = false;
            panel_MediaPlayer.Controls.Add(picWindow);
            picWindow.WindowState = FormWindowState.Normal;
            picWindow.Location = new Point(0, 0);
            picWindow.Size = panel_MediaPlayer.Size;
            picWindow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
                                            | AnchorStyles.Left
                                            | AnchorStyles.Right;
            picWindow.FullScreen = false;

            picWindow.SetDrawPosition();
            picWindow.BringToFront();

            // The constructor passes false, so the docked picture window starts hidden.
            picWindow.Visible = windowVisible;
        }

        /// <summary>
        /// Detatch PictureBox from PictureWindow
        /// </summary>
        public void DetachPictureboxFromWindow()
        {
            // Turns the picture window into a borderless, topmost window covering the whole screen
            // that holds this form.
            if (picWindow == null) return;

            panel_MediaPlayer.Controls.Remove(picWindow);
            // Settings for New Picture Window
            picWindow.ControlBox = false;
            // The parent is cleared before TopLevel is set, because a top-level form cannot have a
            // parent control.
            picWindow.Parent = null;
            picWindow.TopLevel = true;
            picWindow.TopMost = true;
            picWindow.StartPosition = FormStartPosition.Manual;
            var targetScreen = Screen.FromControl(this);
            picWindow.Location = targetScreen.Bounds.Location;
            picWindow.Size = targetScreen.Bounds.Size;
            picWindow.BringToFront();
            picWindow.FullScreen = true;
            picWindow.TrimImage(1, 0.5, 0.5);

            picWindow.Show();
            picWindow.Focus();
        }

        public void RefreshPage()
        {
            // A page set through DocumentText reports about:blank as its URL. A document longer
            // than the blank page is therefore the generated map, and it is refreshed (0);
            // otherwise the map page is rebuilt (1).
            if(mapWindow.Browser.Url.ToString() == "about:blank" && mapWindow.Browser.DocumentText.Length > Maps.CreateBlank().Length)
            {
                LoadPage(0);
            }
            else
            {
                LoadPage(1);
            }
        }

        public void LoadPage(int loadNew)
        {
            // loadNew is 0 to refresh, 1 to build the start page, or -1 to only reload layers.
            // Only -1 skips the network check; offline, 0 or 1 shows the blank page and stops.
            if (!NetworkInterface.GetIsNetworkAvailable() && loadNew != -1)
            {
                mapWindow.Browser.DocumentText = Maps.CreateBlank();
                return;
            }
            switch (loadNew)
            {
                case 0:
                    mapWindow.Browser.Refresh();
                    break;
                case 1:
                    // Create First Page
                    mapWindow.Browser.DocumentText = Maps.CreateOpenLayers(new LocationData(DateTime.Now, 139.754813, 35.67773, string.Empty, 0, 0, true, true, 99, 0));
                    break;
            }
            try
            {
                // Pumps messages until the browser finishes loading. The do-while pumps at least
                // once, so a page just assigned starts loading. Errors are only logged, so layer
                // setup still runs.
                do
                {
                    Application.DoEvents();
                } while (mapWindow.Browser.IsBusy || mapWindow.Browser.ReadyState != WebBrowserReadyState.Complete);
            }
            catch (Exception e)
            {
                Log.Write(e.ToString());
            }
            // Old layers are removed first, so repeated loads do not stack duplicate routes or
            // markers.
            Maps.RemoveLayers(mapWindow.Browser);

            // With no route sets the map is left without layers; the center moves only when the
            // first set has at least one point.
            if (initLocationDatas.Count > 0)
            {
                Maps.CreatePositionLayers(mapWindow.Browser);
                if (initLocationDatas[0].Datas.Count > 0)
                {
                    Maps.SetMapCenter(initLocationDatas[0].Datas[0], mapWindow.Browser);
                }
                Maps.AddLayersToMap(initLocationDatas, eventDatas, startFileDatas, mapWindow.Browser);
                Maps.LoadCurrentMarker(CurrentMarkers, CurrentMarker_Disable, mapWindow.Browser);
            }
        }

        /// <summary>
        /// This runs on a worker thread. Messages and activation requests come in through flags
        /// that are polled every 50 ms.
        /// </summary>
        void BGLoadWaiting(object sender, DoWorkEventArgs e)
        {
            // The dialog is created on the worker thread, so this loop's DoEvents is its only
            // message pump. Each flag is read and cleared, so a request is handled once per 50 ms
            // poll.
            WaitingDlg waitingDlg = new WaitingDlg();
            waitingDlg.Show();
            waitingDlg.Refresh();
            waitingDlg.Activate();
            // Queues the first message through the shared flag, so the first loop pass shows it.
            SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_FILE_COLLECT);

            while (isLoadWaiting)
            {
                if (LoadWaitingActivate == true)
                {
                    LoadWaitingActivate = false;
                    waitingDlg.Activate();
                }

                if (isLoadWaitingMsg == true)
                {
                    isLoadWaitingMsg = false;
                    waitingDlg.SetLabelText(LoadWaitingMsg);
                }

                Thread.Sleep(50);
                Application.DoEvents();
            }

            // Runs once StopLoadWaiting clears isLoadWaiting; the dialog is closed on the thread
            // that created it.
            waitingDlg.Close();
        }

        public void StartLoadWaiting()
        {
            // The isLoadWaiting guard keeps a second dialog from starting. It is set here, before
            // the worker runs, so a StopLoadWaiting that comes first still ends the dialog.
            if (isLoadWaiting == true) return;

            isLoadWaiting = true;

            // The worker gets this thread's culture and UI culture, so resource text shown in the
            // dialog matches the main window's language.
            BackgroundWorkerCulture workerWait = 
                new BackgroundWorkerCulture(Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);
            workerWait.WorkerSupportsCancellation = true;
            workerWait.DoWork += BGLoadWaiting;
            workerWait.RunWorkerAsync();
        }

        public void SetLoadWaitingMsg(string msg)
        {
            // The text is written before the flag is raised; reversing the order could let the
            // worker show the previous message.
            LoadWaitingMsg = msg;
            isLoadWaitingMsg = true;
        }

        public void StopLoadWaiting()
        {
            // Clears the message, then ends the loop; the loop may exit before it ever shows the
            // empty text.
            SetLoadWaitingMsg("");
            
            isLoadWaiting = false;   
        }

        public void RefreshPlayList(string baseFolder_)
        {
            // Does nothing while the playlist's login dialog is open.
            if (playlistWindow.IsLoginDlgOpened())
            {
                return;
            }

            // Cancels thumbnail work and stops playback through the Stop button handler, called
            // with null arguments, before any data is reset.
            playlistWindow.CancelThumbs();

            Button_Stop_Click(null, null);

            // The waiting dialog starts only for a non-empty folder, but the finally block always
            // calls StopLoadWaiting, which just clears the flags. A null folder makes GetUNCPath
            // throw; the bare catch below absorbs it, so the later stages run with whatever
            // ResetDatas left.
            if (!string.IsNullOrEmpty(baseFolder_)) StartLoadWaiting();

            try
            {
                // Each stage below has its own try, so one failing stage, for example picture
                // listing, does not stop the stages after it. Failures go only to the console.
                ResetDatas();

                // Make FileLists
                try
                {
                    baseFolder = GetUNCPath(baseFolder_);
                    
                    if (Properties.Resources.STRING_LOAD_VIDEO_FILE_COLLECT.Length > 0)
                    {
                        LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_VIDEO_FILE_COLLECT + "　{0}／{1}";
                    }
                    else
                    {
                        LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_VIDEO_FILE_COLLECT;
                    }
                    // Replaces the dictionary outright; the progress text above must be set before
                    // this call starts.
                    videoLists = fileTreat.GetFileDictionary(baseFolder, FileTreat.LIST_TARGET.VIDEO);

                    if (Properties.Resources.STRING_LOAD_PICTURE_FILE_COLLECT.Length > 0)
                    {
                        LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_PICTURE_FILE_COLLECT + "　{0}／{1}";
                    }
                    else
                    {
                        LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_PICTURE_FILE_COLLECT;
                    }
                    pictureLists = fileTreat.GetFileDictionary(baseFolder, FileTreat.LIST_TARGET.PICTURE);
                }

                catch
                {
                    Console.WriteLine(Properties.Resources.STRING_NO_FILE);
                }

                // Make DataTable
                try
                {
                    SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_ROUTE_EVENT_COLLECT);

                    // videoLists is passed by ref and can be changed here; the route, event and
                    // file-start lists are replaced through the out parameters.
                    dataCreate.GetDatasFromAllCed(ref videoLists, out initLocationDatas, out eventDatas, out startFileDatas);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    Console.WriteLine(Properties.Resources.STRING_NO_FILE);
                }

                // Make Subform Datasource
                try
                {
                    SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_DISPLAY_PREPAR);

                    // Files are added to the player before the playlist lists them, so later
                    // PlayItem calls have media to play.
                    fileTreat.AddPlayList(ref player, ref videoLists, true);
                    SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_VIDEO_FILE_PREPAR);
                    playlistWindow.LoadFiles(videoLists);
                    SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_PICTURE_FILE_PREPAR);
                    playlistWindow.LoadPictures(pictureLists);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    Console.WriteLine(Properties.Resources.STRING_NO_FILE);
                }
                try
                {
                    SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_EVENT_PREPAR);
                    playlistWindow.LoadEvents(eventDatas);
                    if (mapWindow != null && !mapWindow.IsDisposed)
                    {
                        // -1 reloads only the layers on an existing map, without rebuilding the
                        // page, even when offline.
                        LoadPage(-1);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    Console.WriteLine(Properties.Resources.STRING_NO_FILE);
                }


                SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_ENCRYPTION);
                if (videoLists.Count > 0)
                {
                    // The encryption check looks at the first video key, or the first picture key
                    // when there are no videos, and is skipped when both are empty.
                    playlistWindow.ChkEncrypted(videoLists.FirstOrDefault().Key);
                }
                else if (pictureLists.Count > 0)
                {
                    playlistWindow.ChkEncrypted(pictureLists.FirstOrDefault().Key);
                }

                SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_VIDEO_PLAY_PREPAR);
                // Play First File
                if (playlistWindow.FileList.Rows.Count > 0)
                {
                    // Starts the first file in the file list.
                    playlistWindow.PlayItem(0, PlayListWindow.PLAY_TARGET.FILE);
                }
                // If nothing loaded, for example with an empty list, the selection is cleared so
                // no row looks active.
                if (player.PlayState == VideoPlayer.PLAYSTATE.UNLOAD)
                {
                    playlistWindow.FileList.ClearSelection();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                Console.WriteLine("フォルダの読み込みに失敗しました。");
            }
            finally
            {
                // Close Waiting Dialog
                StopLoadWaiting();
            }
        }

        /// <summary>
        /// Get networtk path from mapped drive.
        /// </summary>
        /// <param name="baseFolder_"></param>
        /// <returns>UNC path if the given basefolder is a mapped drive. Otherwise, return the given parameter itself.</returns>
        private string GetUNCPath(string baseFolder_)
        {
            // Only drive-letter paths longer than two characters are considered, such as
            // "Z:\Clips"; "Z:" itself and UNC paths come back unchanged.
            if (baseFolder_.Length > 2 && baseFolder_[1] == ':')
            {
                // 2048-character buffer; size goes in as the capacity and is updated by the call.
                var sb = new System.Text.StringBuilder(2048);
                var size = sb.Capacity;
                // A return of 0 means the drive is mapped; a local drive returns an error code and
                // the path comes back unchanged.
                if (WNetGetConnection(baseFolder_.Substring(0, 2), sb, ref size) == 0) // Success
                {
                    // Strips the drive root. With Z: mapped to \\server\share, "Z:\Clips\A" gives
                    // "Clips\A", which is combined into "\\server\share\Clips\A".
                    var path = Path.GetFullPath(baseFolder_).Substring(Path.GetPathRoot(baseFolder_).Length);

                    return Path.Combine(sb.ToString().TrimEnd(), path);
                }
                else
                {
                    return baseFolder_;
                }
            }
            else
            {
               return baseFolder_;
            }
        }
    }
}
