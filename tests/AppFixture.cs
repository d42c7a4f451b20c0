using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        private Thread m_ui;

        public AppFixture()
        {
            Start();
        }

        /// <summary> Runs the entry point on a new STA thread and waits until its window has loaded </summary>
        private void Start()
        {
            // The window of the previous run stays in Program.frmMain until Main sets a new one,
            // so the wait below accepts only a different MainForm.
            MainForm previous = Form;
            m_ui = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            // Windows Forms needs a single-threaded apartment for OLE features such as the
            // clipboard and common dialogs.
            m_ui.SetApartmentState(ApartmentState.STA);
            // Background, so a message loop that never ends cannot keep the test process alive.
            m_ui.IsBackground = true;
            m_ui.Start();
            // Read by reflection: if the field is renamed, GetField gives null and the wait below
            // throws instead of timing out.
            FieldInfo frmMain = typeof(MainForm).Assembly.GetType("USBtoI2C.Program").GetField("frmMain");
            WaitFor(() => (Form = frmMain.GetValue(null) as MainForm) != null && Form != previous && Form.IsHandleCreated && Form.Visible, 60000);
            // Load has ended once the bridge list is filled and the queued messages are handled
            WaitFor(() => Ui(() => Get<ListBox>("listBoxBridges").Items.Count) > 0, 60000);
            Thread.Sleep(1500);
            Ui(() => Form.ClearEditor());
        }

        /// <summary> Closes the main window as the user does (its FormClosed handler saves), then starts the program again </summary>
        public void Restart()
        {
            Ui(() => Form.Close());
            // Start must not run until the old message loop has left Main; otherwise two windows
            // would share Program.frmMain.
            Assert.True(m_ui.Join(30000), "the program did not end");
            Start();
        }

        public void Ui(Action action)
        {
            // Invoke blocks until the action has run on the UI thread, and any exception it throws
            // is rethrown here on the test thread.
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary> A private field of the main window (its controls and helpers) </summary>
        public T Get<T>(string name)
        {
            return Field<T>(Form, name);
        }

        /// <summary> An instance field of any object (a form the main window made, the bridge) </summary>
        public static T Field<T>(object owner, string name)
        {
            // Finds only fields declared on the runtime type itself, not private fields of a base
            // class; an unknown name gives a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary> A field of the window's status (guiStatusNow), which its status timer updates </summary>
        public object Status(string field)
        {
            return Ui(() => Field<object>(Get<object>("guiStatusNow"), field));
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
            // the window takes the new state on its status timer; Send, Repeat, List and To File ask the user while it shows no power
            WaitFor(() => (Power)Status("Power") == Power.POWERED, 5000);
        }

        /// <summary> Puts a script in the editor, all of its lines to be sent </summary>
        public void SetScript(string script)
        {
            Ui(() =>
            {
                Form.ClearEditor();
                Get<RichTextBox>("richTextBoxInput").Text = script;
                Form.SetSendAllStrings(true);
            });
        }

        /// <summary> Sends all lines of a script, then waits for the run to end </summary>
        public void Send(string script)
        {
            SetScript(script);
            Ui(() => Form.actSend());
            WaitIdle();
        }

        /// <summary> The folder of the newest message in the mail stand-in's outbox </summary>
        public static string LastMail()
        {
            // Folder names start with a yyyyMMdd-HHmmss-fff stamp, so ordinal order is time order,
            // and a "-n" suffix sorts after the stamp it extends. This throws when the variable is
            // unset or the outbox is empty.
            return Directory.GetDirectories(Environment.GetEnvironmentVariable("USBTOI2C_OUTBOX")).OrderBy(d => d, StringComparer.Ordinal).Last();
        }

        public void WaitIdle()
        {
            // This pause gives a run that was just started time to show as busy; without it the
            // wait below could pass before the run begins.
            Thread.Sleep(200);
            WaitFor(() => !Ui(() => Form.IsBusy()), 30000);
            Thread.Sleep(800);
        }

        public static void WaitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            // A condition that is already true returns at once. Otherwise it is polled every 100
            // ms until the timeout fails the test.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary> Starts a UI action that opens a modal window (BeginInvoke, as ShowDialog blocks) and returns that window </summary>
        public Form StartModal(Action action)
        {
            Form.BeginInvoke(action);
            Form modal = null;
            // This takes the most recently opened visible modal form other than the main window.
            // It is read through Ui because OpenForms belongs to the UI thread.
            WaitFor(() => (modal = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Form && f.Visible && f.Modal))) != null, 15000);
            return modal;
        }

        /// <summary> The text of a message box Mono shows (its form paints it from a private field), then the box is closed </summary>
        public string CloseMessageBox(Form box)
        {
            // This joins every private string field of the box's own type, so the result can hold
            // more than the message. Tests should match with Contains.
            string text = string.Join("\n", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
            Ui(() => box.Close());
            WaitIdle();
            return box.Text + "\n" + text;
        }

        /// <summary>
        /// Answers a file dialog as a user does: the home folder chosen in its places bar (Mono's dialog refuses to
        /// leave a folder that no longer exists, such as a remembered temporary one), the file name typed, then
        /// Open or Save pressed
        /// </summary>
        public void ChooseFile(Form dialog, string path)
        {
            Ui(() =>
            {
                Control home = ControlsOf(dialog).First(c => c.Text == "Personal");
                // OnClick is protected and is reached by reflection. It raises Click as a mouse
                // click on the places bar does.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(home, new object[] { EventArgs.Empty });
                // The exact type and the DropDown style pick the box that can be typed into, not
                // derived or list-only combo boxes.
                ControlsOf(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            });
            Form.BeginInvoke((Action)(() => ControlsOf(dialog).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick()));
            WaitFor(() => !Ui(() => dialog.Visible), 15000);
            WaitIdle();
        }

        private static IEnumerable<Control> ControlsOf(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in ControlsOf(c))
                    yield return child;
            }
        }

        public void Dispose()
        {
            // closed as the user closes it, so that Application.Run ends before the runner exits
            Ui(() => Form.Close());
            // The Join result is ignored, so a program that hangs on close does not fail the run
            // here.
            m_ui.Join(30000);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
