namespace MPlayer_FormVer
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.seleDirMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.SelectDirMenuItem_Click, "seleDirMenuItem");
            this.backupMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.BackupMenuItem_Click, "backupMenuItem");
            this.exportKmzMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.ExportKmzMenuItem_Click, "exportKmzMenuItem");
            this.exitAppMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.ExitAppMenuItem_Click, "exitAppMenuItem");
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.seleDirMenuItem,
                this.backupMenuItem, this.exportKmzMenuItem, this.exitAppMenuItem) { Name = "fileMenuItem" };
            this.displayMenuItem = new System.Windows.Forms.ToolStripMenuItem { Name = "displayMenuItem" };
            this.recorderSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem { Name = "recorderSettingMenuItem" };
            this.enMenuItem = new System.Windows.Forms.ToolStripMenuItem("English", null, this.LanguageItem_Click, "enMenuItem") { Tag = "en-US" };
            this.jaMenuItem = new System.Windows.Forms.ToolStripMenuItem("日本語", null, this.LanguageItem_Click, "jaMenuItem") { Tag = "ja-JP" };
            this.deMenuItem = new System.Windows.Forms.ToolStripMenuItem("Deutsch", null, this.LanguageItem_Click, "deMenuItem") { Tag = "de-DE" };
            this.itMenuItem = new System.Windows.Forms.ToolStripMenuItem("Italiano", null, this.LanguageItem_Click, "itMenuItem") { Tag = "it-IT" };
            this.fiMenuItem = new System.Windows.Forms.ToolStripMenuItem("Suomi", null, this.LanguageItem_Click, "fiMenuItem") { Tag = "fi-FI" };
            this.czMenuItem = new System.Windows.Forms.ToolStripMenuItem("Čeština", null, this.LanguageItem_Click, "czMenuItem") { Tag = "cs-CZ" };
            this.svMenuItem = new System.Windows.Forms.ToolStripMenuItem("Svenska", null, this.LanguageItem_Click, "svMenuItem") { Tag = "sv-SE" };
            this.ptMenuItem = new System.Windows.Forms.ToolStripMenuItem("Português", null, this.LanguageItem_Click, "ptMenuItem") { Tag = "pt-PT" };
            this.neMenuItem = new System.Windows.Forms.ToolStripMenuItem("Nederlands", null, this.LanguageItem_Click, "neMenuItem") { Tag = "nl-NL" };
            this.ruMenuItem = new System.Windows.Forms.ToolStripMenuItem("Русский", null, this.LanguageItem_Click, "ruMenuItem") { Tag = "ru-RU" };
            this.plMenuItem = new System.Windows.Forms.ToolStripMenuItem("Polski", null, this.LanguageItem_Click, "plMenuItem") { Tag = "pl-PL" };
            this.nbMenuItem = new System.Windows.Forms.ToolStripMenuItem("Norsk bokmål", null, this.LanguageItem_Click, "nbMenuItem") { Tag = "nb-NO" };
            this.huMenuItem = new System.Windows.Forms.ToolStripMenuItem("Magyar", null, this.LanguageItem_Click, "huMenuItem") { Tag = "hu-HU" };
            this.languageMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.enMenuItem, this.jaMenuItem,
                this.deMenuItem, this.itMenuItem, this.fiMenuItem, this.czMenuItem, this.svMenuItem, this.ptMenuItem,
                this.neMenuItem, this.ruMenuItem, this.plMenuItem, this.nbMenuItem, this.huMenuItem) { Name = "languageMenuItem" };
            this.kmhMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.SpeedUnitItem_Click, "kmhMenuItem") { Tag = "0" };
            this.mphMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.SpeedUnitItem_Click, "mphMenuItem") { Tag = "1" };
            this.speedUnitMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.kmhMenuItem, this.mphMenuItem) { Name = "speedUnitMenuItem" };
            this.adasOnMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.AdasDispOnMenuItem_Click, "adasOnMenuItem");
            this.adasOffMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.AdasDispOffMenuItem_Click, "adasOffMenuItem");
            this.adasTrackbarIconMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.adasOnMenuItem, this.adasOffMenuItem) { Name = "adasTrackbarIconMenuItem" };
            this.meterOnMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.SpeedMeterDispOnMenuItem_Click, "meterOnMenuItem");
            this.meterOffMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.SpeedMeterDispOffMenuItem_Click, "meterOffMenuItem");
            this.meterMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.meterOnMenuItem, this.meterOffMenuItem) { Name = "meterMenuItem" };
            this.carinfoDispOnMenuItem = new System.Windows.Forms.ToolStripMenuItem("ON", null, this.CarInfoDispOnMenuItem_Click, "carinfoDispOnMenuItem");
            this.carinfoDispOffMenuItem = new System.Windows.Forms.ToolStripMenuItem { Name = "carinfoDispOffMenuItem", Text = "OFF" };
            this.carinfoMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.carinfoDispOnMenuItem, this.carinfoDispOffMenuItem) { Name = "carinfoMenuItem" };
            this.settingMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.recorderSettingMenuItem,
                this.languageMenuItem, this.speedUnitMenuItem, this.adasTrackbarIconMenuItem,
                this.meterMenuItem, this.carinfoMenuItem) { Name = "settingMenuItem" };
            this.versionMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null, this.VersionMenuItem_Click, "versionMenuItem");
            this.wmpMenuItem = new System.Windows.Forms.ToolStripMenuItem { Name = "wmpMenuItem" };
            this.dspMenuItem = new System.Windows.Forms.ToolStripMenuItem { Name = "dspMenuItem" };
            this.videoPlayerModeMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.wmpMenuItem, this.dspMenuItem) { Name = "videoPlayerModeMenuItem" };
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, null,
                this.versionMenuItem, this.videoPlayerModeMenuItem) { Name = "helpMenuItem" };
            this.menuStrip = new System.Windows.Forms.MenuStrip { Name = "menuStrip" };
            this.comboBox_Drives = new System.Windows.Forms.ComboBox { Name = "comboBox_Drives",
                DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Width = 140 };
            this.statusStrip1 = new System.Windows.Forms.StatusStrip { Name = "statusStrip1" };
            this.labelDCFNo = new System.Windows.Forms.ToolStripStatusLabel { Name = "labelDCFNo" };
            this.panel_MediaPlayer = new System.Windows.Forms.Panel { Name = "panel_MediaPlayer",
                Dock = System.Windows.Forms.DockStyle.Fill, BackColor = System.Drawing.Color.Black };
            this.picCIWkLOn = new System.Windows.Forms.PictureBox { Name = "picCIWkLOn" };
            this.picCIWkLOff = new System.Windows.Forms.PictureBox { Name = "picCIWkLOff" };
            this.picCIWkROn = new System.Windows.Forms.PictureBox { Name = "picCIWkROn" };
            this.picCIWkROff = new System.Windows.Forms.PictureBox { Name = "picCIWkROff" };
            this.picCIBrkOn = new System.Windows.Forms.PictureBox { Name = "picCIBrkOn" };
            this.picCIBrkOff = new System.Windows.Forms.PictureBox { Name = "picCIBrkOff" };
            this.picCIBakOn = new System.Windows.Forms.PictureBox { Name = "picCIBakOn" };
            this.picCIBakOff = new System.Windows.Forms.PictureBox { Name = "picCIBakOff" };
            this.panelBottom = new System.Windows.Forms.Panel { Name = "panelBottom", Dock = System.Windows.Forms.DockStyle.Bottom,
                ForeColor = System.Drawing.Color.White, Height = 230 };
            this.trackBarPlayPosition = new MPlayer_FormVer.Plugin.AdasTrackBar { Name = "trackBarPlayPosition",
                Dock = System.Windows.Forms.DockStyle.Top, TickStyle = System.Windows.Forms.TickStyle.None, Maximum = 0 };
            this.panelControls = new System.Windows.Forms.Panel { Name = "panelControls",
                Dock = System.Windows.Forms.DockStyle.Top, Height = 36 };
            this.buttonPlay = new System.Windows.Forms.Button { Name = "buttonPlay", Text = "▶ / ❚❚",
                Location = new System.Drawing.Point(4, 3), Size = new System.Drawing.Size(64, 30) };
            this.buttonStop = new System.Windows.Forms.Button { Name = "buttonStop", Text = "■",
                Location = new System.Drawing.Point(72, 3), Size = new System.Drawing.Size(40, 30) };
            this.buttonSpeed = new System.Windows.Forms.Button { Name = "buttonSpeed", Text = "x1",
                ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Location = new System.Drawing.Point(116, 3), Size = new System.Drawing.Size(56, 30) };
            this.labelTimeDisplay = new System.Windows.Forms.Label { Name = "labelTimeDisplay", AutoSize = true,
                Text = "----/--/-- --:--:--", Location = new System.Drawing.Point(184, 10) };
            this.label_PlayState = new System.Windows.Forms.Label { Name = "label_PlayState", AutoSize = true,
                Location = new System.Drawing.Point(340, 10) };
            this.panelInfo = new System.Windows.Forms.FlowLayoutPanel { Name = "panelInfo",
                Dock = System.Windows.Forms.DockStyle.Top, Height = 20 };
            this.labelGXLegend = new System.Windows.Forms.Label { Name = "labelGXLegend", Text = "GX" };
            this.labelGXInfo = new System.Windows.Forms.Label { Name = "labelGXInfo" };
            this.labelGYLegend = new System.Windows.Forms.Label { Name = "labelGYLegend", Text = "GY" };
            this.labelGYInfo = new System.Windows.Forms.Label { Name = "labelGYInfo" };
            this.labelGZLegend = new System.Windows.Forms.Label { Name = "labelGZLegend", Text = "GZ" };
            this.labelGZInfo = new System.Windows.Forms.Label { Name = "labelGZInfo" };
            this.labelSpeedInfo = new System.Windows.Forms.Label { Name = "labelSpeedInfo" };
            this.chartAccel = new System.Windows.Forms.DataVisualization.Charting.Chart { Name = "chartAccel",
                Dock = System.Windows.Forms.DockStyle.Fill };
            this.lineOnChart = new System.Windows.Forms.Label { Name = "lineOnChart", BackColor = System.Drawing.Color.Red,
                Size = new System.Drawing.Size(2, 150) };
            this.panelSpeedMeter = new System.Windows.Forms.Panel { Name = "panelSpeedMeter",
                Dock = System.Windows.Forms.DockStyle.Right, Width = 190 };
            this.picBoxSpeedMeter = new System.Windows.Forms.PictureBox { Name = "picBoxSpeedMeter",
                SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal,
                Size = new System.Drawing.Size(180, 180) };
            this.splitterSpeedMeter = new System.Windows.Forms.Splitter { Name = "splitterSpeedMeter", Dock = System.Windows.Forms.DockStyle.Right };
            this.panelScope = new System.Windows.Forms.Panel { Name = "panelScope",
                Dock = System.Windows.Forms.DockStyle.Right, Width = 190 };
            this.picboxScope = new System.Windows.Forms.PictureBox { Name = "picboxScope", Dock = System.Windows.Forms.DockStyle.Fill };
            this.buttonScale = new System.Windows.Forms.Button { Name = "buttonScale", Text = "0.5G",
                Dock = System.Windows.Forms.DockStyle.Bottom };
            this.splitterScope = new System.Windows.Forms.Splitter { Name = "splitterScope", Dock = System.Windows.Forms.DockStyle.Right };
            this.panelMap = new System.Windows.Forms.Panel { Name = "panelMap",
                Dock = System.Windows.Forms.DockStyle.Right, Width = 420 };
            this.splitterMap = new System.Windows.Forms.Splitter { Name = "splitterMap", Dock = System.Windows.Forms.DockStyle.Right };
            this.panelButtonMap = new System.Windows.Forms.Panel { Name = "panelButtonMap",
                Dock = System.Windows.Forms.DockStyle.Right, Width = 36 };
            this.buttonShowMap = new System.Windows.Forms.Button { Name = "buttonShowMap", Text = "MAP",
                Dock = System.Windows.Forms.DockStyle.Fill, ForeColor = System.Drawing.Color.White };
            this.splitterButtonMap = new System.Windows.Forms.Splitter { Name = "splitterButtonMap",
                Dock = System.Windows.Forms.DockStyle.Right };
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // menuStrip: ToolStripMenuItems only (the constructor adds the drive combo box)
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem, this.displayMenuItem, this.settingMenuItem, this.helpMenuItem});
            this.languageMenuItem.DropDownOpening += this.LanguageMenuItem_DropDownOpening;
            this.adasTrackbarIconMenuItem.DropDownOpening += this.AdasTrackbarIconMenuItem_DropDownOpening;
            this.meterMenuItem.DropDownOpening += this.SpeedMeterMenuItem_DropDownOpening;
            this.carinfoMenuItem.DropDownOpening += this.CarInfoMenuItem_DropDownOpening;
            this.comboBox_Drives.SelectedIndexChanged += this.ComboBox_Drives_SelectedIndexChanged;
            this.statusStrip1.Items.Add(this.labelDCFNo);
            // panel_MediaPlayer: car info icons, placed at run time
            this.panel_MediaPlayer.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.picCIWkLOn, this.picCIWkLOff, this.picCIWkROn, this.picCIWkROff,
            this.picCIBrkOn, this.picCIBrkOff, this.picCIBakOn, this.picCIBakOff});
            foreach (System.Windows.Forms.Control pic in this.panel_MediaPlayer.Controls)
            {
                pic.BackColor = pic.Name.EndsWith("On") ? System.Drawing.Color.Orange : System.Drawing.Color.Gray;
                pic.Size = new System.Drawing.Size(76, 20);
                pic.Visible = false;
            }
            // panelBottom: Fill child first (children added later are docked first)
            this.panelBottom.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chartAccel, this.panelInfo, this.panelControls, this.trackBarPlayPosition,
            this.splitterScope, this.panelScope, this.splitterSpeedMeter, this.panelSpeedMeter});
            this.trackBarPlayPosition.MouseDown += this.TrackBarPlayPosition_MouseDown;
            this.trackBarPlayPosition.MouseUp += this.TrackBarPlayPosition_MouseUp;
            this.panelControls.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonPlay, this.buttonStop, this.buttonSpeed, this.labelTimeDisplay, this.label_PlayState});
            this.buttonPlay.Click += this.ButtonPlay_Click;
            this.buttonStop.Click += this.Button_Stop_Click;
            this.buttonSpeed.Click += this.ButtonSpeed_Click;
            this.buttonSpeed.MouseDown += this.ButtonSpeed_MouseDown;
            this.buttonSpeed.MouseUp += this.ButtonSpeed_MouseUp;
            // panelInfo: G and speed values above the chart, in one row
            this.panelInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelGXLegend, this.labelGXInfo, this.labelGYLegend, this.labelGYInfo,
            this.labelGZLegend, this.labelGZInfo, this.labelSpeedInfo});
            foreach (System.Windows.Forms.Control label in this.panelInfo.Controls)
            {
                label.AutoSize = true;
            }
            this.chartAccel.Controls.Add(this.lineOnChart);
            this.panelSpeedMeter.Controls.Add(this.picBoxSpeedMeter);
            this.panelScope.Controls.Add(this.picboxScope);
            this.panelScope.Controls.Add(this.buttonScale);
            this.buttonScale.Click += this.ButtonScale_Click;
            this.panelButtonMap.Controls.Add(this.buttonShowMap);
            this.buttonShowMap.Click += this.ButtonShowMap_Click;
            // MainForm: Fill panel first, menu and status strip last (docked outermost)
            this.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel_MediaPlayer, this.panelBottom, this.splitterMap, this.panelMap,
            this.splitterButtonMap, this.panelButtonMap, this.statusStrip1, this.menuStrip});
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal System.Windows.Forms.MenuStrip menuStrip;
        internal System.Windows.Forms.ToolStripMenuItem fileMenuItem, seleDirMenuItem, backupMenuItem, exportKmzMenuItem,
            exitAppMenuItem, displayMenuItem, settingMenuItem, recorderSettingMenuItem, languageMenuItem,
            enMenuItem, jaMenuItem, deMenuItem, itMenuItem, fiMenuItem, czMenuItem, svMenuItem, ptMenuItem, neMenuItem,
            ruMenuItem, plMenuItem, nbMenuItem, huMenuItem, speedUnitMenuItem, kmhMenuItem, mphMenuItem,
            adasTrackbarIconMenuItem, adasOnMenuItem, adasOffMenuItem, meterMenuItem, meterOnMenuItem, meterOffMenuItem,
            carinfoMenuItem, carinfoDispOnMenuItem, carinfoDispOffMenuItem,
            helpMenuItem, versionMenuItem, videoPlayerModeMenuItem, wmpMenuItem, dspMenuItem;
        internal System.Windows.Forms.ComboBox comboBox_Drives;
        internal System.Windows.Forms.StatusStrip statusStrip1;
        internal System.Windows.Forms.ToolStripStatusLabel labelDCFNo;
        internal System.Windows.Forms.FlowLayoutPanel panelInfo;
        internal System.Windows.Forms.Panel panel_MediaPlayer, panelBottom, panelControls,
            panelSpeedMeter, panelScope, panelMap, panelButtonMap;
        internal System.Windows.Forms.PictureBox picCIWkLOn, picCIWkLOff, picCIWkROn, picCIWkROff,
            picCIBrkOn, picCIBrkOff, picCIBakOn, picCIBakOff, picBoxSpeedMeter, picboxScope;
        internal MPlayer_FormVer.Plugin.AdasTrackBar trackBarPlayPosition;
        internal System.Windows.Forms.Button buttonPlay, buttonStop, buttonSpeed, buttonScale, buttonShowMap;
        internal System.Windows.Forms.Label labelTimeDisplay, label_PlayState, labelGZLegend, labelGYLegend, labelGXLegend,
            labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo, lineOnChart;
        internal System.Windows.Forms.DataVisualization.Charting.Chart chartAccel;
        internal System.Windows.Forms.Splitter splitterSpeedMeter, splitterScope, splitterMap, splitterButtonMap;
        internal System.Windows.Forms.FolderBrowserDialog folderDialog;
    }
}
