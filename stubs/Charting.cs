// A small stand-in for the .NET chart control, because Mono's DataVisualization throws
// NotImplementedException. Only what this project calls is here.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum GradientStyle { None, LeftRight }
    public enum AxisEnabled { Auto, True, False }
    public enum AxisType { Primary, Secondary }

    /// <summary>A list that reports Add and Clear (to repaint the chart).</summary>
    public class ChartItems<T> : Collection<T>
    {
        readonly Action<T> changed;
        internal ChartItems(Action<T> changed) { this.changed = changed; }
        protected override void InsertItem(int i, T item) { base.InsertItem(i, item); changed(item); }
        protected override void ClearItems() { base.ClearItems(); changed(default(T)); }
    }

    public class DataPoint
    {
        public DataPoint(double x, double y) { XValue = x; YValues = new[] { y }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class Series
    {
        bool enabled = true;
        internal Chart Owner;
        public Series() => Points = new ChartItems<DataPoint>(p => Owner?.Invalidate());
        public Color Color { get; set; }
        public AxisType YAxisType { get; set; }
        public ChartItems<DataPoint> Points { get; }
        public bool Enabled { get => enabled; set { enabled = value; Owner?.Invalidate(); } }
        /// <summary>X of each point: its XValue, or i + 1 when every X is 0.</summary>
        internal double[] Xs()
        {
            bool byIndex = Points.All(p => p.XValue == 0);
            return Points.Select((p, i) => byIndex ? i + 1.0 : p.XValue).ToArray();
        }
    }

    public class ChartArea
    {
        internal Chart Owner;
        public ChartArea() { AxisX = new Axis(this, 0); AxisY = new Axis(this, 1); AxisY2 = new Axis(this, 2); }
        public Color BackColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Axis AxisY2 { get; }
    }

    public class Axis
    {
        readonly ChartArea area;
        readonly int kind; // 0: X, 1: Y, 2: Y2
        internal Axis(ChartArea area, int kind) { this.area = area; this.kind = kind; }
        /// <summary>NaN = automatic.</summary>
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; } = double.NaN;
        public AxisEnabled Enabled { get; set; }
        public string Title { get; set; }

        /// <summary>Pixel offset of a value inside the chart (horizontal for X, vertical for Y).</summary>
        public double ValueToPixelPosition(double value) => Mapper()(value);

        internal Func<double, double> Mapper()
        {
            var c = area.Owner ?? throw new InvalidOperationException("The chart area is not on a chart.");
            var ser = c.Series.Where(s => kind == 0 || (s.YAxisType == AxisType.Secondary) == (kind == 2));
            var v = (kind == 0 ? ser.SelectMany(s => s.Xs()) : ser.SelectMany(s => s.Points.Select(p => p.YValues[0]))).ToList();
            double lo = v.Count > 0 ? v.Min() : kind == 0 ? 1 : 0, hi = v.Count > 0 ? v.Max() : lo;
            if (kind > 0) { lo = Math.Min(lo, 0); hi = Math.Max(hi, 0); } // Y axes start from zero
            if (!double.IsNaN(Minimum)) lo = Minimum;
            if (!double.IsNaN(Maximum)) hi = Maximum;
            if (!(hi > lo)) hi = lo + 1;
            var r = c.PlotRect;
            if (kind == 0) return x => r.Left + (x - lo) / (hi - lo) * r.Width;
            return y => r.Bottom - (y - lo) / (hi - lo) * r.Height;
        }
    }

    public class Chart : Control
    {
        public Chart()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            Series = new ChartItems<Series>(s => { if (s != null) s.Owner = this; Invalidate(); });
            ChartAreas = new ChartItems<ChartArea>(a => { if (a != null) a.Owner = this; Invalidate(); });
        }
        public ChartItems<Series> Series { get; }
        public ChartItems<ChartArea> ChartAreas { get; }

        /// <summary>The client area less margins for the Y axis titles.</summary>
        internal Rectangle PlotRect => new Rectangle(45, 10, Math.Max(1, ClientSize.Width - 90), Math.Max(1, ClientSize.Height - 20));

        /// <summary>
        /// Unlike the .NET Chart, which draws every chart area with grid lines, axis labels and
        /// each series' chart type, this stub paints only ChartAreas[0]. It draws that area's
        /// background, the Y and Y2 titles, and each enabled series with two or more points as a
        /// 2-pixel line.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            var a = ChartAreas[0];
            var g = e.Graphics;
            var r = PlotRect;
            using (Brush b = a.BackGradientStyle == GradientStyle.LeftRight
                ? new LinearGradientBrush(r, a.BackColor, a.BackSecondaryColor, LinearGradientMode.Horizontal)
                : (Brush)new SolidBrush(a.BackColor))
                g.FillRectangle(b, r);
            DrawTitle(g, a.AxisY, new Rectangle(0, r.Top, r.Left, r.Height));
            DrawTitle(g, a.AxisY2, new Rectangle(r.Right, r.Top, ClientSize.Width - r.Right, r.Height));
            var fx = a.AxisX.Mapper();
            var fy = new[] { a.AxisY.Mapper(), a.AxisY2.Mapper() };
            g.SetClip(r);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var s in Series.Where(s => s.Enabled && s.Points.Count > 1))
            {
                var xs = s.Xs();
                var pts = s.Points.Select((p, i) => new PointF((float)fx(xs[i]), (float)fy[(int)s.YAxisType](p.YValues[0])));
                using (var pen = new Pen(s.Color, 2)) g.DrawLines(pen, pts.ToArray());
            }
        }

        void DrawTitle(Graphics g, Axis axis, Rectangle r)
        {
            if (axis.Enabled == AxisEnabled.False || string.IsNullOrEmpty(axis.Title)) return;
            using (var b = new SolidBrush(ForeColor))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(axis.Title, Font, b, r, sf);
        }
    }
}
