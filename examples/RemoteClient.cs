// Example client of the automation channel: drives a running USBtoI2C.exe through IRemoteTester.
// Usage: mono RemoteClient.exe script.txt
using System;
using System.IO;
using System.Threading;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTester;

namespace RemoteClient
{
	static class Program
	{
		static int Main(string[] args)
		{
			ChannelServices.RegisterChannel(new IpcChannel(), false);
			IRemoteTester tester = (IRemoteTester)Activator.GetObject(typeof(IRemoteTester), "ipc://IPC_Tester/RemoteTesterObj");

			Console.WriteLine("IsServerAlive: " + tester.IsServerAlive());
			Console.WriteLine("OpenPort: " + tester.OpenPort("MiniProg3/1234"));
			Thread.Sleep(1000);     // the window takes the new state on its 350 ms status timer
			int power;
			if (tester.GetPower(out power) >= 0 && power == 0)
			{
				Console.WriteLine("TogglePower: " + tester.TogglePower());
				Thread.Sleep(1000);
			}
			Console.WriteLine("LoadScriptFile: " + tester.LoadScriptFile(Path.GetFullPath(args[0])));
			Console.WriteLine("SetSendAllStrings: " + tester.SetSendAllStrings(true));
			Console.WriteLine("Send: " + tester.Send());

			string[] ports;
			Console.WriteLine("GetPortList: " + tester.GetPortList(out ports) + " " + string.Join(", ", ports));
			Console.WriteLine("GetPower: " + tester.GetPower(out power) + " power=" + power);
			return 0;
		}
	}
}
