/*
 * Persists the chart, variable and flag configuration of a ConfigData object in an INI file
 * through the Win32 private-profile functions. A single static path, fileName, is used by the read
 * and write helpers, apart from the explicit-path section probe. LoadFileToStruct and
 * SaveStructToFile point fileName at the chosen file before anything else, and it stays there
 * afterwards. Loading first checks which layout the file uses: files with a "Data Settings" or
 * "Bits Settings" section go through LoadFileToStruct_Old, which converts numeric codes, and all
 * others are read from VARIABLES_SETTINGS and FLAGS_SETTINGS. Missing keys fall back to fixed
 * defaults, and saving writes the newer layout.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;


namespace USBtoI2C
{
    /// <summary>
    /// Hidden from COM clients; every member is static and works against the shared fileName field.
    /// </summary>
    [ComVisible(false)]
    public static class VariablesPersistantData
    {
        /// <summary>
        /// Declared without a CharSet, so strings are marshalled as ANSI; the section readers below
        /// decode their raw buffers as single-byte ANSI text to match.
        /// </summary>
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);
        /// <summary>
        /// Used by ReadInt; a missing key and a key holding Default look the same here, so callers
        /// learn whether the key exists only through CheckIniKey.
        /// </summary>
        [DllImport("kernel32")]
        static extern int GetPrivateProfileInt(string Section, string Key, int Default, string FilePath);
        /// <summary>
        /// Returns the count of characters copied, not counting the terminator; ReadString treats
        /// zero as not found.
        /// </summary>
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder retVal, int Size, string FilePath);
        /// <summary>
        /// Fills the buffer with the section's "key=value" lines, each ended by a null, and returns
        /// the character count; the managed wrapper of the same name below turns that into a string
        /// array.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSection")]
        static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);
        /// <summary>
        /// Lists the file's section names as null-separated strings; SectionNames and _SectionNames
        /// wrap it.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNames")]
        static extern uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

        /// <summary>
        /// Shared target of the read and write helpers. Its initializer runs GetVarsIniFileName, so
        /// the per-user settings folder is created the first time the class is touched, even if a
        /// caller later points fileName elsewhere.
        /// </summary>
        private static string fileName = GetVarsIniFileName();

        /// <summary>
        /// Sections of the current layout, the only ones SaveStructToFile writes.
        /// </summary>
        private static string strSection_Variable_Settings = "VARIABLES_SETTINGS";
        private static string strSection_Flags_Settings = "FLAGS_SETTINGS";
        /// <summary>
        /// Sections of the older layout; finding either one in a file makes LoadFileToStruct hand
        /// that file to LoadFileToStruct_Old.
        /// </summary>
        private static string strSection_Data_Settings = "Data Settings";
        private static string strSection_Bits_Settings = "Bits Settings";

        /// <summary>
        /// Builds the default settings path by appending vars_settings.ini to the per-user folder,
        /// and creates that folder if it is missing so a later profile write has a place to go; the
        /// file itself is not created here.
        /// </summary>
        public static string GetVarsIniFileName()
        {
            String s = GetCurrentUserPath();
            String ss = s + "vars_settings.ini";

            if (!Directory.Exists(s))
                Directory.CreateDirectory(s);
            return ss;
        }

        /// <summary>
        /// Redirects all later reads and writes. Both loaders and SaveStructToFile call it first,
        /// because every helper reads the static field rather than taking a path.
        /// </summary>
        public static void SetVarsIniFileName(String fileName)
        {
            VariablesPersistantData.fileName = fileName;
        }




        /// <summary>
        /// Builds a folder under the local application data directory that ends in a subfolder
        /// named from the assembly's Major.Minor version plus a trailing backslash, so
        /// GetVarsIniFileName can append a file name directly. Build and revision numbers are left
        /// out, so builds sharing Major and Minor share one folder.
        /// </summary>
        public static string GetCurrentUserPath()
        {
            String sCompanyPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\Example Devices\\USB2IIC GUI";
            Version vers = Assembly.GetExecutingAssembly().GetName().Version;
            string sVersion = String.Format("{0}.{1}", vers.Major, vers.Minor);
            sCompanyPath = sCompanyPath + @"\" + sVersion + @"\";
            return sCompanyPath;
        }



        /// <summary>
        /// Reads the section names of the file in fileName into an array. It returns false with a
        /// null array when the call copies nothing, which covers a missing file as well as a file
        /// with no sections.
        /// </summary>
        static private bool SectionNames(out String[] sections)
        {
            const uint bufferSize = 32767;
            IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)bufferSize);
            uint bytesReturned = GetPrivateProfileSectionNames(pReturnedString, bufferSize, fileName);
            if (bytesReturned == 0)
            {
                Marshal.FreeCoTaskMem(pReturnedString);
                sections = null;
                return false;
            }
            // Copies exactly bytesReturned characters, embedded nulls included, into a managed
            // string; the unmanaged buffer is freed straight after, so it is released on both the
            // success and the failure path.
            string local = Marshal.PtrToStringAnsi(pReturnedString,
                   (int)bytesReturned).ToString();
            Marshal.FreeCoTaskMem(pReturnedString);
            //use of Substring below removes terminating null for split
            String secnames = local.Substring(0, local.Length - 1);
            Char[] delimiter = { (char)0 };
            // Splitting on null gives one entry per section; for example "A\0B\0" trimmed to
            // "A\0B" yields {"A","B"}.
            sections = secnames.Split(delimiter);
            return true;
        }

        /// <summary>
        /// Same as SectionNames but against an explicit path, which lets LoadFileToStruct probe a
        /// file's layout before fileName is switched to it.
        /// </summary>
        static private bool _SectionNames(out String[] sections, String FileName)
        {
            const uint bufferSize = 32767;
            IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)bufferSize);
            uint bytesReturned = GetPrivateProfileSectionNames(pReturnedString, bufferSize, FileName);
            if (bytesReturned == 0)
            {
                Marshal.FreeCoTaskMem(pReturnedString);
                sections = null;
                return false;
            }
            string local = Marshal.PtrToStringAnsi(pReturnedString,
                   (int)bytesReturned).ToString();
            Marshal.FreeCoTaskMem(pReturnedString);
            //use of Substring below removes terminating null for split
            String secnames = local.Substring(0, local.Length - 1);
            Char[] delimiter = { (char)0 };
            sections = secnames.Split(delimiter);
            return true;
        }


        /// <summary>
        /// Reads a key as text into a 255-character buffer. Success means at least one character
        /// was copied, so with an empty Default both a missing key and a key with an empty value
        /// give false and an empty Result.
        /// </summary>
        private static bool ReadString(string Section, string Key, string Default, out string Result)
        {
            StringBuilder temp = new StringBuilder(255);
            int value = GetPrivateProfileString(Section, Key, Default, temp, 255, fileName);
            if (value > 0)
            {
                Result = temp.ToString();
                return true;
            }
            Result = "";
            return false;
        }

        /// <summary>
        /// Variant that ignores the copied count and returns whatever is in the buffer, which is
        /// Default when the key is absent.
        /// </summary>
        private static string ReadString(string Section, string Key, string Default)
        {
            StringBuilder temp = new StringBuilder(255);
            int value = GetPrivateProfileString(Section, Key, Default, temp, 255, fileName);
            return temp.ToString();
        }

        /// <summary>
        /// Thin wrapper over GetPrivateProfileInt against fileName; it cannot tell a missing key
        /// from one that holds Default.
        /// </summary>
        private static int ReadInt(string Section, string Key, int Default)
        {
            return GetPrivateProfileInt(Section, Key, Default, fileName);
        }

        /// <summary>
        /// Reads an integer and reports whether the key really exists. With no file, Result is 0
        /// and false is returned; with the file but no key, Result is Default while CheckIniKey
        /// still gives false, so callers that ignore the flag still get the default.
        /// </summary>
        private static bool ReadInt(string Section, string Key, int Default, out int Result)
        {
            if (File.Exists(fileName))
            {
                Result = ReadInt(Section, Key, Default);
                return CheckIniKey(Section, Key);
            }
            else
            {
                Result = 0;
                return false;
            }

        }

        /// <summary>
        /// Stricter variant: it needs the file, the section (matched case-insensitively) and the
        /// key before reading, and otherwise leaves Result at 0. The old-layout getters for AxisY
        /// and AxisYMax use it.
        /// </summary>
        private static bool _ReadInt(string Section, string Key, int Default, out int Result)
        {
            if (File.Exists(fileName) == true &&
                _CheckIniSection(Section, fileName) == true &&
                CheckIniKey(Section, Key) == true)
            {
                Result = ReadInt(Section, Key, Default);
                return true;
            }
            else
            {
                Result = 0;
                return false;
            }
        }


        /// <summary>
        /// Case-insensitive section lookup in fileName, so "data settings" matches "Data Settings".
        /// A file with no readable sections gives false.
        /// </summary>
        private static bool CheckIniSection(string sectionName)
        {
            String[] strSections = null;
            bool ret = SectionNames(out strSections);
            if (ret == true)
            {
                for (int i = 0; i < strSections.Length; i++)
                {
                    if (strSections[i].ToUpper() == sectionName.ToUpper())
                        return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Same lookup as CheckIniSection but for an explicit path; LoadFileToStruct uses it before
        /// calling SetVarsIniFileName.
        /// </summary>
        private static bool _CheckIniSection(string sectionName, String FileName)
        {
            String[] strSections = null;
            bool ret = _SectionNames(out strSections, FileName);
            if (ret == true)
            {
                for (int i = 0; i < strSections.Length; i++)
                {
                    if (strSections[i].ToUpper() == sectionName.ToUpper())
                        return true;
                }

            }
            return false;
        }


        /// <summary>
        /// Looks up a key in a section of fileName. The key comparison is exact and case-sensitive,
        /// unlike the section check, so "packet" does not match "PACKET".
        /// </summary>
        private static bool CheckIniKey(string sectionNames, string key)
        {

            string[] keys = null;
            bool ret;
            ret = KeyNames(sectionNames, out keys);
            if (ret == false)
                return false;

            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == key)
                    return true;
            }
            return false;


        }

        /// <summary>
        /// Turns the section's "key=value" lines into bare key names by keeping the characters
        /// before the first '='. For example "Var1.Active=True" becomes "Var1.Active"; a line with
        /// no '=' is kept whole, and a line starting with '=' becomes null. The array from
        /// GetPrivateProfileSection is overwritten in place and returned as keys.
        /// </summary>
        static private bool KeyNames(String sectionNames, out String[] keys)
        {
            bool ret;
            String[] section = null;
            ret = GetPrivateProfileSection(sectionNames, out section);
            if (ret == true)
            {
                for (int i = 0; i < section.Length; i++)
                {

                    int n = section[i].Length;
                    String string1 = section[i];
                    String string2 = null;

                    // Stops at the first '=' only, so an '=' inside the value does not affect the
                    // key.
                    for (int j = 0; j < n; j++)
                    {
                        if (string1[j] == '=')
                        {
                            break;
                        }
                        string2 = string2 + string1[j];

                    }

                    section[i] = string2;
                }
            }
            else
            {
                keys = null;
                return false;
            }

            keys = section;

            return true;

        }

        /// <summary>
        /// Reads a whole section of fileName into an array of "key=value" lines. It returns false
        /// with a null array when the file is missing, when the section is empty or absent, or when
        /// the result filled the 32767-byte buffer.
        /// </summary>
        static private bool GetPrivateProfileSection(String appName, out string[] section)
        {
            section = null;
            if (!File.Exists(fileName))
                return false;

            const uint bufferSize = 32767;
            IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)bufferSize);

            uint bytesReturned = GetPrivateProfileSection(appName, pReturnedString, bufferSize, fileName);

            // A count of bufferSize - 2 is how the API reports that the section did not fit, so a
            // truncated section is treated like a missing one rather than parsed partly.
            if (bytesReturned == bufferSize - 2 || bytesReturned == 0)
            {
                Marshal.FreeCoTaskMem(pReturnedString);
                return false;
            }

            StringBuilder builder = new StringBuilder((int)bytesReturned);

            // Copies bytesReturned - 1 bytes, dropping the trailing null, and widens each byte to
            // a char; ASCII stays intact and other ANSI bytes map straight to code points 128 to
            // 255.
            for (int i = 0; i < bytesReturned - 1; ++i)
                builder.Append((char)Marshal
                    .ReadByte(new IntPtr((long)pReturnedString + i)));

            Marshal.FreeCoTaskMem(pReturnedString);
            String ss = builder.ToString();
            Char[] a = { '\0' };
            // Each line ends in a null, so splitting yields one entry per line; for example
            // "A=1\0B=2" gives {"A=1","B=2"}.
            section = ss.Split(a);
            return true;

        }


        /// <summary>
        /// Writes one key under Section in fileName; the API creates the file, the section or the
        /// key as needed, inside a folder that must already exist.
        /// </summary>
        private static void WriteString(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, fileName);
        }



        /// <summary>
        /// Reads the stored variable count; false when the file or the VARIABLES key is missing.
        /// The loaders read it but walk their fixed 32 and 16 slots.
        /// </summary>
        public static bool GetVariablesCount(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "VARIABLES", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetVariablesCount(int Value)
        {
            WriteString(strSection_Variable_Settings, "VARIABLES", Value.ToString());

        }

        /// <summary>
        /// Reads PACKET from VARIABLES_SETTINGS; LoadFileToStruct turns a result of 0 into 1.
        /// </summary>
        public static bool GetPrintPacketEvery(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "PACKET", 0, out Result) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Old-layout counterpart: the same setting lives under Decimation in "Data Settings".
        /// </summary>
        public static bool _GetPrintPacketEvery(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Data_Settings, "Decimation", 0, out Result) == false)
                return false;

            return true;
        }
        public static void SetPrintPacketEvery(int Value)
        {
            WriteString(strSection_Variable_Settings, "PACKET", Value.ToString());

        }

        public static bool GetScroll(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "SCROLL", 0, out Result) == false)
                return false;

            return true;
        }

        /// <summary>
        /// The old layout stores this as Scroll in "Data Settings"; a missing key leaves 0.
        /// </summary>
        public static bool _GetScroll(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Data_Settings, "Scroll", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetScroll(int Value)
        {
            WriteString(strSection_Variable_Settings, "SCROLL", Value.ToString());


        }

        public static bool GetAxisXType(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "AXIS_X_TYPE", 0, out Result) == false)
                return false;

            return true;

        }
        /// <summary>
        /// Old-layout key AxisX; the loader casts the number straight to enumAxisXUnits.
        /// </summary>
        public static bool _GetAxisXType(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Data_Settings, "AxisX", 0, out Result) == false)
                return false;

            return true;

        }

        public static void SetAxisXType(int Value)
        {
            WriteString(strSection_Variable_Settings, "AXIS_X_TYPE", Value.ToString());


        }


        /// <summary>
        /// Saved as 0 or 1 by SaveStructToFile; the loader uses the return value to default to true
        /// when the key is absent.
        /// </summary>
        public static bool GetAutoRangeAxisY(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "AUTO_RANGE_OF_AXIS_Y", 0, out Result) == false)
                return false;

            return true;


        }

        /// <summary>
        /// Uses _ReadInt, so the "Data Settings" section must also exist; otherwise the old loader
        /// falls back to true.
        /// </summary>
        public static bool _GetAutoRangeAxisY(out int Result)
        {
            Result = 0;
            if (_ReadInt(strSection_Data_Settings, "AxisY", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetAutoRangeAxisY(int Value)
        {
            WriteString(strSection_Variable_Settings, "AUTO_RANGE_OF_AXIS_Y", Value.ToString());
        }



        /// <summary>
        /// A missing key leaves 0, which the loader uses as it is.
        /// </summary>
        public static bool GetAxisYMin(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "AXIS_Y_MIN", 0, out Result) == false)
                return false;

            return true;


        }

        public static bool _GetAxisYMin(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Data_Settings, "AxisYMin", 0, out Result) == false)
                return false;
            return true;

        }

        public static void SetAxisYMin(int Value)
        {
            WriteString(strSection_Variable_Settings, "AXIS_Y_MIN", Value.ToString());

        }


        public static bool GetAxisYMax(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "AXIS_Y_MAX", 0, out Result) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Uses _ReadInt; a missing key or section makes the old loader use 500.
        /// </summary>
        public static bool _GetAxisYMax(out int Result)
        {
            Result = 0;
            if (_ReadInt(strSection_Data_Settings, "AxisYMax", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetAxisYMax(int Value)
        {
            WriteString(strSection_Variable_Settings, "AXIS_Y_MAX", Value.ToString());


        }

        /// <summary>
        /// Holds 0 or 1 as written by SaveStructToFile; a missing key makes the loader default to
        /// true.
        /// </summary>
        public static bool GetShowFlags(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "SHOW_FLAGS", 0, out Result) == false)
                return false;
            return true;
        }

        public static void SetShowFlags(int Value)
        {
            WriteString(strSection_Variable_Settings, "SHOW_FLAGS", Value.ToString());

        }

        public static bool GetAmplitude(out String Result)
        {
            Result = "";
            if (ReadString(strSection_Variable_Settings, "AMPLITUDE",
                "", out Result) == false)
                return false;

            return true;
        }

        public static void SetAmplitude(String Value)
        {
            WriteString(strSection_Variable_Settings, "AMPLITUDE",
                        Value);

        }

        /// <summary>
        /// A stored or missing 0 becomes 1 in LoadFileToStruct.
        /// </summary>
        public static bool GetThickness(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Variable_Settings, "THICKNESS", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetThickness(int Value)
        {
            WriteString(strSection_Variable_Settings, "THICKNESS", Value.ToString());

        }

        /// <summary>
        /// Integer read of any key in VARIABLES_SETTINGS, such as "Var3.Number".
        /// </summary>
        public static bool GetVariable(out int Result, string VarName)
        {

            Result = 0;
            if (ReadInt(strSection_Variable_Settings, VarName,
                0, out Result) == false)
                return false;

            return true;
        }

        public static void SetVariable(int Value, string VarName)
        {
            WriteString(strSection_Variable_Settings, VarName,
                        Value.ToString());

        }

        /// <summary>
        /// Text read of a per-variable key; false when the key is absent or empty, which the loader
        /// answers with a default.
        /// </summary>
        public static bool GetVariable(out string Result, string VarName)
        {

            Result = "";
            if (ReadString(strSection_Variable_Settings, VarName,
                "", out Result) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Old-layout text read from "Data Settings", used for keys such as "Var3.Name".
        /// </summary>
        public static bool _GetVariable(out string Result, string VarName)
        {

            Result = "";
            if (ReadString(strSection_Data_Settings, VarName,
                "", out Result) == false)
                return false;

            return true;
        }


        public static void SetVariable(string Value, string VarName)
        {
            WriteString(strSection_Variable_Settings, VarName,
                        Value);

        }

        /// <summary>
        /// FLAGS in FLAGS_SETTINGS holds the flag count written by SaveStructToFile.
        /// </summary>
        public static bool GetFlagsCount(out int Result)
        {
            Result = 0;
            if (ReadInt(strSection_Flags_Settings, "FLAGS", 0, out Result) == false)
                return false;

            return true;
        }

        public static void SetFlagsCount(int Value)
        {
            WriteString(strSection_Flags_Settings, "FLAGS", Value.ToString());

        }

        public static bool GetFlags(out int Result, string FlagName)
        {

            Result = 0;
            if (ReadInt(strSection_Flags_Settings, FlagName,
                0, out Result) == false)
                return false;

            return true;
        }

        public static void SetFlags(int Value, string FlagName)
        {
            WriteString(strSection_Flags_Settings, FlagName,
                        Value.ToString());

        }

        /// <summary>
        /// Text read of a per-flag key in FLAGS_SETTINGS, such as "Flag2.BitMask".
        /// </summary>
        public static bool GetFlags(out string Result, string FlagName)
        {

            Result = "";
            if (ReadString(strSection_Flags_Settings, FlagName,
                "", out Result) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Old-layout text read from "Bits Settings"; keys there use the Bit prefix, plus VarN.Name
        /// for a flag's variable.
        /// </summary>
        public static bool _GetFlags(out string Result, string FlagName)
        {

            Result = "";
            if (ReadString(strSection_Bits_Settings, FlagName,
                "", out Result) == false)
                return false;

            return true;
        }


        public static void SetFlags(string Value, string FlagName)
        {
            WriteString(strSection_Flags_Settings, FlagName,
                        Value);

        }

        /// <summary>
        /// Finds the first variable slot marked Active. With none, or with an empty list, index
        /// stays 0 and false is returned, and the callers then use an empty variable name.
        /// </summary>
        static bool GetFirstActiveVariable(ConfigData varStruct, out int index)
        {
            index = 0;
            for (int i = 0; i < varStruct.VarSettings.Count; i++)
            {
                if (varStruct.VarSettings[i].Active == true)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Fills varStruct from an INI file. If path does not exist, default.ini beside the entry
        /// assembly is used when present; otherwise path is kept and every read falls back to its
        /// default. A file with either old section goes to LoadFileToStruct_Old instead. varStruct
        /// must already hold at least 32 variable and 16 flag entries, since slots are indexed
        /// directly.
        /// </summary>
        public static void LoadFileToStruct(ref ConfigData varStruct, string path)
        {

            if (!File.Exists(path))
            {
                String ss = "";
                System.Reflection.Assembly a = System.Reflection.Assembly.GetEntryAssembly();
                String s = System.IO.Path.GetDirectoryName(a.Location);
                ss = s + "\\default.ini";
                if (File.Exists(ss))
                    path = ss;
            }

            // Detection uses the explicit-path lookup because fileName still points at the
            // previous file at this point.
            if (_CheckIniSection(strSection_Data_Settings, path) == true
                || _CheckIniSection(strSection_Bits_Settings, path) == true
                )
            {
                LoadFileToStruct_Old(ref varStruct, path);
                return;
            }

            // Must come before the reads below, since every getter reads the static fileName.
            SetVarsIniFileName(path);


            int tempInt = 0;
            string tempStr = "";

            // GUI settings:

            GetPrintPacketEvery(out tempInt);
            // 0 means a missing or stored 0 and becomes 1.
            if (tempInt == 0) tempInt = 1;
            varStruct.ChartSettingsStruct.Packet = tempInt;


            GetScroll(out tempInt);
            varStruct.ChartSettingsStruct.Scroll = tempInt;


            GetAxisXType(out tempInt);
            // The stored number is cast straight to enumAxisXUnits; a missing key gives 0.
            varStruct.ChartSettingsStruct.AxisX_Type = (I2C_ScriptEngine.enumAxisXUnits)tempInt;

            // Convert.ToBoolean maps 0 to false and any other number to true; an absent key means
            // true.
            if (GetAutoRangeAxisY(out tempInt) == true)
                varStruct.ChartSettingsStruct.AutoRangeAxisY = Convert.ToBoolean(tempInt);
            else
                varStruct.ChartSettingsStruct.AutoRangeAxisY = true;

            GetAxisYMin(out tempInt);
            varStruct.ChartSettingsStruct.AxisYMin = tempInt;

            // An absent AXIS_Y_MAX gives 500, while a stored 0 is kept.
            if (GetAxisYMax(out tempInt) == true)
                varStruct.ChartSettingsStruct.AxisYMax = tempInt;
            else
                varStruct.ChartSettingsStruct.AxisYMax = 500;



            if (GetShowFlags(out tempInt) == true)
                varStruct.ChartSettingsStruct.ShowFlags = Convert.ToBoolean(tempInt);
            else
                varStruct.ChartSettingsStruct.ShowFlags = true;



            // Without an AMPLITUDE value the default text "10" is parsed.
            if (GetAmplitude(out tempStr) != true)
                tempStr = "10";

            varStruct.ChartSettingsStruct.Amplitude = Convert.ToDouble(tempStr);


            GetThickness(out tempInt);
            if (tempInt == 0) tempInt = 1;
            varStruct.ChartSettingsStruct.Thickness = tempInt;



            // Variable settings:




            GetVariablesCount(out tempInt);
            VariableSettings varS;
            string strTempKey;
            string strName = "Key";

            int nTemp = tempInt;

            // Always walks 32 slots, Var1 to Var32, whatever count the file stores; slot i lives
            // at index i - 1.
            for (int i = 1; i <= 32; i++)
            {

                // The element is copied to a local, changed, and stored back at the end of the
                // iteration, so the list holds the update even when the element type is a value
                // type.
                varS = varStruct.VarSettings[i - 1];

                strTempKey = "Var" + i.ToString() + ".Number";
                // Number is set to the slot number; the Number key is not read.
                varS.Number = i;



                strTempKey = "Var" + i.ToString() + ".Active";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "False";


                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException on other text such as "1".
                varS.Active = Convert.ToBoolean(tempStr);



                strTempKey = "Var" + i.ToString() + ".VariableName";

                // Missing names become "Key1" to "Key7"; once a missing name is met past slot 7,
                // strName switches to "Var" and stays so, giving for example "Var9".
                if (GetVariable(out tempStr, strTempKey) == false)
                {

                    if (i > 7)
                        strName = "Var";
                    tempStr = strName + i.ToString();

                }
                varS.VariableName = tempStr;

                strTempKey = "Var" + i.ToString() + ".Type";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "byte";
                varS.Type = tempStr;





                strTempKey = "Var" + i.ToString() + ".Sign";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "False";

                varS.Sign = Convert.ToBoolean(tempStr); ;


                strTempKey = "Var" + i.ToString() + ".Scale";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "1";
                // Scale defaults to 1 and Offset to 0; both parse in the current culture.
                varS.Scale = Convert.ToDouble(tempStr);


                strTempKey = "Var" + i.ToString() + ".Offset";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "0";
                varS.Offset = Convert.ToDouble(tempStr);


                strTempKey = "Var" + i.ToString() + ".Color";
                if (GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "Black";
                varS.Color = tempStr;

                varStruct.VarSettings[i - 1] = varS;

            }

            // Flag settings:

            FlagSettings flagS;


            int index;
            // Computed after all 32 variables are loaded, so the fallback flag variable name
            // follows this file's Active values.
            bool result = GetFirstActiveVariable(varStruct, out index);

            GetFlagsCount(out tempInt);
            string strTempFlagsKey;
            nTemp = tempInt;

            // Always 16 flag slots, Flag1 to Flag16, regardless of the stored FLAGS count.
            for (int i = 1; i <= 16; i++)
            {

                flagS = varStruct.FlagsSettings[i - 1];

                strTempFlagsKey = "Flag" + i.ToString() + ".Number";

                flagS.Number = i;

                strTempFlagsKey = "Flag" + i.ToString() + ".Active";
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "False";
                flagS.Active = Convert.ToBoolean(tempStr);




                strTempFlagsKey = "Flag" + i.ToString() + ".VariableName";


                // Without a stored name the flag is tied to the first active variable, or to an
                // empty name if none is active.
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                {
                    if (result)
                        tempStr = varStruct.VarSettings[index].VariableName;
                    else
                        tempStr = "";
                }

                flagS.VariableName = tempStr;




                strTempFlagsKey = "Flag" + i.ToString() + ".FlagName";
                // Default flag names number the slots in hex from zero: slot 1 gives "gf0", slot
                // 11 "gfA", slot 16 "gfF".
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "gf" + Convert.ToString(i - 1, 16).ToUpper();

                flagS.FlagName = tempStr;



                strTempFlagsKey = "Flag" + i.ToString() + ".BitMask";
                // BitMask is kept as text; the default is eight zeros.
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "00000000";
                flagS.BitMask = tempStr;



                strTempFlagsKey = "Flag" + i.ToString() + ".Inversion";
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "False";
                flagS.Inversion = Convert.ToBoolean(tempStr);


                strTempFlagsKey = "Flag" + i.ToString() + ".Visible";
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "False";
                flagS.Visible = Convert.ToBoolean(tempStr);


                strTempFlagsKey = "Flag" + i.ToString() + ".Position";
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "0";
                flagS.Position = Convert.ToDouble(tempStr);


                strTempFlagsKey = "Flag" + i.ToString() + ".Color";
                // Missing colors come from GlobalMethods.StringIndexToColor applied to the slot
                // number as text.
                if (GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = GlobalMethods.StringIndexToColor(i.ToString());

                flagS.Color = tempStr;

                varStruct.FlagsSettings[i - 1] = flagS;

            }



        }

        /// <summary>
        /// Maps the old layout's numeric type codes to type names: "0" byte, "1" int, "2" long int,
        /// "3" float; any other text, including "4" or "", gives byte.
        /// </summary>
        private static string GetType(string type)
        {
            string typeOut = "byte";

            switch (type)
            {
                case "0":
                    typeOut = "byte";
                    break;

                case "1":
                    typeOut = "int";
                    break;

                case "2":
                    typeOut = "long int";
                    break;

                case "3":
                    typeOut = "float";
                    break;

                default:
                    typeOut = "byte";
                    break;


            }
            return typeOut;

        }


        /// <summary>
        /// Reads the older layout, whose chart and variable keys live in "Data Settings" and flag
        /// keys in "Bits Settings". Booleans there are stored as 0 or 1, types as numeric codes and
        /// colors as indexes, so each is converted; settings it does not read (ShowFlags,
        /// Amplitude, Thickness, and the flag Visible, Position and Color) get fixed values. Names
        /// are cut to 32 characters.
        /// </summary>
        public static void LoadFileToStruct_Old(ref ConfigData varStruct, string path)
        {

            // Switched first so all the _Get helpers read this file.
            SetVarsIniFileName(path);


            int tempInt = 0;
            string tempStr = "";


            // GUI settings:


            _GetPrintPacketEvery(out tempInt);
            if (tempInt == 0) tempInt = 1;
            varStruct.ChartSettingsStruct.Packet = tempInt;


            _GetScroll(out tempInt);
            varStruct.ChartSettingsStruct.Scroll = tempInt;


            _GetAxisXType(out tempInt);
            varStruct.ChartSettingsStruct.AxisX_Type = (I2C_ScriptEngine.enumAxisXUnits)tempInt;

            if (_GetAutoRangeAxisY(out tempInt) == true)
                varStruct.ChartSettingsStruct.AutoRangeAxisY = Convert.ToBoolean(tempInt);
            else
                varStruct.ChartSettingsStruct.AutoRangeAxisY = true;

            _GetAxisYMin(out tempInt);
            varStruct.ChartSettingsStruct.AxisYMin = tempInt;

            if (_GetAxisYMax(out tempInt) == true)
                varStruct.ChartSettingsStruct.AxisYMax = tempInt;
            else
                varStruct.ChartSettingsStruct.AxisYMax = 500;

            // These three chart settings are not read from the old file; fixed values are set.
            varStruct.ChartSettingsStruct.ShowFlags = true;

            varStruct.ChartSettingsStruct.Amplitude = 10;
            varStruct.ChartSettingsStruct.Thickness = 1;




            // Variable settings:




            GetVariablesCount(out tempInt);
            VariableSettings varS;
            string strTempKey;
            string strName = "Key";
            int nTemp = tempInt;

            for (int i = 1; i <= 32; i++)
            {


                varS = varStruct.VarSettings[i - 1];

                strTempKey = "Var" + i.ToString() + ".Number";
                varS.Number = i;

                strTempKey = "Var" + i.ToString() + ".Active";
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "False";
                else
                {
                    // Old files store 1 for true; "0" and any other text give "False", so
                    // Convert.ToBoolean below only ever sees "True" or "False".
                    if (tempStr == "0")
                        tempStr = "False";

                    else if (tempStr == "1")
                        tempStr = "True";
                    else
                        tempStr = "False";

                }

                varS.Active = Convert.ToBoolean(tempStr);

                // The old layout keys the name as VarN.Name rather than VarN.VariableName.
                strTempKey = "Var" + i.ToString() + ".Name";

                if (_GetVariable(out tempStr, strTempKey) == false)
                {

                    if (i > 7)
                        strName = "Var";
                    tempStr = strName + i.ToString();

                }

                // Names longer than 32 characters are cut, so a 40-character name keeps its first
                // 32.
                if (tempStr.Length > 32) tempStr = tempStr.Substring(0, 32);
                varS.VariableName = tempStr;




                strTempKey = "Var" + i.ToString() + ".Type";
                // A stored code goes through GetType, so "3" becomes "float"; a missing key gives
                // byte directly.
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "byte";
                else tempStr = GetType(tempStr);

                varS.Type = tempStr;



                strTempKey = "Var" + i.ToString() + ".Sign";
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "False";
                else
                {
                    if (tempStr == "0")
                        tempStr = "False";

                    else if (tempStr == "1")
                        tempStr = "True";
                    else
                        tempStr = "False";

                }

                varS.Sign = Convert.ToBoolean(tempStr); ;


                strTempKey = "Var" + i.ToString() + ".Scale";
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "1";
                varS.Scale = Convert.ToDouble(tempStr);


                strTempKey = "Var" + i.ToString() + ".Offset";
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "0";
                varS.Offset = Convert.ToDouble(tempStr);


                strTempKey = "Var" + i.ToString() + ".Color";
                // Old colors are indexes turned into names by GlobalMethods.StringIndexToColor; a
                // missing key gives Black.
                if (_GetVariable(out tempStr, strTempKey) == false)
                    tempStr = "Black";
                else tempStr = GlobalMethods.StringIndexToColor(tempStr);



                varS.Color = tempStr;

                varStruct.VarSettings[i - 1] = varS;

            }

            // Flag settings:

            FlagSettings flagS;


            int index;
            // As in the newer loader, this runs after the variables so the fallback flag variable
            // is the first active one just loaded.
            bool result = GetFirstActiveVariable(varStruct, out index);

            GetFlagsCount(out tempInt);
            string strTempFlagsKey;
            nTemp = tempInt;

            for (int i = 1; i <= 16; i++)
            {

                flagS = varStruct.FlagsSettings[i - 1];

                strTempFlagsKey = "Bit" + i.ToString() + ".Number";
                flagS.Number = i;

                strTempFlagsKey = "Bit" + i.ToString() + ".Active";
                if (_GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "False";
                else
                {
                    if (tempStr == "0")
                        tempStr = "False";

                    else if (tempStr == "1")
                        tempStr = "True";
                    else
                        tempStr = "False";

                }

                flagS.Active = Convert.ToBoolean(tempStr); ;




                // The flag's variable name is read from a VarN.Name key in "Bits Settings", where
                // N is the flag slot number.
                strTempFlagsKey = "Var" + i.ToString() + ".Name";


                if (_GetFlags(out tempStr, strTempFlagsKey) == false)
                {
                    if (result)
                        tempStr = varStruct.VarSettings[index].VariableName;
                    else
                        tempStr = "";
                }

                flagS.VariableName = tempStr;




                // Same hex default as the newer layout, then cut to 32 characters.
                strTempFlagsKey = "Bit" + i.ToString() + ".Name";
                if (_GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "gf" + Convert.ToString(i - 1, 16).ToUpper();
                if (tempStr.Length > 32) tempStr = tempStr.Substring(0, 32);


                flagS.FlagName = tempStr;



                strTempFlagsKey = "Bit" + i.ToString() + ".Mask";
                if (_GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "00000000";
                flagS.BitMask = tempStr;



                strTempFlagsKey = "Bit" + i.ToString() + ".Inversion";
                if (_GetFlags(out tempStr, strTempFlagsKey) == false)
                    tempStr = "False";
                else
                {
                    if (tempStr == "0")
                        tempStr = "False";

                    else if (tempStr == "1")
                        tempStr = "True";
                    else
                        tempStr = "False";

                }

                flagS.Inversion = Convert.ToBoolean(tempStr);


                // No visibility, position or color is read for old-layout flags; fixed values are
                // set.
                flagS.Visible = false;


                flagS.Position = 0;

                flagS.Color = "Black";

                varStruct.FlagsSettings[i - 1] = flagS;

            }


        }


        /// <summary>
        /// Writes varStruct to path in the newer layout, key by key; sections and keys already in
        /// the file that are not written here are left as they are. fileName keeps pointing at path
        /// afterwards.
        /// </summary>
        public static void SaveStructToFile(ConfigData varStruct, string path)
        {


            SetVarsIniFileName(path);

            int tempInt = varStruct.ChartSettingsStruct.Packet;
            // A Packet of 0 is saved as 1, matching the loader.
            if (tempInt == 0) tempInt = 1;
            SetPrintPacketEvery(tempInt);


            SetScroll(varStruct.ChartSettingsStruct.Scroll);

            SetAxisXType((int)varStruct.ChartSettingsStruct.AxisX_Type);

            // Chart booleans are saved as 0 or 1 through Convert.ToInt32; the loader turns the
            // integer back with Convert.ToBoolean.
            SetAutoRangeAxisY(Convert.ToInt32(varStruct.ChartSettingsStruct.AutoRangeAxisY));


            SetAxisYMin(varStruct.ChartSettingsStruct.AxisYMin);

            SetAxisYMax(varStruct.ChartSettingsStruct.AxisYMax);

            SetShowFlags(Convert.ToInt32(varStruct.ChartSettingsStruct.ShowFlags));

            SetAmplitude(varStruct.ChartSettingsStruct.Amplitude.ToString());

            SetThickness(varStruct.ChartSettingsStruct.Thickness);


            // Stores the real slot count, and the loops below write that many slots, while the
            // loaders read 32 and 16.
            SetVariablesCount(varStruct.VarSettings.Count);


            string strTempKey;
            string strName = "key";
            string strTemp;


            for (int i = 1; i <= varStruct.VarSettings.Count; i++)
            {



                strTempKey = "Var" + i.ToString() + ".Number";

                SetVariable(i, strTempKey);






                strTempKey = "Var" + i.ToString() + ".Active";

                // bool.ToString writes "True" or "False", the form LoadFileToStruct parses.
                SetVariable(varStruct.VarSettings[i - 1].Active.ToString(), strTempKey);


                strTempKey = "Var" + i.ToString() + ".VariableName";
                strTemp = varStruct.VarSettings[i - 1].VariableName;
                // A null name is replaced much as the loader names missing ones, but with "key" in
                // lower case for slots up to 7, such as "key3", and "Var" from the first null name
                // past slot 7.
                if (strTemp == null)
                {

                    if (i > 7)
                        strName = "Var";
                    strTemp = strName + i.ToString();
                }

                SetVariable(strTemp, strTempKey);


                strTempKey = "Var" + i.ToString() + ".Type";
                strTemp = varStruct.VarSettings[i - 1].Type;
                // A null type is written as "int".
                if (strTemp == null) strTemp = "int";

                SetVariable(strTemp, strTempKey);






                strTempKey = "Var" + i.ToString() + ".Sign";




                SetVariable(varStruct.VarSettings[i - 1].Sign.ToString(), strTempKey);






                strTempKey = "Var" + i.ToString() + ".Scale";

                // Scale, Offset and later Position are written in the current culture, matching
                // how the loaders parse them.
                SetVariable(varStruct.VarSettings[i - 1].Scale.ToString(), strTempKey);


                strTempKey = "Var" + i.ToString() + ".Offset";

                SetVariable(varStruct.VarSettings[i - 1].Offset.ToString(), strTempKey);

                strTemp = varStruct.VarSettings[i - 1].Color;

                strTempKey = "Var" + i.ToString() + ".Color";
                if (strTemp == null) strTemp = "Black";

                SetVariable(strTemp, strTempKey);


            }

            SetFlagsCount(varStruct.FlagsSettings.Count);

            int index;
            // Used only to fill a null flag variable name with the first active variable's name,
            // as the loaders do.
            bool val = GetFirstActiveVariable(varStruct, out index);

            string strTempFlagsKey;

            for (int i = 1; i <= varStruct.FlagsSettings.Count; i++)
            {

                strTempFlagsKey = "Flag" + i.ToString() + ".Number";

                // The flag's own Number field is written, while the variable loop writes the slot
                // number i.
                SetFlags(varStruct.FlagsSettings[i - 1].Number, strTempFlagsKey);
                strTempFlagsKey = "Flag" + i.ToString() + ".Active";

                bool temp = varStruct.FlagsSettings[i - 1].Active;
                SetFlags(temp.ToString(), strTempFlagsKey);

                strTempFlagsKey = "Flag" + i.ToString() + ".VariableName";

                strTemp = varStruct.FlagsSettings[i - 1].VariableName;
                if (strTemp == null)
                {
                    if (val)
                        strTemp = varStruct.VarSettings[index].VariableName;
                    else
                        strTemp = "";
                }

                SetFlags(strTemp, strTempFlagsKey);

                strTempFlagsKey = "Flag" + i.ToString() + ".FlagName";
                strTemp = varStruct.FlagsSettings[i - 1].FlagName;
                // A null name gets the same hex default as on load, so slot 12 gives "gfB".
                if (strTemp == null)
                    strTemp = "gf" + Convert.ToString(i - 1, 16).ToUpper();

                SetFlags(strTemp, strTempFlagsKey);


                strTempFlagsKey = "Flag" + i.ToString() + ".BitMask";
                strTemp = varStruct.FlagsSettings[i - 1].BitMask;
                if (strTemp == null) strTemp = "00000000";

                SetFlags(strTemp, strTempFlagsKey);


                strTempFlagsKey = "Flag" + i.ToString() + ".Inversion";
                temp = varStruct.FlagsSettings[i - 1].Inversion;
                SetFlags(temp.ToString(), strTempFlagsKey);

                strTempFlagsKey = "Flag" + i.ToString() + ".Visible";

                temp = varStruct.FlagsSettings[i - 1].Visible;
                SetFlags(temp.ToString(), strTempFlagsKey);


                strTempFlagsKey = "Flag" + i.ToString() + ".Position";
                SetFlags(varStruct.FlagsSettings[i - 1].Position.ToString(), strTempFlagsKey);


                strTempFlagsKey = "Flag" + i.ToString() + ".Color";
                // The color is written as it is, with no default substituted.
                strTemp = varStruct.FlagsSettings[i - 1].Color;

                SetFlags(strTemp, strTempFlagsKey);

            }



        }


    }
}
