/*
 * Implements the main window's user commands for a bus bridge tool: opening and closing bridge
 * ports, choosing protocol, supply voltage and I2C clock, running script lines from the input box,
 * importing and saving files, and clipboard and log editing. actLoadMainForm has to run first,
 * because it creates the log system, script engine, timer, forms and variable structures that
 * every other action uses. Choosing a port runs OpenPort, then actSetProtocol (capability
 * fallback, then protocol config), then hands the port to the script engine and bootloader form
 * and reapplies the voltage. Each run action turns an input-box line range into script text with
 * GenerateScript, sets the log mode and passes the script to ScriptEngine. The actions share
 * m_port, ScriptEngine, logSystem, g_VarStruct, programmerCaps and m_sLastError, which collects
 * the error text from most port calls.
 */
namespace USBtoI2C
{
    using I2C_ScriptEngine;
    using PortLibrary;
    using System.Collections.Generic;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using System.Windows.Forms;

    public partial class MainForm : Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        /// <summary>
        /// Stops any running script, lets queued UI messages run, fixes up the output box's
        /// trailing line and resets the bus, showing progress in the status strip before and after.
        /// </summary>
        public void actReset()
        {
            this.ScriptEngine.Stop();
            // Pumps pending window messages so the engine stop and the "wait..." status are
            // handled before the reset starts.
            Application.DoEvents();
            this.logSystem.UpdateStatusStripInfo("wait...");
            this.CheckEnterInOutRtb();
            this.ResetBus();
            this.logSystem.UpdateStatusStripInfo("reset device");
        }

        /// <summary>
        /// Stops the script engine. On I2C it also sends one transfer call with fixed arguments;
        /// its status code and error text are not checked.
        /// </summary>
        public void actStop()
        {
            this.ScriptEngine.Stop();
            Application.DoEvents();
            if (this.guiStatusNow.protocol == enum_Interfaces.INTERFACE_I2C)
            {
                object dataOut;
                string errorMsg = "";
                int statusCode = this.m_port.I2C_DataTransfer(0, 8, 0, null, out dataOut, out errorMsg);
            }
        }

        /// <summary>
        /// Lists the addresses found on the I2C bus in the log, each as an 8-bit and a 7-bit hex
        /// value. Returns the enumeration status code, or -1 when no port is open.
        /// </summary>
        public int actList()
        {
            string errorMsg;
            string message = "";
            object data;
            int rc = -1;
            this.logSystem.UpdateStatusStripInfo("wait...");
            this.CheckEnterInOutRtb();
            // With no port there is nothing to enumerate, so the status stays at "wait..." and -1
            // is returned.
            if (this.m_port == null)
            {
                return rc;
            }
            rc = this.m_port.I2C_GetDeviceList(out data, out errorMsg);
            if (!SUCCEEDED(rc))
            {
                message = "Failed to enumerate I2C devices";
                this.logSystem.AppendTextToLog(message);
            }
            else
            {
                byte[] deviceList = data as byte[];
                // An empty list still counts as success, so rc is returned here but the status is
                // not set to "ok".
                if (deviceList.Length == 0)
                {
                    message = "No devices found";
                    this.logSystem.AppendTextToLog(message);
                    return rc;
                }
                message = "Devices list:  8bit  7bit";
                for (int i = 0; i < deviceList.Length; i++)
                {
                    // Each entry is a 7-bit address: the left shift gives the 8-bit form, and both
                    // are shown as upper-case hex padded to two digits. For 0x3C the line shows
                    // "78" and "3C"; for 0x05 it shows "0A" and "05". Entries of 0x80 or more
                    // produce three digits in the 8-bit column.
                    message = string.Concat(new string[] { message, "\r\n     address:  ", Convert.ToString(deviceList[i] << 1, 0x10).PadLeft(2, '0').ToUpper(), "    ", Convert.ToString(deviceList[i], 0x10).PadLeft(2, '0').ToUpper() });
                }
                this.logSystem.AppendTextToLog(message);
            }
            this.logSystem.UpdateStatusStripInfo("ok");
            return rc;
        }

        /// <summary>
        /// Runs the chosen input lines repeatedly, after the user confirms, using the repeat count
        /// and scan period controls. Table, chart and flag logs are cleared first so they hold only
        /// this run's data.
        /// </summary>
        public void actRepeat()
        {
            if (this.ShowWarningPrompt() != DialogResult.Yes)
            {
                return;
            }
            int beginLine = 0;
            int endLine = 0;
            // Sets the line range to run: every line when "send all" is checked, the command under
            // the caret when nothing is selected, otherwise the lines covered by the selection.
            if (this.checkBoxSendAllStrings.Checked)
            {
                beginLine = 0;
                endLine = this.richTextBoxInput.Lines.Length - 1;
            }
            else if (this.richTextBoxInput.SelectionLength == 0)
            {
                this.GetCurrentCmdRange(ref beginLine, ref endLine);
            }
            else
            {
                int indexEndSel = this.richTextBoxInput.SelectionStart + this.richTextBoxInput.SelectionLength;
                int indexStartSel = this.richTextBoxInput.SelectionStart;
                beginLine = this.richTextBoxInput.GetLineFromCharIndex(indexStartSel);
                // The end index is the position just past the selection, so a selection that stops
                // right after a line break also takes in the next line.
                endLine = this.richTextBoxInput.GetLineFromCharIndex(indexEndSel);
            }
            string script = this.GenerateScript(beginLine, endLine);
            this.logSystem.SetMode(LogMode.REPEAT);
            // If the output ends on an empty line, that trailing line break is removed before
            // InitLog copies the output lines, so the repeat log continues on the last line with
            // text.
            if (this.richTextBoxOutput.Lines.Length > 0)
            {
                if (this.richTextBoxOutput.Lines[this.richTextBoxOutput.Lines.Length - 1] == "")
                {
                    this.RemoveEnterFromLog();
                }
            }
            this.logSystem.clOutput.InitLog(this.richTextBoxOutput.Lines);
            this.logSystem.ClearTableLog();
            this.logSystem.ClearChartLog();
            this.logSystem.ClearFlagsChartLog();
            this.ScriptEngine.SetAxisXType(this.g_VarStruct.ChartSettingsStruct.AxisX_Type);
            // RX8 repeat needs exactly one RX8 command in the range. The repeat count and scan
            // period are zeroed before the controls are read on the RunScript line.
            if (this.GetProtocol() == enum_Interfaces.INTERFACE_RX8)
            {
                CmdInfo rx8Command = null;
                if (!this.CheckIfRX8CmdFound(ref rx8Command, beginLine, endLine))
                {
                    MessageBox.Show("Can't start Repeat mode!\r\nIt should be single RX8 command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                this.SetRepeatCount(0);
                this.SetScanPeriod(0);
            }
            RunResult res = this.ScriptEngine.RunScript(script, (int) this.numericUpDownRepeatCount.Value, (int) this.numericUpDownScanPeriod.Value);
            // The output trailing line is fixed up only when CheckScriptError returns false for
            // the run result.
            if (!this.CheckScriptError(res, beginLine))
            {
                this.CheckEnterInOutRtb();
            }
        }

        /// <summary>
        /// Appends a line break at the end of the read-only output box by lifting ReadOnly for the
        /// edit and then restoring it.
        /// </summary>
        private void AddEnterToLog()
        {
            this.richTextBoxOutput.ReadOnly = false;
            this.richTextBoxOutput.Select(this.richTextBoxOutput.TextLength, 0);
            this.richTextBoxOutput.SelectedText = "\r\n";
            this.richTextBoxOutput.ReadOnly = true;
        }

        /// <summary>
        /// Deletes the last line break of the output box, starting two characters from the end when
        /// the text ends in "\r\n" and one otherwise. ReadOnly is lifted only for the edit.
        /// </summary>
        private void RemoveEnterFromLog()
        {
            this.richTextBoxOutput.ReadOnly = false;
            this.richTextBoxOutput.Select(this.richTextBoxOutput.TextLength - (this.richTextBoxOutput.Text.EndsWith("\r\n") ? 2 : 1), 2);
            this.richTextBoxOutput.SelectedText = "";
            this.richTextBoxOutput.ReadOnly = true;
        }

        /// <summary>
        /// Runs the chosen input lines once in single mode. It does nothing under RX8, so RX8
        /// commands can only be run through actRepeat or actToFile.
        /// </summary>
        public void actSend()
        {
            if (this.GetProtocol() == enum_Interfaces.INTERFACE_RX8)
            {
                return;
            }
            this.ShowOutputPrompt();
            this.logSystem.UpdateStatusStripInfo("wait...");
            int beginLine = 0;
            int endLine = 0;
            if (this.checkBoxSendAllStrings.Checked)
            {
                // For "send all", the range runs from the line of index 0 to the line of the
                // text's end index, which is the last line.
                int indexEndSel = this.richTextBoxInput.Text.Length;
                int indexStartSel = 0;
                beginLine = this.richTextBoxInput.GetLineFromCharIndex(indexStartSel);
                endLine = this.richTextBoxInput.GetLineFromCharIndex(indexEndSel);
            }
            else if (this.richTextBoxInput.SelectionLength == 0)
            {
                this.GetCurrentCmdRange(ref beginLine, ref endLine);
            }
            else
            {
                int indexEndSel = this.richTextBoxInput.SelectionStart + this.richTextBoxInput.SelectionLength;
                int indexStartSel = this.richTextBoxInput.SelectionStart;
                beginLine = this.richTextBoxInput.GetLineFromCharIndex(indexStartSel);
                endLine = this.richTextBoxInput.GetLineFromCharIndex(indexEndSel);
            }
            // A line break is added first when the output does not already end on an empty line,
            // so the results start on a new line.
            if (this.richTextBoxOutput.Lines.Length > 0)
            {
                if (this.richTextBoxOutput.Lines[this.richTextBoxOutput.Lines.Length - 1] != "")
                {
                    this.AddEnterToLog();
                }
            }
            string script = this.GenerateScript(beginLine, endLine);
            this.logSystem.SetMode(LogMode.SINGLE);
            // Repeat count 1 and period 0 run the script one time.
            RunResult res = this.ScriptEngine.RunScript(script, 1, 0);
            this.CheckScriptError(res, beginLine);
            this.logSystem.UpdateStatusStripInfo("ok");
        }

        /// <summary>
        /// Streams the result of a single command into the file log after the user confirms. RX8
        /// needs one RX8 command in the range; the other protocols need one read command.
        /// </summary>
        public void actToFile()
        {
            if (this.ShowWarningPrompt() != DialogResult.Yes)
            {
                return;
            }
            int startLine = 0;
            int stopLine = 0;
            if (this.checkBoxSendAllStrings.Checked)
            {
                startLine = 0;
                stopLine = this.richTextBoxInput.Lines.Length - 1;
            }
            else if (this.richTextBoxInput.SelectionLength == 0)
            {
                this.GetCurrentCmdRange(ref startLine, ref stopLine);
            }
            else
            {
                int indexEndSel = this.richTextBoxInput.SelectionStart + this.richTextBoxInput.SelectionLength;
                int indexStartSel = this.richTextBoxInput.SelectionStart;
                startLine = this.richTextBoxInput.GetLineFromCharIndex(indexStartSel);
                stopLine = this.richTextBoxInput.GetLineFromCharIndex(indexEndSel);
            }
            // Optimization is off while the range is searched for the command and is turned back
            // on before the run. The range is chosen the same way as in actRepeat.
            this.ScriptEngine.DoOptimization(false);
            CmdInfo command = null;
            if (this.GetProtocol() == enum_Interfaces.INTERFACE_RX8)
            {
                this.CheckIfRX8CmdFound(ref command, startLine, stopLine);
                if (command == null)
                {
                    MessageBox.Show("Can't start ToFile mode!\r\nIt should be single RX8 command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            else
            {
                this.CheckIfI2CReadCommandFound(ref command, startLine, stopLine);
                if (command == null)
                {
                    MessageBox.Show("Can't start ToFile mode!\r\nIt should be single read command.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            this.ScriptEngine.DoOptimization(true);
            this.ScriptEngine.SetAxisXType(this.g_VarStruct.ChartSettingsStruct.AxisX_Type);
            this.logSystem.SetMode(LogMode.TOFILE);
            // All collected data and logs are cleared, so the file log holds only this run.
            this.logSystem.ClearCollectedData();
            this.logSystem.ClearFileLog();
            this.logSystem.ClearTableLog();
            this.logSystem.ClearChartLog();
            this.logSystem.ClearFlagsChartLog();
            List<CmdInfo> listCommands = new List<CmdInfo>();
            listCommands.Add(command);
            // The found command runs alone with both counts 0. A false return means another script
            // is already running, and the user is told so.
            if (!this.ScriptEngine.RunCommands(listCommands, 0, 0))
            {
                MessageBox.Show("Can't start execution!\r\nApplication is busy now, other script is running.", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sets the burst output file name. A non-null name is first checked; with null, the save
        /// dialog is shown instead. Returns -1 when the given name has no valid or existing
        /// directory, otherwise 0, including when the dialog is cancelled.
        /// </summary>
        public int actFileName(string FileName)
        {
            if (FileName != null)
            {
                string strDir;
                // GetFullPath throws on a malformed path, and that case gets the same -1 as a
                // missing directory. For example, a name inside a folder that does not exist
                // returns -1, and nothing is cached.
                try
                {
                    strDir = Path.GetDirectoryName(Path.GetFullPath(FileName));
                }
                catch (Exception)
                {
                    return -1;
                }
                if (!Directory.Exists(strDir))
                {
                    return -1;
                }
                // The name is cached first, so the dialog's folder and name below are read back
                // from the cache.
                this.CacheSaveBustFileNamePath(FileName);
                this.saveBurstFileNameDialog.InitialDirectory = this.GetSaveBustFileNamePath();
                this.saveBurstFileNameDialog.FileName = this.GetSaveBustFileNamePath();
                this.actSetBustFileName(FileName);
            }
            else
            {
                bool isOk = false;
                // The initial folder is only replaced when the current one yields a non-empty
                // path.
                if (this.GetPath(this.saveBurstFileNameDialog.InitialDirectory) != "")
                {
                    this.saveBurstFileNameDialog.InitialDirectory = this.GetSaveBustFileNamePath();
                }
                this.saveBurstFileNameDialog.FileName = this.GetSaveBustFileNamePath();
                if (this.saveBurstFileNameDialog.ShowDialog() == DialogResult.OK)
                {
                    isOk = true;
                }
                // The dialog's file name is cached even on cancel. On cancel it still holds the
                // value set above, so the cache stays the same.
                this.CacheSaveBustFileNamePath(this.saveBurstFileNameDialog.FileName);
                if (isOk)
                {
                    this.actSetBustFileName(null);
                }
            }
            return 0;
        }

        /// <summary>
        /// Switches target power to the opposite of what GetPower reports. After switching on, it
        /// reapplies the voltage chosen by the radio buttons. Returns only the GetPower status; the
        /// power-switch results go to m_sLastError.
        /// </summary>
        public int actTogglePower()
        {
            int res;
            res = this.m_port.GetPower(out int isEnabled, out this.m_sLastError);
            if (SUCCEEDED(res))
            {
                if (isEnabled != 0)
                {
                    this.m_port.PowerOff(out this.m_sLastError);
                }
                else
                {
                    this.m_port.PowerOn(out this.m_sLastError);
                    this.actSetVoltageSource(this.actGetVoltageSource());
                }
            }
            return res;
        }

        /// <summary>
        /// Adds a newly attached device to the bridge list if it supports I2C or RX8. Non-COM
        /// entries stay ahead of COM ports, and the device is opened when no port is open yet.
        /// </summary>
        public void actAddDeviceToList(string progID)
        {
            if (!(this.IsI2Csupported(progID) || this.IsRX8supported(progID)))
            {
                return;
            }
            this.fConnected = true;
            this.lastConnectedDevice = progID;
            if (this.listBoxBridges.Items.Count == 0)
            {
                this.listBoxBridges.Items.Add(progID);
            }
            else if (Port.IsCOMPort(progID))
            {
                this.listBoxBridges.Items.Add(progID);
            }
            else
            {
                // A non-COM device is inserted in front of the first COM entry. For example,
                // adding B to [A, COM3] gives [A, B, COM3]; with no COM entry it is appended.
                bool isInserted = false;
                for (int i = 0; i < this.listBoxBridges.Items.Count; i++)
                {
                    if (Port.IsCOMPort(this.listBoxBridges.Items[i].ToString()))
                    {
                        this.listBoxBridges.Items.Insert(i, progID);
                        isInserted = true;
                        break;
                    }
                }
                if (!isInserted)
                {
                    this.listBoxBridges.Items.Add(progID);
                }
            }
            if (!Port.IsPortOpen())
            {
                this.actSetActivePort(progID);
            }
        }

        /// <summary>
        /// Removes a detached device from the bridge list and closes the port if it was the active
        /// one. Names not in the list are ignored.
        /// </summary>
        public void actRemoveDeviceFromList(string progID)
        {
            int selIndex = 0;
            bool isExists = false;
            Port.GetPorts(out object ports, out this.m_sLastError);
            for (int i = 0; i < this.listBoxBridges.Items.Count; i++)
            {
                if (this.listBoxBridges.Items[i].ToString() == progID)
                {
                    selIndex = i;
                    isExists = true;
                    break;
                }
            }
            if (isExists)
            {
                // The index removed here comes from GetSelectedIndexByName, not from the loop
                // above, which only decides whether the name exists.
                this.listBoxBridges.Items.RemoveAt(this.GetSelectedIndexByName(progID));
                if ((this.m_port != null) && (this.m_port.GetPortName() == progID))
                {
                    this.actClosePort();
                }
            }
        }

        /// <summary>
        /// Opens a port by name and configures it. Returns the status of the failing step, or of
        /// actSetProtocol on success. Any failure lands in the catch, which clears the list
        /// selection.
        /// </summary>
        public int actSetActivePort(string port)
        {
            int rc = -1;
            try
            {
                rc = this.OpenPort(port);
                if (!SUCCEEDED(rc))
                {
                    // The empty exception only jumps to the catch; rc still holds the failing code
                    // for the caller.
                    throw new Exception();
                }
                this.guiStatusNow.PortName = port;
                // The protocol is set only after PortName is recorded. If setting it fails, the
                // port is closed before the jump to the catch.
                rc = this.actSetProtocol(this.GetProtocol());
                if (!SUCCEEDED(rc))
                {
                    this.actClosePort();
                    throw new Exception();
                }
                // Script optimization is on only for port names starting with this prefix and off
                // for all others.
                if (port.StartsWith("MiniProg3"))
                {
                    this.ScriptEngine.DoOptimization(true);
                    this.ScriptEngine.SetPortName(port);
                }
                else
                {
                    this.ScriptEngine.SetPortName(port);
                    this.ScriptEngine.DoOptimization(false);
                }
                // The script engine and the bootloader form get the same port object, then the
                // cached voltage is applied and the name cached for later.
                this.ScriptEngine.SetPort(this.m_port);
                this.I2CBootLoaderForm.SetPort(this.m_port);
                this.actSetVoltageSource(this.GetVoltageSource());
                this.CachePortName(port);
                this.listBoxBridges.SelectedIndex = this.GetSelectedIndexByName(port);
            }
            catch
            {
                port = "";
                this.listBoxBridges.SelectedIndex = -1;
            }
            return rc;
        }

        /// <summary>
        /// Closing is done by selecting the empty port name.
        /// </summary>
        public int actClosePort() => 
            this.actSetActivePort("");

        /// <summary>
        /// Returns the requested protocol if bit field programmerCaps[4] supports it, otherwise the
        /// first supported of I2C, SPI, RX8, or 0 if none is. For example, a request for RX8 on a
        /// device with only I2C and SPI bits returns I2C.
        /// </summary>
        private enum_Interfaces GetSupportedProtocol(enum_Interfaces protocol)
        {
            if ((this.programmerCaps[4] & (int) protocol) != 0)
            {
                return protocol;
            }
            if ((this.programmerCaps[4] & (int) enum_Interfaces.INTERFACE_I2C) != 0)
            {
                return enum_Interfaces.INTERFACE_I2C;
            }
            if ((this.programmerCaps[4] & (int) enum_Interfaces.INTERFACE_SPI) != 0)
            {
                return enum_Interfaces.INTERFACE_SPI;
            }
            if ((this.programmerCaps[4] & (int) enum_Interfaces.INTERFACE_RX8) != 0)
            {
                return enum_Interfaces.INTERFACE_RX8;
            }
            return 0;
        }

        /// <summary>
        /// Applies the supported protocol to the port and checks the matching radio button. The
        /// protocol is cached and given to the script engine even when setting it fails, and the
        /// protocol config is then applied in every case.
        /// </summary>
        public int actSetProtocol(enum_Interfaces protocol)
        {
            string msg = "";
            int rc = -1;
            protocol = this.GetSupportedProtocol(protocol);
            // There is no default case: for protocol 0, no port call is made, rc stays -1 and a
            // failure is logged.
            switch (protocol)
            {
                case enum_Interfaces.INTERFACE_I2C:
                    rc = this.m_port.SetProtocol(enum_Interfaces.INTERFACE_I2C, out msg);
                    this.rbI2C.Checked = true;
                    break;

                case enum_Interfaces.INTERFACE_SPI:
                    rc = this.m_port.SetProtocol(enum_Interfaces.INTERFACE_SPI, out msg);
                    this.rbSPI.Checked = true;
                    break;

                case enum_Interfaces.INTERFACE_RX8:
                    rc = this.m_port.SetProtocol(enum_Interfaces.INTERFACE_RX8, out msg);
                    this.rbRX8.Checked = true;
                    break;
            }
            this.CacheProtocol(protocol);
            this.ScriptEngine.SetProtocol(protocol);
            if (!SUCCEEDED(rc))
            {
                this.AppendTextToLog("Failed! " + msg);
            }
            this.actSetProtocolConfig(this.GetProtConfig());
            return rc;
        }

        /// <summary>
        /// Maps the checked voltage radio button to its enum, falling back to 5.0 V when none is
        /// checked.
        /// </summary>
        private enum_Voltages actGetVoltageSource()
        {
            if (this.radioButton5V.Checked)
            {
                return enum_Voltages.VOLTAGE_U5_0;
            }
            if (this.radioButton33V.Checked)
            {
                return enum_Voltages.VOLTAGE_U3_3;
            }
            if (this.radioButton25V.Checked)
            {
                return enum_Voltages.VOLTAGE_U2_5;
            }
            if (this.radioButton18V.Checked)
            {
                return enum_Voltages.VOLTAGE_U1_8;
            }
            return enum_Voltages.VOLTAGE_U5_0;
        }

        /// <summary>
        /// Same fallback scheme as GetSupportedProtocol, using the voltage bit field
        /// programmerCaps[5]: the request if supported, else the first supported of 5.0, 3.3, 2.5
        /// and 1.8 V, else 0.
        /// </summary>
        private enum_Voltages GetSupportedVoltageSource(enum_Voltages source)
        {
            if ((this.programmerCaps[5] & (int) source) != 0)
            {
                return source;
            }
            if ((this.programmerCaps[5] & (int) enum_Voltages.VOLTAGE_U5_0) != 0)
            {
                return enum_Voltages.VOLTAGE_U5_0;
            }
            if ((this.programmerCaps[5] & (int) enum_Voltages.VOLTAGE_U3_3) != 0)
            {
                return enum_Voltages.VOLTAGE_U3_3;
            }
            if ((this.programmerCaps[5] & (int) enum_Voltages.VOLTAGE_U2_5) != 0)
            {
                return enum_Voltages.VOLTAGE_U2_5;
            }
            if ((this.programmerCaps[5] & (int) enum_Voltages.VOLTAGE_U1_8) != 0)
            {
                return enum_Voltages.VOLTAGE_U1_8;
            }
            return 0;
        }

        /// <summary>
        /// Sets the port supply voltage to the supported value as text and checks its radio button,
        /// then caches the choice.
        /// </summary>
        public void actSetVoltageSource(enum_Voltages source)
        {
            source = this.GetSupportedVoltageSource(source);
            switch (source)
            {
                case enum_Voltages.VOLTAGE_U5_0:
                    this.m_port.SetPowerVoltage("5.0", out this.m_sLastError);
                    this.radioButton5V.Checked = true;
                    break;

                case enum_Voltages.VOLTAGE_U3_3:
                    this.m_port.SetPowerVoltage("3.3", out this.m_sLastError);
                    this.radioButton33V.Checked = true;
                    break;

                case enum_Voltages.VOLTAGE_U2_5:
                    this.m_port.SetPowerVoltage("2.5", out this.m_sLastError);
                    this.radioButton25V.Checked = true;
                    break;

                case enum_Voltages.VOLTAGE_U1_8:
                    this.m_port.SetPowerVoltage("1.8", out this.m_sLastError);
                    this.radioButton18V.Checked = true;
                    break;

                // With no supported voltage, every radio button is unchecked and the method
                // returns before caching, so the cached voltage stays unchanged.
                default:
                    this.radioButton5V.Checked = false;
                    this.radioButton33V.Checked = false;
                    this.radioButton25V.Checked = false;
                    this.radioButton18V.Checked = false;
                    return;
            }
            this.CacheVoltageSource(source);
        }

        /// <summary>
        /// A 1 MHz request drops to 400 kHz unless the bridge is one of the four types checked
        /// here. Other speeds pass through unchanged.
        /// </summary>
        private enum_I2CSpeed GetSupportedSpeed(enum_I2CSpeed speed)
        {
            if (!this.IsMiniProg3() && !this.IsTTBridge() && (!this.IsDVKProg1() && (!this.IsKitProg1MHz() && (speed == enum_I2CSpeed.I2C_CLOCK_1MHZ))))
            {
                speed = enum_I2CSpeed.I2C_CLOCK_400KHZ;
            }
            return speed;
        }

        /// <summary>
        /// Sets the supported I2C clock on the port and caches it. The cache is written whether or
        /// not the port call succeeds, because the result only goes to m_sLastError.
        /// </summary>
        public void actSetI2CSpeed(enum_I2CSpeed speed)
        {
            speed = this.GetSupportedSpeed(speed);
            switch (speed)
            {
                case enum_I2CSpeed.I2C_CLOCK_400KHZ:
                    this.m_port.I2C_SetSpeed(enum_I2CSpeed.I2C_CLOCK_400KHZ, out this.m_sLastError);
                    this.CacheI2Cspeed(enum_I2CSpeed.I2C_CLOCK_400KHZ);
                    break;

                case enum_I2CSpeed.I2C_CLOCK_50KHZ:
                    this.m_port.I2C_SetSpeed(enum_I2CSpeed.I2C_CLOCK_50KHZ, out this.m_sLastError);
                    this.CacheI2Cspeed(enum_I2CSpeed.I2C_CLOCK_50KHZ);
                    break;

                case enum_I2CSpeed.I2C_CLOCK_100KHZ:
                    this.m_port.I2C_SetSpeed(enum_I2CSpeed.I2C_CLOCK_100KHZ, out this.m_sLastError);
                    this.CacheI2Cspeed(enum_I2CSpeed.I2C_CLOCK_100KHZ);
                    break;

                case enum_I2CSpeed.I2C_CLOCK_1MHZ:
                    this.m_port.I2C_SetSpeed(enum_I2CSpeed.I2C_CLOCK_1MHZ, out this.m_sLastError);
                    this.CacheI2Cspeed(enum_I2CSpeed.I2C_CLOCK_1MHZ);
                    break;
            }
        }

        /// <summary>
        /// Selects the I2C connector pins through SetProtocolConnector and logs a failure with the
        /// port's message.
        /// </summary>
        public int actSetTTBridgeI2CPins(int pins)
        {
            string msg = "";
            int rc = this.m_port.SetProtocolConnector(pins, out msg);
            if (!SUCCEEDED(rc))
            {
                this.AppendTextToLog("Failed to set I2C Pins! " + msg);
            }
            return rc;
        }

        /// <summary>
        /// Makes the same connector call as actSetTTBridgeI2CPins.
        /// </summary>
        public int actSetDVKProg1I2CPins(int pins)
        {
            string msg = "";
            int rc = this.m_port.SetProtocolConnector(pins, out msg);
            if (!SUCCEEDED(rc))
            {
                this.AppendTextToLog("Failed to set I2C Pins! " + msg);
            }
            return rc;
        }

        /// <summary>
        /// Always returns 50 kHz and does not read the port or the cache.
        /// </summary>
        public enum_I2CSpeed actGetI2CSpeed() => 
            enum_I2CSpeed.I2C_CLOCK_50KHZ;

        /// <summary>
        /// Configures the SPI bus from the current protocol config. The interface version is sent
        /// as a one-byte data array.
        /// </summary>
        public int actSetSPIConfiguration()
        {
            ProtConfig protConfig = this.GetProtConfig();
            string msg = "";
            byte[] dataOut = new byte[] { protConfig.interfaceVersion };
            int rc = this.m_port.SPI_ConfigureBus(protConfig.BitOrder, protConfig.mode, protConfig.freq, dataOut, out msg);
            if (!SUCCEEDED(rc))
            {
                this.AppendTextToLog("Failed to initialize Bridge device! " + msg);
            }
            return rc;
        }

        /// <summary>
        /// Sends RX8 link parameters. A COM port gets data bits, stop bits, parity and bit rate.
        /// Any other port first gets its connector set from the pin setting, then only a bit rate.
        /// </summary>
        public int actSetRX8Configuration()
        {
            int rc = 0;
            ProtConfig protConfig = this.GetProtConfig();
            string msg = "";
            Dictionary<string, object> rx8Params = new Dictionary<string, object>();
            if (Port.IsCOMPort(this.m_port.GetPortName()))
            {
                rx8Params.Add("DATA_BITS", protConfig.COMPORT_DATA_BITS);
                rx8Params.Add("STOP_BITS", protConfig.COMPORT_STOP_BIT);
                rx8Params.Add("PARITY", protConfig.COMPORT_PARITY_TYPE);
                rx8Params.Add("BITS_PER_SEC", protConfig.COMPORT_BITS_PER_SEC);
            }
            else
            {
                // The pin text "5 pin" selects connector 0; any other value selects connector 1.
                int pinsIndex = (protConfig.MP3_PINS == "5 pin") ? 0 : 1;
                rc = this.m_port.SetProtocolConnector(pinsIndex, out msg);
                // A connector failure returns before any parameters are sent.
                if (!SUCCEEDED(rc))
                {
                    this.AppendTextToLog("Failed to initialize Port's connector! " + msg);
                    return rc;
                }
                rx8Params.Add("BITS_PER_SEC", protConfig.MP3_BITS_PER_SEC);
            }
            // A parameter failure is both logged and shown to the user.
            rc = this.m_port.RX8_SetParams(rx8Params, out msg);
            if (!SUCCEEDED(rc))
            {
                this.AppendTextToLog("Failed to initialize Port! " + msg);
                MessageBox.Show(msg, "COM Port Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return rc;
        }

        /// <summary>
        /// Fills the bridge list from the port enumeration. Nothing is added when enumeration fails
        /// or returns no names.
        /// </summary>
        public void actLoadPortList()
        {
            int rc = Port.GetPorts(out object ports, out this.m_sLastError);
            if (SUCCEEDED(rc))
            {
                string[] portNameList = ports as string[];
                if (portNameList.Length != 0)
                {
                    this.AddSupportedDevicesToList(portNameList);
                }
            }
        }

        /// <summary>
        /// Sets up the main form. If the port layer cannot start, it shows an error and closes.
        /// Otherwise it wires device events, creates the parsers, log, script engine and forms,
        /// loads ports and settings, and opens a script.
        /// </summary>
        public void actLoadMainForm()
        {
            string statusMsg = "";
            int rc = Port.Initialize(out statusMsg);
            if (!SUCCEEDED(rc))
            {
                string messageText = "PSoC Programmer COM-object failed to start!\r\nEither the COM-object is not registered or it could not be found on the local machine.\r\nThe Programmer will now quit!\r\nTry to reinstall this software.";
                MessageBox.Show(messageText, "PSoC Programmer COM-object failed to start!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The FormClosed handler is removed before Close, so it does not run for a form
                // whose setup never happened.
                base.FormClosed -= new FormClosedEventHandler(this.MainForm_FormClosed);
                base.Close();
            }
            else
            {
                Port.DeviceAttached += new DeviceChangedHandler(this.OnProgrammerConnected);
                Port.DeviceRemoved += new DeviceChangedHandler(this.OnProgrammerDisconnected);
                this.linesIndexes = new int[0];
                this.toolStripStatusLabelBridgeNumber.Paint += new PaintEventHandler(this.toolStripStatusLabelBridgeNumber_Paint);
                this.toolStripStatusLabelPower.Paint += new PaintEventHandler(this.toolStripStatusLabelPower_Paint);
                this.CLexemT = new CLexemTable();
                this.CLexemIT = new CLexemTable();
                this.CLexemA = new CLexemAnalizer(this.CLexemT);
                this.CSyntaxA = new CSyntaxAnalizer(this.CLexemT);
                this.InitHelpTable();
                this.SetTextBoxStyle();
                // The log is created and bound to its output controls before the script engine is
                // given it, and before the export and chart forms get it on later lines.
                this.logSystem = new Log();
                this.logSystem.SetSyncObject(this);
                this.logSystem.SetTextLog(this.richTextBoxOutput);
                this.logSystem.SetFileLog(this.rtbDataCollector);
                this.logSystem.SetTableLog(this.dgvCollector);
                this.logSystem.SetChartLog(this.chart);
                this.logSystem.SetStatusInfo(this.statusStrip);
                this.logSystem.SetGVarStruct(this.g_VarStruct);
                this.logSystem.SetLFlags(this.labelFV);
                this.logSystem.SetIActions(this);
                this.theExportDialog.SetChart(this.chart);
                this.theExportDialog.SetLog(this.logSystem);
                this.theExportDialog.SetGVarStruct(this.g_VarStruct);
                this.flagsChartSettingsForm.SetGVarStruct(this.g_VarStruct);
                this.flagsChartSettingsForm.SetChart(this.chart);
                this.flagsChartSettingsForm.SetFormInstance(this);
                this.ScriptEngine = new CScriptEngine();
                this.ScriptEngine.SetLog(this.logSystem);
                this.ScriptEngine.SetVariables(this.g_VarStruct);
                this.BuildProgressShow(true);
                this.BuildRunningShow(false);
                // A 350 ms UI timer calls TimerUpdateStatus, starting right away.
                this.TimerUpdateRoutine = new System.Windows.Forms.Timer();
                this.TimerUpdateRoutine.Enabled = true;
                this.TimerUpdateRoutine.Interval = 350;
                this.TimerUpdateRoutine.Tick += new EventHandler(this.TimerUpdateStatus);
                this.addrForm = new AddressForm();
                // Both variable structures get fresh lists (capacity 32 variables, 16 flags)
                // before InitStruct fills them.
                this.g_VarStruct.VarSettings = new List<VariableSettings>(32);
                this.g_VarStruct.FlagsSettings = new List<FlagSettings>(16);
                this.InitStruct(ref this.g_VarStruct);
                this.CopyOfGVarStruct.VarSettings = new List<VariableSettings>(32);
                this.CopyOfGVarStruct.FlagsSettings = new List<FlagSettings>(16);
                this.InitStruct(ref this.CopyOfGVarStruct);
                this.theVarSettingsForm = new VarSettingsForm();
                this.I2CBootLoaderForm = new I2CBLForm();
                this.logSystem.SetBLForm(this.I2CBootLoaderForm);
                // Ports are loaded before the UI settings, so attached devices are listed when the
                // settings are applied.
                this.actLoadPortList();
                this.Load_UI_Settings();
                this.richTextBoxInput.Focus();
                // Element 0 of the command line is the executable, so a second element is taken as
                // a script path to open; without it the last script is reloaded.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Length >= 2)
                {
                    this.LoadScriptFromPath(args[1]);
                }
                else
                {
                    this.LoadLastScript();
                }
            }
        }

        /// <summary>
        /// Saves the script and UI settings, then stops the engine and timer before shutting down
        /// the port layer. Any exception from the shutdown is swallowed so closing goes on.
        /// </summary>
        public void actCloseMainform()
        {
            this.SaveLastScript();
            this.Save_UI_Settings();
            this.ScriptEngine.Stop();
            this.TimerUpdateRoutine.Stop();
            try
            {
                string msg = "";
                Port.Finalize(out msg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets the user pick a script file and loads it, starting in the cached folder.
        /// </summary>
        public void actOpenFile()
        {
            this.openScriptFileDialog.InitialDirectory = this.GetOpenScriptFilePath();
            if (this.openScriptFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.LoadScriptFile(this.openScriptFileDialog.FileName);
            }
        }

        /// <summary>
        /// Loads a bootloader file into the input box. A .DLD file, matched in any case, is
        /// converted to an I2C script with an address and bootloader type from the address form.
        /// Any other file is loaded as plain text.
        /// </summary>
        public void actOpenBLFile()
        {
            this.openBLfileDialog.InitialDirectory = this.GetOpenBLScriptFilePath();
            if (this.openBLfileDialog.ShowDialog() == DialogResult.OK)
            {
                string path = this.openBLfileDialog.FileName;
                string extension = Path.GetExtension(path);
                this.addrForm.SetFormType(fType.Bootldr);
                if (extension.ToUpper() == ".DLD")
                {
                    this.addrForm.EnableBootldrTypeCheckbox(true);
                    if (this.addrForm.ShowDialog() == DialogResult.OK)
                    {
                        DLD2IICConverter converter = new DLD2IICConverter();
                        string script = "";
                        string strErrorMessage = "";
                        byte checkAddr = this.addrForm.GetCurrentAddress();
                        if (converter.ConvertDLDToIICScript(checkAddr, this.addrForm.GetBootloaderType(), path, out script, out strErrorMessage))
                        {
                            // Text-change handling is off while the converted script replaces the
                            // input and Process("all") runs, and it is switched back on
                            // afterwards.
                            this.TurnOffTextChanged();
                            this.richTextBoxInput.Text = "";
                            this.richTextBoxInput.Text = script;
                            this.Process("all");
                            this.TurnOnTextChanged();
                        }
                        else
                        {
                            MessageBox.Show(strErrorMessage, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                else
                {
                    this.richTextBoxInput.LoadFile(this.openBLfileDialog.FileName, RichTextBoxStreamType.PlainText);
                }
                // The folder is cached whenever a file was picked, even if the address dialog was
                // cancelled or the conversion failed.
                this.CacheOpenBLScriptFilePath(this.GetPath(path));
            }
        }

        /// <summary>
        /// Imports a mailbox file: the address is asked for first, then the file is read. Any
        /// outbox variables are loaded into the variable structure and form, and the script built
        /// for that address replaces the input text.
        /// </summary>
        public void actOpenMBMFile()
        {
            if (this.openMBMfileDialog.ShowDialog() == DialogResult.OK)
            {
                string errMsg;
                string path = this.openMBMfileDialog.FileName;
                string extension = Path.GetExtension(path);
                this.addrForm.SetFormType(fType.MailBox);
                this.addrForm.EnableBootldrTypeCheckbox(false);
                if (this.addrForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                MailboxImport mailbox = new MailboxImport();
                if (!SUCCEEDED(mailbox.ReadMBM(path, out errMsg)))
                {
                    MessageBox.Show(errMsg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                bool isImported = false;
                // Variables are imported only when the outbox has entries, and only then is
                // AcceptVarSettings called after the script text is in place.
                if (mailbox.GetOutboxSize() != 0)
                {
                    mailbox.LoadVarsToStruct(ref this.g_VarStruct);
                    this.theVarSettingsForm.SetGlobalVarStruct(ref this.g_VarStruct);
                    this.theVarSettingsForm.SetIActions(this);
                    this.theVarSettingsForm.LoadDataToForm(ref this.g_VarStruct);
                    isImported = true;
                }
                string strInput = "";
                mailbox.GetScript(this.addrForm.GetCurrentAddress(), out strInput);
                this.TurnOffTextChanged();
                this.richTextBoxInput.Text = "";
                this.richTextBoxInput.Text = strInput;
                this.TurnOnTextChanged();
                if (isImported)
                {
                    this.AcceptVarSettings();
                }
            }
        }

        /// <summary>
        /// Saves the input script as plain text. A file held by another process gets its own
        /// message; any other error shows its text.
        /// </summary>
        public void actSaveSendDataAs()
        {
            this.saveInputScriptFileDialog.InitialDirectory = this.GetSaveScriptFileAsPath();
            if (this.saveInputScriptFileDialog.ShowDialog() == DialogResult.OK)
            {
                string path = this.saveInputScriptFileDialog.FileName;
                try
                {
                    this.richTextBoxInput.SaveFile(this.saveInputScriptFileDialog.FileName, RichTextBoxStreamType.PlainText);
                }
                catch (IOException)
                {
                    MessageBox.Show("Cannot access '" + this.saveInputScriptFileDialog.FileName + "' file! It is being used by another process.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot save '" + this.saveInputScriptFileDialog.FileName + "' file! " + ex.Message, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // The folder is cached even when the save failed.
                this.CacheSaveScriptFileAsPath(this.GetPath(path));
            }
        }

        /// <summary>
        /// Saves the output log as plain text, handling errors the same way as actSaveSendDataAs,
        /// and caches the folder even on failure.
        /// </summary>
        public void actSaveReceiveDataAs()
        {
            this.saveOutputScriptFileDialog.InitialDirectory = this.GetSaveReceiveScriptFileAsPath();
            if (this.saveOutputScriptFileDialog.ShowDialog() == DialogResult.OK)
            {
                string path = this.saveOutputScriptFileDialog.FileName;
                try
                {
                    this.richTextBoxOutput.SaveFile(this.saveOutputScriptFileDialog.FileName, RichTextBoxStreamType.PlainText);
                }
                catch (IOException)
                {
                    MessageBox.Show("Cannot access '" + this.saveOutputScriptFileDialog.FileName + "' file! It is being used by another process.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot save '" + this.saveOutputScriptFileDialog.FileName + "' file! " + ex.Message, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                this.CacheSaveReceiveScriptFileAsPath(this.GetPath(path));
            }
        }

        /// <summary>
        /// Selects all text in the active text box, if there is one.
        /// </summary>
        public void actSelectAll()
        {
            RichTextBox textBox = this.GetActiveTextBox();
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Cuts the selection of the active text box. Nothing happens when there is no box or no
        /// selected text.
        /// </summary>
        public void actCut()
        {
            RichTextBox textBox = this.GetActiveTextBox();
            string text = (textBox != null) ? textBox.SelectedText : "";
            if ((textBox != null) && (text != ""))
            {
                Clipboard.SetText(text);
                textBox.Cut();
            }
        }

        /// <summary>
        /// Copies the selection to the clipboard. Clipboard.SetText throws while another process
        /// holds the clipboard, so it tries up to 10 times, 10 ms apart, and gives up silently.
        /// </summary>
        public void actCopy()
        {
            RichTextBox textBox = this.GetActiveTextBox();
            string text = (textBox != null) ? textBox.SelectedText : "";
            if ((textBox != null) && (text != ""))
            {
                int i = 0;
                while (i < 10)
                {
                    try
                    {
                        Clipboard.SetText(text);
                        return;
                    }
                    catch
                    {
                    }
                    Thread.Sleep(10);
                    i++;
                }
            }
        }

        /// <summary>
        /// Pastes only the plain text form of the clipboard into the active box.
        /// </summary>
        public void actPaste()
        {
            RichTextBox textBox = this.GetActiveTextBox();
            if (textBox != null)
            {
                textBox.Paste(DataFormats.GetFormat("Text"));
            }
        }

        /// <summary>
        /// Clears the active text box. For the output box it also clears the log's copy of the
        /// output, so later logging does not bring back the old lines.
        /// </summary>
        public void actClearMemo()
        {
            RichTextBox textBox = this.GetActiveTextBox();
            if (textBox != null)
            {
                if (textBox == this.richTextBoxOutput)
                {
                    this.logSystem.clOutput.ClearLog();
                }
                textBox.Clear();
            }
        }

        /// <summary>
        /// Clears the output window on tab 0 (together with the log's copy) or the data collector
        /// on tab 3. Other tabs are left alone.
        /// </summary>
        public void actClearStatusWindows()
        {
            switch (this.tabControl.SelectedIndex)
            {
                case 0:
                    this.logSystem.clOutput.ClearLog();
                    this.richTextBoxOutput.Clear();
                    return;

                case 3:
                    this.rtbDataCollector.Clear();
                    return;
            }
        }

        /// <summary>
        /// Inserts a read command at the caret, replacing any selection. It is made of "r 00"
        /// followed by one token for each active variable, built from its type and index. For
        /// example, with variables 0 and 2 active, the line is "r 00" plus those two tokens, each
        /// after a space. The editor is then processed again.
        /// </summary>
        public void actInsertCommand()
        {
            string strCommand = "r 00";
            string varsString = "";
            this.SetInsertCmdLine(true);
            int i = 0;
            while (i < this.g_VarStruct.VarSettings.Count)
            {
                if (this.g_VarStruct.VarSettings[i].Active)
                {
                    varsString = varsString + " " + this.GetVarCommandByType(this.g_VarStruct.VarSettings[i].Type, i);
                }
                i++;
            }
            this.richTextBoxInput.SelectedText = strCommand + varsString;
            this.actProcessScriptEditor();
        }
    }
}
