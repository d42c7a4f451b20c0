/*
 * Implements the form's action, cache and data interfaces: editor row insertion, dialogs for
 * variable settings, protocol configuration and the bootloader, chart view switches, and queries
 * and setters for the editor, logs and port. Most actions delegate to the form's fields (m_port,
 * chart, logSystem and the dialog forms), and any action that changes editor text re-runs
 * Process("all") between TurnOffTextChanged and TurnOnTextChanged. Every cache accessor reads or
 * writes a field of the single cache object. Several data methods return 0 for success and -1 for
 * failure, while the port queries pass the port's result code through.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

using PortLibrary;
using I2C_ScriptEngine;
using Chart;
using Point = System.Drawing.Point;

namespace USBtoI2C
{
	public partial class MainForm : System.Windows.Forms.Form, 
		IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
	{
		#region Construction

        #region Local Variables


        #endregion

        #region System



        #endregion System

        #region Different Controls



        #endregion Different Controls

        #region Command Interface

     
        #endregion  Command Interface
        
        #region IMessageFilter


        #endregion  IMessageFilter

        #endregion Construction

        #region IActions

        /// <summary>
        /// Puts the caret at the start of its line and inserts a break there, so the current line
        /// moves down under a new empty line. The caret is then restored one character later, since
        /// the box stores the break as one character. Example: caret at 10 on a line starting at 7
        /// gives a break at 7 and the caret back at 11, on the same text.
        /// </summary>
        public void actInsertRowAbove()
        {
            int pos = richTextBoxInput.SelectionStart;
            int line = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            int pos1 = richTextBoxInput.GetFirstCharIndexFromLine(line);
            richTextBoxInput.SelectionStart = pos1;
            richTextBoxInput.SelectedText = "\r\n";
            richTextBoxInput.SelectionStart = pos + 1;
            // Re-processes the whole script, because the inserted row changes every following line
            // number.
            actProcessScriptEditor();
        }

        /// <summary>
        /// Inserts the break at the end of the caret's line. The caret can return to its old index
        /// because the new text lies after it.
        /// </summary>
        public void actInsertRowBelow()
        {
            int pos = richTextBoxInput.SelectionStart;
            int line = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            int pos1 = richTextBoxInput.GetFirstCharIndexFromLine(line);
            richTextBoxInput.SelectionStart = pos1 + (line < richTextBoxInput.Lines.Length ? richTextBoxInput.Lines[line].Length : 0);
            richTextBoxInput.SelectedText = "\r\n";
            richTextBoxInput.SelectionStart = pos;
            actProcessScriptEditor();
        }

        /// <summary>
        /// The dialog gets the global variable struct by reference and this form as its action
        /// sink. A snapshot is copied into CopyOfGVarStruct before the dialog opens, so the
        /// pre-dialog values are kept whatever the dialog changes; AcceptVarSettings runs only on
        /// OK.
        /// </summary>
        public void actDataSettings()
        {
            theVarSettingsForm.SetGlobalVarStruct(ref g_VarStruct);
            theVarSettingsForm.SetIActions(this);
            theVarSettingsForm.LoadDataToForm(ref g_VarStruct);

            g_VarStruct.CopyTo(ref CopyOfGVarStruct);

            theVarSettingsForm.SetLoadSavePath(this.GetOpenVarSettingsPath(), this.GetSaveVarSettingsPath());
            if (theVarSettingsForm.ShowDialog() == DialogResult.OK)
            {
                AcceptVarSettings();
            }
        }
       
        /// <summary>
        /// Fills the dialog's choices from the port (supported SPI frequencies and RX8 baud rates),
        /// then shows the cached configuration with the current port name. On OK, the edited values
        /// are saved back, cached, and applied in that order.
        /// </summary>
        public void actProtocolConfigDialog()
        {
            string         lastError    = "";
            object         Freqs        = null;
            ProtConfig     displayedCfg = null;
                 
            m_port.SPI_GetSupportedFreq(out Freqs, out lastError);
            // The as-cast yields null when the port does not return an int array.
            ProtocolConfigForm.SPI_FreqUpdates(Freqs as int[]);

            int[]          arrOfBaud;
            m_port.RX8_GetBaudRate(out arrOfBaud);
            ProtocolConfigForm.RX8_BitsPerSecUpdates(arrOfBaud);

            displayedCfg          = GetProtConfig();
            displayedCfg.portName = GetPortName();

            ProtocolConfigForm.LoadStructToForm(displayedCfg);
           
            if (ProtocolConfigForm.ShowDialog() == DialogResult.OK)
            {
                ProtocolConfigForm.SaveFormToStruct(ref displayedCfg);

                CacheProtConfig(displayedCfg);

                actSetProtocolConfig(displayedCfg);
            }
        }

        /// <summary>
        /// Dispatches on the cached protocol, not on the argument, and only the I2C branch reads
        /// protConfig: the speed, then the pin set matching the bridge type. Any protocol other
        /// than SPI or I2C falls through to the RX8 configuration.
        /// </summary>
        public void actSetProtocolConfig(ProtConfig protConfig)
        {
            if (GetProtocol() == enum_Interfaces.SPI)
            {
                actSetSPIConfiguration();
            } 
            else if (GetProtocol() == enum_Interfaces.I2C)
            {
                actSetI2CSpeed(protConfig.speed);
                if (IsTTBridge())
                    actSetTTBridgeI2CPins(protConfig.TTBridgeI2CPins);
                else if (IsDVKProg1())
                    actSetDVKProg1I2CPins(protConfig.DVKProg1I2CPins);
            }
            else
            {
                actSetRX8Configuration();
            }
        }
   
        public void actBootloader()
        {
            int power;
            int result = m_port.GetPower(out power, out m_sLastError);
            // If reading power fails, the action ends without any dialog.
            if (!SUCCEEDED(result)) return;

            // With no power detected, the dialog opens only after the user confirms that power
            // comes from outside, and it is then flagged as externally powered. Cancel leaves the
            // flag false and shows nothing. On the powered path, SetExternaly is not called, so
            // the flag keeps its earlier value.
            if (power == 0)
            {
                I2CBootLoaderForm.SetExternaly(false);
            	DialogResult ret=MessageBox.Show("Power is not detected on the active port.\r\nIf power will be supplied externaly press continue, else cancel.","Warning!",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
            	if (ret == DialogResult.OK)
				{
					I2CBootLoaderForm.SetExternaly(true);
					if (I2CBootLoaderForm.ShowDialog() == DialogResult.OK)
					{
					}
				}
            }
            else
                I2CBootLoaderForm.ShowDialog();

        }

        public void actSaveOther()
        {
        }

        public void actShowFlagsChartSettings()
        {
            // Matches the main form's width, centres horizontally and sets the top at five sixths
            // of the form's height. Example: form at (100, 50), size 800x600 gives a settings
            // window at (100, 550).
            flagsChartSettingsForm.Width = this.Width;
            int posX = (this.Location.X + this.Width / 2) - flagsChartSettingsForm.Width / 2;
            int posY = this.Location.Y + this.Height - this.Height / 6;
            flagsChartSettingsForm.StartPosition = FormStartPosition.Manual;
            flagsChartSettingsForm.Location = new Point(posX, posY);
            flagsChartSettingsForm.LoadStructToForm(g_VarStruct);
            flagsChartSettingsForm.UpdateFlagsChartSettingsControls();
            flagsChartSettingsForm.AddMessageFilter();
            // Show opens the settings window modelessly, so InitFlags runs while it is open.
            flagsChartSettingsForm.Show();
            InitFlags();
        }

        public void actSaveWaveForm()
        {
        }

        /// <summary>
        /// Renders the chart at the size from GetChartSize into a bitmap and puts the image on the
        /// clipboard.
        /// </summary>
        public void actCopyWaveForm()
        {
            int ChartWidth, ChartHeight;
            GetChartSize(out ChartWidth, out ChartHeight);
            Bitmap map;
            chart.DrawToBitmap(ChartWidth, ChartHeight, out map);
            Clipboard.SetImage(map);
        }

        public void actClearWaveForm()
        {
            logSystem.ClearTableLog();
            logSystem.ClearChartLog();
            logSystem.ClearFlagsChartLog();
        }

        public void actExit()
        {
            Close();
        }

        public void actAbout()
        {
            theAboutBox.ShowDialog();
        }

        public void actHelp()
        {
            string HelpPath;
            Assembly assembly = Assembly.GetEntryAssembly();
            string path = Path.GetDirectoryName(assembly.Location);
            // The help file is expected beside the entry assembly's executable.
            HelpPath = path + @"\HelpFile.chm";
            Help.ShowHelp(helpParent, HelpPath);
        }

        /// <summary>
        /// Records are added first, then the chart, series data and flag indexes are rebuilt from
        /// them.
        /// </summary>
        public void actLoadVars()
        {
            logSystem.addRecords();
            InitChart();
            InitSeriesData();
            InitFlagsIndexes();
        }

        public void actSetBustFileName(string FileName)
        {
            string fileName;

            // A null name falls back to the cached save path. The label and its tooltip both show
            // the name from GetFileName, so the tooltip carries the full label text.
            if (FileName == null)
                 fileName = GetFileName(GetSaveBustFileNamePath());
            else fileName = GetFileName(FileName);

            labelFName.Text = fileName;
            toolTip.SetToolTip(labelFName, labelFName.Text);
        }

        public void actHighQuality()
        {
            chart.Smoothing = true;
            
        }

        public void actNormalQuality()
        {
            chart.Smoothing = false;
        }

        public void actSetLinearChartScale()
        {
            // For this chart, AxisYScale true means linear and false means logarithmic.
            chart.AxisYScale = true;
        }

        /// <summary>
        /// The Set variants also check the matching radio button, so the UI agrees with the chart;
        /// the plain variants change only the chart.
        /// </summary>
        public void actSetHighQuality()
        {
            actHighQuality();
            rbHight.Checked = true;
        }

        public void actSetNormalQuality()
        {
            actNormalQuality();
            rbNormal.Checked = true;
        }

        public void actSetLogChartScale()
        {
            chart.AxisYScale = false;
        }

        public void actProcessScriptEditor()
        {
            // Text-change handling is off during processing, so formatting changes made by Process
            // are not taken as user edits.
            TurnOffTextChanged();
            Process("all");
            TurnOnTextChanged();
        }
        
        public void actLinePlot()
        {
            chart.ChartView = Chart.enumChartView.LinePlot;
        }
        
        public void actBarGraph()
        {
            chart.ChartView = Chart.enumChartView.BarGraph;
        }
        
      #endregion IActions

      delegate	void DelegateDelProgID(int index);
      delegate	void DelegateProgID(string progID);

        #region ICache

      public string GetPortName()
      {
          return cache.m_sPort;
      }

      public void CachePortName(string portName)
      {
          cache.m_sPort = portName;
      }

      public enum_Interfaces GetProtocol()
      {
          return cache.m_protocol;
      }

      public void CacheProtocol(enum_Interfaces protocol)
      {
          cache.m_protocol = protocol;
      }

      public string GetOpenScriptFilePath()
      {
          return cache.m_OpenScriptFilePath;
      }

      public void CacheOpenScriptFilePath(string scriptPath)
      {
          cache.m_OpenScriptFilePath = scriptPath;
      }

      public string GetOpenBLScriptFilePath()
      {
          return cache.m_OpenBootLoaderFilePath;
      }

      public void CacheOpenBLScriptFilePath(string scriptPath)
      {
          cache.m_OpenBootLoaderFilePath = scriptPath;
      }

      public string GetSaveScriptFileAsPath()
      {
          return cache.m_SaveScriptFileAsPath;
      }

      public void CacheSaveScriptFileAsPath(string scriptPath)
      {
          cache.m_SaveScriptFileAsPath = scriptPath;
      }

      public string GetSaveReceiveScriptFileAsPath()
      {
          return cache.m_SaveReceiveScriptFileAsPath;
      }

      public void CacheSaveReceiveScriptFileAsPath(string scriptPath)
      {
          cache.m_SaveReceiveScriptFileAsPath = scriptPath;
      }

      public string GetOpenVarSettingsPath()
      {
          return cache.m_OpenVarSettingsPath;
      }

      public void CacheOpenVarSettingsPath(string scriptPath)
      {
          cache.m_OpenVarSettingsPath = scriptPath;
      }

      public string GetSaveVarSettingsPath()
      {
          return cache.m_SaveVarSettingsPath;
      }

      public void CacheSaveVarSettingsPath(string scriptPath)
      {
          cache.m_SaveVarSettingsPath = scriptPath;
      }

      public void CacheSaveBustFileNamePath(string path)
      {
          cache.m_SaveBustFileNamePath = path;
      }

      public string GetSaveBustFileNamePath()
      {
          return cache.m_SaveBustFileNamePath;
      }

      public ProtConfig GetProtConfig()
      {
          return cache.m_ProtConfigVar;
      }

      public void CacheProtConfig(ProtConfig config)
      {
          cache.m_ProtConfigVar = config;
      }
    
      public enum_Voltages GetVoltageSource()
      {
          return cache.m_VoltageSource;
      }

      public void CacheVoltageSource(enum_Voltages source)
      {
          cache.m_VoltageSource = source;
      }

      /// <summary>
      /// The I2C speed lives inside the cached protocol config, so these two accessors change the
      /// same object that GetProtConfig returns.
      /// </summary>
      public enum_I2CSpeed GetI2Cspeed()
      {
          return cache.m_ProtConfigVar.speed;
      }

      public void CacheI2Cspeed(enum_I2CSpeed speed)
      {
          cache.m_ProtConfigVar.speed = speed;
      }

      #endregion ICache

        #region IData

      public bool IsBusy()
        {
          return ScriptEngine.IsBusy();
        }

        public bool IsConnected()
        {
          // Only the CONNECTED state counts as connected.
          if (guiStatusNow.Connection == Connection.CONNECTED)
            return true;
          else
            return false;
        }

        public int GetPortList(out string[] ports)
        {
            int result;
            object resultPorts;

            // The port's error text is kept in m_sLastError for later reporting.
            result = Port.GetPorts(out resultPorts, out m_sLastError);

            if (SUCCEEDED(result))
            {
                // The as-cast gives null if the port returns something other than a string array,
                // while the result code still reports success.
                ports = resultPorts as string[];
                return result;
            }
            else
            {
                // On failure, callers get an empty array, never null, together with the failing
                // code.
                ports = new string[0];
                return result;
            }
        }

        public int GetPower(out int power)
        {
            return m_port.GetPower(out power, out m_sLastError);
        }

        public int SetSendAllStrings(bool state)
      {
        this.checkBoxSendAllStrings.Checked= state;
        return 0;
      }

      public int SetRepeatCount(int count)
      {
        // NumericUpDown.Value throws if count lies outside the control's Minimum and Maximum; this
        // method does not catch it.
        numericUpDownRepeatCount.Value = count;
        return 0;
      }

      public int SetScanPeriod(int count)
      {
        numericUpDownScanPeriod.Value = count;
        return 0;
      }

      public bool IsVarSettingsFormActive()
      {
        // Created reports whether the form's window currently exists, that is, whether it has been
        // shown and not yet destroyed.
        return theVarSettingsForm.Created;
      }

      public bool IsBLFormActive()
      {
        return I2CBootLoaderForm.Created;
      }

      public bool IsEDFormActive()
      {
        return theExportDialog.Created;
      }

      public int ClearLog()
      {
        richTextBoxOutput.Clear();
        return 0;
      }

      public int ClearEditor()
      {
        richTextBoxInput.Clear();
        return 0;
      }

      public int ClearToFileLog()
      {
        rtbDataCollector.Clear();
        return 0;
      }

      public int LoadScriptFile(string FileName)
        {
          // A missing file returns -1 before the editor is touched.
          if (!File.Exists(FileName))
            return -1;

          TurnOffTextChanged();

          richTextBoxInput.LoadFile(FileName, RichTextBoxStreamType.PlainText);
          Process("all");

          TurnOnTextChanged();

          // Only the file's folder, as returned by GetPath, is cached as the next open location.
          CacheOpenScriptFilePath(GetPath(FileName));
          return 0;
        }

        public int SetCursorPos(int lNumber)
        {
            try
            {
                // An out-of-range line makes the index lookup or Select throw, and that is
                // reported as -1.
                richTextBoxInput.Select(richTextBoxInput.GetFirstCharIndexFromLine(lNumber), 0);
            }
            catch (Exception)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Selects from the start of the first line to the end of the last, leaving out the final
        /// break. Example: lines "ab" and "cde" with the range 0 to 1 give start 0 and end 3 + 3 =
        /// 6, so six characters are selected.
        /// </summary>
        public int SelectText(int startLinePos, int endLinePos)
        {
            if (startLinePos > endLinePos)
            {
                return -1;
            }

            try
            {
                int start = richTextBoxInput.GetFirstCharIndexFromLine(startLinePos);
                // An endLinePos beyond Lines throws here and is caught below.
                int end   = richTextBoxInput.GetFirstCharIndexFromLine(endLinePos) + richTextBoxInput.Lines[endLinePos].Length;
                richTextBoxInput.Select(start, end - start);
            }
            catch (Exception)
            {
                return -1;
            }

            return 0;
        }

        #endregion IData
	}
}
