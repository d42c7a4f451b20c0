/*
 * Runs scripts through the main window's engine on the simulated bridge and checks the log
 * transcript, the positions of syntax errors, Repeat with variables, and the editor's error
 * marking. Each test connects a powered device first. Bench holds the shared steps: DefineVars
 * sets variables and chart options through the window's data settings calls, and Repeat waits for
 * power, loads the script, sets the count and period, starts the run and waits until the window is
 * idle. Tests that define variables call DefineVars with none at the end, so other tests see none.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using I2C_ScriptEngine;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The script engine as the main window joins it: MainForm's CScriptEngine with its Log and ConfigData,
    /// on the simulated MiniProg3 bridge (I2C devices at 0x08 and 0x50).
    /// </summary>
    [Collection("App")]
    public class ScriptEngineTests
    {
        private readonly AppFixture app;

        public ScriptEngineTests(AppFixture app)
        {
            this.app = app;
            app.ConnectPowered();
        }

        [Fact]
        public void TranscriptMarksEachAckAndTheAbsentAddressNacks()
        {
            // The read on line two gets back the bytes that line one wrote to register 40; no
            // device answers at 0x33.
            app.Send("w 08 40 5a a5 p\r\nw 08 40 p r 08 x x p\r\nw 33 01 p");

            string output = app.Output;
            // Each byte the device acknowledged carries +; read data is listed without marks, and
            // hex is shown in upper case.
            Assert.Contains("w 08+ 40+ 5A+ A5+ p", output);
            Assert.Contains("r 08+ 5A A5 p", output);
            // The absent address gets - and its data byte 01 is not shown, so the transfer stops
            // after the refused address.
            Assert.Contains("w 33- p", output);
        }

        [Fact]
        public void SyntaxErrorsGiveRowAndColumnOfTheFirstBadWord()
        {
            CScriptEngine engine = app.Get<CScriptEngine>("ScriptEngine");
            // Each pair is the row and column, counted from 1, of the first bad word; for example,
            // on row 2 "  w 08 zz p" puts zz at column 8 after two spaces and "w 08 ". Other
            // cases: address 80, the unknown @nope at column 6, x used as an address, the
            // over-byte 1ff, and a read with no data, which is marked at column 1 where its
            // command starts.
            string[] scripts = { "w 08 00 p\r\n  w 08 zz p", "w 80 00 p", "r 08 @nope p", "r x p", "w 08 1ff p", "w 08 00 p\r\nr 08 p" };
            int[,] pos = { { 2, 8 }, { 1, 3 }, { 1, 6 }, { 1, 3 }, { 1, 6 }, { 2, 1 } };
            for (int i = 0; i < scripts.Length; i++)
            {
                RunResult res = app.Ui(() => engine.RunScript(scripts[i], 1, 0));
                // -1 marks a script that failed to run.
                Assert.Equal(-1, res.result);
                Assert.Equal(pos[i, 0] + ":" + pos[i, 1], res.RowPos + ":" + res.ColPos);
            }
            // A series of failed scripts must not leave the window busy.
            Assert.False(app.Ui(() => app.Form.IsBusy()));
        }

        [Fact]
        public void RepeatRunsItsCountAndReadsTheVariableIntoConfigData()
        {
            Bench.DefineVars(app, 0, "rv:int");
            // Writes 34 and then 12 to register 40, so the repeated read returns them in that
            // order.
            app.Send("w 08 40 34 12 p");

            // @0rv and @1rv put the two read bytes into byte 0 and byte 1 of rv, so 34 then 12
            // give 0x1234; three repeats add three rows to the log's data table.
            Bench.Repeat(app, "w 08 40 p r 08 @0rv @1rv p", 3, 0);

            ConfigData vars = app.Get<ConfigData>("g_VarStruct");
            Assert.Equal(0x1234, app.Ui(() => vars.GetValue(0)));
            Assert.Equal(3, app.Ui(() => app.Get<Log>("logSystem").GetDataTableRowsCount()));
            // The first repeat's line must follow straight after the earlier write's line in the
            // transcript.
            Assert.Contains("34+ 12+ p\nw 08+ 40+ p r 08+", app.Output);
            // Clears the variables so later tests start with none defined.
            Bench.DefineVars(app, 0);
        }

        [Fact]
        public void EditorMarksTheErrorWhereVerifyCommandLooks()
        {
            // a command without data (the parser's mark) and a comment line between commands
            string[] scripts = { "w 08 00 p\r\nr 08 p", "w 08 00 p\r\n; ok\r\nr 08 x p" };
            // The status gives the error as [ row : column ]; the comment line in the second
            // script is not an error.
            string[] status = { "  Syntax : ERROR [ 2 : 1 ]", "  Syntax : OK" };
            MethodInfo showError = typeof(MainForm).GetMethod("ShowError", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < scripts.Length; i++)
            {
                string text = app.Ui(() =>
                {
                    app.Form.ClearEditor();
                    app.Get<RichTextBox>("richTextBoxInput").Text = scripts[i];
                    // Puts the cursor on the last line: splitting two or three lines on '\n' gives
                    // 2 or 3 parts, so the index is the count minus one.
                    app.Form.SetCursorPos(scripts[i].Split('\n').Length - 1);
                    // ShowError is private and is invoked by reflection inside the same UI
                    // delegate, after the editor text has been set.
                    showError.Invoke(app.Form, null);
                    return app.Get<ToolStripStatusLabel>("toolStripStatusLabelSyntax").Text;
                });
                Assert.Equal(status[i], text);
            }
            // Empties the editor so its last script does not stay there for later tests.
            app.Ui(() => app.Form.ClearEditor());
        }
    }

    /// <summary> Steps through the main window's own calls that several test classes share </summary>
    internal static class Bench
    {
        /// <summary>
        /// Defines variables from index 0 on ("name:type[:colour]", type byte/int) and the chart's scroll through
        /// the data settings calls (IVarSettings) and Accept; every other variable and flag is made inactive.
        /// </summary>
        public static void DefineVars(AppFixture app, int scroll, params string[] vars)
        {
            // The whole setup runs on the UI thread, starting from the data settings that
            // LoadDataSettings loads.
            app.Ui(() =>
            {
                string err;
                app.Form.LoadDataSettings();
                // Clears all 32 variable slots and 16 flag slots, so nothing from an earlier test
                // stays active.
                for (int i = 0; i < 32; i++)
                    app.Form.SetVarActive(i, false);
                for (int i = 0; i < 16; i++)
                    app.Form.SetFlagActive(i, false);
                for (int i = 0; i < vars.Length; i++)
                {
                    // For "pv:int:Orange", v is {pv, int, Orange}, which gives type eInt and
                    // colour Orange; any type other than "int" becomes eChar, and with no third
                    // part SetVarColor is not called.
                    string[] v = vars[i].Split(':');
                    app.Form.SetVarActive(i, true);
                    // Only the name's result is asserted; scale 1 and offset 0 are set with their
                    // err output unchecked.
                    Assert.Equal(0, app.Form.SetVarName(i, v[0], out err));
                    app.Form.SetVarType(i, v[1] == "int" ? global::RemoteTester.enumType.eInt : global::RemoteTester.enumType.eChar);
                    app.Form.SetVarSign(i, false);
                    app.Form.SetVarScale(i, "1", out err);
                    app.Form.SetVarOffset(i, "0", out err);
                    if (v.Length > 2)
                        app.Form.SetVarColor(i, (global::RemoteTester.enumColors)Enum.Parse(typeof(global::RemoteTester.enumColors), v[2]));
                }
                // Fixed chart options are set so every test sees the same setup, and Accept comes
                // last, after every setting has been made.
                app.Form.SetPrintPacketEvery(1);
                app.Form.SetScroll(scroll);
                app.Form.SetAxisXType(0);
                app.Form.SetAutoRange(true);
                app.Form.Accept();
            });
        }

        /// <summary> Repeat of the whole script (all lines) with the given count and scan period </summary>
        public static void Repeat(AppFixture app, string script, int count, int period)
        {
            // Waits up to 5 seconds for the Power status to read POWERED before starting.
            AppFixture.WaitFor(() => (Power)app.Status("Power") == Power.POWERED, 5000);
            app.SetScript(script);
            app.Ui(() =>
            {
                app.Form.SetRepeatCount(count);
                app.Form.SetScanPeriod(period);
                // actRepeat starts the run; WaitIdle holds until the window finishes every repeat,
                // so callers can read results right after this returns.
                app.Form.actRepeat();
            });
            app.WaitIdle();
        }
    }
}
