/*
 * Holds a snapshot of GUI state, from connection and power states to port name, protocol,
 * capability bytes and two voltages, and copies it field by field into another instance.
 */
using PortLibrary;

namespace USBtoI2C
{
	internal struct GUI_Status
	{
		public Busy Busy;
		public Connection Connection;
		public Power Power;
		public TextEdit TextEdit;
		public string PortName;
		public enum_Interfaces protocol;
		public byte[] programmerCaps;
		public WinState flChartWinState;
		public int Voltage1;
		public int Voltage2;

		public void CopyTo(ref GUI_Status dest)
		{
			dest.Busy = this.Busy;
			dest.Connection = this.Connection;
			dest.Power = this.Power;
			dest.TextEdit = this.TextEdit;
			dest.PortName = PortName;
			dest.flChartWinState = flChartWinState;
			dest.protocol = protocol;
			dest.Voltage1 = Voltage1;
			dest.Voltage2 = Voltage2;
			// The capability bytes are copied element by element into dest's own array, which is
			// allocated at the source length only when dest has none.
			if (programmerCaps != null)
			{
				if (dest.programmerCaps == null)
					dest.programmerCaps = new byte[programmerCaps.Length];
				for (int i = 0; i < programmerCaps.Length; i++)
					dest.programmerCaps[i] = programmerCaps[i];
			}
			else
				dest.programmerCaps = null;
		}
	}
}
