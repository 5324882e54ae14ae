/*
 * Static bitmap helpers that encode an image to Base64, rotate, scale and layer bitmaps, and draw
 * a G-scope. The bitmap helpers return a new image and leave their input unchanged, so the caller
 * owns and disposes the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.Drawling {
    /// <summary>
    /// 画像の変換・合成
    /// </summary>
    public static class ImageProcess {
        /// <summary>画像を Base64 にする。format が null なら画像自身の形式</summary>
        public static string GetBase64FromImage(Image image, ImageFormat format) {
            using (var stream = new MemoryStream()) {
                // Saving into memory and taking the whole buffer gives the encoded file bytes in
                // the chosen format.
                image.Save(stream, format ?? image.RawFormat);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>中心を軸に回転した同じ大きさの画像</summary>
        public static Bitmap RotateBmp(Bitmap bmp, float degrees) {
            var rotated = new Bitmap(bmp.Width, bmp.Height);
            using (var g = Graphics.FromImage(rotated)) {
                // The origin moves to the center, the drawing rotates, then the origin moves back,
                // which turns the image about its center. Corners rotated outside the same-size
                // canvas are cut off.
                g.TranslateTransform(bmp.Width / 2f, bmp.Height / 2f);
                g.RotateTransform(degrees);
                g.TranslateTransform(-bmp.Width / 2f, -bmp.Height / 2f);
                g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
            }
            return rotated;
        }

        /// <summary>指定サイズに拡大縮小したコピー</summary>
        public static Bitmap Resource2Bitmap(Bitmap bmp, Size size) {
            return new Bitmap(bmp, size);
        }

        /// <summary>bmp の上に overlays を重ねたコピー</summary>
        public static Bitmap OverlayBmp(Bitmap bmp, Bitmap[] overlays) {
            var result = new Bitmap(bmp);
            using (var g = Graphics.FromImage(result)) {
                // Each overlay is stretched to the base size and drawn in array order, so later
                // overlays cover earlier ones wherever they are opaque.
                foreach (var overlay in overlays) g.DrawImage(overlay, 0, 0, result.Width, result.Height);
            }
            return result;
        }

        /// <summary>
        /// maxG/2 と maxG の円、十字線、datas[index] の X/Y の点を描いたスコープ画像
        /// </summary>
        public static Bitmap GetScopeImage(ChartData[] datas, int index, double maxG, Size size) {
            // Each side is clamped to at least 1 pixel, so a collapsed panel size still yields a
            // valid Bitmap.
            var bmp = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            // r is the outer ring's radius with a 2 pixel margin; for 180x180, r = 88 and the
            // center is (90, 90).
            var r = Math.Min(bmp.Width, bmp.Height) / 2f - 2;
            var cx = bmp.Width / 2f;
            var cy = bmp.Height / 2f;
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(Color.Gray)) {
                g.DrawEllipse(pen, cx - r, cy - r, 2 * r, 2 * r);
                g.DrawEllipse(pen, cx - r / 2, cy - r / 2, r, r);
                g.DrawLine(pen, cx - r, cy, cx + r, cy);
                g.DrawLine(pen, cx, cy - r, cx, cy + r);
                var x = cx + (float)(datas[index].XValue / maxG) * r;
                // maxG lands on the outer ring and Y is subtracted because screen Y grows
                // downward. For example, with maxG 0.5 and XValue 0.25, x = 90 + 0.5 × 88 = 134.
                var y = cy - (float)(datas[index].YValue / maxG) * r;
                g.FillEllipse(Brushes.Red, x - 4, y - 4, 8, 8);
            }
            return bmp;
        }
    }
}
