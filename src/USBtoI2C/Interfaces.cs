/*
 * Splits the application into interfaces. IActions lists the act commands. IVarSettings,
 * II2CBootloader and IExportDialog repeat the matching groups of IRemoteTester with the same
 * signatures, and part of IData does too, so an IRemoteTester implementation can pass such a call
 * through unchanged. ICache pairs a Get and a Cache method for each remembered value.
 * IMailboxImport reads mailbox files into VarInfo lists and scripts. The PortLibrary enums used
 * here hold the same numbers as the RemoteTester ones, so remote voltage and speed values reach
 * actSetVoltageSource and actSetI2CSpeed by a cast.
 */
using System.Collections.Generic;
using PortLibrary;
using RemoteTester;

namespace USBtoI2C
{
	#region IActions

	/// <summary>
	/// Most commands return nothing. The int-returning ones (close port, file name, list, active
	/// port, protocol, pin and configuration settings, power toggle) give a result code, like the
	/// int methods of IRemoteTester.
	/// </summary>
	public interface IActions
	{
		void actAbout();
		void actAddDeviceToList(string progID);
		void actBarGraph();
		void actBootloader();
		void actClearMemo();
		void actClearStatusWindows();
		void actClearWaveForm();
		void actCloseMainform();
		int actClosePort();
		void actCopy();
		void actCopyWaveForm();
		void actCut();
		void actDataSettings();
		void actExit();
		int actFileName(string FileName);
		/// <summary>
		/// This is the only getter among the commands; its PortLibrary value converts to
		/// enumI2Cspeed by a cast.
		/// </summary>
		enum_I2CSpeed actGetI2CSpeed();
		void actHelp();
		void actHighQuality();
		void actInsertCommand();
		void actInsertRowAbove();
		void actInsertRowBelow();
		void actLinePlot();
		int actList();
		void actLoadMainForm();
		void actLoadPortList();
		void actLoadVars();
		void actNormalQuality();
		void actOpenBLFile();
		void actOpenFile();
		void actOpenMBMFile();
		void actPaste();
		void actProcessScriptEditor();
		void actProtocolConfigDialog();
		void actRemoveDeviceFromList(string progID);
		void actRepeat();
		void actReset();
		void actSaveOther();
		void actSaveReceiveDataAs();
		void actSaveSendDataAs();
		void actSaveWaveForm();
		void actSelectAll();
		void actSend();
		int actSetActivePort(string port);
		void actSetBustFileName(string FileName);
		int actSetDVKProg1I2CPins(int pins);
		void actSetHighQuality();
		void actSetI2CSpeed(enum_I2CSpeed speed);
		void actSetLinearChartScale();
		void actSetLogChartScale();
		void actSetNormalQuality();
		int actSetProtocol(enum_Interfaces protocol);
		void actSetProtocolConfig(ProtConfig protConfig);
		int actSetRX8Configuration();
		int actSetSPIConfiguration();
		int actSetTTBridgeI2CPins(int pins);
		void actSetVoltageSource(enum_Voltages source);
		void actShowExportDialog();
		void actShowFlagsChartSettings();
		void actStop();
		void actToFile();
		int actTogglePower();
	}

	#endregion

	#region IVarSettings

	/// <summary>
	/// Holds the Var and Flag setters of IRemoteTester with identical signatures, plus Cancel,
	/// which IRemoteTester does not expose.
	/// </summary>
	public interface IVarSettings
	{
		int SetVariablesTab();
		int SetFlagsTab();
		int SetPrintPacketEvery(int value);
		int SetScroll(int value);
		int SetAxisXType(int type);
		int SetAutoRange(bool state);
		int SetMinValue(int min);
		int SetMaxValue(int max);
		int Accept();
		int Cancel();
		int SetVarActive(int index, bool state);
		int SetVarName(int index, string Name, out string strError);
		int SetVarType(int index, enumType type);
		int SetVarSign(int index, bool sign);
		int SetVarScale(int index, string scale, out string strError);
		int SetVarOffset(int index, string offset, out string strError);
		int SetVarColor(int index, enumColors Color);
		int SetFlagActive(int index, bool state);
		/// <summary>
		/// Unlike SetFlagName and SetFlagBitMask, this setter takes text without an strError out
		/// parameter.
		/// </summary>
		int SetFlagVarName(int index, string Name);
		int SetFlagName(int index, string Name, out string strError);
		int SetFlagBitMask(int index, string Name, out string strError);
		int SetFlagInversion(int index, bool state);
	}

	#endregion

	#region II2CBootloader

	/// <summary>
	/// Holds the eight bootloader calls of IRemoteTester with the same names and order.
	/// SetBLAddress takes a byte, so any address passed in lies between 0 and 255.
	/// </summary>
	public interface II2CBootloader
	{
		int InitBootLoader();
		int ReleaseBL();
		int SetBLFileName(string Name);
		int SetBLAutodetection(bool state);
		int SetBLAddress(byte address);
		int SetBLDownload(out string strError);
		int GetBLDevices(out string[] devices);
		int AbortBL();
	}

	#endregion

	#region IExportDialog

	/// <summary>
	/// Holds the export calls of IRemoteTester from SetBitmap to SetCustomDelimiter, in the same
	/// order; InitExportDialog is not part of it.
	/// </summary>
	public interface IExportDialog
	{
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

	#endregion

	#region ICache

	/// <summary>
	/// Get and Cache methods come in pairs, one pair per remembered value. All values but the I2C
	/// speed have a matching field in the Cache struct.
	/// </summary>
	public interface ICache
	{
		string GetPortName();
		void CachePortName(string portName);
		enum_Interfaces GetProtocol();
		void CacheProtocol(enum_Interfaces protocol);
		string GetOpenScriptFilePath();
		void CacheOpenScriptFilePath(string scriptPath);
		string GetOpenBLScriptFilePath();
		void CacheOpenBLScriptFilePath(string scriptPath);
		string GetSaveScriptFileAsPath();
		void CacheSaveScriptFileAsPath(string scriptPath);
		string GetSaveReceiveScriptFileAsPath();
		void CacheSaveReceiveScriptFileAsPath(string scriptPath);
		string GetOpenVarSettingsPath();
		void CacheOpenVarSettingsPath(string scriptPath);
		string GetSaveVarSettingsPath();
		void CacheSaveVarSettingsPath(string scriptPath);
		void CacheSaveBustFileNamePath(string path);
		string GetSaveBustFileNamePath();
		ProtConfig GetProtConfig();
		void CacheProtConfig(ProtConfig config);
		enum_Voltages GetVoltageSource();
		void CacheVoltageSource(enum_Voltages source);
		enum_I2CSpeed GetI2Cspeed();
		void CacheI2Cspeed(enum_I2CSpeed speed);
	}

	#endregion

	#region IData

	/// <summary>
	/// The state queries return bools, while the setters, clear calls and script calls repeat the
	/// signatures they have in IRemoteTester.
	/// </summary>
	public interface IData
	{
		bool IsBusy();
		bool IsConnected();
		int GetPortList(out string[] ports);
		int GetPower(out int power);
		int SetSendAllStrings(bool state);
		int SetRepeatCount(int count);
		int SetScanPeriod(int count);
		bool IsVarSettingsFormActive();
		bool IsBLFormActive();
		bool IsEDFormActive();
		int ClearLog();
		int ClearEditor();
		int ClearToFileLog();
		int LoadScriptFile(string FileName);
		int SetCursorPos(int lNumber);
		int SelectText(int startLinePos, int endLinePos);
	}

	#endregion

	#region IMailboxImport

	/// <summary>
	/// ReadMBM reports an error text through strError. The variable lists come back as new
	/// List&lt;VarInfo&gt; objects through out, and GetScript is keyed by an int address.
	/// </summary>
	public interface IMailboxImport
	{
		int ReadMBM(string FileName, out string strError);
		int GetInboxSize();
		int GetOutboxSize();
		int GetInboxVars(out List<VarInfo> VarList);
		int GetOutboxVars(out List<VarInfo> VarList);
		int GetScript(int address, out string Script);
		/// <summary>
		/// Because of ref, the implementation can read the caller's ConfigData and also assign a
		/// different one to the caller's variable.
		/// </summary>
		int LoadVarsToStruct(ref ConfigData varStruct);
	}

	#endregion
}
