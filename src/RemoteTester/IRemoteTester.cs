/*
 * Defines the contract a remote client drives over IPC, together with the enums its arguments use.
 * Nearly every call returns an int, and data come back through out parameters: port and bootloader
 * device lists, power, and error texts. IsServerAlive is the one call that returns a bool. The
 * voltage and I2C speed enums copy their numbers from PortLibrary, so a value received here can be
 * cast straight to the PortLibrary type. The methods fall into groups that the application's own
 * interfaces repeat with the same signatures.
 */
using System;

namespace RemoteTester
{
	#region Enums

	/// <summary>
	/// Members take the values 0 to 17 in declaration order, so inserting or reordering one changes
	/// which color a number passed to SetVarColor stands for.
	/// </summary>
	public enum enumColors { Black, Blue, BlueViolet, Chocolate, Gray, Green, LawnGreen, Lime, Magenta, Maroon, MidnightBlue, Olive, Orange, OrangeRed, Purple, Red, SaddleBrown, SeaGreen }

	public enum enumType { eChar, eInt, eLongInt, eFloat }

	/// <summary>
	/// The names follow System.Drawing.Imaging.PixelFormat, but the values are just 0 to 7, so a
	/// cast to PixelFormat does not give the format of the same name.
	/// </summary>
	public enum enumBits { Canonical, Format1bppIndexed, Format4bppIndexed, Format8bppIndexed, Format16bppRgb555, Format16bppRgb565, Format24bppRgb, Format32bppArgb }

	public enum enumFormat { TEXT, XML, HTML, EXCEL }

	public enum enumDelimiter { TAB, SPACE, CUSTOM, COMMA, COLON }

	// Same values as PortLibrary.enum_Voltages / enum_I2CSpeed: MainForm receives them cast
	public enum enumVoltages
	{
		/// <summary>
		/// Each member is the PortLibrary number itself, so a cast either way keeps the member; for
		/// example V3300 casts to enum_Voltages.V3300.
		/// </summary>
		V5000 = (int)PortLibrary.enum_Voltages.V5000,
		V3300 = (int)PortLibrary.enum_Voltages.V3300,
		V2500 = (int)PortLibrary.enum_Voltages.V2500,
		V1800 = (int)PortLibrary.enum_Voltages.V1800
	}

	public enum enumI2Cspeed
	{
		I2C_50kHz = (int)PortLibrary.enum_I2CSpeed.I2C_50kHz,
		I2C_100kHz = (int)PortLibrary.enum_I2CSpeed.I2C_100kHz,
		I2C_400kHz = (int)PortLibrary.enum_I2CSpeed.I2C_400kHz,
		/// <summary>
		/// The PortLibrary member copied here is named I2CSpeed_1MHz, unlike the pattern of its
		/// three siblings.
		/// </summary>
		I2C_1MHz = (int)PortLibrary.enum_I2CSpeed.I2CSpeed_1MHz
	}

	#endregion

	/// <summary>
	/// Automation contract of the IPC channel "IPC_Tester" (ipc://IPC_Tester/RemoteTesterObj)
	/// </summary>
	public interface IRemoteTester
	{
		bool IsServerAlive();
		int TogglePower();
		int OpenPort(string port);
		int DisconnectPort();
		int Reset();
		int Stop();
		int List();
		int Repeat();
		int Send();
		int ToFile();
		int SetToFileName(string FileName);
		int SetVoltageSource(enumVoltages source);
		int SetI2CSpeed(enumI2Cspeed speed);
		/// <summary>
		/// The port names come back through the out array, apart from the int the call returns.
		/// </summary>
		int GetPortList(out string[] ports);
		int GetPower(out int power);
		int LoadScriptFile(string FileName);
		int SetCursorPos(int lNumber);
		int SelectText(int startLinePos, int endLinePos);
		int SetSendAllStrings(bool state);
		int SetRepeatCount(int count);
		int SetScanPeriod(int count);
		int SetLinearChartScale();
		int SetLogChartScale();
		int SetHighQuality();
		int SetNormalQuality();
		int ClearCollectedData();
		int ClearLog();
		int ClearEditor();
		int ClearToFileLog();
		int InsertCommand();
		int Exit();
		int SetVariablesTab();
		int SetFlagsTab();
		int LoadDataSettings();
		int SetPrintPacketEvery(int value);
		int SetScroll(int value);
		int SetAxisXType(int type);
		int SetAutoRange(bool state);
		int SetMinValue(int min);
		int SetMaxValue(int max);
		int Accept();
		int SetVarActive(int index, bool state);
		/// <summary>
		/// Five setters that take text (variable name, scale, offset, flag name and bit mask) also
		/// hand back an error text through strError; SetFlagVarName does not.
		/// </summary>
		int SetVarName(int index, string Name, out string strError);
		int SetVarType(int index, enumType type);
		int SetVarSign(int index, bool sign);
		int SetVarScale(int index, string scale, out string strError);
		int SetVarOffset(int index, string offset, out string strError);
		int SetVarColor(int index, enumColors Color);
		int SetFlagActive(int index, bool state);
		int SetFlagVarName(int index, string Name);
		int SetFlagName(int index, string Name, out string strError);
		int SetFlagBitMask(int index, string Name, out string strError);
		int SetFlagInversion(int index, bool state);
		int InitBootLoader();
		int ReleaseBL();
		int SetBLFileName(string Name);
		int SetBLAutodetection(bool state);
		int SetBLAddress(byte address);
		int SetBLDownload(out string strError);
		int GetBLDevices(out string[] devices);
		int AbortBL();
		int InitExportDialog();
		int SetBitmap();
		int SetMetafile();
		int SetData();
		int SetPicture();
		int SetColor(enumBits bits);
		int SetMonochrome(bool state);
		int SetWidth(int value);
		int SetHeigth(int value);
		int SetAspectRation(bool state);
		int SetEnhanced(bool state);
		int Copy();
		int Save();
		int SendMail();
		int CloseExportDialog();
		int SetSeries(string name);
		int SetFormat(enumFormat format);
		int SetPointIndex(bool state);
		int SetHeaderIndex(bool state);
		int SetDelimiter(enumDelimiter delimiter);
		int SetTextQuotes(string text);
		int SetCustomDelimiter(string text);
	}
}
