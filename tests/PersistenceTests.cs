/*
 * Checks that the window's private save routine stores UI and variable settings and that its load
 * routine brings them back, and that a Repeat run shows its transfer count and rate on the status
 * bar. Each test starts with a connected, powered device. The settings test sets one state, saves
 * it, overwrites it with a different state, then loads and asserts that the first state returned.
 * Its finally block resets to defaults and saves again, so later tests that share the App
 * collection start from those defaults.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// Settings written at close and read at start (PersistantData, VariablesPersistantData over the INI
    /// stand-ins), and the Log's rate meter (performance counter stand-in) during Repeat.
    /// </summary>
    [Collection("App")]
    public class PersistenceTests
    {
        private readonly AppFixture app;

        public PersistenceTests(AppFixture app)
        {
            this.app = app;
            // xUnit builds a new instance for each test, so every test connects and powers the
            // device first; Bench.Repeat waits for power before it runs.
            app.ConnectPowered();
        }

        private void Call(string method)
        {
            // Private instance methods are found by name and run on the UI thread; a misspelled
            // name makes GetMethod return null, and the Invoke then throws.
            app.Ui(() => typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Form, null));
        }

        [Fact]
        public void VariablesAndChartOptionsSavedAtCloseComeBackAtStart()
        {
            Bench.DefineVars(app, 7, "pv:int:Orange");
            app.Ui(() =>
            {
                app.Form.actSetHighQuality();
                app.Form.actSetLogChartScale();
                app.Get<SplitContainer>("splitContainer").SplitterDistance = 250;
            });
            Call("Save_UI_Settings");

            // Every checked value differs from the saved state (scroll 0, a byte variable px,
            // normal quality, linear scale, splitter 200), so each assertion below passes only if
            // loading restored it.
            Bench.DefineVars(app, 0, "px:byte");
            app.Ui(() =>
            {
                app.Form.actSetNormalQuality();
                app.Form.actSetLinearChartScale();
                app.Get<SplitContainer>("splitContainer").SplitterDistance = 200;
            });
            Call("Load_UI_Settings");

            try
            {
                ConfigData vars = app.Get<ConfigData>("g_VarStruct");
                app.Ui(() =>
                {
                    Assert.True(app.Get<RadioButton>("rbHight").Checked);
                    // The chart field is read through its ChartFlag type; AxisYScale is expected
                    // false after loading the state saved with actSetLogChartScale.
                    Assert.False(((Chart.Chart)app.Get<Chart.ChartFlag>("chart")).AxisYScale);
                    Assert.Equal(250, app.Get<SplitContainer>("splitContainer").SplitterDistance);
                    Assert.Equal("pv", vars.VarSettings[0].VariableName);
                    Assert.Equal("int", vars.VarSettings[0].Type);
                    Assert.Equal("Orange", vars.VarSettings[0].Color);
                    Assert.True(vars.VarSettings[0].Active);
                    Assert.Equal(7, vars.ChartSettingsStruct.Scroll);
                    // The first variable's name heads column 1 of the collector grid, not column
                    // 0.
                    Assert.Equal("pv", app.Get<DataGridView>("dgvCollector").Columns[1].HeaderText);
                });
            }
            finally
            {
                // This runs even when an assertion fails, so pv and the high-quality log chart are
                // not saved into the settings that later tests load.
                app.Ui(() =>
                {
                    app.Form.actSetNormalQuality();
                    app.Form.actSetLinearChartScale();
                });
                Bench.DefineVars(app, 0);
                Call("Save_UI_Settings");
            }
        }

        [Fact]
        public void RepeatShowsTheCountAndRateOfItsTransfers()
        {
            // Five repeats of a script with two transfers, a write and a read, give Ct=10; the
            // regex needs a rate with no leading zero, so a rate of 0 fails.
            Bench.Repeat(app, "w 08 40 p r 08 x x p", 5, 20);

            string info = app.Ui(() => app.Get<ToolStripStatusLabel>("toolStripStatusLabelInfo").Text);
            Assert.Matches(new Regex(@"^Ct=10 Rate=[1-9][0-9]* smp/s$"), info);
        }
    }
}
