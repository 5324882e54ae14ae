/*
 * Adds a 6-pixel strip along the bottom of the trackbar and paints an orange-red mark on it for
 * each ADAS record. Setting either property repaints the strip.
 */
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.Plugin {
    /// <summary>
    /// ADAS 警告の位置に印を付けるトラックバー
    /// </summary>
    public class AdasTrackBar : TrackBar {
        private ADASData[] adasHappen = new ADASData[0];
        private bool adasDisplay = true;
        private readonly Panel marks = new Panel { Dock = DockStyle.Bottom, Height = 6 };

        public AdasTrackBar() {
            marks.Paint += Marks_Paint;
            Controls.Add(marks);
        }

        public ADASData[] AdasHappen {
            get { return adasHappen; }
            set { adasHappen = value; marks.Invalidate(); }
        }

        public bool AdasDisplay {
            get { return adasDisplay; }
            set { adasDisplay = value; marks.Invalidate(); }
        }

        /// <summary>警告ごとに Time / Maximum の位置へ印を描く</summary>
        private void Marks_Paint(object sender, PaintEventArgs e) {
            // A Maximum of zero or less would divide by zero, so no marks are drawn.
            if (!adasDisplay || Maximum <= 0) return;
            var margin = 13;
            foreach (var adas in adasHappen) {
                // Marks sit between 13-pixel margins. With a 226-pixel strip, Maximum 3000 and
                // Time 1500, x = 13 + 200 * 1500 / 3000 = 113, and the 3-pixel mark covers 112 to
                // 114.
                var x = margin + (int)((marks.Width - 2 * margin) * adas.Time / Maximum);
                e.Graphics.FillRectangle(Brushes.OrangeRed, x - 1, 0, 3, marks.Height);
            }
        }
    }
}
