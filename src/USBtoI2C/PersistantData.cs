/*
 * Keeps the GUI's settings (window layout, file dialog paths, chart options and a protocol
 * configuration) in a per-user INI file through the Win32 private-profile functions. Every read
 * first looks for the section and key in the INI file and then falls back to a value of the same
 * name under the HKCU registry key whose path equals the section string. The public Get methods
 * return false when neither source has the value. Set methods write only to the INI file, so once
 * a key is saved it shadows any registry value. GetProtocolConfig and SaveProtocolConfig move a
 * whole ProtConfig struct through the private per-field accessors.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using System.IO;

using PortLibrary;


namespace USBtoI2C
{
	/// <summary>
	/// Static class with no instance state; the INI path in fileName is the only shared data, and
	/// every accessor reads or writes that one file.
	/// </summary>
	[ComVisibleAttribute(false)]
	public static class PersistantData
	{
		/// <summary>
		/// Set by the static initializer on first use of the class, which also creates the folder;
		/// it never changes for the life of the process.
		/// </summary>
		private static string fileName = GetIniFileName();

		/// <summary>
		/// Each section string serves twice: as the INI section name and as the subkey path under
		/// HKCU used for the registry fallback.
		/// </summary>
		private static string strSection_AppLayout = @"Software\Cypress MicroSystems\USB2IIC GUI\App Layout";
		private static string strSection_Settings = @"Software\Cypress MicroSystems\USB2IIC GUI\Settings";

		/// <summary>
		/// Every setter ignores the return value, so a failed write goes unreported.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Ansi)]
		static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileInt", CharSet = CharSet.Ansi)]
		static extern int GetPrivateProfileInt(string Section, string Key, int Default, string FilePath);

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Ansi)]
		static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder retVal, int Size, string FilePath);

		/// <summary>
		/// The GetPrivateProfileSection function retrieves all the keys and values for the specified section of an initialization file.
		/// http://msdn.microsoft.com/en-us/library/windows/desktop/ms724348(v=vs.85).aspx
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSection", CharSet = CharSet.Ansi)]
		private static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

		/// <summary>
		/// The GetPrivateProfileSectionNames function retrieves the names of all the sections in an initialization file.
		/// http://msdn.microsoft.com/en-us/library/windows/desktop/ms724359(v=vs.85).aspx
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNames", CharSet = CharSet.Ansi)]
		static extern uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

		/// <summary>
		/// Builds the full INI path and creates its folder if absent, so the first write can create
		/// the file without a missing-directory error.
		/// </summary>
		static private string GetIniFileName()
		{
			string path = GetCurrentUserPath();
			// The current Windows user name is part of the file name, giving each account on the
			// machine its own settings file.
			string fileName = path + "pd_" + Environment.UserName.ToString() + ".ini";

			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			return fileName;
		}

		public static string GetCurrentUserPath()
		{
			// Rooted in the local, non-roaming application data folder, so settings stay on this
			// machine.
			string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Cypress Semiconductor\USB2IIC GUI"; // C:\Users\<User>\AppData\Local

			Version v = Assembly.GetExecutingAssembly().GetName().Version;

			string GUIVer = v.Major + "." + v.Minor; // Build and Revision removed

			path = path + @"\" + GUIVer + @"\";

			return path;
		}

		/// <summary>
		/// Lists every section name in the INI file; returns false with a null array when the API
		/// copies nothing, including when the file does not exist.
		/// </summary>
		static private bool SectionNames(out string[] sections)
		{
			// Allocate a buffer to hold all our section name strings
			uint bufferSize = 32767;
			// Unmanaged buffer, since the API returns several null-separated names in one block;
			// each exit path frees it exactly once.
			IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)bufferSize);

			// Get the section list from the INI file
			uint bytesReturned = GetPrivateProfileSectionNames(pReturnedString, bufferSize, fileName);
			if (bytesReturned == 0)
			{
				Marshal.FreeCoTaskMem(pReturnedString);
				sections = null;
				return false;
			}

			// Convert the buffer back into a .Net string
			string localString = Marshal.PtrToStringAnsi(pReturnedString, (int)bytesReturned).ToString();
			Marshal.FreeCoTaskMem(pReturnedString);

			// Strip out the final '/0' terminator charactor
			string modResult = localString.Substring(0, localString.Length - 1);

			// Split the long string into an array of strings that we can work with
			char[] cTrim = { '\0' }; // Characters to be trimmed in split function
			// Trace: names "A" and "BC" come back as "A\0BC\0" with a count of 5; dropping the
			// last character leaves "A\0BC", and splitting on '\0' yields ["A", "BC"].
			sections = modResult.Split(cTrim);
			return true;
		}

		/// <summary>
		/// Raw INI read; GetPrivateProfileInt hands back Default when the key is absent, but the
		/// wrapper below only calls it after confirming the key exists.
		/// </summary>
		static private int ReadInt(string Section, string Key, int Default) // Does the actual ReadInt
		{
			return GetPrivateProfileInt(Section, Key, Default, fileName);
		}

		/// <summary>
		/// Lookup order is INI first, then registry, then failure with Result set to 0; each call
		/// re-scans the file and reopens the registry, so nothing is cached.
		/// </summary>
		static private bool ReadInt(string Section, string Key, int Default, out int Result)	// This is our ReadInt function
		{	
			if (CheckIniSection(Section) && CheckIniKey(Section, Key))
			{
				Result = ReadInt(Section, Key, Default);
				return true;
			}
			else if (CheckRegistryKey(Section) && CheckRegistryValue(Section, Key))
			{
				// The registry value is converted through its string form, so a stored DWORD or
				// numeric string both work, while a non-numeric string makes Convert.ToInt32
				// throw.
				RegistryKey rk = Registry.CurrentUser.OpenSubKey(Section);
				Result = Convert.ToInt32(rk.GetValue(Key).ToString());
				rk.Close();
				return true;
			}
			else
			{
				Result = 0;
				return false;
			}
		}

		/// <summary>
		/// Reads the raw "key=value" entries of one section; returns false with a null array if the
		/// file is missing, the section is empty or absent, or the data did not fit.
		/// </summary>
		static private bool GetPrivateProfileSection(string appName, out string[] section)
		{
			section = null;

			// Does the file exist?
			if (!File.Exists(fileName))
				return false;

			// Maximum size of entire section, according to Microsoft docs.
			uint bufferSize = 32767;
			IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)bufferSize);

			uint bytesReturned = GetPrivateProfileSection(appName, pReturnedString, bufferSize, fileName);
			// A count of bufferSize minus two is how the API reports a truncated section, so
			// partial data is rejected along with an empty result.
			if (bytesReturned == (bufferSize - 2) || bytesReturned == 0)
			{
				Marshal.FreeCoTaskMem(pReturnedString);
				return false;
			}

			StringBuilder local = new StringBuilder((int)bytesReturned);
			// Copies count minus one bytes, dropping the final separator, and widens each byte
			// directly to a char.
			for (int i = 0; i < (bytesReturned - 1); i++)
				local.Append((char)Marshal.ReadByte(new IntPtr((pReturnedString.ToInt64() + i))));

			Marshal.FreeCoTaskMem(pReturnedString);

			string localString = local.ToString();

			char[] cTrim = { '\0' }; // Characters to be trimmed
			// Trace: "PORT=COM3\0TOP=10\0" with count 17 copies 16 characters and splits into
			// ["PORT=COM3", "TOP=10"].
			section = localString.Split(cTrim); // Split the long string into an array we can work with.
			return true;
		}

		/// <summary>
		/// Turns the entries of one section into key names by cutting each at its first '='; the
		/// array from GetPrivateProfileSection is reused and overwritten in place.
		/// </summary>
		static private bool KeyNames(string sectionNames, out string[] keys)
		{	
			string[] keysWithValues = null;
			bool returnValue = GetPrivateProfileSection(sectionNames, out keysWithValues);

			if (returnValue)
			{
				for (int j = 0; j < keysWithValues.Length; j++)
				{
					int keyValueLen = keysWithValues[j].Length;
					string currKeyWithValue = keysWithValues[j];
					string keyName = null;

					// An entry with no '=' keeps all its characters as the key, and an empty entry
					// leaves keyName null.
					for (int i = 0; i < keyValueLen; i++)
					{
						if (currKeyWithValue[i] == '=')
						{
							break;
						};
						keyName = keyName + currKeyWithValue[i];
					};
					// Trace: "TOP=10" becomes "TOP"; a value holding '=' is unaffected because the
					// scan stops at the first one.
					keysWithValues[j] = keyName;
				};
			}
			else
			{
				keys = null;
				return false;
			};

			keys = keysWithValues;
			return true;
		}

		/// <summary>
		/// Does sectionName exist in our ini file?
		/// </summary>
		static private bool CheckIniSection(string sectionName)
		{
			string[] sections = null;
			bool returnValue = SectionNames(out sections);
			if (returnValue)
			{
				for(int i=0; i < sections.Length; i++)
				{
					// Section names match ignoring case via ToUpper.
					if (sections[i].ToUpper() == sectionName.ToUpper())
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Does key exist under sectionNames in our ini file?
		/// </summary>
		static private bool CheckIniKey(string sectionNames, string key)
		{
			string[] keys = null;
			bool returnValue = KeyNames(sectionNames, out keys);
			if (!returnValue)
				return false;
			else
			{
				for(int i=0; i < keys.Length; i++)
				{
					// Key names, unlike section names, must match with exact case.
					if (keys[i] == key)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Does the named key exist in the registry?
		/// </summary>
		static private bool CheckRegistryKey(string RegistryPath)
		{
			// Only tests that the subkey can be opened; the key is closed again at once.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryPath);
			if(rk == null)
			{
				return false;
			}
			else
			{
				rk.Close();
				return true;
			}
		}

		/// <summary>
		/// Does the named value exist in the registry?
		/// </summary>
		static private bool CheckRegistryValue(string RegistryPath, string ValueName)
		{
			// Opens the key without a null check, so it must only run after CheckRegistryKey
			// succeeds; the && order in ReadInt and ReadString ensures that.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryPath);
			if(rk.GetValue(ValueName) == null)
			{
				rk.Close();
				return false;
			}
			else
			{
				rk.Close();
				return true;
			}
		}

		/// <summary>
		/// Same lookup order as the int version: INI, then registry, else an empty string and
		/// false.
		/// </summary>
		static private bool ReadString(string Section, string Key, string Default, out string Result)
		{
			if(CheckIniSection(Section) && CheckIniKey(Section,Key))
			{
				Result = ReadString(Section, Key, Default);
			    return true;
			}
			else if(CheckRegistryKey(Section) && CheckRegistryValue(Section, Key))
			{
				RegistryKey rk = Registry.CurrentUser.OpenSubKey(Section);
				// ToString on the registry value means a numeric registry value comes back as its
				// decimal text.
				Result = rk.GetValue(Key).ToString();
				rk.Close();
				return true;
			}
			else
			{
				Result = "";
				return false;
			}
		}			

		static private string ReadString (string Section, string Key, string Default)
		{
			StringBuilder s = new StringBuilder (255);
			// The 255-character buffer bounds the value; anything longer comes back cut short.
			GetPrivateProfileString (Section , Key , Default, s, 255, fileName);
			return s.ToString();
		}
		
		/// <summary>
		/// WritePrivateProfileString creates the file, section and key as needed, which is why
		/// GetIniFileName only has to ensure the folder exists.
		/// </summary>
		static private void WriteString (string Section, string Key, string Value)
		{
			WritePrivateProfileString (Section , Key , Value , fileName);
		}

		/// <summary>
		/// The empty default passed to ReadString never surfaces, because the key's presence is
		/// checked before the INI is read.
		/// </summary>
		public static bool GetPort(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"PORT","",out Result))
				return false;
			else
				return true;
		}

		public static void SetPort(string Value)
		{
			WriteString(strSection_Settings,"PORT",Value);
		}

		public static bool GetProtocol(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings,"Protocol",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetProtocol(int Value)
		{
			WriteString(strSection_Settings,"Protocol",Value.ToString());
		}

		public static bool GetTop(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_AppLayout,"TOP",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetTop(int Value)
		{
			WriteString(strSection_AppLayout,"TOP",Value.ToString());
		}

		public static bool GetMaximized(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_AppLayout,"MAXIMIZED",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetMaximized(int Value)
		{
			WriteString(strSection_AppLayout,"MAXIMIZED",Value.ToString());
		}

		/// <summary>
		/// Result needs no initial value here since ReadInt assigns it on every path.
		/// </summary>
		public static bool GetRight(out int Result)
		{
			if (!ReadInt(strSection_AppLayout,"RIGHT",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetRight(int Value)
		{
			WriteString(strSection_AppLayout,"RIGHT",Value.ToString());
		}

		public static bool GetLeft(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_AppLayout,"LEFT",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetLeft(int Value)
		{
			WriteString(strSection_AppLayout,"LEFT",Value.ToString());
		}

		public static bool GetBottom(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_AppLayout,"BOTTOM",0,out Result))
				return false;
			else
				return true;
		}
		
		public static void SetBottom(int Value)
		{
			WriteString(strSection_AppLayout,"BOTTOM",Value.ToString());
		}

		public static bool GetSplitterDistance(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_AppLayout,"SPLITTER_DISTANCE",0,out Result))
				return false;
			else
				return true;
		}

		public static void SetSplitterDistance(int Value)
		{
			WriteString(strSection_AppLayout,"SPLITTER_DISTANCE",Value.ToString());
		}

		public static bool GetOpenScriptFilePath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"OPEN_SCRIPT_FILE_PATH","",out Result))
				return false;
			else
				return true;
		}

		public static void SetOpenScriptFilePath(string Value)
		{
			WriteString(strSection_Settings,"OPEN_SCRIPT_FILE_PATH",Value);
		}

		public static bool GetOpenBLScriptFilePath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"OPEN_BL_SCRIPT_FILE_PATH","",out Result))
				return false;
			else
				return true;
		}


		public static void SetOpenBLScriptFilePath(string Value)
		{
			WriteString(strSection_Settings,"OPEN_BL_SCRIPT_FILE_PATH",Value);
		}

	
		public static bool GetSaveScriptFileAsPath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"SAVE_SCRIPT_FILE_AS","",out Result))
				return false;
			else
				return true;
		}

		public static void SetSaveScriptFileAsPath(string Value)
		{
			WriteString(strSection_Settings,"SAVE_SCRIPT_FILE_AS",Value);
		}

		public static bool GetSaveReceiveScriptFileAsPath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"SAVE_RECEIVE_SCRIPT_FILE_AS","",out Result))
				return false;
			else
				return true;
		}

		public static void SetSaveReceiveScriptFileAsPath(string Value)
		{
			WriteString(strSection_Settings,"SAVE_RECEIVE_SCRIPT_FILE_AS",Value);
		}

		public static bool GetOpenVarSettingsPath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"OPEN_VAR_SETTINGS_PATH","",out Result))
				return false;
			else
				return true;
		}

		public static void SetOpenVarSettingsPath(string Value)
		{
			WriteString(strSection_Settings,"OPEN_VAR_SETTINGS_PATH",Value);
		}

		public static bool GetSaveVarSettingsPath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"SAVE_VAR_SETTINGS_PATH","",out Result))
				return false;
			else
				return true;
		}

		public static void SetSaveVarSettingsPath(string Value)
		{
			WriteString(strSection_Settings,"SAVE_VAR_SETTINGS_PATH",Value);
		}

		public static bool GetSaveBustFileNamePath(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings,"BUST_FILE_NAME_PATH","",out Result))
				return false;
			else
				return true;
		}

		public static void SetSaveBustFileNamePath(string Value)
		{
			WriteString(strSection_Settings, "BUST_FILE_NAME_PATH", Value);
		}

		public static bool GetChartQuality(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings, "CHART_QUALITY", "", out Result))
				return false;
			else
				return true;
		}

		public static void SetChartQuality(string Value)
		{
			WriteString(strSection_Settings, "CHART_QUALITY", Value);
		}

		/// <summary>
		/// The scale is stored as text and read back through GetPrivateProfileInt or the registry
		/// as an integer.
		/// </summary>
		public static void SetChartScale(int Value)
		{
			WriteString(strSection_Settings, "CHART_SCALE", Value.ToString());
		}

		public static bool GetChartScale(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "CHART_SCALE", 0, out Result))
				return false;
			else
				return true;
		}

		public static void SetChartMode(int Value)
		{
			WriteString(strSection_Settings, "CHART_MODE", Value.ToString());
		}

		public static bool GetChartMode(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "CHART_MODE", 0, out Result))
				return false;
			else
				return true;
		}

		public static void SetVoltageSource(int Value)
		{
			WriteString(strSection_Settings, "VOLTAGE", Value.ToString());
		}

		public static bool GetVoltageSource(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "VOLTAGE", 0, out Result))
				return false;
			else
				return true;
		}

		/// <summary>
		/// Private accessors like this one are reachable only through GetProtocolConfig and
		/// SaveProtocolConfig, which keep the struct fields and INI keys in step.
		/// </summary>
		static private void SetSPIBitOrder(int Value)
		{
			WriteString(strSection_Settings, "SPI_BIT_ORDER", Value.ToString());
		}

		static private bool GetSPIBitOrder(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "SPI_BIT_ORDER", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetSPIMode(int Value)
		{
			WriteString(strSection_Settings, "SPI_MODE", Value.ToString());
		}

		static private bool GetSPIMode(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "SPI_MODE", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetSPIFreq(int Value)
		{
			WriteString(strSection_Settings, "SPI_FREQ", Value.ToString());
		}

		static private bool GetSPIFreq(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "SPI_FREQ", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetI2CSpeed(int Value)
		{
			WriteString(strSection_Settings, "I2C_SPEED", Value.ToString());
		}

		static private bool GetI2CSpeed(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "I2C_SPEED", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetInterfaceVersion(int Value)
		{
			WriteString(strSection_Settings, "INTERFACE_VERSION", Value.ToString());
		}

		static private bool GetInterfaceVersion(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "INTERFACE_VERSION", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetTTBridgeI2CPins(int Value)
		{
			WriteString(strSection_Settings, "TTBRIDGE_I2C_PINS", Value.ToString());
		}

		static private bool GetTTBridgeI2CPins(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "TTBRIDGE_I2C_PINS", 0, out Result))
				return false;
			else
				return true;
		}

		static private void SetDVKProg1I2CPins(int Value)
		{
			WriteString(strSection_Settings, "DVKPROG1_I2C_PINS", Value.ToString());
		}

		static private bool GetDVKProg1I2CPins(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "DVKPROG1_I2C_PINS", 0, out Result))
				return false;
			else
				return true;
		}

		static private bool MP3_RX8_GetBitsPerSec(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "MP3_RX8_BITS_PER_SEC", 0, out Result))
				return false;
			else
				return true;
		}

		static private void MP3_RX8_SetBitsPerSec(int Value)
		{
			WriteString(strSection_Settings, "MP3_RX8_BITS_PER_SEC", Value.ToString());
		}

		static private bool MP3_RX8_GetDataBits(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "MP3_RX8_DATA_BITS", 0, out Result))
				return false;
			else
				return true;
		}

		static private void MP3_RX8_SetDataBits(int Value)
		{
			WriteString(strSection_Settings, "MP3_RX8_DATA_BITS", Value.ToString());
		}

		static public bool MP3_RX8_GetParityType(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings, "MP3_RX8_PARITY_TYPE", "", out Result))
				return false;
			else
				return true;
		}

		static public void MP3_RX8_SetParityType(string Value)
		{
			WriteString(strSection_Settings, "MP3_RX8_PARITY_TYPE", Value);
		}

		static private bool MP3_RX8_GetStopBit(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "MP3_RX8_STOP_BIT", 0, out Result))
				return false;
			else
				return true;
		}

		static private void MP3_RX8_SetStopBit(int Value)
		{
			WriteString(strSection_Settings, "MP3_RX8_STOP_BIT", Value.ToString());
		}

		static public bool MP3_RX8_GetFlowControl(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings, "MP3_RX8_FLOW_CONTROL", "", out Result))
				return false;
			else
				return true;
		}

		static public void MP3_RX8_SetFlowControl(string Value)
		{
			WriteString(strSection_Settings, "MP3_RX8_FLOW_CONTROL", Value);
		}

		/// <summary>
		/// Stored under "MP3_CONNECTOR" and mapped to the MP3_PINS field of ProtConfig.
		/// </summary>
		static private bool MP3_RX8_GetMP3Connector(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings, "MP3_CONNECTOR", "", out Result))
				return false;
			else
				return true;
		}

		static private void MP3_RX8_SetMP3Connector(string Value)
		{
			WriteString(strSection_Settings, "MP3_CONNECTOR", Value);
		}

		static private bool COMPORT_GetBitsPerSec(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "COMPORT_BITS_PER_SEC", 0, out Result))
				return false;
			else
				return true;
		}

		static private void COMPORT_SetBitsPerSec(int Value)
		{
			WriteString(strSection_Settings, "COMPORT_BITS_PER_SEC", Value.ToString());
		}

		static private bool COMPORT_GetDataBits(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "COMPORT_DATA_BITS", 0, out Result))
				return false;
			else
				return true;
		}

		static private void COMPORT_SetDataBits(int Value)
		{
			WriteString(strSection_Settings, "COMPORT_DATA_BITS", Value.ToString());
		}

		static public bool COMPORT_GetParityType(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "COMPORT_PARITY_TYPE", 0, out Result))
				return false;
			else
				return true;
		}

		static public void COMPORT_SetParityType(int Value)
		{
			WriteString(strSection_Settings, "COMPORT_PARITY_TYPE", Value.ToString());
		}

		static private bool COMPORT_GetStopBit(out int Result)
		{
			Result = 0;
			if (!ReadInt(strSection_Settings, "COMPORT_STOP_BIT", 0, out Result))
				return false;
			else
				return true;
		}

		static private void COMPORT_SetStopBit(int Value)
		{
			WriteString(strSection_Settings, "COMPORT_STOP_BIT", Value.ToString());
		}

		static public bool COMPORT_GetFlowControl(out string Result)
		{
			Result = "";
			if (!ReadString(strSection_Settings, "COMPORT_FLOW_CONTROL", "", out Result))
				return false;
			else
				return true;
		}

		static public void COMPORT_SetFlowControl(string Value)
		{
			WriteString(strSection_Settings, "COMPORT_FLOW_CONTROL", Value);
		}

		/// <summary>
		/// Fills every listed field of the struct, taking the stored value when found and a fixed
		/// default otherwise, so a first run with no INI file or registry data still yields a
		/// complete configuration.
		/// </summary>
		static public void GetProtocolConfig(ref ProtConfig varStruct)
		{
			int val = -1;

			if (GetSPIBitOrder(out val))
				varStruct.BitOrder = (enum_SpiBitOrder)val;
			else
				varStruct.BitOrder = enum_SpiBitOrder.BITORDER_MSB;

			if (GetSPIMode(out val))
				varStruct.mode = (enum_SpiMode)val;
			else
				varStruct.mode = enum_SpiMode.SPI_MODE_0;

			if (GetSPIFreq(out val))
				varStruct.freq = val;
			else
				varStruct.freq = 1000000;

			if (GetI2CSpeed(out val))
				varStruct.speed = (enum_I2CSpeed)val;
			else
				varStruct.speed = enum_I2CSpeed.ST_100KHZ;

			if (GetInterfaceVersion(out val))
				varStruct.interfaceVersion = (byte)val;
			else
				varStruct.interfaceVersion = 0;

			if (GetTTBridgeI2CPins(out val))
				varStruct.TTBridgeI2CPins = (byte)val;
			else
				varStruct.TTBridgeI2CPins = 0;

			if (GetDVKProg1I2CPins(out val))
				varStruct.DVKProg1I2CPins = (byte)val;
			else
				varStruct.DVKProg1I2CPins = 0;

			// The default 230769 applies only when neither the INI file nor the registry holds the
			// key.
			if (MP3_RX8_GetBitsPerSec(out val))
				varStruct.MP3_BITS_PER_SEC = val;
			else
				varStruct.MP3_BITS_PER_SEC = 230769;

			if (MP3_RX8_GetDataBits(out val))
				varStruct.MP3_DATA_BITS = val;
			else
				varStruct.MP3_DATA_BITS = 8;

			string sVal = "";

			if (MP3_RX8_GetParityType(out sVal))
				varStruct.MP3_PARITY_TYPE = sVal;
			else
				varStruct.MP3_PARITY_TYPE = "None";

			if (MP3_RX8_GetStopBit(out val))
				varStruct.MP3_STOP_BIT = val;
			else
				varStruct.MP3_STOP_BIT = 0;

			if (MP3_RX8_GetFlowControl(out sVal))
				varStruct.MP3_FLOW_CONTROL = sVal;
			else
				varStruct.MP3_FLOW_CONTROL = "None";

			if (MP3_RX8_GetMP3Connector(out sVal))
				varStruct.MP3_PINS = sVal;
			else
				varStruct.MP3_PINS = "5 pin";

			if (COMPORT_GetBitsPerSec(out val))
				varStruct.COMPORT_BITS_PER_SEC = val;
			else
				varStruct.COMPORT_BITS_PER_SEC = 115200;

			if (COMPORT_GetDataBits(out val))
				varStruct.COMPORT_DATA_BITS = val;
			else
				varStruct.COMPORT_DATA_BITS = 8;

			// Resets the scratch variables before the COM port fields; each read overwrites them
			// anyway.
			sVal = "";
			val = 0;

			if (COMPORT_GetParityType(out val))
				varStruct.COMPORT_PARITY_TYPE = val;
			else
				varStruct.COMPORT_PARITY_TYPE = 0;

			if (COMPORT_GetStopBit(out val))
				varStruct.COMPORT_STOP_BIT = val;
			else
				varStruct.COMPORT_STOP_BIT = 0;

			if (COMPORT_GetFlowControl(out sVal))
				varStruct.COMPORT_FLOW_CONTROL = sVal;
			else
				varStruct.COMPORT_FLOW_CONTROL = "None";
		}

		/// <summary>
		/// Writes every field ProtocolConfig reads, each under the same key, so a save followed by
		/// GetProtocolConfig round-trips the values; byte fields widen to int and enums are stored
		/// as their numbers.
		/// </summary>
		static public void SaveProtocolConfig(ProtConfig varStruct)
		{
			SetSPIBitOrder((int)varStruct.BitOrder);
			SetSPIMode((int)varStruct.mode);
			SetSPIFreq(varStruct.freq);
			SetI2CSpeed((int)varStruct.speed);
			SetInterfaceVersion(varStruct.interfaceVersion);
			SetTTBridgeI2CPins(varStruct.TTBridgeI2CPins);
			SetDVKProg1I2CPins(varStruct.DVKProg1I2CPins);
			MP3_RX8_SetBitsPerSec(varStruct.MP3_BITS_PER_SEC);
			MP3_RX8_SetDataBits(varStruct.MP3_DATA_BITS);
			MP3_RX8_SetParityType(varStruct.MP3_PARITY_TYPE);
			MP3_RX8_SetStopBit(varStruct.MP3_STOP_BIT);
			MP3_RX8_SetFlowControl(varStruct.MP3_FLOW_CONTROL);
			MP3_RX8_SetMP3Connector(varStruct.MP3_PINS);
			COMPORT_SetBitsPerSec(varStruct.COMPORT_BITS_PER_SEC);
			COMPORT_SetDataBits(varStruct.COMPORT_DATA_BITS);
			COMPORT_SetParityType(varStruct.COMPORT_PARITY_TYPE);
			COMPORT_SetStopBit(varStruct.COMPORT_STOP_BIT);
			COMPORT_SetFlowControl(varStruct.COMPORT_FLOW_CONTROL);
		}
	} // End class
} // End namespace
