/*
 * Tests for loading a recording folder, parsing CED lines, and playback. The playback tests cover
 * switching files, seeking to events, running on to the next file, stepping the speed, rejecting
 * unreadable media, and showing samples and pictures. They drive the form through LoadFolder, Pump
 * and the playlist window, then check its labels, trackbar and player state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using Xunit;

namespace MPlayer_FormVer.Tests {
    public class FolderTests : TestData {
        [Fact]
        public void OpeningAFolderListsItAndPlaysTheFirstVideo() {
            var form = LoadFolder();
            // The folder holds two videos (A.MP4 and sub/B.mp4), one picture and two events. The
            // file name sits in the second column, and loading starts A and reports its CED.
            Assert.Equal(2, form.playlistWindow.FileList.Rows.Count);
            Assert.Equal("A.MP4", form.playlistWindow.FileList.Rows[0].Cells[1].Value);
            Assert.Equal(1, form.playlistWindow.pictureList.Rows.Count);
            Assert.Equal(2, form.playlistWindow.eventList.Rows.Count);
            Assert.Equal(PathOf("DCIM/A.MP4"), form.player.CurrentFile);
            Assert.Equal("A.CED Found", form.labelDCFNo.Text);
        }

        [Fact]
        public void CedLinesMakeRoutesEventsAdasAndFilledSpeeds() {
            var form = NewForm();
            var video = Video("A.MP4", 5);
            var ced = Ced("A.CED",
                Line(0, "35.5", "139.5", "10", "90", 0.1, 0, 0, 0),
                "not a sample",
                Line(1, "", "", "", "", 0.2, 1, 0, 5),
                Line(2, "35.7", "139.7", "", "180", 0.3, 1, 0, 5),
                Line(3, "35.8", "139.8", "40", "180", 0.4, 0, 0, 0),
                Line(4, "35.9", "139.9", "50", "180", 0.5, 3, 0, 6));
            var videos = new Dictionary<string, DCFInfo> { [video] = new DCFInfo { FilePath = video, InfoFilePath = ced } };
            var dataCreate = new DataCreate();
            dataCreate.GetDatasFromDCFInfo(video, ref videos, out var lds, out var ldsM, out var cds, out var ads, out var eds);

            // ldsM keeps all five samples and marks the blank one invalid, while lds keeps only
            // the four with a position.
            Assert.Equal(5, ldsM[0].Datas.Count);
            Assert.False(ldsM[0].Datas[1].IsValid);
            Assert.Equal(4, lds[0].Datas.Count);
            // The two lines with event type 1 give one event at 1000 ms, so types 1, 1, 3 yield
            // events 1 and 3. ADAS types 5, 5, 6 likewise yield 5 and 6.
            Assert.Equal(new[] { 1, 3 }, eds.Select(e => e.Type));
            Assert.Equal(1000, eds[0].Time);
            Assert.Equal(new[] { 5, 6 }, ads[0].Datas.Select(a => a.Type));
            // Blank speeds take the last known value: 10, blank, blank, 40, 50 becomes 10, 10, 10,
            // 40, 50.
            Assert.Equal(new[] { 10.0, 10, 10, 40, 50 }, dataCreate.RebuildChartDatas(cds[0].Datas).Select(c => c.Speed));
            // With SpeedUnit set, speeds are converted to mph: 50 × 0.621371 ≈ 31.068555.
            form.Settings.SpeedUnit = true;
            Assert.Equal(50 * 0.621371, dataCreate.RebuildChartDatas(cds[0].Datas)[4].Speed, 6);
        }
    }

    public class PlaybackTests : TestData {
        [Fact]
        public void PlayingAnotherFileSelectsItsRowAndLoadsItsCed() {
            var form = LoadFolder();
            // Row 1 plays B.mp4, selects its row and loads B.CED. Maximum 3000 shows the trackbar
            // counting milliseconds.
            form.playlistWindow.PlayItem(1, PlayListWindow.PLAY_TARGET.FILE);
            Assert.Equal(PathOf("DCIM/sub/B.mp4"), form.player.CurrentFile);
            Assert.True(form.playlistWindow.FileList.Rows[1].Selected);
            Assert.Equal("B.CED Found", form.labelDCFNo.Text);
            Assert.Equal(3000, form.trackBarPlayPosition.Maximum);
        }

        [Fact]
        public void AnEventRowPlaysItsVideoFromTheEventTime() {
            var form = LoadFolder();
            // The second event lies in B.mp4 about one second in. The upper bound allows for the
            // clock running between the seek and the check.
            form.playlistWindow.PlayItem(1, PlayListWindow.PLAY_TARGET.EVENT);
            Assert.Equal(PathOf("DCIM/sub/B.mp4"), form.player.CurrentFile);
            Assert.InRange(form.player.CurrentPosition, 1.0, 1.5);
        }

        [Fact]
        public void AFileThatEndsPlaysOnToTheNextAndTheLastStops() {
            var form = LoadFolder();
            // A is 2 s long, so seeking to its end and pumping messages lets the form detect the
            // end and move on to B. At B's 3 s end no file is left, and the player stops.
            form.player.CurrentPosition = 2;
            Pump(200);
            Assert.Equal(PathOf("DCIM/sub/B.mp4"), form.player.CurrentFile);
            form.player.CurrentPosition = 3;
            Pump(200);
            Assert.Equal(VideoPlayer.PLAYSTATE.STOPPED, form.player.PlayState);
        }

        [Fact]
        public void TheSpeedButtonStepsTheRateAndWrapsAround() {
            var form = LoadFolder();
            // Select is lazy, so each click happens while Assert.Equal enumerates it. Starting
            // from 1, the rate steps through 2, 4, 8, 16, 0.5 and back to 1.
            var rates = Enumerable.Range(0, 6).Select(i => { form.buttonSpeed.PerformClick(); return form.player.Rate; });
            Assert.Equal(new[] { 2.0, 4, 8, 16, 0.5, 1 }, rates);
        }

        [Fact]
        public void AnUnreadableVideoShowsNoFile() {
            var form = NewForm();
            File.WriteAllText(PathOf("X.MP4"), "not a video");
            // A file that is not a video leaves the player in UNLOAD, and the status label shows
            // the no-file text.
            form.RefreshPlayList(Folder);
            Assert.Equal(VideoPlayer.PLAYSTATE.UNLOAD, form.player.PlayState);
            Assert.Equal(Properties.Resources.STRING_NO_FILE, form.label_PlayState.Text);
        }

        [Fact]
        public void TheTimerShowsTheSampleAtThePlayPosition() {
            var form = LoadFolder();
            // Pausing holds the position at 1.5 s, so the timer shows the sample for second 1. The
            // time reads 1 of 2 seconds, and the trackbar sits at 1500.
            form.player.Pause();
            form.player.CurrentPosition = 1.5;
            Pump(200);
            Assert.Equal("GX: 0.30000", form.labelGXInfo.Text);
            Assert.Equal("Speed: 30.0", form.labelSpeedInfo.Text);
            Assert.Equal("00:00:01/00:00:02", form.labelTimeDisplay.Text);
            Assert.Equal(1500, form.trackBarPlayPosition.Value);
        }

        [Fact]
        public void APictureShowsInTheVideoPanelAndGoesFullScreen() {
            var form = LoadFolder();
            // Picture 0 opens inside the media panel at its 40-pixel width. Detaching it turns on
            // full screen.
            form.playlistWindow.PlayItem(0, PlayListWindow.PLAY_TARGET.PICTURE);
            Assert.True(form.picWindow.Visible);
            Assert.Same(form.panel_MediaPlayer, form.picWindow.Parent);
            Assert.Equal(40, form.picWindow.image.Width);
            form.DetachPictureboxFromWindow();
            Assert.True(form.picWindow.FullScreen);

            // A picture that cannot be read leaves the image null instead of throwing.
            File.WriteAllText(PathOf("BAD.JPG"), "not a picture");
            form.ShowPicture(PathOf("BAD.JPG"));
            Assert.Null(form.picWindow.image);
        }
    }
}
