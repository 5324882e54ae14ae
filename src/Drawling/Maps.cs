/*
 * Generates an HTML page that hosts an OpenLayers 2 map with OSM tiles and a set of script
 * functions, then drives the page from C# through Document.InvokeScript. The page keeps its layers
 * and the current marker's images in script globals, so calls need an order. Load the page first,
 * and call CreatePositionLayers before adding routes or markers. Call LoadCurrentMarker before
 * MoveCurrentMarker. To clear the map, call RemoveLayers, then CreatePositionLayers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.Drawling {
    /// <summary>
    /// 地図ページ (OpenLayers 2) の生成と、ページのスクリプト関数の呼び出し
    /// </summary>
    public static class Maps {
        /// <summary>空のページ</summary>
        public static string CreateBlank() {
            return "<html><body></body></html>";
        }

        /// <summary>center を中心にした OpenLayers 2 の地図ページ</summary>
        public static string CreateOpenLayers(LocationData center) {
            var settings = MainForm.Instance.Settings;
            // ll converts longitude/latitude (EPSG:4326) into the map's projection, and every
            // position passed to the page goes through it. Marker clicks call window.external,
            // which reaches the browser's ObjectForScripting with the index as a string.
            return "<html><head><style>html,body,#map{width:100%;height:100%;margin:0}</style><script src=\"" + settings.MapURL + "\"></script></head>"
                + "<body><div id=\"map\"></div><script>\n"
                + "var map,routes,marks,current,marker,images=[],disabled=[];\n"
                + "function ll(lon,lat){return new OpenLayers.LonLat(lon,lat).transform(new OpenLayers.Projection('EPSG:4326'),map.getProjectionObject());}\n"
                + "function icon(b64){return new OpenLayers.Icon('data:image/png;base64,'+b64,new OpenLayers.Size(32,32));}\n"
                + "function RemoveLayers(){[routes,marks,current].forEach(function(l){if(l)map.removeLayer(l);});routes=marks=current=marker=null;}\n"
                + "function CreatePositionLayers(){routes=new OpenLayers.Layer.Vector('route');marks=new OpenLayers.Layer.Markers('events');"
                + "current=new OpenLayers.Layer.Markers('current');map.addLayers([routes,marks,current]);}\n"
                + "function SetMapCenter(lon,lat){map.setCenter(ll(lon,lat));}\n"
                + "function AddRoute(json){var pts=JSON.parse(json).map(function(c){var p=ll(c[0],c[1]);return new OpenLayers.Geometry.Point(p.lon,p.lat);});"
                + "routes.addFeatures([new OpenLayers.Feature.Vector(new OpenLayers.Geometry.LineString(pts),null,{strokeColor:'#0033ff',strokeWidth:4})]);}\n"
                + "function AddMarker(lon,lat,b64,kind,index){var m=new OpenLayers.Marker(ll(lon,lat),icon(b64));m.events.register('click',m,function(){"
                + "if(kind=='event')window.external.OnEventMarkerClick(''+index);else window.external.OnFileMarkerClick(''+index);});marks.addMarker(m);}\n"
                + "function LoadCurrentMarker(m,d){images=JSON.parse(m);disabled=JSON.parse(d);}\n"
                + "function MoveCurrentMarker(lon,lat,index,valid){var b64=(valid?images:disabled)[index];"
                + "if(!marker){marker=new OpenLayers.Marker(ll(lon,lat),icon(b64));current.addMarker(marker);}"
                + "marker.setUrl('data:image/png;base64,'+b64);if(valid){marker.lonlat=ll(lon,lat);current.drawMarker(marker);}}\n"
                + "map=new OpenLayers.Map('map');map.addLayer(new OpenLayers.Layer.OSM('OSM','" + settings.OpenLayersTileURL + "'));"
                + "map.setCenter(ll(" + Num(center.Longitude) + "," + Num(center.Latitude) + ")," + settings.MapZoomLv + ");\n"
                + "</script></body></html>";
        }

        public static void RemoveLayers(WebBrowser browser) {
            browser.Document.InvokeScript("RemoveLayers", new object[0]);
        }

        public static void CreatePositionLayers(WebBrowser browser) {
            browser.Document.InvokeScript("CreatePositionLayers", new object[0]);
        }

        public static void SetMapCenter(LocationData center, WebBrowser browser) {
            browser.Document.InvokeScript("SetMapCenter", new object[] { Num(center.Longitude), Num(center.Latitude) });
        }

        /// <summary>
        /// ルートごとに有効な点を結ぶ線、イベントとファイル開始のマーカーを追加する
        /// </summary>
        public static void AddLayersToMap(List<LocationDataSet> routes, List<EventData> events, List<EventData> fileStarts, WebBrowser browser) {
            foreach (var route in routes) {
                // Invalid points are dropped and each route is sent as a JSON array of [lon, lat]
                // pairs, e.g. "[[139.7,35.6],[139.8,35.7]]"; a route with no valid point sends
                // "[]".
                var points = route.Datas.Where(d => d.IsValid).Select(d => "[" + Num(d.Longitude) + "," + Num(d.Latitude) + "]");
                browser.Document.InvokeScript("AddRoute", new object[] { "[" + string.Join(",", points) + "]" });
            }
            for (var i = 0; i < events.Count; i++) {
                // i stays the position in the full events list even when invalid entries are
                // skipped, so the click callback's index maps back into events.
                if (events[i].Location.IsValid) AddMarker(events[i].Location, MainForm.Instance.EventMarkerB64[events[i].Type], "event", i, browser);
            }
            foreach (var start in fileStarts) {
                // File-start markers report FileIndex, so their click callback names a file rather
                // than a position in fileStarts.
                AddMarker(start.Location, MainForm.Instance.FileStartMarkerB64, "file", start.FileIndex, browser);
            }
        }

        /// <summary>現在位置マーカーの回転画像 (有効・無効 各72枚) をページに渡す</summary>
        public static void LoadCurrentMarker(List<string> markers, List<string> disabled, WebBrowser browser) {
            // Both lists reach the page as JSON string arrays, which the page indexes by the
            // number MoveCurrentMarker computes.
            browser.Document.InvokeScript("LoadCurrentMarker", new object[] { "[\"" + string.Join("\",\"", markers) + "\"]", "[\"" + string.Join("\",\"", disabled) + "\"]" });
        }

        /// <summary>
        /// 現在位置マーカーを移動する。画像は方位 / 5 番目、測位なしは無効画像で位置はそのまま
        /// </summary>
        public static void MoveCurrentMarker(LocationData location, WebBrowser browser) {
            // The image index is the direction in 5 degree steps modulo 72, so 123.4 gives 24 and
            // 360 wraps to 0. When IsValid is false, the page shows the disabled image and leaves
            // the marker where it was. The first call is the exception: it creates the marker at
            // the given position.
            browser.Document.InvokeScript("MoveCurrentMarker", new object[] { Num(location.Longitude), Num(location.Latitude), (int)(location.Direction / 5) % 72, location.IsValid });
        }

        private static void AddMarker(LocationData location, string image, string kind, int index, WebBrowser browser) {
            browser.Document.InvokeScript("AddMarker", new object[] { Num(location.Longitude), Num(location.Latitude), image, kind, index });
        }

        private static string Num(double value) {
            // Invariant formatting keeps a period as the decimal separator, which the script text
            // and the JSON need; a comma would split one number into two.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
