/*
 * Shows one picture in a borderless black window, scaled to fit with its aspect ratio kept, and
 * can show a zoomed part of it. LoadImage decrypts and decodes the file into an owned bitmap.
 * TrimImage works out which source rectangle to draw and where to draw it, and OnPaint only draws
 * those two rectangles. Resizing recomputes them for the whole picture, and double-click asks the
 * main form to toggle full screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer.ChildForms {
    /// <summary>
    /// 画像を1枚表示する枠なしウィンドウ
    /// </summary>
    public class PictureWindow : Form {
        /// <summary>
        /// Owned copy that each LoadImage disposes and replaces; null when nothing readable is
        /// loaded.
        /// </summary>
        internal Image image;
        /// <summary>
        /// Part of the image to draw, in image pixels.
        /// </summary>
        private RectangleF source;
        /// <summary>
        /// Where that part is drawn, centred in the client area.
        /// </summary>
        private Rectangle destination;

        /// <summary>全画面表示中</summary>
        public bool FullScreen { get; set; }

        public PictureWindow() {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.Black;
            DoubleBuffered = true;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// 画像を読み込む。読めない画像は何も表示せずログに残す
        /// </summary>
        public void LoadImage(string path) {
            image?.Dispose();
            image = null;
            try {
                using (var stream = Decrypt.Open(path))
                using (var loaded = Image.FromStream(stream)) {
                    // A new Bitmap is copied out so the picture stays valid after the stream and
                    // the decoded image are disposed.
                    image = new Bitmap(loaded);
                }
            } catch (Exception e) {
                MainForm.Log.Write("LoadImage {0}: {1}", path, e.Message);
            }
            // Runs even when loading failed, so the window repaints empty instead of keeping the
            // previous picture.
            SetDrawPosition();
        }

        /// <summary>
        /// 縦横比を保ったまま画像全体をクライアント領域に合わせる
        /// </summary>
        public void SetDrawPosition() {
            TrimImage(1, 0.5, 0.5);
        }

        /// <summary>
        /// 画像の 1/scale の大きさの部分を、中心 (centerX, centerY) (0〜1) の周りで表示する
        /// </summary>
        public void TrimImage(double scale, double centerX, double centerY) {
            if (image != null) {
                var w = image.Width / scale;
                var h = image.Height / scale;
                // Clamps the visible part inside the image. With width 1000, scale 2 and centerX
                // 0.9, w is 500 and the wanted left edge of 650 is pulled back to 500.
                var x = Math.Max(0, Math.Min(image.Width - w, image.Width * centerX - w / 2));
                var y = Math.Max(0, Math.Min(image.Height - h, image.Height * centerY - h / 2));
                source = new RectangleF((float)x, (float)y, (float)w, (float)h);
                // Largest factor that fits both ways. A 500x400 part in an 800x600 client gives
                // min(1.6, 1.5) = 1.5, so it is drawn 750x600 at x 25, y 0.
                var fit = Math.Min(ClientSize.Width / w, ClientSize.Height / h);
                destination = new Rectangle((int)(ClientSize.Width - w * fit) / 2, (int)(ClientSize.Height - h * fit) / 2, (int)(w * fit), (int)(h * fit));
            }
            // Invalidates even with no image, so the black background is repainted.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (image != null) e.Graphics.DrawImage(image, destination, source, GraphicsUnit.Pixel);
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            SetDrawPosition();
        }

        /// <summary>全画面なら動画の場所に戻し、そうでなければ全画面にする</summary>
        protected override void OnDoubleClick(EventArgs e) {
            base.OnDoubleClick(e);
            if (FullScreen) MainForm.Instance.AttachPictureboxToWindow(true);
            else MainForm.Instance.DetachPictureboxFromWindow();
        }
    }
}
