using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does (IPC channel, MainForm, message loop) on its own thread
    /// and hands the tests its main window.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public MainForm Form;
        private Thread ui;

        public AppFixture()
        {
            ui = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            FieldInfo frmMain = typeof(MainForm).Assembly.GetType("USBtoI2C.Program").GetField("frmMain");
            WaitFor(() => (Form = frmMain.GetValue(null) as MainForm) != null && Form.IsHandleCreated && Form.Visible, 60000);
            // Load has ended once the bridge list is filled and the queued messages are handled
            WaitFor(() => Ui(() => Get<ListBox>("listBoxBridges").Items.Count) > 0, 60000);
            Thread.Sleep(1500);
            Ui(() => Form.ClearEditor());
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary> A private field of the main window (its controls and helpers) </summary>
        public T Get<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public string Output
        {
            get { return Ui(() => Get<RichTextBox>("richTextBoxOutput").Text); }
        }

        /// <summary> Connects the simulated MiniProg3 bridge and powers it at 5 V, I2C </summary>
        public void ConnectPowered()
        {
            Ui(() =>
            {
                if (!Form.IsConnected())
                    Form.actSetActivePort("MiniProg3/1234");
                Form.actSetProtocol(PortLibrary.enum_Interfaces.I2C);
                Form.actSetVoltageSource(PortLibrary.enum_Voltages.V5000);
                int power;
                Form.GetPower(out power);
                if (power == 0)
                    Form.actTogglePower();
            });
        }

        /// <summary> Puts a script in the editor and sends all of its lines, then waits for the run to end </summary>
        public void Send(string script)
        {
            Ui(() =>
            {
                Form.ClearEditor();
                Get<RichTextBox>("richTextBoxInput").Text = script;
                Form.SetSendAllStrings(true);
                Form.actSend();
            });
            WaitIdle();
        }

        public void WaitIdle()
        {
            Thread.Sleep(200);
            WaitFor(() => !Ui(() => Form.IsBusy()), 30000);
            Thread.Sleep(800);
        }

        public static void WaitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            // closed as the user closes it, so that Application.Run ends before the runner exits
            Ui(() => Form.Close());
            ui.Join(30000);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
