/*
 * Keeps named, colored series of integer X and double Y values and draws them with grid, axes and
 * a legend, as joined lines or grouped bars. Callers create series, add batches of points and
 * scroll by dropping points from the front; each such change and most property setters call
 * Changed, which repaints unless AutoRepaint is off. Screen, bitmap and metafile output share one
 * paint routine: it takes the X range from the overridable GetXRange, the Y range in linear or
 * log10 units, builds data-to-pixel mappings, then draws axes, the clipped data and overlay, and
 * the legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Chart
{
    #region Types

    /// <summary>
    /// Chooses between PaintLines and PaintBars in PaintChart.
    /// </summary>
    public enum enumChartView
    {
        LinePlot,
        BarGraph
    }

    public enum enumChartMode
    {
        LinePlot,
        HistogramPlot
    }

    public class Point
    {
        public int X;
        public double Y;
    }

    /// <summary>
    /// Description passed to CreateSeries; only Name and Cl are copied into a new internal series.
    /// </summary>
    public class CSeries
    {
        public string Name;
        public Color Cl;
    }

    #endregion Types

    // Value chart: series of (timestamp, value) points with axes, drawn as lines or bars.
    public class Chart : UserControl
    {
        #region Fields

        /// <summary>
        /// X and Y are parallel lists: index i in both forms one point, and every method here adds
        /// or removes from both together so their lengths stay equal.
        /// </summary>
        private class Series
        {
            public string Name;
            public Color Cl;
            public List<int> X = new List<int>();
            public List<double> Y = new List<double>();
        }

        /// <summary>
        /// List position is the series index used by Add, the side-by-side order of bars and the
        /// legend order.
        /// </summary>
        private List<Series> m_Series = new List<Series>();
        private bool m_AutoRepaint = true;
        private bool m_Smoothing = false;
        private bool m_AxisYScale = true;
        private enumChartView m_ChartView = enumChartView.LinePlot;
        private string m_AxisXUnits = "cnts";
        /// <summary>
        /// m_Min and m_Max are used only when auto range is off; in log mode they are raw values
        /// that GetYRange turns into decades.
        /// </summary>
        private bool m_AxisYAutoRange = true;
        private double m_Min = 0;
        private double m_Max = 500;

        /// <summary>
        /// Pixels kept free around the plot: Y labels on the left, the legend on top, X labels and
        /// the units text below.
        /// </summary>
        private const int MarginLeft = 60, MarginRight = 20, MarginTop = 22, MarginBottom = 32;

        #endregion Fields

        public Chart()
        {
            // Double buffering with all painting in WM_PAINT avoids flicker; ResizeRedraw repaints
            // the whole control on resize because the layout depends on its size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        #region Properties

        // false holds painting while a batch of points is added
        public bool AutoRepaint
        {
            get { return m_AutoRepaint; }
            // Turning this back on does not repaint by itself; the next Changed call or an
            // explicit Invalidate does.
            set { m_AutoRepaint = value; }
        }

        // true: anti-aliased (high quality) drawing
        public bool Smoothing
        {
            get { return m_Smoothing; }
            set { m_Smoothing = value; Changed(); }
        }

        // true: linear Y axis, false: logarithmic
        public bool AxisYScale
        {
            get { return m_AxisYScale; }
            set { m_AxisYScale = value; Changed(); }
        }

        public enumChartView ChartView
        {
            get { return m_ChartView; }
            set { m_ChartView = value; Changed(); }
        }

        public string AxisXUnits
        {
            get { return m_AxisXUnits; }
            set { m_AxisXUnits = value; Changed(); }
        }

        public bool AxisYAutoRange
        {
            get { return m_AxisYAutoRange; }
            set { m_AxisYAutoRange = value; Changed(); }
        }

        public double Min
        {
            get { return m_Min; }
            set { m_Min = value; Changed(); }
        }

        public double Max
        {
            get { return m_Max; }
            set { m_Max = value; Changed(); }
        }

        #endregion Properties

        #region Series

        /// <summary>
        /// Appends to the existing series, so new indices follow the old ones; the new series start
        /// empty.
        /// </summary>
        public void CreateSeries(CSeries[] series)
        {
            foreach (CSeries s in series)
            {
                m_Series.Add(new Series { Name = s.Name, Cl = s.Cl });
            }
            Changed();
        }

        public void RemoveAllSeries()
        {
            m_Series.Clear();
            Changed();
        }

        /// <summary>
        /// Unlike RemoveAllSeries, keeps the series with their names and colors and only empties
        /// their points.
        /// </summary>
        public void ClearAllSeries()
        {
            foreach (Series s in m_Series)
            {
                s.X.Clear();
                s.Y.Clear();
            }
            Changed();
        }

        // Removes n points from the front of every series (scrolling)
        public void DelAllSeries(int n)
        {
            foreach (Series s in m_Series)
            {
                // Clamped so that asking for more points than a series holds empties it instead of
                // throwing.
                int k = Math.Min(n, s.X.Count);
                s.X.RemoveRange(0, k);
                s.Y.RemoveRange(0, k);
            }
            Changed();
        }

        // Points are copied: callers reuse the same Point objects
        public void Add(int series, Point[] points)
        {
            // An unknown series index is ignored without error.
            if (series < 0 || series >= m_Series.Count)
                return;
            foreach (Point p in points)
            {
                m_Series[series].X.Add(p.X);
                m_Series[series].Y.Add(p.Y);
            }
            Changed();
        }

        /// <summary>
        /// Length of the longest series; PaintBars divides the plot width by it.
        /// </summary>
        public int GetPointCountMax()
        {
            int max = 0;
            foreach (Series s in m_Series)
                max = Math.Max(max, s.X.Count);
            return max;
        }

        protected void Changed()
        {
            if (m_AutoRepaint)
                Invalidate();
        }

        #endregion Series

        #region Output

        public void DrawToBitmap(int w, int h, out Bitmap bmp)
        {
            // The caller owns the returned bitmap and must dispose it.
            bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                PaintChart(g, new Rectangle(0, 0, w, h));
            }
        }

        public void DrawToMetafile(int w, int h, EmfType emfType, out Metafile mf)
        {
            using (Bitmap tmp = new Bitmap(1, 1))
            using (Graphics gRef = Graphics.FromImage(tmp))
            {
                // A throwaway 1x1 bitmap supplies a reference device context for the metafile's
                // resolution; it is released before a Graphics is opened on the metafile itself.
                IntPtr hdc = gRef.GetHdc();
                mf = new Metafile(hdc, new Rectangle(0, 0, w, h), MetafileFrameUnit.Pixel, emfType);
                gRef.ReleaseHdc(hdc);
            }
            using (Graphics g = Graphics.FromImage(mf))
            {
                PaintChart(g, new Rectangle(0, 0, w, h));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintChart(e.Graphics, ClientRectangle);
        }

        #endregion Output

        #region Painting

        // X range of all drawn data; ChartFlag adds the flag samples
        protected virtual void GetXRange(ref double min, ref double max)
        {
            // Widens the range the caller passed in, so PaintChart seeds it with MaxValue/MinValue
            // and an empty chart leaves min above max.
            foreach (Series s in m_Series)
            {
                foreach (int x in s.X)
                {
                    min = Math.Min(min, x);
                    max = Math.Max(max, x);
                }
            }
        }

        // Drawn over the value series inside the plot area
        protected virtual void PaintOverlay(Graphics g, Rectangle plot, Func<double, float> mapX)
        {
        }

        // The one paint routine for screen, bitmap and metafile
        private void PaintChart(Graphics g, Rectangle r)
        {
            g.SmoothingMode = m_Smoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.TextRenderingHint = m_Smoothing ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
            using (SolidBrush bg = new SolidBrush(BackColor))
                g.FillRectangle(bg, r);

            Rectangle plot = new Rectangle(r.X + MarginLeft, r.Y + MarginTop,
                r.Width - MarginLeft - MarginRight, r.Height - MarginTop - MarginBottom);
            // A control too small for a 10x10 plot gets only its background.
            if (plot.Width < 10 || plot.Height < 10)
                return;

            double x0 = double.MaxValue, x1 = double.MinValue;
            GetXRange(ref x0, ref x1);
            // No points at all: a default X range of 0..100.
            if (x0 > x1)
            {
                x0 = 0;
                x1 = 100;
            }
            // A single X value would make the mapX divisor zero; for example X = 5 becomes the
            // range 4..6.
            if (x0 == x1)
            {
                x0 -= 1;
                x1 += 1;
            }
            double y0, y1;
            GetYRange(out y0, out y1);

            // mapX is linear in X; axisY maps axis units (values, or decades in log mode) to
            // pixels with Y growing upward; mapY first passes a data value through ScaleY.
            // Example: y0 = 0, y1 = 10, plot bottom 200, height 100: t = 5 maps to 150.
            Func<double, float> mapX = x => (float)(plot.Left + (x - x0) / (x1 - x0) * plot.Width);
            Func<double, float> axisY = t => (float)(plot.Bottom - (t - y0) / (y1 - y0) * plot.Height);
            Func<double, float> mapY = y => axisY(ScaleY(y, y0));

            PaintAxes(g, plot, x0, x1, y0, y1, mapX, axisY);

            // Clipping covers only the data and overlay; axes, labels and legend are drawn outside
            // the plot rectangle, and the saved state restores the previous clip.
            GraphicsState state = g.Save();
            g.SetClip(plot);
            if (m_ChartView == enumChartView.LinePlot)
                PaintLines(g, mapX, mapY);
            else
                PaintBars(g, plot, mapX, mapY, y0);
            PaintOverlay(g, plot, mapX);
            g.Restore(state);

            PaintLegend(g, plot);
        }

        // Y range in axis units (decades for the log scale)
        private void GetYRange(out double y0, out double y1)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            if (m_AxisYAutoRange)
            {
                foreach (Series s in m_Series)
                {
                    foreach (double y in s.Y)
                    {
                        // The log scale ignores zero and negative values when finding the range.
                        if (!m_AxisYScale && y <= 0)
                            continue;
                        lo = Math.Min(lo, y);
                        hi = Math.Max(hi, y);
                    }
                }
                // No usable values: 0..1 linear or 1..10 log.
                if (lo > hi)
                {
                    lo = m_AxisYScale ? 0 : 1;
                    hi = m_AxisYScale ? 1 : 10;
                }
            }
            else
            {
                lo = m_Min;
                hi = m_Max;
            }
            if (m_AxisYScale)
            {
                // a fixed range is kept as given, an automatic or empty one gets a margin
                double pad = 0;
                // Example: lo = 10, hi = 20 gives pad 0.5 and a range 9.5..20.5; flat data lo = hi
                // = 3 gives pad Max(1, 0.3) = 1 and 2..4.
                if (m_AxisYAutoRange || hi <= lo)
                {
                    pad = (hi - lo) * 0.05;
                    if (pad <= 0)
                        pad = Math.Max(1, Math.Abs(lo) * 0.1);
                }
                y0 = lo - pad;
                y1 = hi + pad;
            }
            else
            {
                // Whole decades around the data: lo = 0.5, hi = 300 give -1..3; a non-positive
                // bound falls back to 1 or 10.
                y0 = Math.Floor(Math.Log10(lo > 0 ? lo : 1));
                y1 = Math.Ceiling(Math.Log10(hi > 0 ? hi : 10));
                if (y1 <= y0)
                    y1 = y0 + 1;
            }
        }

        // Value to axis units; non-positive values sit at the bottom of the log scale
        private double ScaleY(double y, double y0)
        {
            if (m_AxisYScale)
                return y;
            // Non-positive values are placed at y0, the bottom of the log axis.
            return y > 0 ? Math.Log10(y) : y0;
        }

        /// <summary>
        /// Rounds range/maxTicks up to 1, 2, 5 or 10 times a power of ten. Example: range 23 with 5
        /// ticks gives raw 4.6, magnitude 1, step 5.
        /// </summary>
        private static double NiceStep(double range, int maxTicks)
        {
            double raw = range / Math.Max(1, maxTicks);
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double n = raw / mag;
            return mag * (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10);
        }

        private void PaintAxes(Graphics g, Rectangle plot, double x0, double x1, double y0, double y1,
            Func<double, float> mapX, Func<double, float> axisY)
        {
            using (Pen grid = new Pen(Color.Gainsboro))
            using (Pen axis = new Pen(Color.Black))
            using (SolidBrush text = new SolidBrush(ForeColor))
            using (StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
            {
                // Linear: a nice step with roughly one tick per 30 pixels. Log: a whole number of
                // decades, at least 1.
                double ys = m_AxisYScale ? NiceStep(y1 - y0, plot.Height / 30) : Math.Ceiling((y1 - y0) / Math.Max(1, plot.Height / 30));
                // The tiny tolerance keeps the last tick when repeated addition lands just above
                // y1.
                for (double t = Math.Ceiling(y0 / ys) * ys; t <= y1 + ys * 1e-9; t += ys)
                {
                    float py = axisY(t);
                    g.DrawLine(grid, plot.Left, py, plot.Right, py);
                    g.DrawLine(axis, plot.Left - 4, py, plot.Left, py);
                    double label = m_AxisYScale ? t : Math.Pow(10, t);
                    g.DrawString(label.ToString("G5"), Font, text, plot.Left - 5, py, right);
                    // Minor lines at 2..9 times the decade are drawn only in log mode with a
                    // one-decade step, and not above the top decade.
                    for (int m = 2; !m_AxisYScale && ys == 1 && m < 10 && t < y1; m++)
                    {
                        // minor log grid at 2..9 times the decade, labelled at 2 and 5
                        float pm = axisY(t + Math.Log10(m));
                        g.DrawLine(grid, plot.Left, pm, plot.Right, pm);
                        if (m == 2 || m == 5)
                            g.DrawString((label * m).ToString("G5"), Font, text, plot.Left - 5, pm, right);
                    }
                }

                // At least 1 because X values are integers; roughly one label per 70 pixels.
                double xs = Math.Max(1, NiceStep(x1 - x0, plot.Width / 70));
                for (double t = Math.Ceiling(x0 / xs) * xs; t <= x1; t += xs)
                {
                    float px = mapX(t);
                    g.DrawLine(grid, px, plot.Top, px, plot.Bottom);
                    g.DrawLine(axis, px, plot.Bottom, px, plot.Bottom + 4);
                    g.DrawString(t.ToString("G7"), Font, text, px, plot.Bottom + 5, center);
                }

                g.DrawRectangle(axis, plot);
                // The units text sits under the X labels, right-aligned to the plot's right edge;
                // null is drawn as empty.
                SizeF us = g.MeasureString(m_AxisXUnits ?? "", Font);
                g.DrawString(m_AxisXUnits ?? "", Font, text, plot.Right - us.Width, plot.Bottom + 5 + us.Height);
            }
        }

        private void PaintLines(Graphics g, Func<double, float> mapX, Func<double, float> mapY)
        {
            foreach (Series s in m_Series)
            {
                if (s.X.Count == 0)
                    continue;
                PointF[] pts = new PointF[s.X.Count];
                for (int i = 0; i < pts.Length; i++)
                    pts[i] = new PointF(mapX(s.X[i]), mapY(s.Y[i]));
                using (Pen pen = new Pen(s.Cl))
                {
                    // DrawLines needs at least two points, so a lone point is drawn as a 4-pixel
                    // circle.
                    if (pts.Length == 1)
                        g.DrawEllipse(pen, pts[0].X - 2, pts[0].Y - 2, 4, 4);
                    else
                        g.DrawLines(pen, pts);
                }
            }
        }

        private void PaintBars(Graphics g, Rectangle plot, Func<double, float> mapX, Func<double, float> mapY, double y0)
        {
            // Each point gets a slot of plot width divided by the longest series; the bars of all
            // series share 80 % of it, at least 1 pixel each. Example: width 400, 10 points, 2
            // series: slot 40, bar 16.
            int n = Math.Max(1, m_Series.Count);
            float slot = (float)plot.Width / Math.Max(1, GetPointCountMax());
            float bw = Math.Max(1, slot * 0.8f / n);
            // Linear bars grow from zero, or from the plot bottom when the range starts above
            // zero; log bars grow from the bottom.
            float baseY = m_AxisYScale ? mapY(Math.Max(0, y0)) : plot.Bottom;
            for (int k = 0; k < m_Series.Count; k++)
            {
                Series s = m_Series[k];
                using (SolidBrush br = new SolidBrush(s.Cl))
                {
                    for (int i = 0; i < s.X.Count; i++)
                    {
                        // Offsets the series side by side around the point's X. With 2 series and
                        // bar 16, series 0 starts 16 px left of X and series 1 starts at X.
                        float px = mapX(s.X[i]) + (k - (n - 1) / 2f) * bw - bw / 2;
                        float py = mapY(s.Y[i]);
                        // Min and Abs let bars below the base run downward.
                        g.FillRectangle(br, px, Math.Min(py, baseY), bw, Math.Abs(baseY - py));
                    }
                }
            }
        }

        private void PaintLegend(Graphics g, Rectangle plot)
        {
            // Entries run left to right in the top margin: a 10-pixel swatch, the name 12 pixels
            // in, and 20 pixels plus the name's width to the next entry.
            float x = plot.Left;
            foreach (Series s in m_Series)
            {
                using (SolidBrush br = new SolidBrush(s.Cl))
                {
                    float y = plot.Top - Font.Height - 4;
                    g.FillRectangle(br, x, y + Font.Height / 2 - 2, 10, 4);
                    g.DrawString(s.Name ?? "", Font, br, x + 12, y);
                    x += 20 + g.MeasureString(s.Name ?? "", Font).Width;
                }
            }
        }

        #endregion Painting
    }
}
