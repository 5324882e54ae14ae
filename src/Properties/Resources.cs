/*
 * Exposes localized strings and embedded PNG images as static properties whose names are the
 * resource keys. Each property calls a helper with no argument, so CallerMemberName fills in the
 * property's own name as the key. Renaming a property therefore changes which resource it reads.
 * Strings come from the ResourceManager for the current UI culture. Bitmaps are read from the
 * manifest stream MPlayer_FormVer.Resources.<name>.png. Nothing is cached: every property access
 * does a fresh lookup, and every bitmap access builds a new Bitmap.
 */
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MPlayer_FormVer.Properties {
    /// <summary>
    /// 文字列 (Resources.restext, Resources.ja.restext) と画像 (Resources/*.png) のリソース
    /// </summary>
    internal static class Resources {
        /// <summary>
        /// The base name is the manifest name of the neutral .resources. The ResourceManager also
        /// uses it to find culture-specific sets such as ja in satellite assemblies, falling back
        /// to the neutral set for keys a culture lacks.
        /// </summary>
        internal static readonly ResourceManager ResourceManager = new ResourceManager("MPlayer_FormVer.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>現在の UI カルチャの文字列</summary>
        private static string GetString([CallerMemberName] string name = null) {
            // CurrentUICulture is read on each call, so after the UI culture changes, later reads
            // return the new language without reloading anything. A key found in no culture gives
            // null.
            return ResourceManager.GetString(name);
        }

        /// <summary>埋め込まれた Resources/name.png</summary>
        private static Bitmap GetBitmap([CallerMemberName] string name = null) {
            // Manifest names are case-sensitive, so the property name must match the embedded file
            // name exactly. A name with no resource gives a null stream, which the Bitmap
            // constructor rejects with an exception. The stream is left open because a Bitmap
            // built from a stream needs it for the bitmap's whole lifetime. Each call returns a
            // new Bitmap owned by the caller.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("MPlayer_FormVer.Resources." + name + ".png"));
        }

        /// <summary>
        /// Each string property is its own key: STRING_MENU_FILE reads the resource
        /// STRING_MENU_FILE. The tests expect that key to give ファイル after switching to ja-JP.
        /// </summary>
        internal static string STRING_MENU_FILE => GetString();
        internal static string STRING_MENU_DISPLAY => GetString();
        internal static string STRING_MENU_SETTING => GetString();
        internal static string STRING_MENU_DRV_SETTING => GetString();
        internal static string STRING_MENU_LANGUAGE => GetString();
        internal static string STRING_SP_UNIT => GetString();
        internal static string STRING_MENU_ADAS_ICON => GetString();
        internal static string STRING_MENU_ADAS_ICON_ON => GetString();
        internal static string STRING_MENU_ADAS_ICON_OFF => GetString();
        internal static string STRING_MENU_METER => GetString();
        internal static string STRING_MENU_METER_ON => GetString();
        internal static string STRING_MENU_METER_OFF => GetString();
        internal static string STRING_MENU_HELP => GetString();
        internal static string STRING_MENU_BROWSE_FOLDER => GetString();
        internal static string STRING_MENU_BACKUP => GetString();
        internal static string STRING_MENU_EXPORTTOKMZ => GetString();
        internal static string STRING_MENU_EXIT_APP => GetString();
        internal static string STRING_SP_KMH => GetString();
        internal static string STRING_SP_MPH => GetString();
        internal static string STRING_MENU_ABOUT_APP => GetString();
        internal static string STRING_MENU_VIDEO_PLAYER_MODE => GetString();
        internal static string STRING_MENU_VIDEO_PLAYER_MODE_WMP => GetString();
        internal static string STRING_MENU_VIDEO_PLAYER_MODE_DSP => GetString();
        internal static string STRING_G => GetString();
        internal static string STRING_SP => GetString();
        internal static string STRING_SP_MILE => GetString();
        internal static string STRING_NO_FILE => GetString();
        internal static string STRING_ERROR_NO_DATA_LOADED => GetString();
        internal static string STRING_KMZ_FILTER => GetString();
        internal static string STRING_KML_CREATED => GetString();
        internal static string STRING_LOAD_FILE_COLLECT => GetString();
        internal static string STRING_LOAD_VIDEO_FILE_COLLECT => GetString();
        internal static string STRING_LOAD_PICTURE_FILE_COLLECT => GetString();
        internal static string STRING_LOAD_ROUTE_EVENT_COLLECT => GetString();
        internal static string STRING_LOAD_DISPLAY_PREPAR => GetString();
        internal static string STRING_LOAD_VIDEO_FILE_PREPAR => GetString();
        internal static string STRING_LOAD_PICTURE_FILE_PREPAR => GetString();
        internal static string STRING_LOAD_EVENT_PREPAR => GetString();
        internal static string STRING_LOAD_ENCRYPTION => GetString();
        internal static string STRING_LOAD_VIDEO_PLAY_PREPAR => GetString();
        internal static string STRING_PLAYLIST => GetString();
        internal static string STRING_TAB_VIDEO => GetString();
        internal static string STRING_TAB_PICTURE => GetString();
        internal static string STRING_TAB_EVENT => GetString();
        internal static string STRING_COL_NAME => GetString();
        internal static string STRING_COL_DATE => GetString();
        internal static string STRING_COL_VIDEO => GetString();
        internal static string STRING_PASSWORD => GetString();
        internal static string STRING_CANCEL => GetString();
        internal static string STRING_BROWSE => GetString();
        internal static string STRING_BACKUP_START => GetString();
        internal static string STRING_BACKUP_DONE => GetString();
        internal static string STRING_MAP => GetString();
        internal static string STRING_MAP_DETACH => GetString();
        internal static string STRING_MAP_ATTACH => GetString();
        internal static string STRING_MAP_HIDE => GetString();
        internal static string STRING_MAP_REFRESH => GetString();

        /// <summary>
        /// Images map to files the same way: bt_X1_2 loads MPlayer_FormVer.Resources.bt_X1_2.png,
        /// and meter_mile loads MPlayer_FormVer.Resources.meter_mile.png.
        /// </summary>
        internal static Bitmap bt_X1_2 => GetBitmap();
        internal static Bitmap bt_X1 => GetBitmap();
        internal static Bitmap bt_X2 => GetBitmap();
        internal static Bitmap bt_X4 => GetBitmap();
        internal static Bitmap bt_X8 => GetBitmap();
        internal static Bitmap bt_X16 => GetBitmap();
        internal static Bitmap bt_X1_2_press => GetBitmap();
        internal static Bitmap bt_X1_press => GetBitmap();
        internal static Bitmap bt_X2_press => GetBitmap();
        internal static Bitmap bt_X4_press => GetBitmap();
        internal static Bitmap bt_X8_press => GetBitmap();
        internal static Bitmap bt_X16_press => GetBitmap();
        internal static Bitmap CurrentPos => GetBitmap();
        internal static Bitmap CurrentPos_Disable => GetBitmap();
        internal static Bitmap fileStartMarker => GetBitmap();
        internal static Bitmap manual => GetBitmap();
        internal static Bitmap Accident => GetBitmap();
        internal static Bitmap Parking => GetBitmap();
        internal static Bitmap meter => GetBitmap();
        internal static Bitmap meter_mile => GetBitmap();
        internal static Bitmap needle => GetBitmap();
    }
}
