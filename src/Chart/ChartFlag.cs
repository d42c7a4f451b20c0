/*
 * Extends Chart with flag series: named boolean tracks, each holding timestamps with one value per
 * timestamp, drawn as square waves over the plot. Callers create the series once from CFlagSeries
 * descriptions, append samples by series index, and trim the oldest samples as the chart scrolls;
 * each mutator raises Changed. GetXRange widens the x range from the base chart with the
 * timestamps of visible flags. PaintOverlay draws each visible series at its own height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Chart
{
    public class CFlagSeries
    {
        public string Name;
        public Color cl;
        public double Position;
        public bool Visible;
    }

    // Chart with flag series: boolean samples drawn as square waves at a position in percent of the height.
    public class ChartFlag : Chart
    {
        #region Fields

        /// <summary>
        /// A copy of one CFlagSeries plus its samples. X and V are parallel lists that stay the
        /// same length because every method adds to or removes from both together.
        /// </summary>
        private class FlagSeries
        {
            public string Name;
            public Color Cl;
            public double Position;
            public bool Visible;
            public List<int> X = new List<int>();
            public List<bool> V = new List<bool>();
        }

        /// <summary>
        /// The index used by Flag_Add and the setters is the position in this list, in the order
        /// series were passed across Flag_CreateSerie calls.
        /// </summary>
        private List<FlagSeries> m_Flags = new List<FlagSeries>();
        private int m_FlagThickness = 1;
        private double m_FlagAmplitude = 10;

        #endregion Fields

        #region Properties

        // Pen width of the flag lines
        public int Flag_Thickness
        {
            get { return m_FlagThickness; }
            set { m_FlagThickness = value; Changed(); }
        }

        // Height of the square wave in percent of the plot height
        public double Flag_Amplitude
        {
            get { return m_FlagAmplitude; }
            set { m_FlagAmplitude = value; Changed(); }
        }

        #endregion Properties

        #region Flag series

        public void Flag_CreateSerie(CFlagSeries[] flags)
        {
            foreach (CFlagSeries f in flags)
            {
                // The fields are copied, so later edits to the CFlagSeries objects do not reach
                // the chart.
                m_Flags.Add(new FlagSeries { Name = f.Name, Cl = f.cl, Position = f.Position, Visible = f.Visible });
            }
            Changed();
        }

        public void Flag_RemoveAllSeries()
        {
            // Removes the series themselves, so indices start again from 0 at the next
            // Flag_CreateSerie.
            m_Flags.Clear();
            Changed();
        }

        public void Flag_ClearAllSeries()
        {
            // Keeps the series and their settings and drops only the samples.
            foreach (FlagSeries f in m_Flags)
            {
                f.X.Clear();
                f.V.Clear();
            }
            Changed();
        }

        // Removes n samples from the front of every flag series (scrolling)
        public void Flag_DelAllSeries(int n)
        {
            foreach (FlagSeries f in m_Flags)
            {
                // The count is clamped per series, so an n larger than a series' length empties it
                // instead of throwing.
                int k = Math.Min(n, f.X.Count);
                f.X.RemoveRange(0, k);
                f.V.RemoveRange(0, k);
            }
            Changed();
        }

        // Adds one sample of value v at every timestamp of x
        public void Flag_Add(int flag, int[] x, bool v)
        {
            // An out-of-range index is ignored and Changed is not raised.
            if (flag < 0 || flag >= m_Flags.Count)
                return;
            foreach (int t in x)
            {
                m_Flags[flag].X.Add(t);
                m_Flags[flag].V.Add(v);
            }
            Changed();
        }

        public void Flag_SetVisible(int flag, bool visible)
        {
            // An out-of-range index changes nothing, but Changed is still raised.
            if (flag >= 0 && flag < m_Flags.Count)
                m_Flags[flag].Visible = visible;
            Changed();
        }

        public void Flag_SetPosition(int flag, double position)
        {
            if (flag >= 0 && flag < m_Flags.Count)
                m_Flags[flag].Position = position;
            Changed();
        }

        public void Flag_SetColor(int flag, Color cl)
        {
            if (flag >= 0 && flag < m_Flags.Count)
                m_Flags[flag].Cl = cl;
            Changed();
        }

        #endregion Flag series

        #region Painting

        protected override void GetXRange(ref double min, ref double max)
        {
            base.GetXRange(ref min, ref max);
            // Hidden series do not affect the axis range.
            foreach (FlagSeries f in m_Flags)
            {
                if (!f.Visible)
                    continue;
                foreach (int x in f.X)
                {
                    min = Math.Min(min, x);
                    max = Math.Max(max, x);
                }
            }
        }

        protected override void PaintOverlay(Graphics g, Rectangle plot, Func<double, float> mapX)
        {
            // Amplitude and Position are percentages of the plot height. With a 200 px plot,
            // Position 25 and amplitude 10, the low level sits 50 px above the bottom and a true
            // sample 20 px above that.
            float amp = (float)(plot.Height * m_FlagAmplitude / 100);
            foreach (FlagSeries f in m_Flags)
            {
                if (!f.Visible || f.X.Count == 0)
                    continue;
                float low = (float)(plot.Bottom - plot.Height * f.Position / 100);
                // Square wave: level of sample i held until sample i + 1
                List<PointF> pts = new List<PointF>(f.X.Count * 2);
                for (int i = 0; i < f.X.Count; i++)
                {
                    float px = mapX(f.X[i]);
                    float py = f.V[i] ? low - amp : low;
                    // Adds a point at the previous level before each new sample, so transitions
                    // are vertical edges. Samples (0,false),(5,true) give the points
                    // (0,low),(5,low),(5,low-amp).
                    if (i > 0)
                        pts.Add(new PointF(px, pts[pts.Count - 1].Y));
                    pts.Add(new PointF(px, py));
                }
                // A thickness below 1 is drawn as 1 px.
                using (Pen pen = new Pen(f.Cl, Math.Max(1, m_FlagThickness)))
                using (SolidBrush br = new SolidBrush(f.Cl))
                {
                    // DrawLines needs at least two points, so a series with one sample draws only
                    // its name.
                    if (pts.Count > 1)
                        g.DrawLines(pen, pts.ToArray());
                    // The name is drawn at the plot's left edge, just above the high level.
                    g.DrawString(f.Name ?? "", Font, br, plot.Left + 2, low - amp - Font.Height);
                }
            }
        }

        #endregion Painting
    }
}
