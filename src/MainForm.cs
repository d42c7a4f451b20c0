/*
 * Runs the main window of a USB-to-I2C bridge tool: it opens a bridge port through PortLibrary,
 * reads the programmer's capabilities and power state, and writes results to the output rich text
 * box. Script text is cut from a line range of the input editor, and script engine run results
 * become error messages that carry editor line numbers. Variable and flag settings in g_VarStruct
 * drive the flag label and the chart series, which are rebuilt from index tables where -1 ends the
 * list of active entries. Device calls return HRESULT-style codes tested with SUCCEEDED and leave
 * their error text in m_sLastError, which GetLastError hands back. OpenPort must succeed before
 * methods that call m_port, such as IsPowered and ResetBus, are used.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using PortLibrary;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using Chart;

namespace USBtoI2C
{
    public partial class MainForm : Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        #region Variables

        /// <summary>
        /// Handle set by PortLibrary.Port.OpenPort and released through ClosePort; null or stale
        /// until a connection succeeds.
        /// </summary>
        private PortLibrary.IPort      m_port;
        /// <summary>
        /// Six-byte default, replaced by the array from GetProgrammerCapabilities after a
        /// successful open; byte 1 bit 0x01 and byte 4 bits 0x04 and 0x20 are tested in this file.
        /// </summary>
        private byte[]               programmerCaps = new byte[6];

        /// <summary>
        /// Read together with fConnected in OpenPort: reopening the same device name while
        /// fConnected is set can trigger a wait before the open.
        /// </summary>
        private string lastConnectedDevice = "";            
        private bool fConnected;
        
        private List<string>    lines      = new List<string>();

        private AboutBox       theAboutBox       = new AboutBox();
        private ExportDialog   theExportDialog   = new ExportDialog();
        private FlagsChartSettingsForm flagsChartSettingsForm = new FlagsChartSettingsForm();
        private ProtocolConfig ProtocolConfigForm = new ProtocolConfig();
        
        private I2C_ScriptEngine.CScriptEngine              ScriptEngine;
        private I2C_ScriptEngine.LineCompiledHandler        eventLineCompiled;

        private Cache cache;
        private AddressForm      addrForm;
        private I2CBLForm        I2CBootLoaderForm;

        private VarSettingsForm theVarSettingsForm;
        private int [] linesIndexes;

        /// <summary>
        /// Output log helper; OpenPort, ResetBus and ShowOutputPrompt write through it, and
        /// CheckScriptError switches its mode off on a script error.
        /// </summary>
        private Log         logSystem;    
        /// <summary>
        /// Receives error text from every PortLibrary call in this file; each call overwrites it,
        /// so read it straight after the failing call.
        /// </summary>
        private string     m_sLastError;
        private Timer      TimerUpdateRoutine;
        /// <summary>
        /// Holds the current Busy, Connection and Power states plus the capability bytes;
        /// SetRepeatMode, SetStopMode and OpenPort write it, and the power prompts read it.
        /// </summary>
        private GUI_Status guiStatusNow;
        private GUI_Status guiStatusPrev;

        private Color          colorTL = Color.FromArgb(172,168,153);
        private Color          colorRB = Color.White;

        /// <summary>
        /// Win32 window text functions from user32, declared for direct use on window handles.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetWindowText(IntPtr hWnd, StringBuilder lpString);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowTextLength(IntPtr hWnd);

        private I2C_ScriptEngine.CLexemTable        CLexemT;
        private I2C_ScriptEngine.CLexemTable        CLexemIT;
        private I2C_ScriptEngine.CLexemAnalizer     CLexemA;
        private I2C_ScriptEngine.CSyntaxAnalizer    CSyntaxA;
        /// <summary>
        /// Variable and flag settings used by the chart and flag label; InitStruct fills such a
        /// structure with 32 variable and 16 flag entries.
        /// </summary>
        private ConfigData g_VarStruct = new ConfigData();
        private ConfigData CopyOfGVarStruct = new ConfigData();
        private  Control helpParent = new Control();
        /* For copy-paste*/
        private bool InsertCmdLine = false;
        private List<I2C_ScriptEngine.Lexem> commandLexems = new List<I2C_ScriptEngine.Lexem>();
        private int LinesSize = 0;
        private bool EmptyRTB = false;
        public bool Check_CTRL_ENTER = false;
        public bool Check_DEL_BACKSPACE = false;
        string[] linesRtb;
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem executeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openI2CBLFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSendDataAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveReceivedDataAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem clearMemoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem saveOtherToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem saveWaveformToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyWaveformToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem clearWaveformToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendRepeatToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveStatusWindow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton toolStripButtonClearStatusWindow;
        private System.Windows.Forms.ToolStripButton toolStripButtonClearCollectedData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripButton toolStripButtonDefineVariables;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportCollectedData;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelPos;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSyntax;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelInfo;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelBridgeNumber;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelPower;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Button buttonList;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonToFile;
        private System.Windows.Forms.Button buttonRepeat;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.CheckBox checkBoxSendAllStrings;
        private System.Windows.Forms.Label labelRepeatCount;
        private System.Windows.Forms.Label labelScanPeriod;
        private System.Windows.Forms.NumericUpDown numericUpDownRepeatCount;
        private System.Windows.Forms.NumericUpDown numericUpDownScanPeriod;
        private System.Windows.Forms.GroupBox groupBoxPower;
        private System.Windows.Forms.RadioButton radioButton33V;
        private System.Windows.Forms.RadioButton radioButton5V;
        private System.Windows.Forms.RadioButton radioButton25V;
        private System.Windows.Forms.ListBox listBoxBridges;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList imageListButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.RadioButton radioButton18V;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonToggle;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip inputWindowMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem insertCommandToolStripMenu;
        private System.Windows.Forms.ToolStripMenuItem clearWindowToolStripMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenu;
        private System.Windows.Forms.ContextMenuStrip outputWindowtMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearWindowOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem selectAllOutToolStripMenu;
        private System.Windows.Forms.OpenFileDialog openScriptFileDialog;
        private System.Windows.Forms.OpenFileDialog openBLfileDialog;
        private System.Windows.Forms.OpenFileDialog openMBMfileDialog;
        private System.Windows.Forms.SaveFileDialog saveInputScriptFileDialog;
        private System.Windows.Forms.SaveFileDialog saveOutputScriptFileDialog;
        private System.Windows.Forms.SaveFileDialog saveBurstFileNameDialog;
        private System.Windows.Forms.SaveFileDialog saveWaveDialog;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem i2CBootLoaderToolStripMenuItem;
        private System.Windows.Forms.ToolStripProgressBar tsBuildPrBar;
        private System.Windows.Forms.ToolStripStatusLabel tsVoltageStatus;
        private System.Windows.Forms.ToolStripMenuItem openI2CMBMFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flagsChartSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripButton tsbFlagsChartSettings;
        private System.Windows.Forms.ToolStripMenuItem bProtocolConfig;
        private System.Windows.Forms.GroupBox gbProtocol;
        private System.Windows.Forms.RadioButton rbSPI;
        private System.Windows.Forms.RadioButton rbI2C;
        private System.Windows.Forms.ToolStripStatusLabel tsBuilding;
        private System.Windows.Forms.HelpProvider hpMainForm;
        private System.Windows.Forms.ToolStripMenuItem insertRowAboveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertRowBelowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyPopupMenu;
        private System.Windows.Forms.ToolStripMenuItem pastePopupMenu;
        private System.Windows.Forms.ToolStripMenuItem cutPopupMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.RadioButton rbRX8;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageEditor;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.RichTextBox richTextBoxInput;
        private System.Windows.Forms.RichTextBox richTextBoxOutput;
        private System.Windows.Forms.TabPage tabPageChart;
        private Chart.ChartFlag chart;
        private System.Windows.Forms.Panel panelCSet;
        private System.Windows.Forms.GroupBox gbChartMode;
        private System.Windows.Forms.RadioButton rbBarGraph;
        private System.Windows.Forms.RadioButton rbLinePlot;
        private System.Windows.Forms.GroupBox gbFlags;
        private System.Windows.Forms.Label labelFV;
        private System.Windows.Forms.Label labelFlags;
        private System.Windows.Forms.GroupBox gbChartQuality;
        private System.Windows.Forms.RadioButton rbNormal;
        private System.Windows.Forms.RadioButton rbHight;
        private System.Windows.Forms.TabPage tabPageTable;
        private System.Windows.Forms.DataGridView dgvCollector;
        private System.Windows.Forms.TabPage tabPageFile;
        private System.Windows.Forms.RichTextBox rtbDataCollector;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelFName;
        private System.Windows.Forms.Button buttonFName;
        private System.Windows.Forms.Label labelConnectedBridges;
        #endregion

        /// <summary>
        /// Field initializers run before this body, so the dialogs and settings objects above
        /// already exist when InitializeComponent builds the controls.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Appends 32 VariableSettings and 16 default FlagSettings (only for i below 16); it adds
        /// rather than replaces, so a second call on the same structure doubles both lists.
        /// </summary>
        private void InitStruct(ref ConfigData varStruct)
        {
            for (int i = 0; i < 32; i++)
            {
                varStruct.VarSettings.Add(new VariableSettings());
                if(i < 16)
                    varStruct.FlagsSettings.Add(default(FlagSettings));

            }
        }

        /// <summary>
        /// HRESULT convention: zero or positive is success and negative is failure, so a warning
        /// code such as 1 still counts as success.
        /// </summary>
        private static bool SUCCEEDED(int hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// Returns whichever of the three text boxes has focus, checked in the order input, output,
        /// data collector; callers get null when none does and must handle it.
        /// </summary>
        private RichTextBox GetActiveTextBox()
        {
            if (richTextBoxInput.Focused)
                return richTextBoxInput;
            else if (richTextBoxOutput.Focused)
                return richTextBoxOutput;
            else if (rtbDataCollector.Focused)
                return rtbDataCollector;
            else return null;
        }

        private string GetVarCommand(int size, string varName)
        {
            string ret = "";

            if (size == 1)
                return "@" + varName;
            else
            {
                for (int i = size - 1; i >= 0; i--)
                    ret += "@" + i + varName + " ";
                return ret.Substring(0, ret.Length - 1);
            }
        }

        /// <summary>
        /// Maps a type name, compared case-insensitively through ToUpper, to a byte count: BYTE is
        /// 1, INT is 2, LONG INT and FLOAT are 4; any other type leaves the result as an empty
        /// string.
        /// </summary>
        private string GetVarCommandByType(string type, int index)
        {
            string ret = "";
            string varName = g_VarStruct.VarSettings[index].VariableName;

            if (type.ToUpper() == "BYTE")
                ret = GetVarCommand(1, varName);
            else if (type.ToUpper() == "INT")               
                ret = GetVarCommand(2, varName);
            else if (type.ToUpper() == "LONG INT" || type.ToUpper() == "FLOAT")                    
                ret = GetVarCommand(4, varName);
            
            return ret;
        }

        /// <summary>
        /// Queries capabilities by port name without opening the port; true only when the query
        /// succeeds and bit 0x04 of byte 4 is set, and on failure the error text lands in
        /// m_sLastError.
        /// </summary>
        private bool IsI2Csupported(string portName)
        {
            const byte CAP_I2C_MASK = 0x04;

            int result;
            Object aux;
            result = PortLibrary.Port.GetProgrammerCapsByName(portName, out aux, out m_sLastError);
            if(SUCCEEDED(result))
            {
                if((((byte[])aux)[4] & CAP_I2C_MASK) != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same query as IsI2Csupported but tests bit 0x20 of byte 4; each call queries the device
        /// again.
        /// </summary>
        private bool IsRX8supported(string portName)
        {
            const byte CAP_RX8_MASK = 0x20;
            int result;
            Object aux;
            result = PortLibrary.Port.GetProgrammerCapsByName(portName, out aux, out m_sLastError);
            if (SUCCEEDED(result))
            {
                if ((((byte[])aux)[4] & CAP_RX8_MASK) != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Appends, without clearing the list first, every port that reports either capability; a
        /// port is queried twice when the first test fails, and calling this again with the same
        /// ports adds duplicates.
        /// </summary>
        private void AddSupportedDevicesToList(string[] ports)
        {
            string  portName = "";

            for (int i = 0; i < ports.Length; i++)
            {
                portName = ports[i];

                if (IsI2Csupported(portName) || IsRX8supported(portName))
                    listBoxBridges.Items.Add(portName);
            }

        }

        /// <summary>
        /// Wraps the library's static open-port check, which does not depend on m_port.
        /// </summary>
        private bool IsPortOpened()
        {
            if (PortLibrary.Port.IsPortOpen() == false)
                return false;
            return true;
        }

        /// <summary>
        /// True only when GetPower2 succeeds and reports a nonzero power flag; the voltage outputs
        /// are whatever GetPower2 set, even when false is returned.
        /// </summary>
        private bool IsPowered(out int Voltage1, out int Voltage2)
        {
            int result;
            int isPowered;
            result = m_port.GetPower2(out isPowered, out Voltage1, out Voltage2, out m_sLastError);
            if (SUCCEEDED(result))
            {
                if (isPowered != 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Linear search by the item's string form; returns the first matching index, or -1 when no
        /// bridge in the list has that name.
        /// </summary>
        private int GetSelectedIndexByName(string name)
        {
            for (int i = 0; i < listBoxBridges.Items.Count; i++)
            {
                if (listBoxBridges.Items[i].ToString() == name)
                    return i;
            }
            return -1;
        }

        private bool CheckScriptError(I2C_ScriptEngine.RunResult r, int StartIndex)
        {
            if (r.result < 0)
            {
                // Logging is switched off before either error branch, so nothing further is logged
                // after a failed run until the mode is changed again.
                logSystem.SetMode(LogMode.NONE);
                if (r.result == -2)
                    return false;

                int l = r.RowPos + StartIndex;
                int p = r.ColPos;
                MessageBox.Show("Script has syntax error!" + "\r\n" + "First error: [Line=" + l.ToString() +":Position="+p.ToString()+ "]", "Error !", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Hides the build progress display that a failed run would otherwise leave
                // showing.
                BuildRunningShow(false);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns the text from the start of line UpIndex to the end of line DownIndex, using the
        /// editor selection to extract it and then restoring the user's caret and selection.
        /// </summary>
        string GenerateScript(int UpIndex,int DownIndex)
        {
            int start = 0;
            int length = 0;
            // Saves the user's selection before it is overwritten below; RestoreCurrent puts it
            // back before returning.
            StoreCurrent(ref start, ref length);
            string sc = "";
            // An empty editor has no lines to index, so this returns early before Lines[DownIndex]
            // is read.
            if (richTextBoxInput.Lines.Length == 0)
                return "";
            /*************** Set needed settings************/
            int selectionLength = richTextBoxInput.SelectionLength;
            /***********************************************/
            int DownCInd = (richTextBoxInput.GetFirstCharIndexFromLine(DownIndex) + richTextBoxInput.Lines[DownIndex].Length);
            // With lines "a", "bc", "d", UpIndex 1 and DownIndex 2: UpCInd is 2, DownCInd is 5 + 1
            // = 6, len is 4, and the selected text is "bc\nd".
            int UpCInd   = richTextBoxInput.GetFirstCharIndexFromLine(UpIndex);
            int len      = DownCInd - UpCInd;
            if (DownCInd < 0 || UpCInd < 0)
                return "";
            else
            {
                richTextBoxInput.SelectionStart = UpCInd;
                richTextBoxInput.SelectionLength = len;
                sc = richTextBoxInput.SelectedText;
                // When the user had no selection, the selection length is collapsed before the
                // saved position is restored.
                if (selectionLength == 0)
                    richTextBoxInput.SelectionLength = 0;
                RestoreCurrent(start, length);
                return sc;
            }
        }

        /// <summary>
        /// Marks the GUI as busy, connected and powered for the length of a repeated run.
        /// </summary>
        private void SetRepeatMode()
        {
            guiStatusNow.Busy = Busy.BUSY;
            guiStatusNow.Connection = Connection.CONNECTED;
            guiStatusNow.Power = Power.POWERED;
        }
              
        /// <summary>
        /// True when the READ bit of the script engine's input-type mask is set in mode.
        /// </summary>
        private bool CheckReadByte(int mode)
        {
            if ((mode & I2C_ScriptEngine.TypeDataIn.READ) != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Defaults to Yes; the user is asked only when power is not detected and byte 1 of the
        /// capability bytes has bit 0x01 set, so a bridge without that bit never triggers the
        /// prompt.
        /// </summary>
        private DialogResult ShowWarningPrompt()
        {
            DialogResult dlgResult = DialogResult.Yes;
            const int CAP_1_POWER = 0x01;
            if (guiStatusNow.Power != Power.POWERED)
                if ((guiStatusNow.programmerCaps[1] & CAP_1_POWER) != 0)
                {
                    dlgResult = MessageBox.Show("Power is not detected. Do you want to continue?", "Warning !!!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    return dlgResult;
                }
            return dlgResult;
        }

        /// <summary>
        /// Non-interactive counterpart of ShowWarningPrompt: logs the missing power and returns
        /// true, or returns false when the state is POWERED.
        /// </summary>
        private bool ShowOutputPrompt()
        {
            if (guiStatusNow.Power != Power.POWERED)
            {
                logSystem.AppendTextToLog("Power is not detected.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the GUI to idle while keeping it marked connected and powered.
        /// </summary>
        private void SetStopMode()
        {
            guiStatusNow.Busy = Busy.IDLE;
            guiStatusNow.Connection = Connection.CONNECTED;
            guiStatusNow.Power = Power.POWERED;
        }

        /// <summary>
        /// Adds a line break only when the output is non-empty and its last character is not "\n",
        /// so the next log entry starts on a fresh line.
        /// </summary>
        private void CheckEnterInOutRtb()
        {
            if (richTextBoxOutput.Text.Length != 0 &&
                richTextBoxOutput.Text[richTextBoxOutput.Text.Length - 1].ToString() != "\n")
            {
                AddEnterToLog();
            }
        }

        private void ClearStatusStripInfo()
        {
            toolStripStatusLabelInfo.Text = "";
        }

        /// <summary>
        /// Issues a bus reset through the open port and logs one of two fixed messages; the
        /// library's error text in str is not logged.
        /// </summary>
        public void ResetBus()
        {
            int result;
            string str = "";
            string s = "";
            result = m_port.I2C_ResetBus(out str);
            if (SUCCEEDED(result))
                s = "RESET device";
            else
                s = "Can't reset device";
            logSystem.AppendTextToLog(s);

        }

        /// <summary>
        /// Shows the caret as 1-based "line : column" in the status bar.
        /// </summary>
        private void UpdateCaretPos()
        {
            const uint EM_LINEINDEX = 0xBB;

            int i1, i2;
            int i;
            i1 = richTextBoxInput.SelectionStart;
            i = richTextBoxInput.GetLineFromCharIndex(i1);
            // EM_LINEINDEX with -1 returns the character index where the caret's line starts, so
            // subtracting it from SelectionStart gives the zero-based column; caret at 25 on a
            // line starting at 20, line index 2, displays "3 : 6".
            i2 = i1 - (int)Win32.SendMessage(richTextBoxInput.Handle, EM_LINEINDEX, -1, IntPtr.Zero);

            toolStripStatusLabelPos.Text = (i += 1) + " : " + (i2 += 1);
        }


        public string GetLastError()
        {
            return m_sLastError;
        }

        /// <summary>
        /// Must be paired with TurnOffTextChanged: each call subscribes the handler again, so two
        /// calls without a removal make it run twice per change.
        /// </summary>
        private void TurnOnTextChanged()
        {
            richTextBoxInput.TextChanged += new System.EventHandler(this.richTextBoxInput_TextChanged);    
        }

        /// <summary>
        /// Removal works with a new delegate instance because delegates compare equal on target and
        /// method; used to suppress the handler during programmatic edits.
        /// </summary>
        private void TurnOffTextChanged()
        {
            richTextBoxInput.TextChanged -= new System.EventHandler(this.richTextBoxInput_TextChanged);    
        }

        /// <summary>
        /// Empty input returns "" instead of calling Path.GetDirectoryName; a bare file name yields
        /// an empty directory.
        /// </summary>
        private string GetPath(string path)
        {
            if (path == "")
                return "";

            path = System.IO.Path.GetDirectoryName(path);
            return path;
        }

        private string GetFileName(string path)
        {
            if (path == "")
                return "";

            path = System.IO.Path.GetFileName(path);
            return path;
        }

        private void InitSeriesData()
        {
            theExportDialog.InitSeriesData();
        }

        /// <summary>
        /// Rebuilds each active variable's list of flag indexes, then resets every flag value and
        /// rewrites the flag name label.
        /// </summary>
        private void InitFlagsIndexes()
        {
            int [] indexes = null;
            int i = 0;
            /***You must initilase only active variables indexes***/
            g_VarStruct.GetIndexTable(ref indexes);
            // The index table holds active variable indexes followed by -1; the loop stops at the
            // first -1 or after all 32 slots.
            while(i != 32)
            {
                if(indexes[i] == -1)
                    break;
                // Clearing first keeps repeated calls from accumulating indexes.
                g_VarStruct.VarSettings[indexes[i]].f_indexes.Clear();
                    for (int j = 0; j < g_VarStruct.FlagsSettings.Count; j++)
                    {
                        // A flag is linked only if it is active and its VariableName matches;
                        // Number is stored minus 1, so flag number 1 becomes index 0.
                        if (g_VarStruct.VarSettings[indexes[i]].VariableName == g_VarStruct.FlagsSettings[j].VariableName && g_VarStruct.FlagsSettings[j].Active == true)
                            g_VarStruct.VarSettings[indexes[i]].f_indexes.Add(g_VarStruct.FlagsSettings[j].Number - 1);
                    }
                i++;
            } // now we have all needed indexes for the all vars

            /***There might be unactive flags(so they marked as "", so here we clear all it***/
            labelFlags.Text = "";
            string sep = "  ";
            for (int i1 = 0; i1 < g_VarStruct.FlagsSettings.Count; i1++)
            {
                // Every flag, active or not, is reset to false before the label is built.
                g_VarStruct.SetFlagValue(i1, false);
                if (i1 == g_VarStruct.FlagsSettings.Count - 1)
                    sep = "";
                /*** Space Stabilisation***/
                string fl_n = g_VarStruct.FlagsSettings[i1].FlagName;
                // Names are forced to three characters so label columns line up: "A" becomes "A  "
                // and "Flag1" becomes "Fla"; two spaces separate entries, none after the last.
                if (fl_n.Length < 3)
                    fl_n = fl_n.PadRight(3, ' ');
                else
                    fl_n = fl_n.Substring(0, 3);
               /***************************/
                labelFlags.Text += fl_n + sep;
            }
        }

        /// <summary>
        /// Writes straight to the output box with a CRLF ending and moves the caret through
        /// logSystem so the new line scrolls into view.
        /// </summary>
        private void AppendTextToLog(string message)
        {
            richTextBoxOutput.AppendText(message + "\r\n");
            logSystem.MoveCaret();
        }

        /// <summary>
        /// Appends the line, then recolours just that message and resets the insertion format so
        /// later text is black bold Courier New 12 again.
        /// </summary>
        private void AppendTextToLog(string message, Color cl, FontStyle style)
        {
            AppendTextToLog(message);

            // The rich text box stores the appended line break as a single character, so stepping
            // back message length plus 1 lands on the message's first character.
            richTextBoxOutput.Select(richTextBoxOutput.Text.Length - message.Length - 1, message.Length);
            richTextBoxOutput.SelectionFont = new Font("Courier New", 12, style);
            richTextBoxOutput.SelectionColor = cl;

            richTextBoxOutput.Select(richTextBoxOutput.Text.Length, 0);
            richTextBoxOutput.SelectionFont = new Font("Courier New", 12, FontStyle.Bold);
            richTextBoxOutput.SelectionColor = Color.Black;
        }

        /// <summary>
        /// Parses a version string split on single spaces; the first two tokens must match the
        /// expected prefix and the fourth must be "major.minor", otherwise nothing is reported.
        /// </summary>
        private void WarningCY3240Bridge(string version)
        {
            string[] s1, s2;
            int key;

            // version string example: "USB2IIC Bridge 1.1.659  Hardware 3.00  Firmware 2.41"

            s1 = version.Split(new char[] {' '});
            if (s1.Length < 4)
                return;
            if ((s1[0] != "USB2IIC") || (s1[1] != "Bridge"))
                return;
            s2 = s1[3].Split(new char[] { '.' });
            if (s2.Length != 2)
                return;
            try
            {
                // Packs major into the high byte and minor into the low byte: "1.35" gives 256 |
                // 35 = 0x123, below 0x124, so the red warning is logged.
                key = (Convert.ToInt32(s2[0]) << 8) | Convert.ToInt32(s2[1]);
                if (key < 0x124)
                {
                    AppendTextToLog(" CY3240 Bridge's firmware is out of date.\r\n Please, read Release Notes for updating instructions.", Color.Red, FontStyle.Bold);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Opens the named port and returns 0 when a port is open afterwards, or -1 when the port
        /// list cannot be read, the name is absent or the open fails.
        /// </summary>
        private int OpenPort(string portName)
        {
            int result;
            Object res;

            result = PortLibrary.Port.GetPorts(out res, out m_sLastError);
            if (!SUCCEEDED(result))
                return (-1);

            string[] pList = res as string[];

            bool fFound = false;
            // The library returns an array, so its declared bounds are used rather than assuming
            // zero-based indexing.
            for (int i = pList.GetLowerBound(0); i <= pList.GetUpperBound(0); ++i)
            {
                if (portName == pList[i])
                {
                    fFound = true;
                    break;
                }
            }

            if (fFound == false)
            {
                // Releases any earlier handle before reporting that the name was not found.
                PortLibrary.Port.ClosePort(ref m_port, out m_sLastError);
                logSystem.AppendTextToLog("Select Port in the PortList, then try to connect");
                return (-1);
            }

            logSystem.AppendTextToLog("Opening Port");

            // DoEvents lets the wait cursor paint before the blocking open call.
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            // Reconnecting to the same device while fConnected is set waits 2.5 seconds if no port
            // is currently open, then clears the flag either way.
            if( fConnected && portName == lastConnectedDevice ) {
                if( PortLibrary.Port.IsPortOpen() == false ) System.Threading.Thread.Sleep(2500);
                fConnected = false;
            }
            bool fCriticalError;
            result = PortLibrary.Port.OpenPort(portName, out m_port, out fCriticalError, out m_sLastError);

            this.Cursor = Cursors.Arrow;

            if (SUCCEEDED(result))
            {
                string str;
                result = m_port.GetProgrammerVersion(out str, out m_sLastError);
                // A failed version read still counts as connected; only the logged text changes,
                // and the firmware age check runs only on a successful read.
                if( !SUCCEEDED(result) ) 
                    str = "Can not read Bridge version";
                else 
                {
                    WarningCY3240Bridge(str);
                }
                logSystem.AppendTextToLog("Successfully Connected to " + portName + "\r\n" + str);
                
            }
            else
            {
                string s = GetLastError();
                // A critical error adds firmware upgrade instructions to the logged message.
                if (fCriticalError)
                {
                    s += "\nTo update your firmware please close Bridge Control Panel and open PSoC Programmer.\nNavigate to the Utilities tab and click upgrade firmware.";
                    logSystem.AppendTextToLog("Failed Connect to " + portName + ". " + s + "\n");
                }
                else
                    logSystem.AppendTextToLog("Failed Connect to " + portName + ". " + s);

                PortLibrary.Port.ClosePort(ref m_port, out m_sLastError);
                // actClosePort is skipped when the failure was explained by the running
                // development tool check, which has already logged its own advice.
                if (!CheckPD50preSP5running(portName, s)) actClosePort(); 
            }         
            // Decided by the library's static state rather than the earlier result, so
            // capabilities are read whenever any port is open.
            if (PortLibrary.Port.IsPortOpen() == true)
            {
                Object res1;
                result = m_port.GetProgrammerCapabilities(out res1, out m_sLastError);
                if (SUCCEEDED(result))
                {
                    // Replaces the field and shares the same array with guiStatusNow, so both read
                    // identical capability bytes.
                    programmerCaps = res1 as byte[];
                    guiStatusNow.programmerCaps = programmerCaps;
                }
                return (0);
            }
            else
                return (-1);

        }

        /// <summary>
        /// Returns true only when every check holds: the port name starts with one of the two
        /// prefixes, the error text contains "in use", a process of the looked-up name is running,
        /// and its installed service pack number is below 5.
        /// </summary>
        private bool CheckPD50preSP5running(string portName, string lastError) 
        {
            string name = portName.ToLower();
            if (!(name.StartsWith("bridge") || name.StartsWith("firsttouch"))) {
                return false;
            }
            if (!lastError.ToLower().Contains("in use")) { 
                return false;
            }
            /*
             * Now we see that
             *    selected device is Hi or FT,
             *    reason of Connect failure is CY_INUSE.
             * Next we check PD50 pre-SP5 is running.
             */

            Process[] processes = System.Diagnostics.Process.GetProcessesByName("PSoCDesigner");
            if (processes.Length <= 0) {
                return false;
            }
            /* 
             * Now we see that 
             *    PSoCDesigner is Running,
             *    type of program is correct (Hi or FT),
             *    reason of Connect failure is CY_INUSE
             */
            int   maxSPnum;
            // Any exception here, including a missing registry key that leaves rKey null, makes
            // the method return false.
            try {
                RegistryKey  rKey  = Registry.LocalMachine;
                rKey = rKey.OpenSubKey(@"Software\Cypress Semiconductor\PSoC Designer 5");
                string   rKeyStr = (string)rKey.GetValue("MANIFEST_PATH");
                rKeyStr += @"\PSoC Designer 5\";

                // Now rKeyStr is pathname of PSoC Designer instalation direrctory

                maxSPnum = 10000;
                // Probes marker files from 4 down to 1 and keeps the highest found; if none exists
                // maxSPnum stays 10000, which fails the below-5 test.
                for (int i = 4; i >= 1; i--) {
                    string   fname = rKeyStr + "Service_Pack_" + i + ".txt";
                    if (File.Exists(fname)) {
                        maxSPnum =   i;
                        break;
                    }
                }
            } catch {
                return false;
            }
            if (! (maxSPnum < 5) ) {
                return false;
            }
            /*
             * Now we see that 
             *    PSoCDesigner is Running,
             *    type of program is correct (Hi or FT),
             *    reason of Connect failure is CY_INUSE
             *    PSoCDesigner's SP number loses 5
             */
            AppendTextToLog("PSoC Designer SP" + maxSPnum + " is running.");
            AppendTextToLog("Please close it to get "+portName+" available!");
            /*
             * Now we see that 
             *    PSoCDesigner is Running,
             *    type of program is correct (Hi or FT),
             *    reason of Connect failure is CY_INUSE
             *    PSoCDesigner's SP number loses 5
             * So we reproduce this in log
             * and return TRUE - because connection was not success
             */
             
            return true;
        }

        /// <summary>
        /// Refresh repaints the status strip at once, so the text appears even while the UI thread
        /// stays busy.
        /// </summary>
        private void UpdateBuildingStatusStrip(string text)
        {
            tsBuilding.Text = text;
            statusStrip.Refresh();
        }
        private void UpdatetsVoltageStatusStrip(string text)
        {
            tsVoltageStatus.Text = text;
            statusStrip.Refresh();
        }

        /// <summary>
        /// Rebuilds chart series from the active variables, then the active flags, in index table
        /// order, and finally applies the flag thickness, amplitude and other chart settings.
        /// </summary>
        private void InitChart()
        {
            ColorConverter converter = new ColorConverter();
            int[] indexes = null;
            g_VarStruct.GetIndexTable(ref indexes);
            int i = 0;
            chart.RemoveAllSeries();
            int NumberOfActiveVars = g_VarStruct.GetActiveVarsCount();
            // Sized from the active count, so the index table must list the same number of entries
            // before its -1 terminator.
            CSeries[] Var = new CSeries[NumberOfActiveVars];
            while (i != 32)
            {
                if (indexes[i] == -1)
                    break;
                string Name = g_VarStruct.VarSettings[indexes[i]].VariableName;
                // Colors are stored as strings and parsed by ColorConverter, which accepts names
                // such as "Red" or forms such as "#FF0000"; an unparsable string throws.
                Color cl = (Color)converter.ConvertFromString(g_VarStruct.VarSettings[indexes[i]].Color);
                Var[i] = new CSeries();
                Var[i].Name = Name;
                Var[i].Cl = cl;
                i++;
            }
            // CreateSeries is skipped when no variable is active.
            if (Var.Length != 0)
                chart.CreateSeries(Var);

            g_VarStruct.GetFlagsIndexTable(ref indexes);
            i = 0;
            chart.Flag_RemoveAllSeries();
            NumberOfActiveVars = g_VarStruct.GetActiveFlagsCount();
            CFlagSeries[] Flg = new CFlagSeries[NumberOfActiveVars];
            // Flags use the same table scheme with 16 slots; GetFlagsIndexTable overwrites the
            // indexes array used for the variables.
            while (i != 16)
            {
                if (indexes[i] == -1)
                    break;

                string Name = g_VarStruct.FlagsSettings[indexes[i]].FlagName;
                double Position = g_VarStruct.FlagsSettings[indexes[i]].Position;
                Color cl = (Color)converter.ConvertFromString(g_VarStruct.FlagsSettings[indexes[i]].Color);
                Flg[i] = new CFlagSeries();
                Flg[i].Name = Name;
                Flg[i].cl = cl;
                Flg[i].Position = g_VarStruct.FlagsSettings[indexes[i]].Position;
                Flg[i].Visible = g_VarStruct.FlagsSettings[indexes[i]].Visible;
                i++;
            }
            if (Flg.Length != 0)
                chart.Flag_CreateSerie(Flg);
            chart.Flag_Thickness = g_VarStruct.ChartSettingsStruct.Thickness;
            chart.Flag_Amplitude = g_VarStruct.ChartSettingsStruct.Amplitude;
            UpdateChartSettings();
        }
        /// <summary>
        /// Fills every active flag series with 101 points, x from 0 to 100, as a two-level square
        /// wave, after copying each flag's visibility and position.
        /// </summary>
        private void InitFlagsOnChart()
        {
            int[] xPos = new int[1];
            int FlagCount = g_VarStruct.GetActiveFlagsCount();
            double Pos = 0;
            double StepPos = 100 / (FlagCount + 1);
            chart.Flag_ClearAllSeries();
            chart.Flag_Thickness = g_VarStruct.ChartSettingsStruct.Thickness;
            chart.Flag_Amplitude = g_VarStruct.ChartSettingsStruct.Amplitude;
            for (int f = 0; f < FlagCount; f++)
            {
                bool pdm = false;
                int i = 1;
                // Odd-numbered series use PW_prc 5 and even ones 7, so neighbouring flags get
                // different wave shapes.
                int r = f % 2;
                int PW_prc = 0;
                Pos += StepPos;
                if (r == 1)
                    PW_prc = 5;
                else
                    PW_prc = 7;

                // aux_flags_indexes maps the chart's series position f to the flag's index in
                // FlagsSettings.
                chart.Flag_SetVisible(f, g_VarStruct.FlagsSettings[g_VarStruct.aux_flags_indexes[f]].Visible);
                chart.Flag_SetPosition(f, g_VarStruct.FlagsSettings[g_VarStruct.aux_flags_indexes[f]].Position);
                for (int iX = 0; iX <= 100; iX++)
                {
                    if (i <= PW_prc)
                    {
                        pdm = false;
                    }
                    if (i > PW_prc &&  i <= PW_prc * 2)
                    {
                        pdm = true;
                    }
                    // The reset to 1 happens after the level is set and before the increment, so
                    // after the first pass the counter runs 2 to 11: a ten-point period, false for
                    // four points then true for six with PW_prc 5, false for six then true for
                    // four with 7.
                    if (i == 11)
                        i = 1;
                    xPos[0] = iX;
                    chart.Flag_Add(f, xPos, pdm);
                    i++;
                }
            }
        }
    }
}
