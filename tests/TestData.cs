/*
 * Gives tests a fresh temp folder, fake dashcam recordings and a shown MainForm. Video writes a
 * minimal MP4 whose only real data is the duration, Ced writes CSV lines built by Line, and
 * Picture writes a small JPEG. LoadFolder lays out a fixed set of these and points the form's
 * playlist at the folder. Pump lets the window's timers run. Dispose shuts the window down so it
 * does nothing in later tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MPlayer_FormVer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MPlayer_FormVer.Tests {
    /// <summary>
    /// Makes recordings folders and builds the main window as Program does, with its settings in a
    /// folder of its own.
    /// </summary>
    public abstract class TestData : IDisposable {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "mcv-test-" + Guid.NewGuid().ToString("N"));
        protected MainForm Form;

        protected TestData() {
            // Set in the constructor, before any NewForm call, so a window built later finds this
            // test's config folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            // Text is checked in en-US unless a test passes a locale to NewForm. Dispose sets this
            // again.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Directory.CreateDirectory(Folder);
        }

        protected MainForm NewForm(string locale = null) {
            Form = new MainForm(locale);
            Form.Show();
            return Form;
        }

        /// <summary>DCIM/A.MP4 (2 s) and DCIM/sub/B.mp4 (3 s) with CED files, DCIM/P.JPG</summary>
        protected MainForm LoadFolder() {
            Video("DCIM/A.MP4", 2);
            // The second line leaves speed and heading empty.
            Ced("DCIM/A.CED",
                Line(0, "35.5", "139.5", "10", "90", 0.1, 0, 0, 0),
                Line(1, "35.6", "139.6", "", "", 0.2, 2, 4, 3),
                Line(2, "35.7", "139.7", "30", "180", 0.3, 2, 0, 0));
            Video("DCIM/sub/B.mp4", 3);
            Ced("DCIM/sub/B.CED", Line(0, "36.5", "140.5", "50", "0", 0.4, 0, 0, 0), Line(1, "36.6", "140.6", "60", "0", 0.5, 1, 0, 0));
            Picture("DCIM/P.JPG");
            // A form that a test already built, for example with a locale, is reused. Otherwise a
            // default one is made.
            var form = Form ?? NewForm();
            form.RefreshPlayList(Folder);
            return form;
        }

        protected string PathOf(string name) {
            var path = Path.Combine(Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        /// <summary>An MP4 holding only ftyp and moov/mvhd (version 0, timescale 1000)</summary>
        protected string Video(string name, int seconds) {
            // The mvhd body has 12 zero bytes (version, flags, creation and modification times),
            // then timescale 1000, then the duration in those units, then 80 zero bytes, for 100
            // bytes in all. For example, 2 s gives a duration of 2000.
            var mvhd = Box("mvhd", new byte[12].Concat(BigEndian(1000)).Concat(BigEndian(seconds * 1000)).Concat(new byte[80]).ToArray());
            var path = PathOf(name);
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom")).Concat(Box("moov", mvhd)).ToArray());
            return path;
        }

        /// <summary>time,lat,lon,speed,heading,gx,gy,gz,event,carinfo,adas at 10:00:0second</summary>
        protected static string Line(int second, string lat, string lon, string speed, string heading, double gx, int ev, int carInfo, int adas) {
            // Invariant culture keeps gx printed with a dot in any culture. The seconds take two
            // digits, so 1 becomes 01. gy and gz are always -0.1 and 0.98.
            return string.Format(CultureInfo.InvariantCulture, "2026/05/01 10:00:{0:00}.000,{1},{2},{3},{4},{5},-0.1,0.98,{6},{7},{8}",
                second, lat, lon, speed, heading, gx, ev, carInfo, adas);
        }

        protected string Ced(string name, params string[] lines) {
            var path = PathOf(name);
            File.WriteAllLines(path, lines);
            return path;
        }

        protected string Picture(string name) {
            var path = PathOf(name);
            using (var bmp = new Bitmap(40, 30)) {
                bmp.SetPixel(1, 2, Color.Red);
                bmp.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        /// <summary>Lets the message loop run, so timers tick</summary>
        protected static void Pump(int milliseconds) {
            // Sleeps 10 ms between passes, so the pumped time is only approximate.
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end) {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static byte[] Box(string type, byte[] body) {
            // The size counts the 8-byte header too. For example, ftyp with "isom" is 12 bytes.
            return BigEndian(body.Length + 8).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        private static byte[] BigEndian(int value) {
            // Reversing the bytes gives big-endian order on a little-endian machine.
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>A window of an earlier test must not tick during a later one</summary>
        public void Dispose() {
            // Reads the private timer through reflection and stops it before anything is disposed.
            if (Form != null) ((System.Windows.Forms.Timer)typeof(MainForm).GetField("sliderTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).Stop();
            Form?.playlistWindow.CancelThumbs();
            Form?.playlistWindow.Dispose();
            Form?.Dispose();
            // Puts the culture back for later tests, which run one at a time on this thread.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        }
    }
}
