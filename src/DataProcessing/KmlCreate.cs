/*
 * Builds a KML 2.2 document from recorded routes and events, then writes it either as a plain .kml
 * file or as a KMZ zip. CreateKml puts every Placemark into one Document with the Placemark and
 * Coordinates helpers, serializes it once, and lets isKmz choose the output form.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.DataProcessing {
    /// <summary>
    /// ルートとイベントを KML / KMZ に書き出す
    /// </summary>
    public class KmlCreate {
        private static readonly XNamespace kml = "http://www.opengis.net/kml/2.2";

        /// <summary>
        /// ルートごとに LineString、位置のあるイベントごとに Point の Placemark。KMZ は doc.kml を入れた zip
        /// </summary>
        public void CreateKml(string file, List<LocationDataSet> routes, List<EventData> events, bool isKmz) {
            var document = new XElement(kml + "Document",
                routes.Select(r => Placemark(System.IO.Path.GetFileName(r.Path), new XElement(kml + "LineString",
                    new XElement(kml + "coordinates", string.Join(" ", r.Datas.Where(d => d.IsValid).Select(Coordinates)))))),
                events.Where(e => e.Location.IsValid).Select(e => Placemark("Event " + e.Type + " " + e.Location.Time.ToString("yyyy/MM/dd HH:mm:ss"),
                    new XElement(kml + "Point", new XElement(kml + "coordinates", Coordinates(e.Location))))));
            var text = new XDocument(new XElement(kml + "kml", document)).ToString();
            if (isKmz) {
                using (var zip = new ZipFile()) {
                    zip.AddEntry("doc.kml", text, Encoding.UTF8);
                    zip.Save(file);
                }
            } else {
                System.IO.File.WriteAllText(file, text, Encoding.UTF8);
            }
        }

        private static XElement Placemark(string name, XElement geometry) {
            return new XElement(kml + "Placemark", new XElement(kml + "name", name), geometry);
        }

        private static string Coordinates(LocationData data) {
            // KML wants longitude,latitude,altitude, and altitude is fixed at 0. The invariant
            // culture keeps a period as the decimal separator, so 139.7 and 35.6 give
            // "139.7,35.6,0".
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},0", data.Longitude, data.Latitude);
        }
    }
}
