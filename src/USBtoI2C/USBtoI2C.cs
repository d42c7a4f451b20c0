/*
 * Exposes RemoteTester over a .NET Remoting IPC channel, then runs MainForm on the UI thread.
 */
using System;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace USBtoI2C
{
	static class Program
	{
		public static MainForm frmMain;

		[STAThread]
		static void Main()
		{
			InitIPC();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			frmMain = new MainForm();
			Application.Run(frmMain);
		}

		static void InitIPC()
		{
			// Any setup failure is swallowed, so the form still opens without remote access.
			try
			{
				Hashtable props = new Hashtable();
				props["portName"] = "IPC_Tester";
				props["exclusiveAddressUse"] = false;

				IpcChannel ipcTester = new IpcChannel(props, null, null);
				
				ChannelServices.RegisterChannel(ipcTester, false);

				// SingleCall makes a new RemoteTester for each remote call, so no object state
				// carries between calls.
				RemotingConfiguration.RegisterWellKnownServiceType(
					typeof(RemoteTester),
					"RemoteTesterObj",
					WellKnownObjectMode.SingleCall);
			}
			catch
			{
			}
		}
	}
}
