/*
 * Drives the main window through its controls, raw key messages and act* methods on the bridge,
 * one test at a time in the shared App collection. Small helpers press buttons, read status
 * labels, load scripts and feed keyboard messages straight to a control's WndProc. Tests that
 * change power, protocol, voltage, chart mode or variables put them back, mostly in finally blocks
 * and through app.ConnectPowered, so later tests meet a connected, powered I2C bridge. Files the
 * tests write go to a temporary folder unique to the run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PortLibrary;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The main window's jobs through its own controls (PerformClick, radio buttons, typing in the editor) and
    /// act* methods, on the simulated MiniProg3 bridge (I2C devices at 0x08 and 0x50).
    /// </summary>
    [Collection("App")]
    public class MainWindowTests
    {
        private readonly AppFixture app;
        /// <summary>
        /// Static, so all tests of the class share one folder name per run; the Guid keeps it apart
        /// from other runs.
        /// </summary>
        private static readonly string Tmp = Path.Combine(Path.GetTempPath(), "usbtoi2c-mainwindow-" + Guid.NewGuid().ToString("N"));

        public MainWindowTests(AppFixture app)
        {
            this.app = app;
            // CreateDirectory does nothing when the folder already exists, so every test instance
            // can call it.
            Directory.CreateDirectory(Tmp);
        }

        private void Click(string button)
        {
            app.Ui(() => app.Get<Button>(button).PerformClick());
        }

        private string StatusText(string label)
        {
            return app.Ui(() => app.Get<ToolStripStatusLabel>(label).Text);
        }

        private void Script(string script)
        {
            // The log is cleared first so that output checks see only what happens after the
            // script is loaded.
            app.Ui(() => app.Form.ClearLog());
            app.SetScript(script);
        }

        /// <summary> A keyboard message as the control's window receives it (0x100 key down, 0x102 its character) </summary>
        private static void KeyMessage(Control control, int msg, int wParam)
        {
            // Calling the protected WndProc through reflection handles the message at once on the
            // calling thread, bypassing the message queue. control.Handle creates the window
            // handle if it does not exist yet.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { Message.Create(control.Handle, msg, (IntPtr)wParam, IntPtr.Zero) });
        }

        [Fact]
        public void StartFillsTheBridgeListAndTheTabs()
        {
            // The bridge list holds the bridge and a COM port, in that order.
            Assert.Equal(new[] { "MiniProg3/1234", "COM3" }, app.Ui(() => app.Get<ListBox>("listBoxBridges").Items.Cast<object>().Select(o => o.ToString()).ToArray()));
            Assert.Equal("Editor Chart Table File", app.Ui(() => string.Join(" ", app.Get<TabControl>("tabControl").TabPages.Cast<TabPage>().Select(p => p.Text))));
        }

        [Fact]
        public void ConnectButtonDisconnectsAndConnectsAndAnUnknownPortFails()
        {
            app.ConnectPowered();
            // With the bridge connected, the first click disconnects it and resets the voltage
            // label to a dash.
            Click("buttonConnect");
            AppFixture.WaitFor(() => !app.Ui(() => app.Form.IsConnected()), 5000);
            Assert.Equal("Voltage: -", StatusText("tsVoltageStatus"));

            app.Ui(() => app.Form.ClearLog());
            // An unknown port gives a negative result and a hint in the log; the second click then
            // connects to the listed bridge again.
            Assert.True(app.Ui(() => app.Form.actSetActivePort("MiniProg3/9999")) < 0);
            Assert.Contains("Select Port in the PortList, then try to connect", app.Output);

            Click("buttonConnect");
            AppFixture.WaitFor(() => app.Ui(() => app.Form.IsConnected()), 5000);
            Assert.Contains("Successfully Connected to MiniProg3/1234", app.Output);
            Assert.Contains("MiniProg3 simulated", app.Output);
            Assert.Equal(Connection.CONNECTED, app.Status("Connection"));
            // ConnectPowered brings power back after the reconnect.
            app.ConnectPowered();
        }

        [Fact]
        public void VoltageRadioAndTogglePowerReachTheBridgeAndTheStatusBar()
        {
            app.ConnectPowered();
            try
            {
                // Checking the 3.3 V radio reaches the bridge, and the status bar shows the
                // voltage in millivolts once it is applied.
                app.Ui(() => app.Get<RadioButton>("radioButton33V").Checked = true);
                AppFixture.WaitFor(() => StatusText("tsVoltageStatus") == "Voltage: 3300 mV", 5000);
                Assert.Equal(Power.POWERED, app.Status("Power"));

                // The toggle turns power off, after which GetPower reports 0.
                Click("buttonToggle");
                AppFixture.WaitFor(() => (Power)app.Status("Power") == Power.NOT_POWERED, 5000);
                int power = -1;
                app.Ui(() => app.Form.GetPower(out power));
                Assert.Equal(0, power);
            }
            finally
            {
                // Back to 5 V before ConnectPowered, so the bridge is left as the other tests
                // expect it.
                app.Ui(() => app.Get<RadioButton>("radioButton5V").Checked = true);
                app.ConnectPowered();
            }
        }

        [Fact]
        public void ProtocolRadioSwitchesTheBridgeToSpi()
        {
            app.ConnectPowered();
            try
            {
                // With SPI selected, spi 5a c3 x is echoed as 5A C3 00. The pattern lets the first
                // byte after > be any hex pair and requires the next two to be 5A C3.
                app.Ui(() => app.Get<RadioButton>("rbSPI").Checked = true);
                Assert.Equal(enum_Interfaces.SPI, app.Ui(() => app.Form.GetProtocol()));
                app.Send("spi 5a c3 x");
                Assert.Matches(@"spi 5A C3 00 > [0-9A-F]{2} 5A C3", app.Output);
            }
            finally
            {
                app.Ui(() => app.Get<RadioButton>("rbI2C").Checked = true);
                app.ConnectPowered();
            }
        }

        [Fact]
        public void TypingColoursTheCommandAndShowsSyntaxAndCaret()
        {
            RichTextBox input = app.Get<RichTextBox>("richTextBoxInput");
            app.Ui(() =>
            {
                app.Form.ClearEditor();
                input.Focus();
                // Characters go in one at a time through SelectedText, the way a user types them.
                foreach (char c in "w 08 00 11 22 p\nw 08 zz p")
                    input.SelectedText = c.ToString();
            });

            Assert.Equal("  Syntax : ERROR [ 2 : 6 ]", StatusText("toolStripStatusLabelSyntax"));
            Assert.Equal("2 : 10", StatusText("toolStripStatusLabelPos"));
            app.Ui(() =>
            {
                // the first line, red while it was incomplete, is black once complete; the bad word and the rest of its command are not
                input.Select(0, 1);
                Assert.Equal(Color.Black.ToArgb(), input.SelectionColor.ToArgb());
                // Characters 13 and 14 are the space and p that end the first line.
                input.Select(13, 2);
                Assert.Equal(Color.Black.ToArgb(), input.SelectionColor.ToArgb());
                // The text is 25 characters long, so Length - 4 is index 21, the start of zz.
                input.Select(input.Text.Length - 4, 2);
                Assert.NotEqual(Color.Black.ToArgb(), input.SelectionColor.ToArgb());
                input.Select(0, 0);
            });
            app.Ui(() => input.SelectedText = "\n");
            Assert.Equal("  Syntax : OK", StatusText("toolStripStatusLabelSyntax"));

            // Ctrl+Enter over a selected line break keeps the line count; Delete then joins the first line to the next
            app.Ui(() =>
            {
                // Select(4, 10) covers " 00 p", the line break and "r 08". Typing a line break
                // over it leaves "w 08", a break and " x p", and Delete at index 4 removes that
                // break, giving "w 08 x p".
                input.Text = "w 08 00 p\nr 08 x p";
                input.Select(4, 10);
                // OnKeyDown is protected, so it is invoked through reflection with Ctrl+Return as
                // the key data.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { new KeyEventArgs(Keys.Control | Keys.Return) });
                input.SelectedText = "\n";
                input.Select(4, 0);
                KeyMessage(input, 0x100, (int)Keys.Delete);
            });
            Assert.Equal("w 08 x p", app.Ui(() => input.Text));
            app.Ui(() => app.Form.ClearEditor());
        }

        [Fact]
        public void BackspaceAtTheEndOfAColouredLineRepaintsTheEditor()
        {
            RichTextBox input = app.Get<RichTextBox>("richTextBoxInput");
            Exception painting = null;
            // Exceptions thrown while the UI thread handles messages go to
            // Application.ThreadException, so a throw from painting is recorded here and checked
            // after the loop.
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => painting = e.Exception;
            Application.ThreadException += caught;
            string text;
            try
            {
                text = app.Ui(() =>
                {
                    app.Form.ClearEditor();
                    input.Focus();
                    foreach (char c in "r 08 x x p")
                        input.SelectedText = c.ToString();
                    // Three backspaces remove the p, the space and the x before it, leaving "r 08
                    // x " with its trailing space.
                    for (int i = 0; i < 3; i++)
                    {
                        // the keyboard's Backspace: key down, then its character; then the paint that threw
                        KeyMessage(input, 0x100, (int)Keys.Back);
                        KeyMessage(input, 0x102, '\b');
                        input.Refresh();
                    }
                    return input.Text;
                });
            }
            finally
            {
                // The handler is removed in finally so it does not outlive the test.
                Application.ThreadException -= caught;
            }
            Assert.Null(painting);
            Assert.Equal("r 08 x ", text);
            app.Ui(() => app.Form.ClearEditor());
        }

        [Fact]
        public void EditorMenuInsertsRowsAndCommandsAndCutsPastesAndClears()
        {
            RichTextBox input = app.Get<RichTextBox>("richTextBoxInput");
            string text = app.Ui(() =>
            {
                app.Form.ClearEditor();
                input.Focus();
                input.SelectedText = "w 08 00 p";
                app.Form.actInsertRowAbove();
                app.Form.actInsertRowBelow();
                input.Select(input.GetFirstCharIndexFromLine(2), 0);
                app.Form.actInsertCommand();
                return input.Text;
            });
            // Replace makes \r\n and \n alike, so the check holds with either line ending.
            Assert.Equal("\nw 08 00 p\nr 00", text.Replace("\r\n", "\n"));

            string after = app.Ui(() =>
            {
                input.Focus();
                app.Form.actSelectAll();
                // Select all and cut leave the editor empty, two pastes put the text in twice, and
                // clear empties it again, hence "|" + text + text + "|".
                app.Form.actCut();
                string cut = input.Text;
                app.Form.actPaste();
                app.Form.actPaste();
                string pasted = input.Text;
                app.Form.actClearMemo();
                return cut + "|" + pasted + "|" + input.Text;
            });
            Assert.Equal("|" + text + text + "|", after);
            // On an empty editor, a row inserted below is a single line break.
            Assert.Equal("\n", app.Ui(() => { app.Form.ClearEditor(); app.Form.actInsertRowBelow(); return input.Text; }).Replace("\r\n", "\n"));
        }

        [Fact]
        public void SendWritesThenReadsBackTheDeviceRegisters()
        {
            app.ConnectPowered();
            // The first line writes 11 22 from register 00. The second sets register 00 and reads
            // two bytes back, so 11 22 should appear in the log.
            Script("w 08 00 11 22 p\r\nw 08 00 p r 08 x x p");
            RichTextBox input = app.Get<RichTextBox>("richTextBoxInput");
            string text = app.Ui(() => input.Text);
            app.Ui(() =>
            {
                // Enter in the middle of a line: its character is queued before the key goes down, as the keyboard does
                input.Focus();
                input.Select(4, 0);
                // BeginInvoke queues the character to run after this delegate returns, so the
                // key-down below is handled first.
                input.BeginInvoke((Action)(() => KeyMessage(input, 0x102, '\r')));
                KeyMessage(input, 0x100, (int)Keys.Return);
            });
            app.WaitIdle();
            Assert.Contains("11 22", app.Output);
            Assert.Equal(text, app.Ui(() => input.Text));
        }

        [Fact]
        public void SendOfABadScriptShowsTheErrorPosition()
        {
            app.ConnectPowered();
            Script("w 08 00 p\r\nw 08 zz p");
            // Send on a script with a syntax error raises a modal message box, which StartModal
            // returns for CloseMessageBox to read and close.
            Form box = app.StartModal(() => Click("buttonSend"));
            string message = app.CloseMessageBox(box);
            Assert.Contains("Error !", message);
            Assert.Contains("Script has syntax error!\r\nFirst error: [Line=2:Position=6]", message);
            Assert.DoesNotContain("w 08+", app.Output);
        }

        [Fact]
        public void RepeatFillsTableAndChartUntilStop()
        {
            app.ConnectPowered();
            Bench.DefineVars(app, 0, "rep:byte");
            try
            {
                // Register 30 of the device at 0x08 is set to 2A, which the script reads into rep
                // as 42.
                app.Send("w 08 30 2a p");
                Script("w 08 30 p r 08 @rep p");
                app.Ui(() =>
                {
                    // With count 0 and period 20, the window is still busy after 600 ms, so the
                    // repeat keeps going until Stop.
                    app.Get<NumericUpDown>("numericUpDownRepeatCount").Value = 0;
                    app.Get<NumericUpDown>("numericUpDownScanPeriod").Value = 20;
                });
                Click("buttonRepeat");
                System.Threading.Thread.Sleep(600);
                Assert.True(app.Ui(() => app.Form.IsBusy()));
                // Stop is clicked only once it is enabled, and WaitIdle lets the run end before
                // the table is read.
                AppFixture.WaitFor(() => app.Ui(() => app.Get<Button>("buttonStop").Enabled), 5000);
                Click("buttonStop");
                app.WaitIdle();

                DataGridView table = app.Get<DataGridView>("dgvCollector");
                // The extra new-row line that the grid shows when AllowUserToAddRows is set is not
                // counted.
                int rows = app.Ui(() => table.Rows.Count - (table.AllowUserToAddRows ? 1 : 0));
                Assert.True(rows > 2, "rows: " + rows);
                Assert.Equal("rep", app.Ui(() => table.Columns[1].HeaderText));
                Assert.Equal("42", app.Ui(() => Convert.ToString(table.Rows[rows - 1].Cells[1].Value)));
                Assert.Equal(rows, app.Ui(() => app.Get<Chart.ChartFlag>("chart").GetPointCountMax()));
                // The info count is expected at twice the row count, two per pass of this
                // two-transfer script; the 3 typed below gives Ct=6 by the same sum.
                Assert.StartsWith("Ct=" + 2 * rows + " Rate=", StatusText("toolStripStatusLabelInfo"));

                // a count typed into the box as the designer leaves it at start is the one Repeat runs
                NumericUpDown count = app.Get<NumericUpDown>("numericUpDownRepeatCount");
                app.Ui(() =>
                {
                    ((System.ComponentModel.ISupportInitialize)count).EndInit();
                    // SelectAll followed by the character 3 replaces whatever the inner TextBox
                    // showed, as typing over it would.
                    TextBox box = count.Controls.OfType<TextBox>().Single();
                    box.SelectAll();
                    KeyMessage(box, 0x102, '3');
                });
                Click("buttonRepeat");
                app.WaitIdle();
                Assert.StartsWith("Ct=6 ", StatusText("toolStripStatusLabelInfo"));
            }
            finally
            {
                Bench.DefineVars(app, 0);
            }
        }

        [Fact]
        public void ListShowsTheDevicesAndNothingWhenUnpowered()
        {
            app.ConnectPowered();
            app.Ui(() => app.Form.ClearLog());
            Click("buttonList");
            // The 8-bit column is the 7-bit address shifted left once: 08 gives 10, and 50 gives
            // A0.
            Assert.Contains("Devices list:  8bit  7bit\n     address:  10    08\n     address:  A0    50", app.Output.Replace("\r\n", "\n"));

            try
            {
                // Power is toggled off, so List finds nothing; ConnectPowered in finally restores
                // it.
                app.Ui(() => app.Form.actTogglePower());
                app.Ui(() => app.Form.actList());
                Assert.Contains("No devices found", app.Output);
            }
            finally
            {
                app.ConnectPowered();
            }
        }

        [Fact]
        public void ResetButtonResetsTheBus()
        {
            app.ConnectPowered();
            app.Ui(() => app.Form.ClearLog());
            Click("buttonReset");
            Assert.Contains("RESET device", app.Output);
        }

        [Fact]
        public void ToFileWritesTheReadRowsToTheNamedFileAndRefusesAWrite()
        {
            app.ConnectPowered();
            string file = Path.Combine(Tmp, "burst.txt");
            // actFileName returns 0, and the label shows only the file name, without its folder.
            Assert.Equal(0, app.Ui(() => app.Form.actFileName(file)));
            Assert.Equal("burst.txt", app.Ui(() => app.Get<Label>("labelFName").Text));
            // Registers 60 to 65 get 01 to 06, and the register pointer is set back to 60 before
            // the reads.
            app.Send("w 08 60 01 02 03 04 05 06 p\r\nw 08 60 p");

            Script("r 08 x x p");
            app.Ui(() => app.Form.ClearToFileLog());
            // ToFile repeats the single read r 08 x x p. After at least 500 ms, it is stopped once
            // Stop is enabled.
            Click("buttonToFile");
            System.Threading.Thread.Sleep(500);
            AppFixture.WaitFor(() => app.Ui(() => app.Get<Button>("buttonStop").Enabled), 5000);
            Click("buttonStop");
            app.WaitIdle();

            string rows = app.Ui(() => app.Get<RichTextBox>("rtbDataCollector").Text).Replace("\r\n", "\n");
            // a read without a scan period runs fast: the log keeps the last 2000 transfers, the device's registers wrap around
            Assert.Matches(@"08 01 02\n ?08 03 04\n ?08 05 06\n", rows);
            // The file must hold exactly the rows shown in the collector box.
            Assert.Equal(rows, File.ReadAllText(file).Replace("\r\n", "\n"));

            // A script that writes is refused, because ToFile takes only a single read command.
            Script("w 08 60 01 p");
            string message = app.CloseMessageBox(app.StartModal(() => Click("buttonToFile")));
            Assert.Contains("Can't start ToFile mode!\r\nIt should be single read command.", message);
        }

        [Fact]
        public void ScriptAndOutputAreSavedAndOpenedAsPlainTextAndTheirFoldersRemembered()
        {
            app.ConnectPowered();
            app.Send("w 08 00 p r 08 x p");
            // The ; line must survive saving and opening, since both use plain text.
            string script = "w 08 00 33 p\n; note";
            string scriptFile = Path.Combine(Tmp, "saved.iic");
            string outputFile = Path.Combine(Tmp, "output.txt");
            app.Ui(() =>
            {
                app.Form.ClearEditor();
                app.Get<RichTextBox>("richTextBoxInput").Text = script;
            });

            // ChooseFile gives each modal save dialog its file: the editor script first, then the
            // log output.
            app.ChooseFile(app.StartModal(app.Form.actSaveSendDataAs), scriptFile);
            app.ChooseFile(app.StartModal(app.Form.actSaveReceiveDataAs), outputFile);
            app.Ui(() => app.Form.ClearEditor());
            // The editor is cleared before opening, so the check below sees only what was loaded.
            app.ChooseFile(app.StartModal(app.Form.actOpenFile), scriptFile);

            Assert.Equal(script, File.ReadAllText(scriptFile).Replace("\r\n", "\n"));
            Assert.Equal(app.Output.Replace("\r\n", "\n"), File.ReadAllText(outputFile).Replace("\r\n", "\n"));
            Assert.Equal(script, app.Ui(() => app.Get<RichTextBox>("richTextBoxInput").Text));
            // Each of the three file dialogs keeps the folder it last used, here Tmp.
            Assert.Equal(Tmp, app.Ui(() => app.Form.GetSaveScriptFileAsPath()));
            Assert.Equal(Tmp, app.Ui(() => app.Form.GetSaveReceiveScriptFileAsPath()));
            Assert.Equal(Tmp, app.Ui(() => app.Form.GetOpenScriptFilePath()));
            app.Ui(() => app.Form.ClearEditor());
        }

        [Fact]
        public void ChartModesApplyAndTheWaveformIsSavedAsBitmapAndCleared()
        {
            app.ConnectPowered();
            Bench.DefineVars(app, 0, "wave:byte:Red");
            Chart.ChartFlag chart = app.Get<Chart.ChartFlag>("chart");
            string bmp = Path.Combine(Tmp, "wave.bmp");
            try
            {
                // Registers 70 to 73 get 10 40 20 60. Each pass reads 70, 71 and 72 into wave, so
                // two passes give 6 points.
                app.Send("w 08 70 10 40 20 60 p");
                Bench.Repeat(app, "w 08 70 p r 08 @wave p\r\nw 08 71 p r 08 @wave p\r\nw 08 72 p r 08 @wave p", 2, 0);
                app.Ui(() =>
                {
                    // The chart tab is shown, bar graph and rbHight are chosen, and the log scale
                    // is applied; the checks then read the chart's view, Smoothing and AxisYScale.
                    app.Get<TabControl>("tabControl").SelectedIndex = 1;
                    app.Get<RadioButton>("rbBarGraph").Checked = true;
                    app.Get<RadioButton>("rbHight").Checked = true;
                    app.Form.actSetLogChartScale();
                });
                Assert.Equal(Chart.enumChartView.BarGraph, app.Ui(() => ((Chart.Chart)chart).ChartView));
                Assert.True(app.Ui(() => ((Chart.Chart)chart).Smoothing));
                Assert.False(app.Ui(() => ((Chart.Chart)chart).AxisYScale));
                Assert.Equal(6, app.Ui(() => chart.GetPointCountMax()));

                // The save menu item opens a modal file dialog, which is answered with wave.bmp.
                app.ChooseFile(app.StartModal(() => app.Get<ToolStripMenuItem>("saveWaveformToolStripMenuItem").PerformClick()), bmp);
                using (Bitmap saved = new Bitmap(bmp))
                {
                    Size size = app.Ui(() => new Size(chart.Width, chart.Height));
                    Assert.Equal(size, saved.Size);
                    // wave was defined with the colour Red, so more than 20 pixels of exactly that
                    // colour must be found in the saved picture.
                    Assert.True(CountPixels(saved, Color.Red) > 20);
                }

                // Clearing the waveform empties both the collector table and the chart.
                app.Ui(() => app.Get<ToolStripMenuItem>("clearWaveformToolStripMenuItem").PerformClick());
                Assert.Equal(0, app.Ui(() => app.Get<DataGridView>("dgvCollector").Rows.Count));
                Assert.Equal(0, app.Ui(() => chart.GetPointCountMax()));
            }
            finally
            {
                app.Ui(() =>
                {
                    app.Get<TabControl>("tabControl").SelectedIndex = 0;
                    app.Get<RadioButton>("rbLinePlot").Checked = true;
                    app.Get<RadioButton>("rbNormal").Checked = true;
                    app.Form.actSetLinearChartScale();
                });
                Bench.DefineVars(app, 0);
            }
        }

        [Fact]
        public void AboutOpensTheAboutBoxAndHelpAsksForHelpFileChm()
        {
            // The about item opens a modal AboutBox, which is closed at once and waited on until
            // hidden.
            Form about = app.StartModal(() => app.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick());
            Assert.IsType<AboutBox>(about);
            app.Ui(() => about.Close());
            AppFixture.WaitFor(() => !app.Ui(() => about.Visible), 5000);

            // Mono hands the .chm to a help viewer; with none installed it says so in a message box
            Form box = app.StartModal(() => app.Get<ToolStripMenuItem>("helpContentsToolStripMenuItem").PerformClick());
            Assert.Contains(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "HelpFile.chm"), app.CloseMessageBox(box));
        }

        [Fact]
        public void SettingsWrittenAtCloseComeBackAtTheNextStart()
        {
            app.ConnectPowered();
            string burst = Path.Combine(Tmp, "next.txt");
            app.Ui(() =>
            {
                // Changed before the restart: SPI, 2.5 V, bar graph, the burst file, the script
                // folder, the window bounds and the editor text.
                app.Get<RadioButton>("rbSPI").Checked = true;
                app.Get<RadioButton>("radioButton25V").Checked = true;
                app.Get<RadioButton>("rbBarGraph").Checked = true;
                app.Form.actFileName(burst);
                app.Form.CacheSaveScriptFileAsPath(Tmp);
                app.Form.SetBounds(40, 30, 1000, 720);
                app.Get<RichTextBox>("richTextBoxInput").Text = "w 08 00 p";
            });
            try
            {
                // Restart brings up a new window, whose state is then compared with what was set
                // before it.
                app.Restart();

                AppFixture.WaitFor(() => app.Ui(() => app.Form.IsConnected()), 5000);
                app.Ui(() =>
                {
                    Assert.Equal("MiniProg3/1234", app.Form.GetPortName());
                    Assert.True(app.Get<RadioButton>("rbSPI").Checked);
                    Assert.True(app.Get<RadioButton>("radioButton25V").Checked);
                    Assert.True(app.Get<RadioButton>("rbBarGraph").Checked);
                    Assert.Equal(burst, app.Form.GetSaveBustFileNamePath());
                    Assert.Equal("next.txt", app.Get<Label>("labelFName").Text);
                    Assert.Equal(Tmp, app.Form.GetSaveScriptFileAsPath());
                    Assert.Equal(new Rectangle(40, 30, 1000, 720), app.Form.Bounds);
                });
                // The last editor text is kept in usb2iic.cmd in the user settings path; Trim
                // drops line endings around it.
                string last = PersistantData.GetCurrentUserPath() + "usb2iic.cmd";
                Assert.Equal("w 08 00 p", File.ReadAllText(last).Trim());
            }
            finally
            {
                app.Ui(() =>
                {
                    // Line plot, I2C and 5 V are restored, then ConnectPowered reconnects with
                    // power.
                    app.Get<RadioButton>("rbLinePlot").Checked = true;
                    app.Get<RadioButton>("rbI2C").Checked = true;
                    app.Get<RadioButton>("radioButton5V").Checked = true;
                });
                app.ConnectPowered();
            }
        }

        /// <summary>
        /// Counts only pixels whose ARGB value equals the colour's exactly, so near shades are not
        /// counted.
        /// </summary>
        private static int CountPixels(Bitmap bmp, Color c)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
                        n++;
            return n;
        }
    }
}
