/*
 * Scans a recording folder tree for videos or pictures and returns them keyed by full path,
 * inserted in ordinal path order. Each entry is paired with its same-named info file path.
 * AddPlayList then copies the video keys into the player's playlist, and playlist positions and
 * event file indices both follow this order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.DataProcessing {
    /// <summary>
    /// 録画フォルダのファイル一覧
    /// </summary>
    public class FileTreat {
        public enum LIST_TARGET { VIDEO, PICTURE }

        /// <summary>
        /// フォルダ以下の動画 (*.MP4) または画像 (*.JPG) をパス順に集める
        /// </summary>
        public Dictionary<string, DCFInfo> GetFileDictionary(string baseFolder, LIST_TARGET target) {
            var extension = target == LIST_TARGET.VIDEO ? ".MP4" : ".JPG";
            // Matches the extension case-insensitively across all subfolders, then sorts ordinally
            // so the order does not depend on culture.
            var files = Directory.GetFiles(baseFolder, "*", SearchOption.AllDirectories)
                .Where(f => string.Equals(Path.GetExtension(f), extension, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
            var dictionary = new Dictionary<string, DCFInfo>();
            foreach (var file in files) {
                dictionary[file] = new DCFInfo {
                    FilePath = file,
                    InfoFilePath = Path.ChangeExtension(file, ".CED"),
                    RecordTime = File.GetLastWriteTime(file),
                };
                // Updates the waiting message after each file with the done and total counts.
                MainForm.Instance.SetLoadWaitingMsg(string.Format(MainForm.Instance.LoadWaitingSaveMsg, dictionary.Count, files.Count));
            }
            return dictionary;
        }

        /// <summary>
        /// 動画をプレイヤーのプレイリストに入れる
        /// </summary>
        public void AddPlayList(ref VideoPlayer player, ref Dictionary<string, DCFInfo> videoLists, bool clear) {
            // With clear false, the videos are appended after the existing entries.
            if (clear) player.ClearPlayList();
            player.PlayList.AddRange(videoLists.Keys);
        }
    }
}
