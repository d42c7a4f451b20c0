/*
 * Checks what the Chart tab draws after Repeat fills it through the Log. The tests share one
 * running program through the App collection, and xUnit builds a new instance for each test, so
 * the constructor reconnects the powered bridge and resets the plot mode, quality and scale every
 * time. Each test defines its variables with Bench.DefineVars, runs a script that reads registers
 * of the simulated slave at 0x08, and then renders the chart to a bitmap and counts pixels of a
 * series colour. Each test ends by calling DefineVars again with a count of 0 and no names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The Chart tab's ChartFlag as Repeat fills it through the Log (table-and-chart and flags paths).
    /// </summary>
    [Collection("App")]
    public class ChartTests
    {
        /// <summary>
        /// The bitmap size. The margins used below follow from it: the plot area is columns 61 to
        /// 378 and rows 23 to 266, and its height is H - 54 = 246.
        /// </summary>
        private const int W = 400, H = 300;
        private readonly AppFixture app;

        public ChartTests(AppFixture app)
        {
            this.app = app;
            app.ConnectPowered();
            app.Ui(() =>
            {
                app.Form.actLinePlot();
                app.Form.actSetNormalQuality();
                app.Form.actSetLinearChartScale();
            });
        }

        private Chart.ChartFlag Chart
        {
            get { return app.Get<Chart.ChartFlag>("chart"); }
        }

        /// <summary>
        /// Invoke is synchronous, so bmp has been set by the time the UI call returns.
        /// </summary>
        private Bitmap Draw()
        {
            Bitmap bmp = null;
            app.Ui(() => ((Chart.Chart)Chart).DrawToBitmap(W, H, out bmp));
            return bmp;
        }

        // Rows of the plot area (inside the chart's margins) holding pixels of colour c: count and mean row
        private static double MeanRow(Bitmap bmp, Color c, out int count)
        {
            long sum = 0;
            count = 0;
            // The loop bounds exclude the margins: rows run from 23 up to H - 33 = 267 (exclusive)
            // and columns from 61 up to W - 21 = 379 (exclusive). A colour with no pixels returns
            // the sentinel -1 and a count of 0.
            for (int y = 23; y < H - 33; y++)
                for (int x = 61; x < W - 21; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
                    {
                        sum += y;
                        count++;
                    }
            return count == 0 ? -1 : (double)sum / count;
        }

        [Fact]
        public void RepeatPointsAreCountedAndTrimmedByTheScrollSetting()
        {
            // Repeat runs the script 10 times, yet both the chart's point count and the log's
            // table rows must stop at 4, which the test name ties to the 4 given here.
            Bench.DefineVars(app, 4, "cv:byte");

            Bench.Repeat(app, "w 08 40 p r 08 @cv p", 10, 0);

            Assert.Equal(4, app.Ui(() => Chart.GetPointCountMax()));
            Assert.Equal(4, app.Ui(() => app.Get<Log>("logSystem").GetDataTableRowsCount()));
            Bench.DefineVars(app, 0);
        }

        [Fact]
        public void TwoSeriesAreDrawnWhereTheirValuesRun()
        {
            Bench.DefineVars(app, 0, "ca:byte:Red", "cb:byte:Blue");
            // Puts 0x10 at register 0x40 and 0x80 at 0x41, so the repeated read below gives ca =
            // 0x10 and cb = 0x80.
            app.Send("w 08 40 10 80 p");
            // This is drawn before any sample, so a red pixel found later can only come from the
            // ca series.
            Bitmap empty = Draw();

            Bench.Repeat(app, "w 08 40 p r 08 @ca @cb p", 5, 0);
            Bitmap full = Draw();

            int red, blue, none;
            double redRow = MeanRow(full, Color.Red, out red), blueRow = MeanRow(full, Color.Blue, out blue);
            MeanRow(empty, Color.Red, out none);
            Assert.Equal(0, none);
            // Each series must colour more than 200 pixels, i.e. it must run across the plot
            // rather than be a few dots.
            Assert.True(red > W / 2 && blue > W / 2, "series lines: red " + red + ", blue " + blue);
            // Rows grow downward, so the smaller value lies lower. The red mean must sit more than
            // half the plot height (246 / 2 = 123 rows) below the blue one.
            Assert.True(redRow > blueRow + (H - 54) / 2, "0x10 below 0x80: rows " + redRow + ", " + blueRow);
            Bench.DefineVars(app, 0);
        }

        [Fact]
        public void FlagsAreDrawnAtTheirPosition()
        {
            Bench.DefineVars(app, 0, "cf:byte:Red");
            string err;
            app.Ui(() =>
            {
                // Flag 0 watches variable cf through mask 00000010. The flags chart row then makes
                // it visible at position 50.000 in Lime before anything is sampled.
                app.Form.LoadDataSettings();
                app.Form.SetFlagActive(0, true);
                app.Form.SetFlagVarName(0, "cf");
                Assert.Equal(0, app.Form.SetFlagBitMask(0, "00000010", out err));
                app.Form.Accept();
                // the flags chart settings form: visible, at 50 % of the height, in Lime
                app.Form.actShowFlagsChartSettings();
                FlagsChartSettingsForm form = app.Get<FlagsChartSettingsForm>("flagsChartSettingsForm");
                DataGridView grid = AppFixture.Field<DataGridView>(form, "dgvFlagsConfig");
                grid.Rows[0].Cells[(int)ColumnsForFlagsDataset.Visible].Value = true;
                grid.Rows[0].Cells[(int)ColumnsForFlagsDataset.Position].Value = "50.000";
                grid.Rows[0].Cells[(int)ColumnsForFlagsDataset.Color].Value = "Lime";
                form.Apply();
                form.Close();
            });
            // Stores 0x10 at register 0x40, which the repeated read copies into cf.
            app.Send("w 08 40 10 p");
            Bitmap before = Draw();

            Bench.Repeat(app, "w 08 40 p r 08 @cf p", 5, 0);
            Bitmap after = Draw();

            int lime, none;
            MeanRow(before, Color.Lime, out none);
            Assert.Equal(0, none);
            // The flag amplitude is read from the chart itself, so the expected row follows
            // whatever the chart uses.
            double amplitude = app.Ui(() => Chart.Flag_Amplitude);
            // The expected row of the flag's high level is 22 + plotH - (int)(plotH * 0.5 + plotH
            // * amplitude / 100). For example, with an amplitude of 10: (int)(123 + 24.6) = 147,
            // and 22 + 246 - 147 = 121.
            int plotH = H - 54, high = 22 + plotH - (int)(plotH * 0.5 + plotH * amplitude / 100);
            int onLine = 0;
            // A band of three rows around the expected row allows for antialiasing. The break
            // makes each column count at most once.
            for (int x = 61; x < W - 21; x++)
                for (int y = high - 1; y <= high + 1; y++)
                    if (after.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb())
                    {
                        onLine++;
                        break;
                    }
            MeanRow(after, Color.Lime, out lime);
            // More than (318 * 9 / 10) = 286 of the 318 plot columns must hold lime near that row.
            // The total lime count is used only in the failure message.
            Assert.True(onLine > (W - 82) * 9 / 10, "flag high level at row " + high + ": " + onLine + " of " + lime + " lime pixels");
            Bench.DefineVars(app, 0);
        }
    }
}
