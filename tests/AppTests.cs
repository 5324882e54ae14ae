/*
 * xUnit tests for the main window's language switching, the about dialog, password-protected
 * pictures, the map page's script calls, backup copying and KML/KMZ export. Both classes derive
 * from TestData and use its NewForm, LoadFolder, PathOf and Folder members.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using Xunit;

namespace MPlayer_FormVer.Tests {
    public class AppTests : TestData {
        [Fact]
        public void TheMainWindowStartsInTheChosenLanguage() {
            // Passing a culture name starts the form in that language: the File menu reads ファイル,
            // and the playlist window is already visible.
            var form = NewForm("ja-JP");
            Assert.Equal("ファイル", form.fileMenuItem.Text);
            Assert.True(form.playlistWindow.Visible);
        }

        [Fact]
        public void PickingJapaneseIsSavedAndReadBack() {
            var form = NewForm();
            // SetLanguage is private, so it is reached by reflection. It must return true when the
            // language changes, and false when asked again for the culture that is already set.
            var setLanguage = typeof(MainForm).GetMethod("SetLanguage", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)setLanguage.Invoke(form, new object[] { form.jaMenuItem.Tag }));
            Assert.False((bool)setLanguage.Invoke(form, new object[] { "ja-JP" }));
            // Writing the settings and reading them into a fresh Settings object checks that the
            // chosen culture is stored as its LCID.
            new XmlParser().WriteXml(form.Settings);
            var read = new XmlParser.Settings();
            new XmlParser().ReadXml(ref read);
            Assert.Equal(new CultureInfo("ja-JP").LCID, read.LCID);
            // Resource lookups must now return Japanese, so the language change has to reach the
            // UI culture that Resources reads.
            Assert.Equal("ファイル", Properties.Resources.STRING_MENU_FILE);
        }

        [Fact]
        public void AboutShowsTheProductAndVersion() {
            var form = NewForm();
            // The label must contain the product name, a newline, then Version followed by the
            // file version.
            Assert.Contains(form.ProductName + "\nVersion " + form.Version.FileVersion, new VersionDialog(form).label.Text);
        }

        [Fact]
        public void AnEncryptedPictureOpensOnlyWithThePassword() {
            var plain = Picture("P.JPG");
            var bytes = File.ReadAllBytes(plain);
            var encrypted = PathOf("E.JPG");
            // Builds the encrypted copy as the tag ENC1, the 16-byte AES IV, then the ciphertext
            // in the default CBC mode. The key is the SHA-256 hash of the password's UTF-8 bytes.
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create()) {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("secret"));
                var body = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
                File.WriteAllBytes(encrypted, Encoding.ASCII.GetBytes("ENC1").Concat(aes.IV).Concat(body).ToArray());
            }
            Decrypt.Init();
            // After Decrypt.Init and before any password is entered, opening the file must fail
            // with a cryptographic error.
            Assert.ThrowsAny<CryptographicException>(() => Decrypt.Open(encrypted));
            // Typing the password and pressing OK in the login dialog makes later Decrypt.Open
            // calls succeed. The result must be a MemoryStream holding the original bytes.
            using (var dialog = new LoginDlg()) {
                dialog.Show();
                dialog.passwordBox.Text = "secret";
                dialog.okButton.PerformClick();
            }
            using (var stream = Decrypt.Open(encrypted)) Assert.Equal(bytes, ((MemoryStream)stream).ToArray());
            Assert.True(Decrypt.IsEncrypted(encrypted));
            Assert.False(Decrypt.IsEncrypted(plain));
        }
    }

    public class MapAndExportTests : TestData {
        [Fact]
        public void TheMapDrawsTheLoadedRoutesAndEvents() {
            var form = NewForm();
            // The map is shown before the folder loads, so this checks that loading sends routes
            // and markers to a map page that is already open.
            form.ShowMapPanel();
            LoadFolder();
            Assert.Contains(form.Settings.OpenLayersTileURL, form.mapWindow.Browser.DocumentText);
            var calls = form.mapWindow.Browser.Document.Calls;
            // A's three samples become one AddRoute call. Its first argument lists the points as
            // [longitude, latitude] pairs.
            Assert.Contains(calls, c => c.Key == "AddRoute" && ((string)c.Value[0]).Contains("[139.5,35.5],[139.6,35.6],[139.7,35.7]"));
            // Event markers carry the kind event as the fourth argument and the event index, 0
            // then 1, as the fifth.
            Assert.Equal(new object[] { 0, 1 }, calls.Where(c => c.Key == "AddMarker" && (string)c.Value[3] == "event").Select(c => c.Value[4]));
        }

        [Fact]
        public void AnEventMarkerClickPlaysTheEventsVideo() {
            var form = LoadFolder();
            // The marker id is the event index as text, so 1 plays the second event's file, B.mp4.
            // The non-numeric id x changes nothing.
            form.OnEventMarkerClick("1");
            Assert.Equal(PathOf("DCIM/sub/B.mp4"), form.player.CurrentFile);
            form.OnEventMarkerClick("x");
            Assert.Equal(PathOf("DCIM/sub/B.mp4"), form.player.CurrentFile);
        }

        [Fact]
        public void BackupCopiesTheRecordingsAndTheirCedFiles() {
            var form = LoadFolder();
            form.Settings.BackupPath = PathOf("backup/");
            // Backup receives the two videos, the picture and the source folder, and returns a
            // destination under BackupPath.
            var videos = new[] { "DCIM/A.MP4", "DCIM/sub/B.mp4" }.Select(v => form.GetVideoDCFInfo(PathOf(v))).ToList();
            var destination = new BackupWindow(videos, new[] { form.GetPictureDCFInfo(PathOf("DCIM/P.JPG")) }.ToList(), Folder).Backup();
            Assert.StartsWith(PathOf("backup/"), destination);
            // Each video's CED file is copied alongside it and the layout under the source folder
            // is kept, so DCIM/sub/B.CED lands at destination/DCIM/sub/B.CED.
            foreach (var file in new[] { "DCIM/A.MP4", "DCIM/A.CED", "DCIM/sub/B.mp4", "DCIM/sub/B.CED", "DCIM/P.JPG" }) {
                Assert.Equal(File.ReadAllBytes(PathOf(file)), File.ReadAllBytes(Path.Combine(destination, file)));
            }
        }

        [Fact]
        public void KmlAndKmzHoldTheRoutesAndEvents() {
            LoadFolder();
            var videos = new FileTreat().GetFileDictionary(Folder, FileTreat.LIST_TARGET.VIDEO);
            new DataCreate().GetDatasFromAllCed(ref videos, out var routes, out var events, out var fileStarts);
            // The same data is written once as KML and once as KMZ. The KMZ must be a zip whose
            // doc.kml matches the KML file exactly.
            new KmlCreate().CreateKml(PathOf("out.kml"), routes, events, false);
            new KmlCreate().CreateKml(PathOf("out.kmz"), routes, events, true);
            var kml = File.ReadAllText(PathOf("out.kml"));
            using (var zip = ZipFile.Read(PathOf("out.kmz")))
            using (var reader = new StreamReader(zip["doc.kml"].OpenReader())) {
                Assert.Equal(kml, reader.ReadToEnd());
            }
            var coordinates = XDocument.Parse(kml).Descendants().Where(e => e.Name.LocalName == "coordinates").Select(e => e.Value).ToList();
            // The two routes come first (A with three points, B with two), then one point per
            // event. Each coordinate is written as longitude,latitude,altitude with altitude 0.
            Assert.Equal(new[] { "139.5,35.5,0 139.6,35.6,0 139.7,35.7,0", "140.5,36.5,0 140.6,36.6,0", "139.6,35.6,0", "140.6,36.6,0" }, coordinates);
        }
    }
}
