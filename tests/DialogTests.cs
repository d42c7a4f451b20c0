/*
 * Drives the main window's dialogs in the shared app of the xUnit "App" collection, so these tests
 * run one at a time against one AppFixture, and most put back what they change before they end. A
 * modal dialog is started with app.StartModal and then answered through Answer or closed through
 * app.CloseMessageBox. Private form fields are reached by name with AppFixture.Field, and control
 * access goes through app.Ui so it runs on the window's thread. The two software-bootloader tests
 * open with InitSwBootloader and close with ReleaseSwBootloader around their downloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The dialogs the main window creates: modal ones are opened by their act* method (BeginInvoke) and
    /// answered as a user would (the dialog's own controls), the bootloader through its automation calls.
    /// </summary>
    [Collection("App")]
    public class DialogTests
    {
        private readonly AppFixture app;
        /// <summary>
        /// The Data folder beside the test assembly, which holds the boot.dld and mailbox.mbm files
        /// the bootloader and open tests load.
        /// </summary>
        private static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(DialogTests).Assembly.Location), "Data");

        public DialogTests(AppFixture app)
        {
            this.app = app;
        }

        // Draws the list of a grid's first colour cell with no colour selected, as Mono's grid shows it once its first
        // edit of a combo cell (which it ends at once) has emptied the cell
        private void DrawColourListWithNoneSelected(DataGridView grid)
        {
            app.Ui(() =>
            {
                // The colour cell is made current twice in a row; the cast below needs
                // grid.EditingControl to be a ComboBox at that point and fails otherwise.
                grid.CurrentCell = grid.Rows[0].Cells["ColColor"];
                grid.CurrentCell = grid.Rows[0].Cells["ColColor"];
                ComboBox list = (ComboBox)grid.EditingControl;
                // An index of -1 leaves the list with no item selected, which is the state the
                // draw below has to handle.
                list.SelectedIndex = -1;
                try
                {
                    // The bitmap is never read afterwards; the call itself is the check.
                    list.DrawToBitmap(new Bitmap(100, 20), new Rectangle(0, 0, 100, 20));
                }
                finally
                {
                    // CancelEdit then EndEdit run even when drawing throws, undoing the -1
                    // selection and leaving edit mode so the cell keeps its value for the steps
                    // that follow.
                    grid.CancelEdit();
                    grid.EndEdit();
                }
            });
        }

        /// <summary>
        /// Row 0 is turned on and named Temp with no error, while row 1's name 1abc, which starts
        /// with a digit, returns -1 and the message. Accept then applies the settings, and Temp
        /// appears among the collector table's headers.
        /// </summary>
        [Fact]
        public void VariablesAcceptedBecomeTableColumnsAndABadNameIsRefused()
        {
            string err = "";
            app.Ui(() =>
            {
                app.Form.LoadDataSettings();
                app.Form.SetVarActive(0, true);
                app.Form.SetVarName(0, "Temp", out err);
            });
            Assert.Equal("", err);
            Assert.Equal(-1, app.Ui(() => app.Form.SetVarName(1, "1abc", out err)));
            Assert.Equal("First character is not valid!", err);
            app.Ui(() => app.Form.Accept());
            DataGridView table = app.Get<DataGridView>("dgvCollector");
            Assert.Contains("Temp", app.Ui(() => table.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToList()));
            // Run with no variable specs, as at the end of the other tests that define variables.
            Bench.DefineVars(app, 0);
        }

        [Fact]
        public void VarSettingsRefuseDuplicateNameBadScaleAndBadBitMask()
        {
            // One string per check. The second SetVarName call overwrites dup, so dup ends up
            // holding the message for the repeated name on row 1.
            string dup = "", scale = "", mask = "";
            app.Ui(() =>
            {
                app.Form.LoadDataSettings();
                app.Form.SetVarName(0, "Temp", out dup);
                app.Form.SetVarName(1, "Temp", out dup);
                app.Form.SetVarScale(0, "abc", out scale);
                app.Form.SetFlagBitMask(0, "XYZ", out mask);
                // Cancel rather than Accept, since only the error messages are checked here.
                app.Form.Cancel();
            });
            Assert.StartsWith("Such variable already exists", dup);
            Assert.StartsWith("Not correct syntax!\r\nIt must be numeric", scale);
            Assert.StartsWith("Not correct syntax!\r\nIt must be hex", mask);

            // a bad scale typed into the grid shows the form's message and the cell gets its value back
            DataGridView grid = AppFixture.Field<DataGridView>(app.Get<VarSettingsForm>("theVarSettingsForm"), "dataGridViewVariables");
            app.Ui(() => app.Form.LoadDataSettings());
            // The edit runs inside StartModal because ending it with x1 raises a message box,
            // which StartModal returns for CloseMessageBox to read and close.
            Form box = app.StartModal(() =>
            {
                grid.CurrentCell = grid.Rows[0].Cells["ColScale"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "x1";
                grid.EndEdit();
            });
            Assert.Contains("It must be numeric", app.CloseMessageBox(box));
            // Once the box is closed, the cell shows 1 again, the value it held before x1 was
            // typed.
            Assert.Equal("1", app.Ui(() => grid.Rows[0].Cells["ColScale"].Value.ToString()));
            DrawColourListWithNoneSelected(grid);
            app.Ui(() => app.Form.Cancel());
        }

        [Fact]
        public void FlagsChartSettingsChangeTheFlagsOnTheChart()
        {
            FlagsChartSettingsForm flags = app.Get<FlagsChartSettingsForm>("flagsChartSettingsForm");
            Chart.ChartFlag chart = app.Get<Chart.ChartFlag>("chart");
            // A byte variable Temp is defined first so that flag row 0 can name it.
            Bench.DefineVars(app, 0, "Temp:byte");
            app.Ui(() =>
            {
                app.Form.LoadDataSettings();
                app.Form.SetFlagActive(0, true);
                app.Form.SetFlagVarName(0, "Temp");
                app.Form.Accept();
                // The flags chart settings form is opened on the UI thread, and its private grid
                // and boxes are then filled directly.
                app.Form.actShowFlagsChartSettings();
                AppFixture.Field<DataGridView>(flags, "dgvFlagsConfig").Rows[0].Cells["ColPosition"].Value = "30.000";
                AppFixture.Field<MaskedTextBox>(flags, "tbAmplitude").Text = "20.000";
                AppFixture.Field<MaskedTextBox>(flags, "tbThickness").Text = "3";
                flags.Apply();   // what Enter in the form does
            });
            // The amplitude and thickness land on the chart. The position 30.000 lands in the
            // first FlagsSettings entry of g_VarStruct as 30.0.
            Assert.Equal(20.0, app.Ui(() => chart.Flag_Amplitude));
            Assert.Equal(3, app.Ui(() => chart.Flag_Thickness));
            Assert.Equal(30.0, app.Ui(() => app.Get<ConfigData>("g_VarStruct").FlagsSettings[0].Position));
            // The flags grid's colour list goes through the same empty-selection draw as the
            // variables grid.
            DrawColourListWithNoneSelected(AppFixture.Field<DataGridView>(flags, "dgvFlagsConfig"));
            app.Ui(() =>
            {
                // Amplitude 10 and thickness 1 are applied before closing, so later tests in the
                // shared app do not meet 20 and 3.
                AppFixture.Field<MaskedTextBox>(flags, "tbAmplitude").Text = "10.000";
                AppFixture.Field<MaskedTextBox>(flags, "tbThickness").Text = "1";
                flags.Apply();
                flags.Close();
            });
            Bench.DefineVars(app, 0);
        }

        [Fact]
        public void ProtocolDialogChoiceReachesTheBridge()
        {
            app.ConnectPowered();
            // The speed before the test is kept so it can be put back at the end.
            ProtConfig before = app.Ui(() => app.Form.GetProtConfig());
            PortLibrary.enum_I2CSpeed oldSpeed = before.speed;
            List<string> freqs = null;
            // actProtocolConfigDialog opens modally. Answer waits for it, copies out the items of
            // cbFreq while it is open, picks the 1 MHz radio and clicks OK.
            Answer(app.StartModal(app.Form.actProtocolConfigDialog), dlg =>
            {
                freqs = AppFixture.Field<ComboBox>(dlg, "cbFreq").Items.Cast<object>().Select(o => o.ToString()).ToList();
                AppFixture.Field<RadioButton>(dlg, "rb1MHz").Checked = true;
                AppFixture.Field<Button>(dlg, "bOK").PerformClick();
            });
            Assert.Contains("6,000,000", freqs);
            // The choice is checked twice: in the window's cached protocol config and in the
            // bridge's own settings table.
            Assert.Equal(PortLibrary.enum_I2CSpeed.I2C_CLOCK_1MHZ, app.Ui(() => app.Form.GetProtConfig().speed));
            Assert.Equal(PortLibrary.enum_I2CSpeed.I2C_CLOCK_1MHZ, BridgeSetting("I2C_SPEED"));
            // Tools > I2C Speed
            app.Ui(() => app.Get<ToolStripMenuItem>("IICSpeed400KToolStripMenuItem").PerformClick());
            Assert.Equal(PortLibrary.enum_I2CSpeed.I2C_CLOCK_400KHZ, BridgeSetting("I2C_SPEED"));
            Assert.Equal(PortLibrary.enum_I2CSpeed.I2C_CLOCK_400KHZ, app.Ui(() => app.Form.GetProtConfig().speed));
            app.Ui(() =>
            {
                // The old speed is written to the cache and sent to the bridge, undoing both the
                // dialog's change and the menu's change.
                ProtConfig cfg = app.Form.GetProtConfig();
                cfg.speed = oldSpeed;
                app.Form.CacheProtConfig(cfg);
                app.Form.actSetProtocolConfig(cfg);
            });
        }

        [Fact]
        public void BootloaderDownloadPassesAtTheDeviceAndFailsAtAnAbsentAddress()
        {
            app.ConnectPowered();
            I2CBLForm bl = app.Get<I2CBLForm>("I2CBootLoaderForm");
            string err = "";
            // Software bootloader on the device at 0x08, set up through InitSwBootloader.
            InitSwBootloader(bl);
            // The download must return 0. err is passed as the assertion message, so a failure
            // shows the reason.
            Assert.True(0 == app.Ui(() => app.Form.SetBLDownload(out err)), err);
            Assert.Equal("SUCCEEDED", app.Ui(() => AppFixture.Field<ToolStripStatusLabel>(bl, "tsLabel").Text));
            ProgressBar progress = AppFixture.Field<ProgressBar>(bl, "pbDownload");
            // A finished download leaves the progress bar at its maximum.
            Assert.Equal(app.Ui(() => progress.Maximum), app.Ui(() => progress.Value));
            // After the download, a read from the device at 0x08 goes through the ordinary send
            // path, and its reply bytes are looked for in the log.
            app.Send("w 08 08 p r 08 x x x p");
            Assert.Contains("00 FF 3B", app.Output);

            // Address 0x30 has no device on the bus, which holds devices at 0x08 and 0x50. The
            // same download then returns -5 and puts the NACK text in the bootloader's status
            // label.
            app.Ui(() => app.Form.SetBLAddress(0x30));
            Assert.Equal(-5, app.Ui(() => app.Form.SetBLDownload(out err)));
            Assert.Equal("Device NACKed address byte", app.Ui(() => AppFixture.Field<ToolStripStatusLabel>(bl, "tsLabel").Text));
            ReleaseSwBootloader(bl);
        }

        [Fact]
        public void BootloaderAbortStopsTheDownload()
        {
            app.ConnectPowered();
            I2CBLForm bl = app.Get<I2CBLForm>("I2CBootLoaderForm");
            ProgressBar progress = AppFixture.Field<ProgressBar>(bl, "pbDownload");
            // hr starts at 1, a value none of the checked results take, so the wait below ends
            // only once SetBLDownload has returned.
            int hr = 1;
            InitSwBootloader(bl);
            // BeginInvoke queues the download on the window's thread and returns at once, leaving
            // this thread free to watch the progress bar and send the abort.
            app.Form.BeginInvoke(new Action(() => { string err; hr = app.Form.SetBLDownload(out err); }));
            // The abort is sent as soon as the first step shows on the progress bar, so the
            // download stops part-way.
            AppFixture.WaitFor(() => app.Ui(() => progress.Value) == 1, 15000);
            app.Ui(() => app.Form.AbortBL());
            AppFixture.WaitFor(() => hr != 1, 15000);
            // An aborted download also returns -5, like the NACK case; the status label is what
            // tells the two apart.
            Assert.Equal(-5, hr);
            Assert.True(app.Ui(() => progress.Value) < app.Ui(() => progress.Maximum));
            Assert.Equal("Stopped by user", app.Ui(() => AppFixture.Field<ToolStripStatusLabel>(bl, "tsLabel").Text));
            ReleaseSwBootloader(bl);
        }

        [Fact]
        public void BootloaderAutodetectionListsTheDevicesOnTheBus()
        {
            app.ConnectPowered();
            string err = "";
            string[] devices = null;
            app.Ui(() =>
            {
                // With autodetection on, SetBLDownload returns -3. GetBLDevices then lists the two
                // devices found on the bus, 08 and 50.
                app.Form.InitBootLoader();
                app.Form.SetBLFileName(Path.Combine(Data, "boot.dld"));
                app.Form.SetBLAutodetection(true);
            });
            Assert.Equal(-3, app.Ui(() => app.Form.SetBLDownload(out err)));
            app.Ui(() => app.Form.GetBLDevices(out devices));
            Assert.Equal(new[] { "08", "50" }, devices);
            app.Ui(() => app.Form.ReleaseBL());
        }

        [Fact]
        public void OpenDldAsksForTheAddressAndPutsTheConvertedScriptInTheEditor()
        {
            // ChooseFile answers the open dialog with boot.dld. The address dialog then appears,
            // and Answer gives it 0x08 and presses OK.
            app.ChooseFile(app.StartModal(app.Form.actOpenBLFile), Path.Combine(Data, "boot.dld"));
            Answer(app.Get<AddressForm>("addrForm"), addr =>
            {
                AppFixture.Field<NumericUpDown>(addr, "nudAddress").Value = 0x08;
                AppFixture.Field<Button>(addr, "buttonOK").PerformClick();
            });
            string script = app.Ui(() => app.Get<RichTextBox>("richTextBoxInput").Text);
            // The converted script addresses 08, the value typed into the address dialog.
            Assert.StartsWith("w 08 00 00 ff 38 01 02 03 04 05 06 07 08 p", script);
            Assert.Contains("r 08 x x x p", script);
        }

        [Fact]
        public void OpenMbmDefinesTheOutboxVariablesAndPutsTheScriptInTheEditor()
        {
            // Same flow for a mailbox file at address 0x50. Opening it both defines the variables
            // it reads and puts the read script in the editor.
            app.ChooseFile(app.StartModal(app.Form.actOpenMBMFile), Path.Combine(Data, "mailbox.mbm"));
            Answer(app.Get<AddressForm>("addrForm"), addr =>
            {
                AppFixture.Field<NumericUpDown>(addr, "nudAddress").Value = 0x50;
                AppFixture.Field<Button>(addr, "buttonOK").PerformClick();
            });
            string script = app.Ui(() => app.Get<RichTextBox>("richTextBoxInput").Text);
            Assert.Contains("w 50 10 p r 50 @1Temp @0Temp p", script);
            Assert.Contains("w 50 12 p r 50 @0Status p", script);
            DataGridView table = app.Get<DataGridView>("dgvCollector");
            List<string> columns = app.Ui(() => table.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToList());
            Assert.Contains("Temp", columns);
            Assert.Contains("Status", columns);
            // Run with no variable specs to end the test, as the other variable-defining tests do.
            Bench.DefineVars(app, 0);
        }

        #region Helpers

        /// <summary>
        /// Reads one entry of the bridge's private m_settings dictionary through the window's
        /// m_port field; a key that is not there throws KeyNotFoundException.
        /// </summary>
        private object BridgeSetting(string key)
        {
            return app.Ui(() => AppFixture.Field<Dictionary<string, object>>(app.Get<object>("m_port"), "m_settings")[key]);
        }

        // The software bootloader (its script has [delay] lines) on the device at 0x08
        private void InitSwBootloader(I2CBLForm bl)
        {
            // The bootloader is initialised first, then given boot.dld and the fixed address 0x08
            // with autodetection off, and the software type box is checked last.
            app.Ui(() =>
            {
                app.Form.InitBootLoader();
                app.Form.SetBLFileName(Path.Combine(Data, "boot.dld"));
                app.Form.SetBLAutodetection(false);
                app.Form.SetBLAddress(0x08);
                AppFixture.Field<CheckBox>(bl, "cbBootldrType").Checked = true;
            });
        }

        private void ReleaseSwBootloader(I2CBLForm bl)
        {
            // Reverses InitSwBootloader: the type box is unchecked before ReleaseBL.
            app.Ui(() =>
            {
                AppFixture.Field<CheckBox>(bl, "cbBootldrType").Checked = false;
                app.Form.ReleaseBL();
            });
        }

        // Answers a modal dialog of the main window with its own controls, then waits for the action to end
        private void Answer(Form dialog, Action<Form> answer)
        {
            // Each wait allows up to 15000 ms: the first for the dialog to show, the second for it
            // to close after the answer.
            AppFixture.WaitFor(() => app.Ui(() => dialog.Visible), 15000);
            app.Ui(() => answer(dialog));
            AppFixture.WaitFor(() => !app.Ui(() => dialog.Visible), 15000);
            // WaitIdle lets the window finish the work that follows the dialog before the caller
            // checks its results.
            app.WaitIdle();
        }

        #endregion
    }
}
