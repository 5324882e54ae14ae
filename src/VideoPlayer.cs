/*
 * Plays a list of video files one at a time through a FilterGraph opened on the stream that
 * Decrypt.Open returns, and reports changes through events. Play(index) replaces any loaded graph,
 * carrying over the stored rate and volume, and moves the state to PLAYING. Play(), Pause and Stop
 * act only on the graph already loaded. The owner must call CheckMediaEnd repeatedly for playback
 * to advance: at the end of a file it plays the next entry, or stops after the last. StatusChanged
 * fires only on an actual state change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DirectShow;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer {
    /// <summary>
    /// プレイリストの動画をフィルタグラフで再生するプレイヤー
    /// </summary>
    public class VideoPlayer {
        public enum PLAYER_MODE { DSP, WMP }
        public enum PLAYSTATE { UNLOAD, STOPPED, PAUSED, PLAYING }

        public event EventHandler MediaChanged;
        public event EventHandler StatusChanged;
        public event EventHandler<ErrorEventArgs> MediaErrorOccurred;
        public event EventHandler DoubleClicked;

        public List<string> PlayList { get; } = new List<string>();
        public PLAYSTATE PlayState { get; private set; } = PLAYSTATE.UNLOAD;
        public string CurrentFile { get; private set; }
        public int CurrentIndex { get; private set; } = -1;

        private FilterGraph graph;
        private double rate = 1;
        private int volume;

        /// <summary>
        /// Only the panel's double-clicks are hooked. They are re-raised as DoubleClicked with this
        /// player as the sender.
        /// </summary>
        public VideoPlayer(Control panel, PLAYER_MODE mode) {
            panel.DoubleClick += (s, e) => DoubleClicked?.Invoke(this, e);
        }

        /// <summary>秒単位の再生位置</summary>
        public double CurrentPosition {
            get { return graph == null ? 0 : graph.CurrentPosition; }
            set { if (graph != null) graph.CurrentPosition = value; }
        }

        /// <summary>秒単位の長さ</summary>
        public double Duration => graph == null ? 0 : graph.Duration;

        public double Rate {
            get { return rate; }
            // The value is stored even when nothing is loaded, so the next Play(index) applies it
            // to the new graph. The same holds for Volume.
            set { rate = value; if (graph != null) graph.Rate = value; }
        }

        public int Volume {
            get { return volume; }
            set { volume = value; if (graph != null) graph.Volume = value; }
        }

        /// <summary>
        /// プレイリストの index 番目を開いて再生する
        /// </summary>
        public void Play(int index) {
            Unload();
            CurrentIndex = index;
            CurrentFile = PlayList[index];
            try {
                // If opening fails, the graph stays null, the state becomes UNLOAD and
                // MediaErrorOccurred fires. CurrentIndex and CurrentFile still name the failed
                // entry.
                graph = new FilterGraph(Decrypt.Open(CurrentFile)) { Rate = rate, Volume = volume };
            } catch (Exception e) {
                SetState(PLAYSTATE.UNLOAD);
                MediaErrorOccurred?.Invoke(this, new ErrorEventArgs(e));
                return;
            }
            // MediaChanged is raised after the graph runs, so its handlers can read the new file's
            // Duration.
            graph.Run();
            MediaChanged?.Invoke(this, EventArgs.Empty);
            SetState(PLAYSTATE.PLAYING);
        }

        public void Play() {
            if (graph == null) return;
            graph.Run();
            SetState(PLAYSTATE.PLAYING);
        }

        public void Pause() {
            if (PlayState != PLAYSTATE.PLAYING) return;
            graph.Pause();
            SetState(PLAYSTATE.PAUSED);
        }

        /// <summary>停止して先頭に戻る (未読込ならそのまま)</summary>
        public void Stop() {
            if (graph == null) return;
            graph.Stop();
            SetState(PLAYSTATE.STOPPED);
        }

        public void ClearPlayList() {
            // Disposes any graph, then empties the list and resets the index to -1. StatusChanged
            // is raised unless the player was already unloaded.
            Unload();
            PlayList.Clear();
            CurrentFile = null;
            CurrentIndex = -1;
            SetState(PLAYSTATE.UNLOAD);
        }

        /// <summary>
        /// 再生中のファイルが終わっていれば次のファイルへ、最後のファイルなら停止
        /// </summary>
        public void CheckMediaEnd() {
            // With two files, reaching the end of index 0 plays index 1, since 0 + 1 < 2. At the
            // end of index 1, 2 < 2 fails and Stop is called.
            if (PlayState != PLAYSTATE.PLAYING || graph.CurrentPosition < graph.Duration) return;
            if (CurrentIndex + 1 < PlayList.Count) Play(CurrentIndex + 1);
            else Stop();
        }

        private void Unload() {
            // Does nothing when no graph is loaded. It leaves PlayState alone, and callers set the
            // state themselves.
            graph?.Dispose();
            graph = null;
        }

        private void SetState(PLAYSTATE state) {
            // Skipping an unchanged state means repeated Stop calls raise StatusChanged only once.
            if (PlayState == state) return;
            PlayState = state;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
