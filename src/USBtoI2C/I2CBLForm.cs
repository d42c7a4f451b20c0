/*
 * Downloads a DLD file to an I2C slave device. SetBootLoaderDownload checks the port, picks a
 * 7-bit address (from a bus scan or from the list), converts the file with DLD2IICConverter into
 * script lines and feeds them one at a time to a CScriptEngine, pumping window messages while the
 * engine is busy. The engine reports back through the ILog callbacks; ExecutionDone records each
 * result and sets aborted on failure, which ends the loop. A 350 ms timer snapshots UI state and
 * updates controls only when file availability, autodetection or busy state has changed. The
 * II2CBootloader methods drive the same flow without dialogs; SetPort must come before
 * InitBootLoader or Load, because InitBL passes m_port to the engine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using PortLibrary;
using I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class I2CBLForm : Form, ILog, II2CBootloader
    {
        #region --- some constatns for UI ---
        /// <summary>
        /// Used by UpdateControls to gray the window's Close menu item while a download runs, so
        /// the form cannot be closed mid-transfer.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem, int wEnable);

        /// <summary>
        /// Win32 system-menu command id for Close, passed to EnableMenuItem.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        /// <summary>
        /// Win32 flags passed to EnableMenuItem to enable or gray the Close item.
        /// </summary>
        private const int MF_ENABLED = 0x00000000;
        private const int MF_GRAYED = 0x00000001;
        
        #endregion

        //----- vatiables for UI status -----		
		private UI_Status_Params blStatusNow;
        /// <summary>
        /// Snapshot last applied to the controls; IsGuiStatusChanged compares blStatusNow against
        /// it.
        /// </summary>
        private UI_Status_Params blStatusPrev;        
        /// <summary>
        /// Chooses the colour and text painted in the status cell; SetBootLoaderDownload also reads
        /// it, treating BUSY as a request to abort.
        /// </summary>
        private enumStatusBar enumSB;

        /// <summary>
        /// Index of the current script line, compared with totalCmdCount to detect the last
        /// command.
        /// </summary>
        private int cmdNo = 0;
        /// <summary>
        /// Number of script lines; it shrinks when the engine returns -2 for a line.
        /// </summary>
        private int totalCmdCount=0;        
        /// <summary>
        /// When set, _ExecutionDone shows strNACKedInfo for a -100 result instead of the engine's
        /// error text.
        /// </summary>
        bool NACKED = false;
        string strNACKedInfo="";
        /// <summary>
        /// When true, CheckDeviceSettings accepts a zero power reading from the port.
        /// </summary>
        bool externaly = false;
        /// <summary>
        /// Set by _ExecutionDone on any failing result; it ends the download loop and makes the
        /// download return -5.
        /// </summary>
        bool aborted = false;
        /// <summary>
        /// Held true for the whole download so the UI stays busy between commands, when the engine
        /// itself is idle.
        /// </summary>
        bool busy = false;
        /// <summary>
        /// While true in On mode a download scans the bus; AutoDetection clears it when several
        /// devices answer, so the next download uses the chosen list entry.
        /// </summary>
        bool fAutoDetect = true;
        /// <summary>
        /// Set after each download attempt so UpdateControls keeps cbAddress enabled even in On
        /// mode; cleared when a download starts or On is selected.
        /// </summary>
        bool fChange = false;

        /// <summary>
        /// Darker top/left and white bottom/right edges give the status cell a sunken look.
        /// </summary>
        private Color colorTL = Color.FromArgb(172, 168, 153);
        private Color colorRB = Color.White;

        //----- some helpers variables -----		
        private CScriptEngine ScriptEngine;
        private IPort m_port;
        /// <summary>
        /// Remembers the manual address selection across closing the form and switching to On.
        /// </summary>
        int cbPrevIndex = 0;       

        /// <summary>
        /// rbOn starts checked in the designer, so the address list is normally left empty until
        /// Load or a switch to Off.
        /// </summary>
        public I2CBLForm()
        {
            InitializeComponent();
            InitHelpTable();            
            if (!rbOn.Checked) LoadAddresses();
            
            ScriptEngine = new CScriptEngine();            
        }

        /// <summary>
        /// Adds the 128 7-bit addresses as two hex digits, e.g. 10 becomes "A" then "0A", 127
        /// becomes "7F"; the item index equals the address, so cbPrevIndex restores a given
        /// address.
        /// </summary>
        private void LoadAddresses()
        {
            cbAddress.Items.Clear();
            for (int i = 0x00; i <= 0x7F; ++i)
            {
                this.cbAddress.Items.Add(i.ToString("X").PadLeft(2, '0'));
            }
        }

        private void I2CBLForm_Load(object sender, EventArgs e)
        {
            InitBL();                        
        }

        /// <summary>
        /// Resets to the start state; the path label is replaced by the dialog's FileName, so any
        /// name set through SetBLFileName before this call is lost.
        /// </summary>
        private void InitBL()
        {            
            labelFPath.Text = openBootloaderDialog.FileName;            
            fAutoDetect = true;
            fChange = false;
            cbAddress.Items.Clear();
            cbAddress.Enabled = false;

            TimerUpdateStatus.Start();
            // The engine gets whatever m_port holds now and this form as its log target.
            ScriptEngine.SetPort(m_port);
            ScriptEngine.SetLog(this);

            // In manual mode the list just cleared above is rebuilt and the previous selection
            // restored.
            if (rbOff.Checked) { cbAddress.Enabled = true; LoadAddresses(); cbAddress.SelectedIndex = cbPrevIndex; }
        }
        
        public void SetPort(IPort port)
        {
            m_port = port;
        }

        public void SetExternaly(bool externaly)
        {
            this.externaly = externaly;
        }

        /// <summary>
        /// The checkbox selects the SW variant, otherwise HW; the value is passed to the DLD
        /// converter.
        /// </summary>
        public enumBootloaderType GetBootloaderType()
        {
            if (cbBootldrType.Checked) return enumBootloaderType.SW;
            else return enumBootloaderType.HW;
        }

        #region --- for working with UI_Status_Params structure ---

        #region --- working with values ---

        private string GetFileName()
        {
            return labelFPath.Text;
        }

        /// <summary>
        /// File.Exists is false for an empty or missing path, which disables Download until a real
        /// file is chosen.
        /// </summary>
        private UI_Status_Params GetUIStatus()
        {
            blStatusNow.AutoDetection = rbOn.Checked;
            blStatusNow.Busy = ScriptEngine.IsBusy() || busy;            
            blStatusNow.FileAvailability = File.Exists(GetFileName());
            blStatusNow.m_hr = ScriptEngine.GetLastResult();                                         
            return blStatusNow;
        }

        /// <summary>
        /// Runs every 350 ms while the timer is started by InitBL.
        /// </summary>
        void TimerUpdate_Status(object sender, System.EventArgs e)
        {
            RefreshControls();
        }
       
        #endregion

        #region --- updating UI ---

        // ---- for working with GUI ----
        private void UpdateControls()
        {
            // Controls are left alone unless a tracked flag changed; m_hr is not compared, so a
            // new result alone does not trigger an update.
            if (!IsGuiStatusChanged())
            {                
                return;                  
            }            
            
            buttonFName.Enabled = !blStatusNow.Busy;            
            labelFPresent.Visible = !blStatusNow.FileAvailability;
            rbOn.Enabled = rbOff.Enabled = !blStatusNow.Busy;
            // Enabled when idle in manual mode, or whenever fChange is set; e.g. On mode, idle,
            // fChange false gives disabled.
            cbAddress.Enabled = !(blStatusNow.Busy || blStatusNow.AutoDetection)||fChange;
            // Enabled only when the file exists, including while busy, when the button text is
            // Abort.
            bDownload.Enabled = blStatusNow.FileAvailability;

            if (!blStatusNow.Busy) bDownload.Text = "Download"; else bDownload.Text = "Abort";
            if (blStatusNow.Busy) EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE, MF_GRAYED);
            else EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE, MF_ENABLED);

            // The icon changes only on busy transitions; going idle picks PASS or FAIL from m_hr.
            if (blStatusNow.Busy != blStatusPrev.Busy)
                UpdateSBstatusIcon(ref blStatusNow);
            // Stored so the next tick compares against what is now shown.
            blStatusNow.CopyTo(ref blStatusPrev);
        }

        private void UpdateSBstatusIcon(ref UI_Status_Params uiState)
        {
            // Non-negative m_hr counts as success, as in SUCCEEDED.
            if (uiState.Busy) enumSB = enumStatusBar.BUSY;
            else if (uiState.m_hr >= 0)
                enumSB = enumStatusBar.PASS;
            else
                enumSB = enumStatusBar.FAIL;
            // Invalidate triggers tsLabelStatus_Paint, which draws according to enumSB.
            tsLabelStatus.Invalidate();
        }

        private void UpdateSBstatusText(string status)
        {
            tsLabel.Text = status;
        }
        #endregion

        #region --- check state changes ---

        private bool IsGuiStatusChanged()
        {
            if ((blStatusNow.FileAvailability == blStatusPrev.FileAvailability) &&
                (blStatusNow.AutoDetection == blStatusPrev.AutoDetection) &&
                (blStatusNow.Busy == blStatusPrev.Busy)) return false;
            else return true;
        }

        #endregion

        #region --- customer drawing of SB button ---

        /// <summary>
        /// Owner-draws the status cell; any enumSB value other than PASS, BUSY or FAIL shows white
        /// with dashes.
        /// </summary>
        private void tsLabelStatus_Paint(object sender, PaintEventArgs e)
        {
            Color c;
            string status;
            if (enumSB == enumStatusBar.PASS)
            {
                c = Color.Lime;
                status = "PASS";
            }
            else if (enumSB == enumStatusBar.BUSY)
            {
                c = Color.Yellow;
                status = "BUSY";
            }
            else if (enumSB == enumStatusBar.FAIL)
            {
                c = Color.Red;
                status = "FAIL";
            }
            else
            {
                c = Color.White;
                status = "--------";
            }

            Rectangle rSBar = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
            DrawStatusBarButton(e.Graphics, rSBar, c, tsLabelStatus.Font, status);
        }

        /// <summary>
        /// Uses the label's full size so the whole cell is repainted, not just the clip region; if
        /// the sender is not a ToolStripStatusLabel the cast yields null, the access throws and the
        /// clip rectangle is used.
        /// </summary>
        private Rectangle GetRepaintRectangleOfSB(object sender, Rectangle clipRect)
        {
            Rectangle rSBar;
            try
            {
                int width = (sender as ToolStripStatusLabel).Size.Width;
                int height = (sender as ToolStripStatusLabel).Size.Height;
                rSBar = new Rectangle(0, 0, width, height);
            }
            catch
            {
                rSBar = clipRect;
            }
            return rSBar;
        }

        /// <summary>
        /// Fills the background, centres the text, then draws darker top/left and white
        /// bottom/right edges for a sunken bevel.
        /// </summary>
        private void DrawStatusBarButton(Graphics g, Rectangle r, Color c, Font f, string text)
        {
            SolidBrush bkgrBrush = new SolidBrush(c);
            g.FillRectangle(bkgrBrush, 0, 0, r.Right, r.Bottom);
            bkgrBrush.Dispose();

            SolidBrush textBrush = new SolidBrush(Color.Black);
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            g.DrawString(text, f, textBrush, r, stringFormat);
            textBrush.Dispose();
            stringFormat.Dispose();

            Pen p = new Pen(colorTL);
            g.DrawLine(p, 0, 0, r.Right, 0);
            g.DrawLine(p, 0, 0, 0, r.Bottom);
            p.Dispose();

            p = new Pen(colorRB);
            // Right and Bottom lie one pixel past the cell, hence the -1 for the last visible row
            // and column.
            g.DrawLine(p, r.Right - 1, r.Bottom - 1, 0, r.Bottom - 1);
            g.DrawLine(p, r.Right - 1, r.Bottom - 1, r.Right - 1, 0);                        
            p.Dispose();
        }

        #endregion

        #endregion
        
        /// <summary>
        /// Refresh repaints at once, because the caller may be inside a loop that does not return
        /// to the message loop.
        /// </summary>
        private void UpdateStatus(string description)
        {
            tsLabel.Text = description;
            statusStrip.Refresh();
        }

        /// <summary>
        /// Only cmdNo is used; it must lie within the Minimum and Maximum set in
        /// SetBootLoaderDownload.
        /// </summary>
        private void UpdateProgressBar(int cmdNo, int totalCmdCount)
        {
            pbDownload.Value = cmdNo;
        }

        /// <summary>
        /// HRESULT convention: zero or positive is success.
        /// </summary>
        public static bool SUCCEEDED(int hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// True when the READ bit is set in the data-in mode flags.
        /// </summary>
        private bool CheckReadByte(int mode)
        {            
            if ((mode & TypeDataIn.READ) != 0x00) return true; else return false;
        }

        /// <summary>
        /// Treats each dataOut byte of a finished I2C command as an acknowledge flag, 0 meaning
        /// NACK: byte 0 for the address, the rest for written data. Returns false for the final
        /// command (cmdNo equals totalCmdCount). For mode "S" the direction comes from the last
        /// dataIn entry; the address is formed as an 8-bit value, e.g. 0x50 gives "a1" for a read
        /// and "a0" for a write.
        /// </summary>
        bool IsNACKED(CmdInfo cmdInfo, out string strNACKedInfo)        
        {
            strNACKedInfo = "";
            if (totalCmdCount==cmdNo) return false;
            string Mode = "";
            string Address = "";
            int iAddress = 0;
            bool Reading = false;
            iAddress =((cmdInfo as CommandInfoI2C)).Address;
            Mode =((cmdInfo as CommandInfoI2C)).Mode;
            if (Mode.ToUpper() == "S")
            {
                if (CheckReadByte((((cmdInfo as CommandInfoI2C))).dataIn[(((cmdInfo as CommandInfoI2C))).dataIn.Count- 1].mode))
                {
                    Address = Convert.ToString((iAddress << 1) + 1, 16);
                    Reading = true;
                }
                else
                {
                    Address = Convert.ToString((iAddress << 1), 16);
                    Reading = false;
                }
            }
            else Address = Convert.ToString(iAddress, 16);

            // check address NACK
            if ((Mode.ToUpper() == "S" && Reading)||(Mode.ToUpper() == "R"))
            {
                if ((((cmdInfo as CommandInfoI2C))).dataOut[0] == 0x00)
                {
                    strNACKedInfo = "Device NACKed address byte";
                return true;
                }
            }

            // For writes the address byte and then each data byte must be acknowledged.
            if ((Mode.ToUpper() == "S" && (!Reading)) || (Mode.ToUpper() == "W")) 
            {
                if ((((cmdInfo as CommandInfoI2C))).dataOut[0] == 0x00)
                {
                    strNACKedInfo = "Device NACKed address byte";
                    return true;
                } 
            
                // check write NACK                        
                for (int i = 1; i < (((cmdInfo as CommandInfoI2C))).dataOut.Length; i++)
                {
                    if ((((cmdInfo as CommandInfoI2C))).dataOut[i] == 0x00)
                    {
                        strNACKedInfo = "Device NACKed data byte";
                        return true;
                    } 
                }
                
            }
            strNACKedInfo = "";
            return false;
        }

        #region --- CScriptEngine initializations ---

        /// <summary>
        /// Errors are not recorded here; failing results are handled in ExecutionDone.
        /// </summary>
        public void AppendError(int hr, string str)
        {
        }

        /// <summary>
        /// The engine may call from another thread; Invoke runs the handler on the UI thread and
        /// waits for it.
        /// </summary>
        public void AppendCommand(CmdInfo cmdInfo)
        {
            if (InvokeRequired)
                Invoke(new UpdateFormDelegate(_AppendCommand), new object[] { cmdInfo });
            else
                _AppendCommand(cmdInfo);

        }

        public void ExecutionDone(int hr, string strError)
        {            
            if (InvokeRequired)
                Invoke(new ExecutionDoneDelegate(_ExecutionDone), new object[] { hr, strError });
            else
                _ExecutionDone(hr, strError);
        }
        
        /// <summary>
        /// Processes pending UI messages first, then stores hr in the engine so GetUIStatus turns
        /// it into the PASS or FAIL icon. "SUCCEEDED" is shown only after the last command. Any
        /// negative hr sets aborted, except -100 while NACKED, which shows the NACK text; the
        /// download loop also stops on NACKED.
        /// </summary>
        private void _ExecutionDone(int hr, string strError) 
        {            
            Application.DoEvents();
            
            ScriptEngine.SetLastResult(hr);

            if (SUCCEEDED(hr))
            {
                if (cmdNo==totalCmdCount)
                    UpdateStatus("SUCCEEDED");
            }
            else
            {
                if (hr == -100 && NACKED) UpdateStatus(strNACKedInfo);
                else if (hr == -100) { UpdateStatus(strError); aborted = true; }
                else { UpdateStatus(strError); aborted = true; }                        
            }
        }

        #endregion

        private void buttonFName_Click(object sender, EventArgs e)
        {
            if (openBootloaderDialog.ShowDialog() == DialogResult.OK)
                SetBLFileName(openBootloaderDialog.FileName);
        }

        /// <summary>
        /// Same cleanup as ReleaseBL, for when the form itself is closed.
        /// </summary>
        private void I2CBLForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            TimerUpdateStatus.Stop();
            busy = false;         
            if (rbOff.Checked) cbPrevIndex = cbAddress.SelectedIndex;
        }

        private delegate void UpdateFormDelegate(CmdInfo cmdInfo);

        private delegate void ExecutionDoneDelegate(int hr, string strError);

        public void SetBusyBLState(bool mode)
        {
            busy = mode;
        }

        /// <summary>
        /// Fails when the port is closed or GetPower fails (the port's error text is returned); a
        /// zero power reading passes only when externaly is set.
        /// </summary>
        private bool CheckDeviceSettings(out string strError)
        {
            strError = "";
            if (!Port.IsPortOpen())
            {
                strError = "Port is not opened!";
                return false;
            }
            int power;            
            int hr = m_port.GetPower(out power, out strError);
            if (!SUCCEEDED(hr)) return false;
            if ((power == 0)&&(!externaly))
            {
                strError = "Power is not detected on the active port!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits on '\n' and turns '\r' into a space; text ending in a newline yields an empty
        /// last entry, which is still counted as a command.
        /// </summary>
        private List<string> GetCommandsList(string script)
        {
            string[] arr = script.Split(new char[] { '\n' });
            
            List<string> lst = new List<string>();
            for (int i = 0; i < arr.Length; i++)
            {
                lst.Add(arr[i].Replace('\r', ' '));
            }
            return lst;
        }

        /// <summary>
        /// Shows "Scanning..." during the port call and clears it afterwards; on failure devices
        /// stays null and false is returned.
        /// </summary>
        private bool GetDeviceList(out byte[] devices, out string strError)
        {
            bool bRes = false;
            devices = null;

            UpdateStatus("Scanning...");

            object oDevices;
            int hr = m_port.I2C_GetDeviceList(out oDevices, out strError);

            if (!SUCCEEDED(hr))
                bRes = false;
            else
            {
                devices = oDevices as byte[];
                bRes = true;
            }

            UpdateStatus("");
            return bRes;
        }

        /// <summary>
        /// Returns -1 for no devices, 0 for exactly one, -2 for several; a failed scan is reported
        /// the same as no devices.
        /// </summary>
        private int ScanningDevices(out byte[] devices)
        {
            devices = null;
            string strError = "";
           
            GetDeviceList(out devices, out strError);

            if (devices == null || devices.Length == 0)
            {
                devices = null;
                return -1;
            }

            if (devices.Length == 1)
                return 0;

            return -2;
        }

        /// <summary>
        /// With several devices the list is filled with their addresses in upper-case hex (0x0a
        /// becomes "a", "0a", "0A"), the first entry is selected and fAutoDetect is cleared. With
        /// exactly one device its address is returned and listed.
        /// </summary>
        private int AutoDetection(out byte address, out string strError)
        {
            address = 0;
            byte[] devices = null;
            strError = "";
            
            int res = ScanningDevices(out devices);
            if (!SUCCEEDED(res))
            {
                if (res == -1)
                    strError = "No one devices found!";

                if (res == -2)
                {
                    strError = "More then one devices found!" + "\r\nChoose device from the list.";
                    cbAddress.Items.Clear();
                    for (int i = 0; i < devices.Length; i++)
                        cbAddress.Items.Add(Convert.ToString(devices[i], 16).PadLeft(2, '0').ToUpper());
                    cbAddress.SelectedIndex = 0;
                    cbAddress.Enabled = true;
                    fAutoDetect = false;
                }
            }
            else
            {
                address = devices[0];
                cbAddress.Items.Clear();
                for (int i = 0; i < devices.Length; i++)
                    cbAddress.Items.Add(Convert.ToString(devices[i], 16).PadLeft(2, '0').ToUpper());
                cbAddress.SelectedIndex = 0;
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// Takes a fresh snapshot, then applies it if it changed.
        /// </summary>
        private void RefreshControls()
        {            
            GetUIStatus();
            UpdateControls();            
        }

        /// <summary>
        /// The interactive path shows message boxes; the return code is not needed because errors
        /// are already displayed.
        /// </summary>
        private void bDownload_Click(object sender, EventArgs e)
        {            
            int res = SetBootLoaderDownload(true, out string strError);
            
        }
        

        /// <summary>
        /// Switching to Off rebuilds the full address list and restores the last manual choice.
        /// </summary>
        private void rbOff_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOff.Checked)
            {
                fAutoDetect = true;
                LoadAddresses();
                cbAddress.SelectedIndex = cbPrevIndex;                
            }
        }

        /// <summary>
        /// Switching to On saves the manual selection (0 if none) and clears the list so the next
        /// download rescans.
        /// </summary>
        private void rbOn_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOn.Checked)
            {
                fAutoDetect = true;
                fChange = false;
                cbAddress.Enabled = false;
                 
                cbPrevIndex = cbAddress.SelectedIndex;
                if (cbPrevIndex == -1) cbPrevIndex = 0;
                cbAddress.Items.Clear();                
            }
        }        

        /// <summary>
        /// Returns 0 on success or after an abort request, -1 when the device check fails, -2 when
        /// no device is found, -3 when several are found, -4 when conversion fails and -5 after a
        /// NACK or abort. state true shows message boxes.
        /// </summary>
        private int SetBootLoaderDownload(bool state, out string strError)
        {
            bool fError = false;
            strError = "";
            fChange = false;

            DLD2IICConverter dldConverter = new DLD2IICConverter();            
            if (!CheckDeviceSettings(out strError))            
            {
                if (state) MessageBox.Show(strError, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (-1);
            }

            // The loop below pumps messages, so a Download click while busy re-enters here; enumSB
            // is BUSY then, so the click stops the engine instead of starting a second download.
            if (enumSB == enumStatusBar.BUSY)
            {
                AbortBL();
            }
            else
            {
                byte baseAddress = 0;                
                if (rbOn.Checked)
                {
                    // After AutoDetection found several devices, the chosen entry is parsed as
                    // hex, e.g. "0A" gives 10.
                    if (!fAutoDetect) baseAddress = byte.Parse(cbAddress.Items[cbAddress.SelectedIndex].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                    else
                    {
                        int result = AutoDetection(out baseAddress, out strError);
                        if (!SUCCEEDED(result))
                        {
                            // Remaps -1 to -2 and -2 to -3 so callers can tell them apart from the
                            // device-check failure -1.
                            if (result == -1)
                            {
                                if (state) MessageBox.Show(strError, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                result = -2;
                            }
                            else if (result == -2)
                            {
                                if (state) MessageBox.Show(strError, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                result = -3;
                            }                            
                            return result;
                        }
                    }
                }
                else
                {
                    // In manual mode the selected text is parsed as hex; the index equals the
                    // address.
                    baseAddress = byte.Parse(cbAddress.Items[cbAddress.SelectedIndex].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                tsLabel.Text = "";                
                string fileName = labelFPath.Text;
                string strScript = "";

                if (!dldConverter.ConvertDLDToIICScript(baseAddress, GetBootloaderType(), fileName, out strScript, out strError))
                {
                    if (state) MessageBox.Show(strError, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return (-4);
                }

                List<string> commandsList = GetCommandsList(strScript);

                cmdNo = 0;                
                totalCmdCount = commandsList.Count;                
                NACKED = false;
                aborted = false;

                // Value is reset before Maximum so a smaller new total cannot leave the old value
                // out of range.
                pbDownload.Value = 0;
                pbDownload.Minimum = 0;
                pbDownload.Maximum = totalCmdCount;

                // Marked busy before the loop so inputs are disabled and Close is grayed during
                // the transfer.
                SetBusyBLState(true);
                RefreshControls();                
                // Each line is run on its own; while the engine is busy the UI keeps pumping
                // messages, so the timer, engine callbacks and an Abort click are still handled.
                while ((cmdNo < totalCmdCount) && !aborted && !NACKED)
                {
                    RunResult cmdRes = ScriptEngine.RunScript(commandsList[cmdNo], 1, 0);                    
                    // A -2 result makes the loop decrement both counters and shrink the progress
                    // maximum, removing the line from the total, e.g. 100 lines with one rejected
                    // gives a maximum of 99.
                    if (cmdRes.result != -2)
                    {
                        while (ScriptEngine.IsBusy())
                        {
                            Application.DoEvents();
                        }
                    }
                    else 
                    {
                        cmdNo--;
                        totalCmdCount--;
                        pbDownload.Maximum = totalCmdCount;
                    }                    
                }
                if (NACKED || aborted) fError = true;
                SetBusyBLState(false);
                RefreshControls();
            }
            // Set after every attempt so the address list stays usable, e.g. to choose among
            // detected devices.
            fChange = true;
            Application.DoEvents();
            if (fError)
            {
                strError = "Cann't upgrade firmware of I2C device!";
                return (-5);
            }
            return 0;
        }

        //--------------------------------------
        // Virtual bootloader
        //--------------------------------------
        public int InitBootLoader()
        {            
            // Same start-up as the form's Load event, for callers that drive the bootloader
            // without showing it.
            InitBL();
            return 0;
        }

        /// <summary>
        /// Stops the status timer and keeps the manual address selection, as FormClosed does.
        /// </summary>
        public int ReleaseBL()
        {
            TimerUpdateStatus.Stop();
            busy = false;
            if (rbOff.Checked) cbPrevIndex = cbAddress.SelectedIndex;
            return 0;
        }

        /// <summary>
        /// Call after InitBootLoader, since InitBL overwrites the path label.
        /// </summary>
        public int SetBLFileName(string Name)
        {
            labelFPath.Text = Name;
            return 0;
        }

        /// <summary>
        /// true selects On and false selects Off, which runs the matching CheckedChanged handler.
        /// </summary>
        public int SetBLAutodetection(bool state)
        {
            if (state) rbOn.Checked = true;
            else if (!state) rbOff.Checked = true;
            else rbOn.Checked = true;
            return 0;
        }

        /// <summary>
        /// Sets the list text as two upper-case hex digits, e.g. 42 becomes "2A".
        /// </summary>
        public int SetBLAddress(byte address)
        {
            if ((address < 0)||(address>127)) return -1;            
            cbAddress.Text=address.ToString("X").PadLeft(2,'0');
            return 0;
        }

        /// <summary>
        /// Non-interactive: no message boxes, only the return code and strError.
        /// </summary>
        public int SetBLDownload(out string strError)
        {
            return SetBootLoaderDownload(false, out strError);
        }

        /// <summary>
        /// Copies the current list: all 128 addresses in manual mode, the detected ones after a
        /// scan, or none after switching to On.
        /// </summary>
        public int GetBLDevices(out string[] devices)
        {           
            devices = new string[cbAddress.Items.Count];
            for (int i = 0; i < devices.Length; i++) devices[i] = cbAddress.Items[i].ToString();
            return 0;
        }

        /// <summary>
        /// Only stops the engine; its final result arrives through ExecutionDone.
        /// </summary>
        public int AbortBL()
        {                                    
            ScriptEngine.Stop();
            return 0;
        }
                
        #region--- Help Table ---

        /// <summary>
        /// Binds F1 help for the form to a topic in the compiled help file.
        /// </summary>
        public void InitHelpTable()
        {
            hpI2CBootldr.HelpNamespace = "HelpFile.chm";
            hpI2CBootldr.SetHelpKeyword(this, "Interface/I2C_Bootloader.htm");
            hpI2CBootldr.SetHelpNavigator(this, HelpNavigator.Topic);
        }
        #endregion
    }
}
