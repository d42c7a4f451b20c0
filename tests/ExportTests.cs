/*
 * Checks what the export dialog writes when the chart and Log hold three points of two byte
 * variables. Before each test the constructor defines Temp and Hum, writes 2A and 17 to the device
 * at 0x08 and repeats a read of them three times, so every point is 42 and 23; Dispose removes the
 * variables after each test. The dialog is configured with the window's Set* calls, and Send hands
 * the export to SendMail and returns the attachment's path for the test to parse.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using RemoteTester;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The export dialog as the main window sets it up (chart and Log filled by a Repeat), driven through the
    /// main window's IExportDialog calls. Send writes the export beside the settings and hands it to the mail
    /// stand-in, whose outbox the tests read (Save asks for a file name in a modal dialog).
    /// </summary>
    [Collection("App")]
    public class ExportTests : IDisposable
    {
        private readonly AppFixture app;

        public ExportTests(AppFixture app)
        {
            this.app = app;
            app.ConnectPowered();
            Bench.DefineVars(app, 0, "Temp:byte", "Hum:byte");
            // Registers 00 and 01 get 2A and 17, which the repeated script reads back into Temp
            // and Hum as 42 and 23.
            app.Send("w 08 00 2A 17 p");
            Bench.Repeat(app, "w 08 00 p r 08 @Temp @Hum p", 3, 0);
            app.Ui(() => app.Form.InitExportDialog());
        }

        public void Dispose()
        {
            Bench.DefineVars(app, 0);
        }

        // the attachment of the newest message in the mail stand-in's outbox
        private string Send(string name)
        {
            app.Ui(() => app.Form.SendMail());
            // LastMail gives the newest message's folder. Its message.txt must name the attachment
            // before the path to that file is returned.
            string message = AppFixture.LastMail();
            Assert.Contains("Attachment: " + name, File.ReadAllText(Path.Combine(message, "message.txt")));
            return Path.Combine(message, name);
        }

        [Fact]
        public void SentDataHoldsTheCollectedValuesAsTextXmlHtmlAndExcel()
        {
            app.Ui(() =>
            {
                app.Form.SetData();
                app.Form.SetSeries("(all)");
                app.Form.SetFormat(enumFormat.TEXT);
                app.Form.SetDelimiter(enumDelimiter.CUSTOM);
                app.Form.SetCustomDelimiter("|");
                app.Form.SetTextQuotes("'");
                app.Form.SetHeaderIndex(true);
                app.Form.SetPointIndex(true);
            });
            // Only the header names are wrapped in the quote mark ', and the Index column counts
            // from 0.
            Assert.Equal("'Index'|'Temp'|'Hum'\r\n0|42|23\r\n1|42|23\r\n2|42|23", File.ReadAllText(Send("Chart.txt")));
            app.Ui(() => app.Form.SetCustomDelimiter("{"));
            // A second custom delimiter, {, takes the place of | in every spot.
            Assert.Equal("'Index'{'Temp'{'Hum'\r\n0{42{23\r\n1{42{23\r\n2{42{23", File.ReadAllText(Send("Chart.txt")));

            app.Ui(() => app.Form.SetFormat(enumFormat.XML));
            // Each series element yields its title, its points count and its X:Y pairs, joined as,
            // for example, Temp 3 0:42 1:42 2:42.
            XElement chart = XDocument.Load(Send("Chart.xml")).Root;
            Assert.Equal(new[] { "Temp 3 0:42 1:42 2:42", "Hum 3 0:23 1:23 2:23" }, chart.Elements("series").Select(s => s.Attribute("title").Value + " "
                + s.Element("points").Attribute("count").Value + string.Concat(s.Descendants("point").Select(p => " " + p.Attribute("X").Value + ":" + p.Attribute("Y").Value))));

            app.Ui(() => app.Form.SetFormat(enumFormat.HTML));
            Assert.Equal("<table border=\"1\"><tr><td>X</td><td>Temp</td><td>Hum</td></tr>" + string.Concat(Enumerable.Range(0, 3).Select(i => "<tr><td>" + i + "</td><td>42</td><td>23</td></tr>")) + "</table>",
                File.ReadAllText(Send("Chart.html")));

            app.Ui(() => app.Form.SetFormat(enumFormat.EXCEL));
            // The workbook is read back with NPOI. Row 0 holds the headers, rows 1 to 3 hold
            // indices 0 to 2 with 42 and 23, and there is no row 4.
            using (FileStream fs = File.OpenRead(Send("Chart.xls")))
            {
                ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                Assert.Equal("X Temp Hum", string.Join(" ", sheet.GetRow(0).Cells.Select(c => c.StringCellValue)));
                for (int i = 1; i <= 3; i++)
                    Assert.Equal(new[] { i - 1, 42.0, 23.0 }, sheet.GetRow(i).Cells.Select(c => c.NumericCellValue));
                Assert.Null(sheet.GetRow(4));
            }

            // a workbook that cannot be written (a folder in the file's place) is reported
            string xls = PersistantData.GetCurrentUserPath() + "Chart.xls";
            File.Delete(xls);
            Directory.CreateDirectory(xls);
            try
            {
                Assert.Contains("Chart.xls", app.CloseMessageBox(app.StartModal(() => app.Form.SendMail())));
            }
            finally
            {
                Directory.Delete(xls);
            }
        }

        [Fact]
        public void SentPictureAt8BppHasThePaletteAndTheChartSizeAndMonochromeIsGray()
        {
            // The chart's size is read first, since the saved bitmap must match it.
            Size chart = app.Ui(() => app.Get<Chart.ChartFlag>("chart").Size);
            app.Ui(() =>
            {
                app.Form.SetPicture();
                app.Form.SetBitmap();
                app.Form.SetMonochrome(false);
                app.Form.SetColor(enumBits.Format8bppIndexed);
            });
            using (Bitmap bmp = new Bitmap(Send("Chart.bmp")))
            {
                Assert.Equal(PixelFormat.Format8bppIndexed, bmp.PixelFormat);
                Assert.Equal(chart, bmp.Size);
                // Palette entry 1 is compared with its alpha masked off. The monochrome export
                // below must give a different entry 1.
                Assert.Equal(0x000033, bmp.Palette.Entries[1].ToArgb() & 0xFFFFFF);
            }
            app.Ui(() => app.Form.SetMonochrome(true));
            using (Bitmap bmp = new Bitmap(Send("Chart.bmp")))
            {
                Assert.Equal(PixelFormat.Format8bppIndexed, bmp.PixelFormat);
                Assert.Equal(0x010101, bmp.Palette.Entries[1].ToArgb() & 0xFFFFFF);
            }
            // Monochrome is turned off again for the tests that follow.
            app.Ui(() => app.Form.SetMonochrome(false));
        }
    }
}
