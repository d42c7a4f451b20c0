/*
 * Declares the application's state enums and the plain data types behind its settings. These are
 * the Cache struct of remembered paths, port and protocol, structs for flags, chart settings and
 * mailbox variables, and the ProtConfig class of bridge protocol parameters. The structs are
 * copied by value, but a copied Cache still shares its ProtConfig object, since ProtConfig is a
 * class.
 */
using PortLibrary;
using I2C_ScriptEngine;

namespace USBtoI2C
{
	#region Enums

	public enum Busy { IDLE, BUSY }

	/// <summary>
	/// CONNECTED is given 0, so a default Connection value, such as an unset field, reads as
	/// CONNECTED. Busy and Power likewise default to their first members, IDLE and POWERED.
	/// </summary>
	public enum Connection { CONNECTED = 0, NOT_CONNECTED }

	public enum Power { POWERED, NOT_POWERED, DISABLE }

	/// <summary>
	/// Each flag is its own bit, so states combine: SELECTED | TEXT_NOT_EMPTY is 0x05, and a single
	/// state is tested with &amp; rather than ==.
	/// </summary>
	[System.Flags]
	public enum TextEdit
	{
		NONE = 0,
		SELECTED = 0x01,
		TEXT_EDITABLE = 0x02,
		TEXT_NOT_EMPTY = 0x04,
		TEXT_NOT_EMPTY_STATUS_WINDOW = 0x08,
		TEXT_NOT_EMPTY_FILE_WINDOW = 0x10,
		BUFFER_NOT_EMPTY = 0x20
	}

	public enum WinState { CLOSED, OPENED }

	public enum LogMode { NONE, SINGLE, REPEAT, TOFILE }

	public enum enumBoxSize { Byte, Int, Long }

	public enum enumBoxType { Inbox, Outbox }

	public enum enumBootloaderType { HW, SW }

	public enum enumStatusBar { NONE, BUSY, PASS, FAIL }   // NONE: no download yet (painted "--------")

	public enum fType { Bootldr, MailBox }

	#endregion

	#region Value types

	public struct Cache
	{
		public string m_sPort;
		public string m_OpenScriptFilePath;
		public string m_OpenBootLoaderFilePath;
		public string m_SaveScriptFileAsPath;
		public string m_SaveReceiveScriptFileAsPath;
		public string m_OpenVarSettingsPath;
		public string m_SaveVarSettingsPath;
		public string m_SaveBustFileNamePath;
		public enum_Interfaces m_protocol;
		public ProtConfig m_ProtConfigVar;
		public enum_Voltages m_VoltageSource;
	}

	public struct FlagSettings
	{
		public int Number;
		public bool Active;
		public string VariableName;
		public string FlagName;
		public string BitMask;
		public bool Inversion;
		public bool Visible;
		public double Position;
		public string Color;
		public bool fValue;
	}

	public struct ChartSettings
	{
		public int Packet;
		public int Scroll;
		public enumAxisXUnits AxisX_Type;
		public bool AutoRangeAxisY;
		public int AxisYMin;
		public int AxisYMax;
		public double Amplitude;
		public int Thickness;
		public bool ShowFlags;
	}

	public struct VarInfo
	{
		public string Offset;
		public string VarName;
		public enumBoxType BoxType;
		public enumBoxSize VarType;
	}

	#endregion

	/// <summary>
	/// Protocol settings of the bridge: I2C speed, SPI bus, RX8 serial parameters
	/// </summary>
	public class ProtConfig
	{
		/// <summary>
		/// The MP3_ and COMPORT_ groups hold the same kinds of serial parameters, but parity is a
		/// string in one group and an int in the other.
		/// </summary>
		public string portName;
		public enum_I2CSpeed speed;
		public enum_SpiBitOrder BitOrder;
		public enum_SpiMode mode;
		public int freq;
		public byte interfaceVersion;
		public int TTBridgeI2CPins;
		public int DVKProg1I2CPins;
		public int MP3_BITS_PER_SEC;
		public int MP3_DATA_BITS;
		public string MP3_PARITY_TYPE;
		public int MP3_STOP_BIT;
		public string MP3_FLOW_CONTROL;
		public string MP3_PINS;
		public int COMPORT_BITS_PER_SEC;
		public int COMPORT_DATA_BITS;
		public int COMPORT_PARITY_TYPE;
		public int COMPORT_STOP_BIT;
		public string COMPORT_FLOW_CONTROL;
	}
}
