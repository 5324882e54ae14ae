using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.Drawling
{
    /// <summary>
    /// 地図ページ (OpenLayers 2) の生成と、ページのスクリプト関数の呼び出し
    /// </summary>
    public static class Maps
    {
        /// <summary>Number of rotated current-position images (5 degrees each)</summary>
        public const int MarkerDivision = 72;

        /// <summary>空のページ</summary>
        public static string CreateBlank()
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body></body></html>";
        }

        /// <summary>OpenLayers 2 の地図ページ (center を中心に表示)</summary>
        public static string CreateOpenLayers(LocationData center)
        {
            var settings = MainForm.Instance.Settings;
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\">"
                + "<style>html,body,#map{width:100%;height:100%;margin:0;padding:0;overflow:hidden}</style>"
                + "<script src=\"" + WebUtility.HtmlEncode(settings.MapURL) + "\"></script></head><body><div id=\"map\"></div><script>\n"
                + "var map,routeLayer,markerLayer,currentLayer,currentMarker,markers=[],disabled=[];\n"
                + "function parse(s){return window.JSON?JSON.parse(s):eval('('+s+')');}\n"
                + "function ll(lon,lat){return new OpenLayers.LonLat(parseFloat(lon),parseFloat(lat)).transform(new OpenLayers.Projection('EPSG:4326'),map.getProjectionObject());}\n"
                + "function icon(b64,centred){var ic=new OpenLayers.Icon('data:image/png;base64,'+b64,new OpenLayers.Size(32,32),null,"
                + "function(s){return new OpenLayers.Pixel(-s.w/2,centred?-s.h/2:-s.h);});"
                + "var im=new Image();im.onload=function(){ic.setSize(new OpenLayers.Size(im.width,im.height));};im.src=ic.url;return ic;}\n"
                + "function RemoveLayers(){if(!map)return;var ls=[routeLayer,markerLayer,currentLayer];"
                + "for(var i=0;i<ls.length;i++){if(ls[i]){map.removeLayer(ls[i]);ls[i].destroy();}}"
                + "routeLayer=markerLayer=currentLayer=currentMarker=null;}\n"
                + "function CreatePositionLayers(){if(!map)return;RemoveLayers();"
                + "routeLayer=new OpenLayers.Layer.Vector('Route',{style:{strokeColor:'#0033ff',strokeWidth:4,strokeOpacity:0.7}});"
                + "markerLayer=new OpenLayers.Layer.Markers('Events');currentLayer=new OpenLayers.Layer.Markers('Current');"
                + "map.addLayers([routeLayer,markerLayer,currentLayer]);}\n"
                + "function SetMapCenter(lon,lat){if(map)map.setCenter(ll(lon,lat));}\n"
                + "function AddRoute(json){if(!routeLayer)return;var c=parse(json),pts=[];"
                + "for(var i=0;i<c.length;i++){var p=ll(c[i][0],c[i][1]);pts.push(new OpenLayers.Geometry.Point(p.lon,p.lat));}"
                + "if(pts.length>1)routeLayer.addFeatures([new OpenLayers.Feature.Vector(new OpenLayers.Geometry.LineString(pts))]);}\n"
                + "function AddMarker(lon,lat,b64,kind,index){if(!markerLayer)return;var m=new OpenLayers.Marker(ll(lon,lat),icon(b64,false));"
                + "m.events.register('click',m,function(){if(kind=='event')window.external.OnEventMarkerClick(String(index));"
                + "else if(kind=='file')window.external.OnFileMarkerClick(String(index));});markerLayer.addMarker(m);}\n"
                + "function LoadCurrentMarker(m,d){markers=parse(m);disabled=parse(d);}\n"
                + "function MoveCurrentMarker(lon,lat,idx,enabled){if(!currentLayer)return;"
                + "var on=enabled===true||String(enabled).toLowerCase()=='true',b64=(on?markers:disabled)[parseInt(idx,10)];if(!b64)return;"
                + "if(!currentMarker){if(!on)return;currentMarker=new OpenLayers.Marker(ll(lon,lat),icon(b64,true));currentLayer.addMarker(currentMarker);return;}"
                + "currentMarker.setUrl('data:image/png;base64,'+b64);if(on){currentMarker.lonlat=ll(lon,lat);currentLayer.drawMarker(currentMarker);}}\n"
                + "if(window.OpenLayers){map=new OpenLayers.Map('map');"
                + "map.addLayer(new OpenLayers.Layer.OSM('OSM','" + JsEscape(settings.OpenLayersTileURL) + "'));"
                + "map.setCenter(ll(" + Num(center.Longitude) + "," + Num(center.Latitude) + ")," + settings.MapZoomLv.ToString(CultureInfo.InvariantCulture) + ");}\n"
                + "</script></body></html>";
        }

        /// <summary>経路・マーカーのレイヤーを削除する</summary>
        public static void RemoveLayers(WebBrowser browser)
        {
            Invoke(browser, "RemoveLayers");
        }

        /// <summary>経路・イベント・現在位置のレイヤーを作成する</summary>
        public static void CreatePositionLayers(WebBrowser browser)
        {
            Invoke(browser, "CreatePositionLayers");
        }

        /// <summary>地図の中心を移動する</summary>
        public static void SetMapCenter(LocationData center, WebBrowser browser)
        {
            if (center == null) return;
            Invoke(browser, "SetMapCenter", Num(center.Longitude), Num(center.Latitude));
        }

        /// <summary>経路 (有効な点のみ)、イベントマーカー、ファイル開始マーカーを追加する</summary>
        public static void AddLayersToMap(List<LocationDataSet> routes, List<EventData> events, List<EventData> fileStarts, WebBrowser browser)
        {
            foreach (var route in routes ?? new List<LocationDataSet>())
            {
                var points = (route?.Datas ?? new List<LocationData>()).Where(d => d != null && d.IsValid).ToList();
                if (points.Count == 0) continue;
                var json = "[" + string.Join(",", points.Select(d => "[" + Num(d.Longitude) + "," + Num(d.Latitude) + "]")) + "]";
                Invoke(browser, "AddRoute", json);
            }

            if (fileStarts != null)
            {
                foreach (var start in fileStarts)
                {
                    if (start?.Location == null || !start.Location.IsValid) continue;
                    Invoke(browser, "AddMarker", Num(start.Location.Longitude), Num(start.Location.Latitude),
                        MainForm.Instance.FileStartMarkerB64, "file", start.FileIndex);
                }
            }

            if (events != null)
            {
                var images = MainForm.Instance.EventMarkerB64;
                for (int i = 0; i < events.Count; i++)
                {
                    var ev = events[i];
                    if (ev?.Location == null || !ev.Location.IsValid) continue;
                    if (images == null || ev.Type < 0 || ev.Type >= images.Count || string.IsNullOrEmpty(images[ev.Type])) continue;
                    Invoke(browser, "AddMarker", Num(ev.Location.Longitude), Num(ev.Location.Latitude), images[ev.Type], "event", i);
                }
            }
        }

        /// <summary>現在位置マーカーの回転画像 (有効・無効 各72枚) をページに渡す</summary>
        public static void LoadCurrentMarker(List<string> markers, List<string> disabled, WebBrowser browser)
        {
            Invoke(browser, "LoadCurrentMarker", JsonArray(markers), JsonArray(disabled));
        }

        /// <summary>
        /// 現在位置マーカーを移動する。画像は方位/5度の番号、測位無効時は無効画像で位置はそのまま
        /// </summary>
        public static void MoveCurrentMarker(LocationData location, WebBrowser browser)
        {
            if (location == null) return;
            int index = ((int)(location.Direction / 5) % MarkerDivision + MarkerDivision) % MarkerDivision;
            Invoke(browser, "MoveCurrentMarker", Num(location.Longitude), Num(location.Latitude), index, location.IsValid);
        }

        private static void Invoke(WebBrowser browser, string name, params object[] args)
        {
            if (browser?.Document == null) return;
            try
            {
                browser.Document.InvokeScript(name, args);
            }
            catch (Exception e)
            {
                MainForm.Log?.Write($"Maps.{name}: {e.Message}");
            }
        }

        private static string Num(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string JsEscape(string text)
        {
            return (text ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("</", "<\\/");
        }

        private static string JsonArray(IEnumerable<string> items)
        {
            var sb = new StringBuilder("[");
            foreach (var item in items ?? Enumerable.Empty<string>())
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append('"').Append((item ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
            }
            return sb.Append(']').ToString();
        }
    }
}
