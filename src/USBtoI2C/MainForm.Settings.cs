/*
 * Keeps the main window's settings and status in step with stored data and with the script engine.
 * Load_UI_Settings reads port, protocol, voltage source, variables, protocol configuration, chart
 * options, window placement, splitter position and dialog paths from PersistantData and
 * VariablesPersistantData, and pushes them into the cache and controls. Save_UI_Settings writes
 * the same items back. A timer handler rebuilds guiStatusNow from focus, clipboard, engine and
 * port state, then calls UpdateControls; IsGuiStatusChanged compares that snapshot with
 * guiStatusPrev. During a build, the form installs itself as a message filter so mouse and
 * keyboard input is dropped until the build state is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Chart;
using PortLibrary;
using I2C_ScriptEngine;
using System.Diagnostics;

namespace USBtoI2C
{
    public partial class MainForm : Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        /*
         * Load and store UI settings
         */

        void GetChartSize(out int w, out int h)
        {
            // The usable chart area is the selected tab's size minus the chart tab's padding, and
            // the height also loses the settings panel. Example: a tab of 800x600 with padding 3
            // on every side and a 40-pixel panel gives w = 794 and h = 554.
            w = tabControl.SelectedTab.Width - tabPageChart.Padding.Left - tabPageChart.Padding.Right;
            h = tabControl.SelectedTab.Height - tabPageChart.Padding.Top - tabPageChart.Padding.Bottom - panelCSet.Height;
        }

        /* Set font and color style for Input window and Output window*/
        void SetTextBoxStyle()
        {
            // Both editors get the same fixed-width bold 12-point font and black text.
            richTextBoxInput.Font = new Font("Courier New", 12, FontStyle.Bold);
            richTextBoxInput.ForeColor = Color.Black;
            
            richTextBoxOutput.Font = new Font("Courier New", 12, FontStyle.Bold);
            richTextBoxOutput.ForeColor = Color.Black;
        }

        #region Disable Buttons issues
        /// <summary>
        /// While this form is registered as a filter, returning true drops the message before it
        /// reaches any control. The two ranges cover every mouse message from 0x200 to 0x20D and
        /// every keyboard message from 0x100 to 0x108, so the user cannot click or type. All other
        /// messages, including painting and timers, still pass.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if((m.Msg >= 0x200) && (m.Msg <= 0x20D))	//WM_MOUSEFIRST=0x0200; WM_XBUTTONDBLCLK = 0x020D;
                return true;	//eat the message
            
            if((m.Msg >= 0x100) && (m.Msg <= 0x108))	//WM_KEYFIRST=0x0100; WM_KEYLAST=0x0108;
                return true;	//eat the message

            return false;
        }
        #endregion
        
        /* Busy Event invokes SpecialCursor */
        void BuildRunningShow(bool state)
        {
            // Entering the busy state shows the wait cursor and lets pending messages run through
            // DoEvents. Only then does it install the input filter, so anything already queued is
            // still handled. It also shows the progress bar and the "Building..." text; the false
            // branch undoes each of these steps.
            if(state)
            {
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                Application.AddMessageFilter(this);
                tsBuildPrBar.Visible = true;
                UpdateBuildingStatusStrip("Building...");
            }
            else
            {
                this.Cursor = Cursors.Arrow;
                Application.RemoveMessageFilter(this);
                tsBuildPrBar.Visible = false;
                UpdateBuildingStatusStrip("");
            }
        }

        void BuildProgressShow(bool state)
        {
            // The handler is created once and reused, so the same delegate is passed to both
            // subscribe and unsubscribe.
            if(eventLineCompiled == null)
                eventLineCompiled = new LineCompiledHandler(ScriptEngine_ExecutedLine);
            
            if(state) 
            {
                // Removing the handler before adding it means repeated calls with true leave at
                // most one subscription, so each compiled line is reported once.
                ScriptEngine.OnLineCompiled -= eventLineCompiled;
                ScriptEngine.OnLineCompiled += eventLineCompiled;
            }
            else ScriptEngine.OnLineCompiled -= eventLineCompiled;
        }

        /* Global set/load Actions for VarSettings form storage */
        void CacheOpenVarSettings()
        {
            string filename, path;
            // The settings form returns two values: the first is cached as the open path and the
            // second as the save path.
            theVarSettingsForm.GetLoadSavePath(out filename, out path);

            CacheOpenVarSettingsPath(filename);
            CacheSaveVarSettingsPath(path);
        }

        /* Accept settings */
        void AcceptVarSettings()
        {
            // The form's controls are copied into the global variable structure, and the index
            // table is rebuilt before the comparison, so the comparison and any reload see the
            // current set of active signals.
            theVarSettingsForm.SaveFormToData(ref g_VarStruct);
            g_VarStruct.CreateIndexTable();

            // When variables or flags differ from the saved copy, the variables are reloaded and
            // the script runs again; in that case the chart settings are not pushed to the chart
            // here. When only chart items changed, the chart is updated directly.
            if(g_VarStruct.AreVarsOrFlagsChanged(ref CopyOfGVarStruct))
            {
                //Not in DeviceSpecificSaveSettings(for files like mcp2200.ini): user could modify and save values from VarSettingsForm
                actLoadVars();
                actProcessScriptEditor();	//re-run the script for displaying changes
            }
            else
                UpdateChartSettings(); //If chart items were updated then it makes sense to redraw the chart immediately
        }
        void UpdateChartSettings()
        {
            // Only the Counts axis type shows "cnts"; every other X-axis type is labelled "ms".
            if(g_VarStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.Counts)
                chart.AxisXUnits = "cnts";
            else
                chart.AxisXUnits = "ms";
            // With auto-range on, the Min and Max values below are still assigned to the chart.
            chart.AxisYAutoRange = g_VarStruct.ChartSettingsStruct.AutoRangeAxisY;
            chart.Min = g_VarStruct.ChartSettingsStruct.AxisYMin;
            chart.Max = g_VarStruct.ChartSettingsStruct.AxisYMax;
            chart.Refresh();
            chart.Invalidate();
        }

        public void InitFlags()
        {
            // Flags are set up only while a run is in progress and the chart has no points yet, so
            // existing plotted data is never disturbed.
            if(guiStatusNow.Busy != Busy.IDLE)
            {
                if(chart.GetPointCountMax() == 0)
                    InitFlagsOnChart();
            }
        }

        public void ClearFlags()
        {
            // ClearFlags uses the same guard as InitFlags: it clears only while the engine is not
            // idle and the chart is empty.
            if(guiStatusNow.Busy != Busy.IDLE)
            {
                if(chart.GetPointCountMax() == 0)
                    chart.Flag_ClearAllSeries();
            }
        }

        /* Data collector settings*/
        public void LoadDataSettings()
        {
            // The order matters. The form first receives the shared structure and the action
            // callbacks, then fills its controls from the structure, and last receives the cached
            // load and save paths.
            theVarSettingsForm.SetGlobalVarStruct(ref g_VarStruct);
            theVarSettingsForm.SetIActions(this);
            theVarSettingsForm.LoadDataToForm(ref g_VarStruct);
            theVarSettingsForm.SetLoadSavePath(GetOpenVarSettingsPath(), GetSaveVarSettingsPath());
        }

        public int InitExportDialog()
        {
            // The export dialog is given the current chart area size from GetChartSize as its
            // default width and height. The method always returns 0.
            int w = 0, h = 0;
            GetChartSize(out w, out h);
            theExportDialog.SetWidthHeight(w, h);
            return 0;
        }

        /* Get UART RX8 supported bits-per-second */
        void GetUARTSupportedFreq(out int[] bitsPerSec)
        {
            int i;
            // The table has 254 rates, one for each divisor from 2 to 255 of a 48 MHz clock.
            // Integer division truncates each rate, and the rates fall as the index rises.
            // Example: index 0 is 48000000/2 = 24000000, and index 253 is 48000000/255 = 188235.
            bitsPerSec = new int[254];
            for(i = 2; i < 256; i++)
            {
                bitsPerSec[i-2] = 48000000 / i;
            }
        }

        /* Read form GUI and convert to ScriptEntry, or get from script editor */
        bool CheckIfRX8CmdFound(ref CmdInfo cmdInfo, int UpIndex, int DownIndex)
        {
            // The lines between the two indexes are turned into script text and preparsed without
            // running them.
            string testCmd = GenerateScript(UpIndex, DownIndex);
            
            List<CmdInfo> cmdList = new List<CmdInfo>(); //if there is RX8 command it's always one in the list
            RunResult ret = ScriptEngine.GetPreparsedInfo(testCmd, ref cmdList);
            // On a parse error, CheckScriptError decides what to report, and the method returns
            // false.
            if(! CheckScriptError(ret, UpIndex))
                return false;
            
            // An empty command list is not an error: the method returns true and cmdInfo is left
            // as the caller passed it.
            if(cmdList.Count <= 0)
                return true;
            
            // Success requires the list to hold exactly one command, and that command must be RX8.
            // Two commands, or one command of another type, return false.
            if(cmdList[0].GetCmdType() == enumCmdType.RX8 && cmdList.Count == 1)
            {
                cmdInfo = cmdList[0];
                return true;
            }
            return false;
        }
        
        void CheckIfI2CReadCommandFound(ref CmdInfo cmdInfo, int UpIndex, int DownIndex)
        {
            // Scans the preparsed commands in order and keeps the first one that is a qualifying
            // I2C read or any SPI command. If none is found, or the script fails to parse, cmdInfo
            // is left unchanged.
            List<CmdInfo> cmdList = new List<CmdInfo>();
            
            string testCmd = GenerateScript(UpIndex, DownIndex);
            RunResult ret = ScriptEngine.GetPreparsedInfo(testCmd, ref cmdList);
            if(! CheckScriptError(ret, UpIndex))
                return;
            
            int i;
            for(i = 0; i < cmdList.Count; i++)
            {
                if(cmdList[i].GetCmdType() == enumCmdType.I2C)
                {
                    // An I2C command is taken only when CheckReadByte accepts the mode of its
                    // first data entry; otherwise the scan moves on to the next command.
                    if(! CheckReadByte((cmdList[i] as CommandInfoI2C).dataIn[0].mode))
                        continue;
                    
                    cmdInfo = cmdList[i];
                    // The chosen command's data modes are changed in place. A single entry becomes
                    // CHAR_ONCE. With two or more entries, the first becomes CHAR and the last
                    // keeps its own mode with TERMINATED added. Example: with three entries, entry
                    // 0 becomes CHAR, entry 1 is unchanged, and entry 2 gains TERMINATED.
                    if((cmdInfo as CommandInfoI2C).dataIn.Count == 1)
                        (cmdInfo as CommandInfoI2C).dataIn[0].mode = TypeDataIn.CHAR_ONCE; //Interpret as char
                    else
                    {
                        (cmdInfo as CommandInfoI2C).dataIn[0].mode = TypeDataIn.CHAR; //Interpret as char
                        (cmdInfo as CommandInfoI2C).dataIn[(cmdInfo as CommandInfoI2C).dataIn.Count-1].mode |= TypeDataIn.TERMINATED;
                    }
                        
                    return;
                }
                else if(cmdList[i].GetCmdType() == enumCmdType.SPI)
                {
                    // An SPI command is returned as parsed, with no change to its data modes. It
                    // wins if it appears before any qualifying I2C command.
                    cmdInfo = cmdList[i];
                    return;
                }
            }
        }

        /* Initialize Help Table */
        //1 Introduction to MCP2221/2200 TOT (Overview): Introduction/First_Topic.htm
        //2 Getting Started: Introduction/Getting_Started.htm
        //  2.1 Connecting MCP2221/2200 board: Introduction/Connecting_MCP2200.htm
        //  2.2 Load and connect to the device: Introduction/Load_and_Connect.htm
        //3 Graphical User Interface(GUI): Interface/Graphical_User_Interface.htm
        //  3.1 Main Interface: Interface/Introducing_Main_Interface.htm
        //    3.1.1 Activity Panel: Interface/Main_Interface.htm
        //    3.1.2 Start New Communication: Interface/Start_New_Communication.htm
        //  3.2 Menu: Interface/Menu.htm
        //  3.3 Power Control: Interface/Power_Control.htm
        //  3.4 Protocol/ Supply/ Control: Interface/Protocol_Supply_Control.htm
        //  3.5 List of Connected Boards: Communication/List_of_Connected_Bridges.htm
        //  3.6 Tool Buttons: Interface/Tool_Buttons.htm
        //  3.7 Main Tabs: Interface/Tabs.htm
        //    3.7.1 Editor Window/ Communication Results: Interface/Tabs.htm#Editor
        //    3.7.2 Chart” TAB: Interface/Tabs.htm#Chart
        //    3.7.3 Configuration ” TAB: Interface/Tabs.htm#Config
        //    3.7.4 Table ” TAB: Interface/Tabs.htm#Table
        //    3.7.5 Data Collector File: Interface/Tabs.htm#File
        //4 Help: Help/Help.htm
        //  4.1 Scripting Commands: Help/Scripting_Commands.htm
        //    4.1.1 Comments: Help/Comments.htm
        //    4.1.2 Communication Protocols: Help/Communication_Protocols.htm
        //      4.1.2.1 Explanations: Help/Explanations.htm
        //      4.1.2.2 Data Sequences: Help/Command_Data_Sequences.htm
        //      4.1.2.3 Data in Formats: Help/Command_Data_in_Formats.htm
        //      4.1.2.4 CMD Structures: Help/Command_Structures.htm
        //    4.1.3 Bridge-Specific: Help/Bridge-Specific.htm
        //    4.1.4 Macros and Flags: Help/Macros_and_Flags.htm
        //      4.1.4.1 Value Range: Help/Value_Range.htm
        //    4.1.5 General Purpose: Help/General_Purpose.htm
        //    4.1.6 Prohibited: Help/Prohibited.htm
        //  4.2 Scripting Command Examples: Help/Scripting_Command_Examples.htm
        //    4.2.1 Counter with UART Receive: Help/Counter_with_UART_Receive.htm
        //    4.2.2 Light Blink: Help/Light_Blink.htm
        //    4.2.3 Light Toggle and Delay: Help/Light_Toggle_and_Delay.htm
        //    4.2.4 Reset Pulse Example: Help/Reset_Pulse_Example.htm
        //    4.2.5 Copying memory block: Help/Copying_memory_block.htm
        //    4.2.6 Loop with block save: Help/Loop_with_block_save.htm
        //5 Communication Results ” File: Communication/Communication_Results.htm
        //  5.1 File Organization: Files/File_Organization.htm
        //  5.2 File Editing: Files/File_Editing.htm
        //  5.3 UART to PC communication: Communication/UART_to_PC_communication.htm
        //  5.4 Parameters to change for different configurations: Communication/Parameters_to_change_for_different_configurations.htm


        public void InitHelpTable()
        {
            //1
            hpMainForm.HelpNamespace = "HelpFile.chm";  
            // Each control is paired with a topic path inside the help file. HelpNavigator.Topic
            // makes the help viewer treat the keyword as a page to open, so help requested on the
            // form itself opens the introduction page.
            hpMainForm.SetHelpKeyword(this, "Introduction/First_Topic.htm");
            hpMainForm.SetHelpNavigator(this, HelpNavigator.Topic);

            //3.7.1 Editor Window/ Communication Results
            hpMainForm.SetHelpKeyword(richTextBoxInput, "Interface/Tabs.htm#Editor");
            hpMainForm.SetHelpNavigator(richTextBoxInput, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(richTextBoxOutput, "Communication/Communication_Results.htm");
            hpMainForm.SetHelpNavigator(richTextBoxOutput, HelpNavigator.Topic);

            // Tool Buttons
            hpMainForm.SetHelpKeyword(toolStrip, "Interface/Tools.htm");  
            hpMainForm.SetHelpNavigator(toolStrip, HelpNavigator.Topic);

            //3.7 Main Tabs: Interface/Tabs.htm
            hpMainForm.SetHelpKeyword(tabControl, "Interface/Tabs.htm");
            hpMainForm.SetHelpNavigator(tabControl, HelpNavigator.Topic);
            // rtbDataCollector is registered again further down with the #File anchor, and that
            // later keyword replaces this one.
            hpMainForm.SetHelpKeyword(rtbDataCollector, "Interface/Tabs.htm#Editor");
            hpMainForm.SetHelpNavigator(rtbDataCollector, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(dgvCollector, "Interface/Tabs.htm#Table");
            hpMainForm.SetHelpNavigator(dgvCollector, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(chart, "Interface/Tabs.htm#Chart");
            hpMainForm.SetHelpNavigator(chart, HelpNavigator.Topic);

            //3.7.2 Chart TAB settings and 3.7.5 Data Collector File
            hpMainForm.SetHelpKeyword(rbHight, "Interface/Tabs.htm#Chart");
            hpMainForm.SetHelpNavigator(rbHight, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(rbNormal, "Interface/Tabs.htm#Chart");
            hpMainForm.SetHelpNavigator(rbNormal, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(rbLinePlot, "Interface/Tabs.htm#Chart");
            hpMainForm.SetHelpNavigator(rbLinePlot, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(rbBarGraph, "Interface/Tabs.htm#Chart");
            hpMainForm.SetHelpNavigator(rbBarGraph, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(rtbDataCollector, "Interface/Tabs.htm#File");
            hpMainForm.SetHelpNavigator(rtbDataCollector, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonFName, "Interface/Tabs.htm#File");
            hpMainForm.SetHelpNavigator(buttonFName, HelpNavigator.Topic);

            //3.3 Power Control: Interface/Power_Control.htm
            hpMainForm.SetHelpKeyword(groupBoxPower, "Interface/Power_Control.htm");
            hpMainForm.SetHelpNavigator(groupBoxPower, HelpNavigator.Topic);

            //3.4 Protocol/ Supply/ Control: Interface/Protocol_Supply_Control.htm
            hpMainForm.SetHelpKeyword(gbProtocol, "Interface/Protocol_Supply_Control.htm");
            hpMainForm.SetHelpNavigator(gbProtocol, HelpNavigator.Topic);

            //3.5 List of Connected Boards: Communication/List_of_Connected_Bridges.htm
            hpMainForm.SetHelpKeyword(listBoxBridges, "Communication/List_of_Connected_Bridges.htm");
            hpMainForm.SetHelpNavigator(listBoxBridges, HelpNavigator.Topic);

            // Tool Buttons
            hpMainForm.SetHelpKeyword(buttonReset, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonReset, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonStop, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonStop, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonList, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonList, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonRepeat, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonRepeat, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonSend, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonSend, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonToFile, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(buttonToFile, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(checkBoxSendAllStrings, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(checkBoxSendAllStrings, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(numericUpDownRepeatCount, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(numericUpDownRepeatCount, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(numericUpDownScanPeriod, "Interface/Tool_Buttons.htm");  
            hpMainForm.SetHelpNavigator(numericUpDownScanPeriod, HelpNavigator.Topic);

            //3.1.2 Start New Communication: Interface/Introducing_Main_Interface.htm
            hpMainForm.SetHelpKeyword(buttonConnect, "Interface/Introducing_Main_Interface.htm");  
            hpMainForm.SetHelpNavigator(buttonConnect, HelpNavigator.Topic);
            hpMainForm.SetHelpKeyword(buttonToggle, "Interface/Introducing_Main_Interface.htm");  
            hpMainForm.SetHelpNavigator(buttonToggle, HelpNavigator.Topic);

            //3.1.1 Activity Panel: Interface/Introducing_Main_Interface.htm
            hpMainForm.SetHelpKeyword(splitContainer, "Interface/Introducing_Main_Interface.htm");  
            hpMainForm.SetHelpNavigator(splitContainer, HelpNavigator.Topic);

            //3.2 Menu
            hpMainForm.SetHelpKeyword(menuStrip, "Interface/Menu.htm");  
            hpMainForm.SetHelpNavigator(menuStrip, HelpNavigator.Topic);
        }

        //First event that occurs after the main form has been initialized
        private void MainForm_Load(object sender, EventArgs e)
        {
            // These three styles together make the form paint through an off-screen buffer. They
            // are set before the shared load action runs.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            actLoadMainForm();
        }

        //After the form is closed
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            actCloseMainform();
        }

        /*
         * Load and store files into the buffer
         */
        void LoadLastScript()
        {
            // The path is made by plain string joining, so GetCurrentUserPath must return a folder
            // that ends with a separator. If the file is missing, the editor keeps its current
            // text.
            string fileName = "usb2iic.cmd";
            string path = PersistantData.GetCurrentUserPath() + fileName;

            if(File.Exists(path))
                richTextBoxInput.LoadFile(path, RichTextBoxStreamType.PlainText);
        }

        void LoadScriptFromPath(string FileName)
        {
            // Loads an arbitrary script file as plain text, and does nothing when the file does
            // not exist.
            if (File.Exists(FileName))
                richTextBoxInput.LoadFile(FileName, RichTextBoxStreamType.PlainText);
        }

        void SaveLastScript()
        {
            string fileName = "usb2iic.cmd";
            string foldername = PersistantData.GetCurrentUserPath();
            string path = foldername + fileName;

            // Directory.CreateDirectory does nothing for a folder that already exists, so the user
            // folder is guaranteed to exist before the editor text is written.
            if(! System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(foldername);

            richTextBoxInput.SaveFile(path, RichTextBoxStreamType.PlainText);
        }

        /*
         * Load and store program settings
         */
        void LoadWindowPlacement()
        {
            Win32.WINDOWPLACEMENT placement;
            placement = new Win32.WINDOWPLACEMENT();
            // The Win32 call requires the structure's length field to be set before the call.
            // Reading the current placement first means that fields not restored here keep the
            // window's present values.
            placement.length = Marshal.SizeOf(placement);
            Win32.GetWindowPlacement(this.Handle, ref placement);
            

            bool restoreSizeLocation;

            // The stored values are read one at a time: top, left, bottom, right, then show state.
            // If any one is missing, the method returns, the local changes are discarded, and the
            // window keeps its default placement.
            restoreSizeLocation = PersistantData.GetTop(out placement.normalPosition.Top);
            if(! restoreSizeLocation)
                return;
            restoreSizeLocation = PersistantData.GetLeft(out placement.normalPosition.Left);
            if(! restoreSizeLocation)
                return;
            restoreSizeLocation = PersistantData.GetBottom(out placement.normalPosition.Bottom);
            if(! restoreSizeLocation)
                return;
            restoreSizeLocation = PersistantData.GetRight(out placement.normalPosition.Right);
            if(! restoreSizeLocation)
                return;
            restoreSizeLocation = PersistantData.GetMaximized(out placement.showCmd);
            if(! restoreSizeLocation)
                return;

            placement.length = Marshal.SizeOf(typeof(Win32.WINDOWPLACEMENT));
            // normalPosition is the restored rectangle, and showCmd is the value
            // SaveWindowPlacement stored, either 3 or 1.
            Win32.SetWindowPlacement(this.Handle, ref placement);
        }

        void SaveWindowPlacement()
        {
            Win32.WINDOWPLACEMENT placement;
            placement = new Win32.WINDOWPLACEMENT();
            placement.length = Marshal.SizeOf(placement);
            // Only normalPosition is saved, so a maximized or minimized window still records the
            // size it returns to when restored.
            Win32.GetWindowPlacement(this.Handle, ref placement);
            
            PersistantData.SetTop(placement.normalPosition.Top);
            PersistantData.SetLeft(placement.normalPosition.Left);
            PersistantData.SetBottom(placement.normalPosition.Bottom);
            PersistantData.SetRight(placement.normalPosition.Right);
            
            // A window minimized from maximized (flag 2), or a window now maximized (3), is stored
            // as maximized. Every other state, including a plain minimize, is stored as normal, so
            // the window never starts minimized.
            if(placement.flags == 2 || placement.showCmd == 3)	//WPF_RESTORETOMAXIMIZED or SW_SHOWMAXIMIZED
                PersistantData.SetMaximized(3);	//SW_MAXIMIZE
            else
                PersistantData.SetMaximized(1);	//SW_SHOWNORMAL
        }


        void Load_UI_Settings()
        {
            string s_portname = "";
            // Whatever GetPort returns is cached, because its success result is not checked.
            PersistantData.GetPort(out s_portname);
            CachePortName(s_portname);

            int i_protocol;
            // When no protocol is stored, I2C is used. Any stored value other than I2C or SPI
            // checks the RX8 button, but the raw number is still cached unchanged in the cast
            // below.
            if(! PersistantData.GetProtocol(out i_protocol))
                i_protocol = (int)enum_Interfaces.I2C;
            
            if(i_protocol == (int)enum_Interfaces.I2C)
                rbI2C.Checked = true;
            else if(i_protocol == (int)enum_Interfaces.SPI)
                rbSPI.Checked = true;
            else
                rbRX8.Checked = true;

            CacheProtocol((enum_Interfaces)i_protocol);

            int i_voltage_source;
            // When no voltage source is stored, Applied is used.
            if(PersistantData.GetVoltageSource(out i_voltage_source))
                CacheVoltageSource((enum_Voltages)i_voltage_source);
            else
                CacheVoltageSource(enum_Voltages.Applied);

            /* Variables settings */
            VariablesPersistantData.LoadFileToStruct(ref g_VarStruct, VariablesPersistantData.GetVarsIniFileName());

            /*Protocols settings*/
            ProtConfig protConfig = new ProtConfig();
            // The default configuration is filled from storage and then cached, so GetProtConfig
            // later returns it for saving.
            PersistantData.GetProtocolConfig(ref protConfig);
            CacheProtConfig(protConfig);

            g_VarStruct.CreateIndexTable(); //Recreate since the number of active signals could differ
            
            // Runs only after the variables file is loaded and the index table is rebuilt, so it
            // works on the restored signal set.
            actLoadVars();

            /*Chart configuration*/
            string s_quality = "";
            // Only the exact string "true" selects high quality; a missing or different value
            // selects normal quality. Both branches also set the matching radio button.
            PersistantData.GetChartQuality(out s_quality);
            if(s_quality == "true")
            {
                actHighQuality();
                rbHight.Checked = true;
            }
            else
            {
                actNormalQuality();
                rbNormal.Checked = true;
            }
            
            int i_scale = -1;
            // Any value other than 0 selects the log scale. Save_UI_Settings writes 0 when
            // chart.AxisYScale is true, so that state loads back as linear.
            PersistantData.GetChartScale(out i_scale);
            if(i_scale == 0)
                actSetLinearChartScale();
            else
                actSetLogChartScale();
            
            
            int i_chartmode = -1;
            PersistantData.GetChartMode(out i_chartmode);
            // Only the stored LinePlot value selects a line plot; anything else, including the
            // HistogramPlot value that the save routine writes, selects the bar graph.
            if(i_chartmode == (int)enumChartMode.LinePlot)
            {
                actLinePlot();
                rbLinePlot.Checked = true;
            }
            else
            {
                actBarGraph();
                rbBarGraph.Checked = true;
            }

            // The window is placed before the splitter distance is applied, so the distance is set
            // on the restored window.
            LoadWindowPlacement();

            int i_distance = 0;
            PersistantData.GetSplitterDistance(out i_distance);
            // A stored distance of 0 counts as not set, and the splitter keeps the distance from
            // the form design.
            if(i_distance != 0)
                this.splitContainer.SplitterDistance = i_distance;

            string path;
            path = openScriptFileDialog.FileName;
            PersistantData.GetOpenScriptFilePath(out path);
            // Each stored dialog path is read and pushed into the cache. Save_UI_Settings writes
            // the same seven cached paths back.
            CacheOpenScriptFilePath(path);

            path = openBLfileDialog.FileName;
            PersistantData.GetOpenBLScriptFilePath(out path);
            CacheOpenBLScriptFilePath(path);

            path = saveInputScriptFileDialog.FileName;
            PersistantData.GetSaveScriptFileAsPath(out path);
            CacheSaveScriptFileAsPath(path);

            path = saveOutputScriptFileDialog.FileName;
            PersistantData.GetSaveReceiveScriptFileAsPath(out path);
            CacheSaveReceiveScriptFileAsPath(path);

            path = "";
            PersistantData.GetOpenVarSettingsPath(out path);
            CacheOpenVarSettingsPath(path);

            path = "";
            PersistantData.GetSaveVarSettingsPath(out path);
            CacheSaveVarSettingsPath(path);

            path = "";
            PersistantData.GetSaveBustFileNamePath(out path);
            CacheSaveBustFileNamePath(path);
            
            // Runs after the file name path has been cached above.
            actSetBustFileName(null);
        }

        void Save_UI_Settings()
        {
            // Port, protocol, voltage source and paths are taken from the cache, not read from the
            // controls. Splitter distance and chart options are read from the live controls.
            PersistantData.SetPort(GetPortName());
            PersistantData.SetProtocol((int)GetProtocol());
            PersistantData.SetVoltageSource((int)GetVoltageSource());

            SaveWindowPlacement();

            PersistantData.SetSplitterDistance(this.splitContainer.SplitterDistance);

            PersistantData.SetOpenScriptFilePath(GetOpenScriptFilePath());
            PersistantData.SetOpenBLScriptFilePath(GetOpenBLScriptFilePath());
            PersistantData.SetSaveScriptFileAsPath(GetSaveScriptFileAsPath());
            PersistantData.SetSaveReceiveScriptFileAsPath(GetSaveReceiveScriptFileAsPath());
            PersistantData.SetOpenVarSettingsPath(GetOpenVarSettingsPath());
            PersistantData.SetSaveVarSettingsPath(GetSaveVarSettingsPath());
            PersistantData.SetSaveBustFileNamePath(GetSaveBustFileNamePath());

            // The variable structure goes to its own ini file, separate from the other settings,
            // and the protocol configuration is saved through its own call.
            VariablesPersistantData.SaveStructToFile(g_VarStruct, VariablesPersistantData.GetVarsIniFileName());
            PersistantData.SaveProtocolConfig(GetProtConfig());
            
            string str_highquality = "";
            if(rbHight.Checked)
                str_highquality = "true";
            else
                str_highquality = "false";
            PersistantData.SetChartQuality(str_highquality);

            int i_scale = -1;
            // This mapping mirrors Load_UI_Settings: 0 means linear and 1 means log.
            if(chart.AxisYScale)
                i_scale = 0;
            else
                i_scale = 1;
            PersistantData.SetChartScale(i_scale);

            int i_chartmode = -1;
            if(rbLinePlot.Checked)
                i_chartmode = (int)enumChartMode.LinePlot;
            else
                i_chartmode = (int)enumChartMode.HistogramPlot;
            PersistantData.SetChartMode(i_chartmode);
        }

        /*
       * Error handling definition (showing wrong command, etc)
       */
        void ShowError()
        {
            // The line at the caret is taken as the command to check. The command is fetched, the
            // table is refreshed and the syntax analyzer runs, all before CheckAndShow reads the
            // result.
            int errLineNum = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            GetCommand(errLineNum);
            UpdateTable();
            CSyntaxA.AnalizeCommand();
            CheckAndShow();
        }

        void CheckAndShow()
        {
            int rowError = 0;
            int columnError = 0;
            // An error is shown only when verification fails and both row and column are real
            // positions. Example: row 3 and column 7 display "  Syntax : ERROR [ 3 : 7 ]". A
            // failure that reports -1 for either value displays OK.
            if(! VerifyCommand(out rowError, out columnError))
            {
                if((rowError != -1) && (columnError != -1))
                    toolStripStatusLabelSyntax.Text = "  Syntax : ERROR [ " + rowError + " : " + columnError + " ]";
                else
                    toolStripStatusLabelSyntax.Text = "  Syntax : OK";
            }
            else
                toolStripStatusLabelSyntax.Text = "  Syntax : OK";
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The port cached during Load_UI_Settings becomes the active port once the form is
            // shown.
            actSetActivePort(GetPortName());
        }

        private void TimerUpdateStatus(object sender, EventArgs e)
        {
            // The text flags are rebuilt from nothing on each tick. The selection, editable and
            // not-empty flags depend on which editor has focus, and only the input editor counts
            // as editable. The status and file window flags depend only on whether those boxes
            // hold text. Example: an input editor with focus and text but no selection gives
            // TEXT_EDITABLE and TEXT_NOT_EMPTY.
            TextEdit status = TextEdit.NONE;
            if((richTextBoxInput.Focused && (richTextBoxInput.SelectionLength > 0)) || (richTextBoxOutput.Focused && (richTextBoxOutput.SelectionLength > 0)) || (rtbDataCollector.Focused && (rtbDataCollector.SelectionLength > 0)))
                status |= TextEdit.SELECTED;
            if(richTextBoxInput.Focused)
                status |= TextEdit.TEXT_EDITABLE;
            if((richTextBoxInput.Focused && (richTextBoxInput.Text.Length > 0)) || (richTextBoxOutput.Focused && (richTextBoxOutput.Text.Length > 0)) || (rtbDataCollector.Focused && (rtbDataCollector.Text.Length > 0)))
                status |= TextEdit.TEXT_NOT_EMPTY;
            if(richTextBoxOutput.Text.Length > 0)
                status |= TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW;
            if(rtbDataCollector.Text.Length > 0)
                status |= TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW;
            if(Clipboard.ContainsText())
                status |= TextEdit.BUFFER_NOT_EMPTY;
            
            guiStatusNow.TextEdit = status;

            // UpdateStatus(Busy) also sets Connection to CONNECTED and derives Power, so on the
            // idle path the connection and power updates must come after it to take effect.
            if(ScriptEngine.IsBusy())
                UpdateStatus(Busy.BUSY);
            else
            {
                UpdateStatus(Busy.IDLE);
                if(IsPortOpened())
                {
                    UpdateStatus(Connection.CONNECTED);
                    // Bit 0x02 of capability byte 1 decides whether power can be checked. When the
                    // bit is set, IsPowered also stores the two measured voltages in guiStatusNow.
                    if((guiStatusNow.programmerCaps[1] & 0x02) == 0)
                        guiStatusNow.Power = Power.DISABLE;
                    else
                    {
                        if(IsPowered(out guiStatusNow.Voltage1, out guiStatusNow.Voltage2))
                            UpdateStatus(Power.POWERED);
                        else
                            UpdateStatus(Power.NOT_POWERED);
                    }
                }
                else
                {
                    UpdateStatus(Connection.NOT_CONNECTED);
                    UpdateStatus(Power.DISABLE);
                    // When the port is not open but a port object still exists for a COM-type
                    // name, the port is closed through the shared action.
                    if(m_port != null)
                    {
                         if(Port.IsCOMPort(m_port.GetPortName()))
                         {
                            actClosePort();
                         }                   
                    }
                    
                }
            }
            
            // The flag chart settings window's visibility is recorded on every tick.
            if(flagsChartSettingsForm.Visible)
                UpdateStatus(WinState.OPENED);
            else
                UpdateStatus(WinState.CLOSED);

            guiStatusNow.protocol = GetProtocol();
            
            // A null port name is stored as empty, so later comparisons see an empty string rather
            // than null.
            if(guiStatusNow.PortName == null)
                guiStatusNow.PortName = "";

            // UpdateControls receives the snapshot built above.
            UpdateControls();
        }

        void UpdateStatusPowerVoltage(int Voltage1, int Voltage2)
        {
            // The label reads the programmerCaps field, not guiStatusNow.programmerCaps. When
            // disconnected, or when bit 0x04 of byte 1 is clear, it shows "-". When 0x08 is clear
            // it shows one voltage, for example "Voltage: 3300 mV"; when 0x08 is set it shows both
            // values.
            string s_volt = "";

            if(guiStatusNow.Connection != Connection.CONNECTED)
            {
                s_volt = "Voltage: -";
            }
            else
            {
                if((programmerCaps[1] & 0x04) == 0)
                {
                    s_volt = "Voltage: -";
                }
                else
                {
                    if((programmerCaps[1] & 0x08) == 0)
                    {
                        s_volt = String.Format("Voltage: {0:d} mV", Voltage1);
                    }
                    else
                    {
                        s_volt = string.Format("VCOM: {0:d} mV  VAUX: {1:d} mV", Voltage1, Voltage2);
                    }
                }
            }

            UpdatetsVoltageStatusStrip(s_volt);
        }

        void UpdateStatus(WinState State)
        {
            guiStatusNow.flChartWinState = State;
        }

        void UpdateStatus(Busy State)
        {
            // Besides setting the busy state, this always marks the connection as CONNECTED. Power
            // is DISABLE when there are no capabilities or when bit 0x02 of byte 1 is clear, and
            // POWERED otherwise, with no measurement.
            guiStatusNow.Busy = State;
            
            guiStatusNow.Connection = Connection.CONNECTED;
            if(guiStatusNow.programmerCaps == null)
                guiStatusNow.Power = Power.DISABLE;
            else
            {
                if((guiStatusNow.programmerCaps[1] & 0x02) == 0)
                    guiStatusNow.Power = Power.DISABLE;
                else
                    guiStatusNow.Power = Power.POWERED;
            }
        }

        void UpdateStatus(Connection State)
        {
            guiStatusNow.Connection = State;
        }

        void UpdateStatus(Power State)
        {
            guiStatusNow.Power = State;
        }

        bool IsGuiStatusChanged()
        {
            int i;
            // Every scalar status field is compared, but the measured voltages are not, so a
            // change in voltage alone does not report a change.
            if(guiStatusNow.Busy != guiStatusPrev.Busy
               || guiStatusNow.Connection != guiStatusPrev.Connection
               || guiStatusNow.Power != guiStatusPrev.Power
               || guiStatusNow.TextEdit != guiStatusPrev.TextEdit
               || guiStatusNow.flChartWinState != guiStatusPrev.flChartWinState
               || guiStatusNow.protocol != guiStatusPrev.protocol
               || guiStatusNow.PortName != guiStatusPrev.PortName
              )
               return true;

            // Current capabilities that are null never count as a change. Capabilities that appear
            // where the previous ones were null always do. Otherwise the arrays are compared over
            // the current array's length, so the previous array must be at least as long; one
            // different byte returns true.
            if(guiStatusNow.programmerCaps == null)
                return false;
            if(guiStatusPrev.programmerCaps == null)
                return true;
            for(i=0; i<guiStatusNow.programmerCaps.Length; i++) 
                if(guiStatusNow.programmerCaps[i] != guiStatusPrev.programmerCaps[i]) 
                    return true;
            return false;
        }
    }
}
