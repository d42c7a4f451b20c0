/*
 * Drives the running program through its IPC remoting object and compares the results with what
 * the window does by itself. The constructor registers one client channel per process, then gets a
 * proxy to the served object. Tests connect and wait until the window reports connected, call the
 * proxy, and check its return codes (0 for success, -1 for refused), the log text, the port and
 * power readings, and the file that the program writes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Threading.Tasks;
using RemoteTester;
using Xunit;

namespace USBtoI2C.Tests
{
    /// <summary>
    /// The automation channel as a client uses it: ipc://IPC_Tester/RemoteTesterObj, served by the channel
    /// Program.Main registered when the fixture started the program, reached through a client channel.
    /// </summary>
    [Collection("App")]
    public class RemoteTests
    {
        private const string Script = "w 08 00 12 34 p\r\nw 08 00 p r 08 x x p";
        /// <summary>
        /// Static because xUnit creates an instance per test, while a channel registration lasts
        /// for the whole process and registering it a second time throws.
        /// </summary>
        private static bool s_fClientChannel;
        private readonly AppFixture app;
        private readonly IRemoteTester tester;

        public RemoteTests(AppFixture app)
        {
            this.app = app;
            if (!s_fClientChannel)
                ChannelServices.RegisterChannel(new IpcClientChannel(), false);
            s_fClientChannel = true;
            // Activator.GetObject only builds the proxy; nothing crosses the channel until a
            // method is called on it.
            tester = (IRemoteTester)Activator.GetObject(typeof(IRemoteTester), "ipc://IPC_Tester/RemoteTesterObj");
        }

        // the window takes the connection state on its status timer; the remote calls check that state
        private void ConnectPowered()
        {
            app.ConnectPowered();
            AppFixture.WaitFor(() => app.Ui(() => app.Form.IsConnected()), 5000);
        }

        private string Transcript()
        {
            // Keeps only lines that start with "w ", so both runs are compared on the script's
            // transcript lines without connection or status messages.
            return string.Join("\n", app.Output.Split('\n').Where(l => l.StartsWith("w ")));
        }

        [Fact]
        public void ClientOpensLoadsAndSendsAsTheWindowDoesAndReadsPortsAndPower()
        {
            ConnectPowered();
            // Clears the log first so the transcript holds only this run's lines.
            app.Ui(() => app.Form.ClearLog());
            app.Send(Script);
            string byWindow = Transcript();
            Assert.Contains("12 34 p", byWindow);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, Script);
            // Opening the port from the client must report success in the log, as the window's own
            // connect does.
            Assert.Equal(0, tester.OpenPort("MiniProg3/1234"));
            Assert.Contains("Successfully Connected to MiniProg3/1234", app.Output);
            // The log is cleared again so the client's run can equal the window's run line for
            // line.
            Assert.Equal(0, tester.ClearLog());
            Assert.Equal(0, tester.LoadScriptFile(file));
            // With send-all set, Send must produce the same write lines as the window's run, which
            // covers both lines of the script.
            Assert.Equal(0, tester.SetSendAllStrings(true));
            Assert.Equal(0, tester.Send());
            // The transcript is read only after the window has gone idle, so the run is complete.
            app.WaitIdle();
            Assert.Equal(byWindow, Transcript());
            File.Delete(file);

            string[] ports;
            int power;
            Assert.Equal(0, tester.GetPortList(out ports));
            // The list is expected in this order: the bridge device first, then the serial port.
            Assert.Equal(new[] { "MiniProg3/1234", "COM3" }, ports);
            Assert.Equal(0, tester.GetPower(out power));
            Assert.Equal(1, power);

            // the power toggle runs on the window's thread, as the other calls do: it waits while that thread is busy
            ManualResetEvent release = new ManualResetEvent(false);
            // Queues a delegate that holds the window thread for up to 10 seconds, so the toggle
            // queued after it cannot run yet.
            app.Form.BeginInvoke((Action)(() => release.WaitOne(10000)));
            Task<int> toggle = Task.Run(() => tester.TogglePower());
            Thread.Sleep(1000);
            // A reading taken while the thread is held must still show power 1, which shows that
            // the toggle has not run; after release the toggle returns 0 and power reads 0.
            tester.GetPower(out power);
            release.Set();
            Assert.Equal(1, power);
            Assert.Equal(0, toggle.Result);
            Assert.Equal(0, tester.GetPower(out power));
            Assert.Equal(0, power);
            // The toggle turned power off, so the device is reconnected and powered for the tests
            // that follow.
            ConnectPowered();
        }

        [Fact]
        public void SendWhileNotConnectedIsRefused()
        {
            ConnectPowered();
            try
            {
                Assert.Equal(0, tester.DisconnectPort());
                // Send checks the state that the window holds, so the test waits until that state
                // reads disconnected before it expects the -1 refusal.
                AppFixture.WaitFor(() => !app.Ui(() => app.Form.IsConnected()), 5000);
                Assert.Equal(-1, tester.Send());
            }
            finally
            {
                // Reconnects even when an assertion fails, so later tests start connected.
                ConnectPowered();
            }
        }

        [Fact]
        public void SettingsBootloaderAndExportCallsReachTheirForms()
        {
            ConnectPowered();
            string err;
            Assert.Equal(0, tester.LoadDataSettings());
            // A name that starts with a digit is rejected with -1, and the reason comes back in
            // err.
            Assert.Equal(-1, tester.SetVarName(1, "1abc", out err));
            Assert.Equal("First character is not valid!", err);

            string[] devices;
            Assert.Equal(0, tester.InitBootLoader());
            Assert.Equal(0, tester.SetBLAutodetection(false));
            // With autodetection off, 0x80 is refused; it is one past the 128 listed addresses,
            // which run from 00 to 7F in hex without a prefix.
            Assert.Equal(-1, tester.SetBLAddress(0x80));
            Assert.Equal(0, tester.GetBLDevices(out devices));
            Assert.Equal(128, devices.Length);
            Assert.Equal("7F", devices[127]);
            Assert.Equal(0, tester.ReleaseBL());

            Assert.Equal(0, tester.InitExportDialog());
            // Bitmap export in 24-bit colour, not monochrome, without a kept aspect ratio, so the
            // 160 by 120 size is used exactly as given.
            tester.SetPicture();
            tester.SetBitmap();
            tester.SetColor(enumBits.Format24bppRgb);
            tester.SetMonochrome(false);
            tester.SetAspectRation(false);
            tester.SetWidth(160);
            tester.SetHeigth(120);
            Assert.Equal(0, tester.SendMail());
            // SendMail writes the chart file into the folder that AppFixture.LastMail returns; the
            // file's pixel size must match the requested width and height.
            using (Bitmap bmp = new Bitmap(Path.Combine(AppFixture.LastMail(), "Chart.bmp")))
                Assert.Equal(new Size(160, 120), bmp.Size);
        }
    }
}
