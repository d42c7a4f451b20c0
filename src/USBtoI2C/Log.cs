/*
 * Shows the results of commands run against an I2C/SPI adapter in one of three modes, using a text
 * box, a data table, a line chart and a flags chart. In SINGLE mode each command is written
 * straight to the text box on the window's thread. In REPEAT and TOFILE mode, callers enqueue
 * cloned commands under a mutex, and a 100 ms WinForms timer swaps the queues and pumps each
 * batch. REPEAT batches become transcript lines, decoded variables, table rows, chart points and
 * flag marks. TOFILE batches are only copied into FileModeData until ExecutionDone calls
 * ShowCollectedData, which turns them into a hex dump, a saved file and table rows. The Set*
 * methods must supply the controls, configuration and actions first, and ScanningRate turns
 * performance-counter ticks into samples per second for the status strip.
 */
namespace USBtoI2C
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using I2C_ScriptEngine;
    using PortLibrary;
    using System.IO;
    using System.Runtime.Remoting;

    [ComVisible(false)]
    public partial class Log : ILogCustom, ILog
    {
        /// <summary>
        /// Holds the table rows (dt) and their X values (dtX); addRecords replaces it with a new
        /// instance, so callers of GetCollData should fetch it again after a table reset.
        /// </summary>
        private CollectedData collData = new CollectedData();

        /// <summary>
        /// Counts transactions pumped per timer tick and converts them to samples per second using
        /// QueryPerformanceCounter ticks divided by QueryPerformanceFrequency.
        /// </summary>
        class ScanningRate
        {            
            /// <summary>
            /// samples and timeCount cover the current window that GetCurrentRate reports and
            /// resets; totalSamples runs from the last InitRateMeater.
            /// </summary>
            public uint samples;
            public uint timeCount;
            public uint totalSamples;
            public ScanningRate()
            {
                samples    = 0;
                timeCount  = 0;
                totalSamples   = 0;
                startTick      = 0;
                StartUpTick    = 0;
            }

            /// <summary>
            /// startTick marks the start of the current window and StartUpTick the start of the
            /// whole run; tickFrequency is counter ticks per second and stays zero until
            /// InitRateMeater sets it.
            /// </summary>
            public long startTick;
            public long tickFrequency;
            public long StartUpTick;

            /// <summary>
            /// Samples per second since InitRateMeater: with totalSamples 5000, tickFrequency
            /// 10000000 and 25000000 ticks elapsed, 5000 * 10000000 / 25000000 gives 2000.
            /// </summary>
            public long GetAvarageRate()
            {
                long Tmp = 0;

                QueryPerformanceCounter(ref Tmp);
                
                // The cast makes the multiplication run in long, so totalSamples * tickFrequency
                // does not wrap in uint arithmetic before the division.
                long Val = (long)totalSamples * tickFrequency / (Tmp - StartUpTick);
                
                return Val;
            }
            
            /// <summary>
            /// Applies the same formula to the current window only, then zeroes samples and
            /// timeCount and restarts the window at the current tick, so each call measures only
            /// what arrived since the previous call.
            /// </summary>
            public long GetCurrentRate()
            {
                long Tmp = 0;

                QueryPerformanceCounter(ref Tmp);
                   
                long Val = (long)samples * tickFrequency / (Tmp - startTick);

                timeCount = 0;
                samples   = 0;
                
                QueryPerformanceCounter(ref startTick);
                
                return Val;
            }

            /// <summary>
            /// Called from SetMode: zeroes all counts, reads the counter frequency and makes the
            /// window start and the run start the same tick.
            /// </summary>
            public void  InitRateMeater()
            {
                samples   = 0;
                timeCount = 0;
                totalSamples  = 0;

                QueryPerformanceCounter(ref startTick);
                QueryPerformanceFrequency(out tickFrequency);

                StartUpTick = startTick;
            }
            
            /// <summary>
            /// Called once per pump with the batch's transaction count (zero when the queue was
            /// empty), so timeCount counts pumps while samples and totalSamples add up
            /// transactions.
            /// </summary>
            public void RateMeaterUpdateCount(UInt32 Count)
            {
                timeCount++;
                samples       += Count;
                totalSamples  += Count;
            }
        }

        ScanningRate rateMeter = new ScanningRate();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool QueryPerformanceCounter(ref long lPerformanceCounter);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool QueryPerformanceFrequency(out long frequency);
        [DllImport("kernel32.dll")]
        public static extern UInt32 GetTickCount();

        /// <summary>
        /// Guards queueCommandsSource and the queue swap between the thread calling AppendCommand
        /// and the timer handler; queueCommandsDest is drained after the swap, outside the lock.
        /// </summary>
        private System.Threading.Mutex mutex = new System.Threading.Mutex();

        private DataTable dTable = new DataTable();

        /// <summary>
        /// Starts in NONE mode with the 100 ms WinForms timer already enabled, so Tick runs on the
        /// thread owning the message loop from construction on; the two queues are swapped on each
        /// tick rather than copied.
        /// </summary>
        public Log()
        {
            FileModeData = new ToFileMode();
            logMode      = LogMode.NONE;

            TimerUpdateLogs = new System.Windows.Forms.Timer();
            TimerUpdateLogs.Enabled  = true;
            TimerUpdateLogs.Interval = 100;
            TimerUpdateLogs.Tick += new EventHandler(TimerUpdateLogsOutput);

            queueCommandsSource = new Queue<CmdInfo>();
            queueCommandsDest   = new Queue<CmdInfo>();
        }

        #region Control

        /// <summary>
        /// Sender is the control whose InvokeRequired and Invoke the public methods use, and it is
        /// also cast to ICache for the save path, so it must be set before those methods are
        /// called.
        /// </summary>
        private Control Sender;
        private RichTextBox rtbOutput = null;
        private RichTextBox rtbDataCollector = null;
        private DataGridView dgvCollector = null;
        private Chart.ChartFlag tChart = null;

        private I2CBLForm i2CBLForm;
        private StatusStrip sslInfo;
        /// <summary>
        /// Collects the TOFILE records: a template command, raw dataOut copies and their time
        /// stamps.
        /// </summary>
        private ToFileMode FileModeData = null;
        /// <summary>
        /// Supplies chart settings (Packet, Scroll), variable and flag definitions and the decoded
        /// variable values.
        /// </summary>
        private ConfigData  g_VarStruct  = null;
        private LogMode logMode;
        int  AuxTableCount;

        private System.Windows.Forms.Label labelFV;

        private IActions actions = null;

        #endregion
        #region Delegates
        delegate void UpdateTextToLog(string text);
        delegate void UpdateStatusStrip(string text);
        delegate void UpdateFormDelegate(CmdInfo cmdInfo);
        delegate void ShowRepeatDataDelegate(CmdInfo cmdInfo, bool AddRowMode);
        delegate void UpdateDequeueQueueDelegate();
        delegate void ExecutionDoneDelegate(int hr, string strError);
        delegate void MoveCaretDelegate();
        delegate void ShowFileDataDelegate();
        delegate void ShowDataInTableDelegate(LogMode lMode);
        #endregion

        private System.Windows.Forms.Timer TimerUpdateLogs;
        /// <summary>
        /// Callers fill queueCommandsSource; the timer swaps it with queueCommandsDest, which the
        /// pump methods drain.
        /// </summary>
        private Queue<CmdInfo> queueCommandsSource;
        private Queue<CmdInfo> queueCommandsDest;

        /// <summary>
        /// After the swap, queueCommandsDest holds everything queued since the last tick and the
        /// old destination becomes the new source, so the lock is held only for the swap. Pumping
        /// then runs outside the lock while callers keep enqueueing. In REPEAT and TOFILE each pump
        /// adds one to timeCount, so the status line is refreshed when it reaches 20, about every
        /// two seconds at 100 ms, and GetCurrentRate resets it.
        /// </summary>
        private void TimerUpdateLogsOutput(object sender, EventArgs e)
        {
            mutex.WaitOne();

            Queue<CmdInfo> qSwap = queueCommandsDest;
            queueCommandsDest = queueCommandsSource;
            queueCommandsSource = qSwap;

            // Anything the previous pump left in the old destination queue, such as commands
            // queued while the mode was neither REPEAT nor TOFILE, is dropped here.
            queueCommandsSource.Clear();
            
            mutex.ReleaseMutex();

            if (logMode == LogMode.REPEAT || logMode == LogMode.TOFILE)
            {
                PumpingQueue();

                if (rateMeter.timeCount == 20)
                {
                   long rate =  rateMeter.GetCurrentRate(); 
                   UpdateStatusStripInfo("Ct="+rateMeter.totalSamples+" Rate="+rate+" smp/s"); 
                }
            }
            else
            {
                PumpingQueue();
            }
        }
        
        public partial class CLogOutput
        {
            public string[] strLog = new string[0x7530];
            private bool fFull = false;
            private int lastActiveLine = 0;
            private bool CurrentNewLine = false;

            /// <summary>
            /// Empties the buffer logically without clearing the array; lastActiveLine -1 makes
            /// GetAllLines and GetLastLines return zero lines.
            /// </summary>
            public void ClearLog()
            {
                fFull = false;
                lastActiveLine = -1;
                CurrentNewLine = true;
            }
            
            /// <summary>
            /// Keeps only the newest lines that fit: if lines has five more entries than strLog,
            /// the first five are skipped, then each remaining line is appended as a complete line.
            /// </summary>
            public void InitLog(string[] lines)
            {
                ClearLog();

                int iCount = lines.Length - strLog.Length;

                if (iCount < 0) iCount = 0;

                for (int i = iCount; i < lines.Length; i++)
                    AppendLine(lines[i], true);
            }

            /// <summary>
            /// Returns the lines oldest first: when wrapped, slots lastActiveLine+1 to the end come
            /// before slots 0 to lastActiveLine, so with lastActiveLine 2 the order is 3, 4, ...,
            /// last, 0, 1, 2.
            /// </summary>
            public void GetAllLines(out string[] lines)
            {
                lines = null;

                int Size = 0;

                if (fFull) Size = strLog.Length; else Size = lastActiveLine + 1;

                lines = new string[Size];

                int n = 0;

                if (fFull)
                {
                    for (int i = (lastActiveLine + 1); i < strLog.Length; i++)
                    {
                        lines[n] = strLog[i];
                        n++;
                    }
                }

                for (int i = 0; i <= lastActiveLine; i++)
                {
                    lines[n] = strLog[i];
                    n++;
                }
            }

            /// <summary>
            /// Copies the newest count lines, oldest first, filling the result from its end while
            /// walking strLog backwards with wraparound. Unwrapped with lastActiveLine 40 and count
            /// 100, it gives 41 lines, slots 0 to 40. Wrapped with lastActiveLine 10, slot 10 goes
            /// to lines[99], slot 0 to lines[89] and the last slot to lines[88].
            /// </summary>
            public void GetLastLines( int count, out string[] lines)
            {
                lines = null;
                
                int Size = 0;

                if (count > strLog.Length) count = strLog.Length;

                if (fFull) Size = count; else if (lastActiveLine + 1 - count < 0) Size = lastActiveLine + 1; else Size = count;

                int n = Size - 1;  
                int i = lastActiveLine;

                lines = new string[Size];

                while (n >= 0)
                {
                    lines[n] = strLog[i];
                    i--;  if (i < 0) i = strLog.Length - 1;
                    n--;
                }
            }
        }

        /// <summary>
        /// Persistent REPEAT transcript; ProcessQueue appends to it, and the text box is rebuilt
        /// from it rather than appended to.
        /// </summary>
        public CLogOutput clOutput = new CLogOutput();

        /// <summary>
        /// Timer-side pump: drains queueCommandsDest according to the current mode, and on an empty
        /// queue still records a zero-sample pump so timeCount advances on idle ticks.
        /// </summary>
        private void PumpingQueue()
        {
            if (queueCommandsDest.Count > 0)
            {
                if (logMode == LogMode.TOFILE) PumpingQueueToFile();
                if (logMode == LogMode.REPEAT) ProcessQueue();
            }
            else rateMeter.RateMeaterUpdateCount(0);
        }

        /// <summary>
        /// Pump used before results are displayed: REPEAT is chosen by the argument, but the TOFILE
        /// branch tests the logMode field. Unlike the timer pump, it runs ProcessQueue even on an
        /// empty queue, which still refreshes the flags label and the last 100 lines.
        /// </summary>
        public void PumpingQueue(LogMode lMode)
        {
        
            if (lMode == LogMode.REPEAT) ProcessQueue();
         
            if (logMode == LogMode.TOFILE) PumpingQueueToFile();
        }

        /// <summary>
        /// Adds the batch's transaction count to the rate meter and copies each CommandInfoVars
        /// into FileModeData; other command types are dequeued and dropped.
        /// </summary>
        public void  PumpingQueueToFile()
        {
            int TrnCount = GetTrnCount();
            
            rateMeter.RateMeaterUpdateCount((UInt32)TrnCount);
            
            while (queueCommandsDest.Count > 0)
            {
                CommandInfoVars cmdInfo = queueCommandsDest.Dequeue() as CommandInfoVars;
                
                if (cmdInfo == null) continue;

                // A failed transaction is reported once, the rest of the batch is discarded and
                // pumping stops, so nothing queued after the failure is collected.
                if (!cmdInfo.IsTransactionValid())
                {
                    _AppendTextToLine("Device NACKs address byte \r\n");
                    queueCommandsDest.Clear();
                    _MoveCaret();
                    return;
                }
                
                CollectData(cmdInfo);
            }
        }

        /// <summary>
        /// REPEAT pump: concatenates result text until a command flagged NewLine closes the line,
        /// stores each line in clOutput, and decodes successful CommandInfoVars into variables,
        /// table, charts and flags. Chart repainting is held off for the batch and done once by
        /// Invalidate.
        /// </summary>
        private void ProcessQueue()
        {
            int TrnCount = GetTrnCount();
            
            rateMeter.RateMeaterUpdateCount((UInt32)TrnCount);
            
            String strResult = "";

            String strLine = "";

            bool fSucceeded = false;

            tChart.AutoRepaint = false;

            CmdInfo cmdInfo;

            while (queueCommandsDest.Count > 0)
            {
                cmdInfo = queueCommandsDest.Dequeue();
                
                fSucceeded = GetCmdResult(cmdInfo, out strResult);

                strLine += strResult;

                if (cmdInfo.NewLine)
                {
                    clOutput.AppendLine(strLine, cmdInfo.NewLine);

                    strLine = "";
                }

                // The last command's unterminated text is still stored, with NewLine false passed
                // as the second argument of AppendLine.
                if (queueCommandsDest.Count == 0)
                { 
                    if (!cmdInfo.NewLine) clOutput.AppendLine(strLine, cmdInfo.NewLine);
                }

                // Commands that are not CommandInfoVars contribute text only.
                if ((cmdInfo as CommandInfoVars) == null) continue;

                if (fSucceeded)
                    ProcessVarsCommand(cmdInfo as CommandInfoVars, ref sb);
            }

            tChart.AutoRepaint = true;

            tChart.Invalidate();

            // sb holds the flag marks from the last plotted packet and is unchanged when this
            // batch plotted none.
            labelFV.Text = sb.ToString();

            string[] strz = null;

            // During a run only the newest 100 lines are put in the box; ShowCollectedData shows
            // the whole transcript at the end.
            clOutput.GetLastLines(100, out strz);

            rtbOutput.Lines = strz;

            ScrollToCaret();
        }   
        /// <summary>
        /// Counts variable-bearing commands since the last plotted packet; reset by
        /// ProcessVarsCommand and SetMode.
        /// </summary>
        int  cmdCount = 0;
    
        /// <summary>
        /// Sums GetTrnCount over queueCommandsDest, skipping null entries; both pumps call it
        /// before draining, so it covers the whole batch.
        /// </summary>
        private int GetTrnCount()
        {
            int i = 0;
            
            foreach (CmdInfo cmd in queueCommandsDest)
            {
                if(cmd != null) i+= cmd.GetTrnCount();
            }

            return i;
        }
        
        /// <summary>
        /// Flag marks shown in labelFV, rebuilt by ProcessVarsCommand.
        /// </summary>
        StringBuilder sb = new StringBuilder("");

        /// <summary>
        /// Only every Packet-th command that carries variables is decoded and plotted: with Packet
        /// 3 the first two are only counted, the third is shown, and cmdCount restarts. Each
        /// parameter stores dataOut[VarPos] as byte ByteIndex of variable VarIndex.
        /// </summary>
        private void ProcessVarsCommand(CommandInfoVars cmdInfo, ref StringBuilder sb)
        {
            if (cmdInfo.VarParams.Count != 0) cmdCount++;

            if ((cmdCount == g_VarStruct.ChartSettingsStruct.Packet || g_VarStruct.ChartSettingsStruct.Packet == 1) && cmdInfo.VarParams.Count != 0)
            {
    
                for (int i = 0; i < cmdInfo.VarParams.Count; i++)
                    g_VarStruct.SetVariable(cmdInfo.VarParams[i].VarIndex, cmdInfo.VarParams[i].ByteIndex, cmdInfo.dataOut[cmdInfo.VarParams[i].VarPos]);

                // When Packet is greater than one, the time stamp is replaced by the running
                // packet number in counter, so the X axis counts plotted packets.
                if (g_VarStruct.ChartSettingsStruct.Packet > 1)
                {
                    counter++;
                    cmdInfo.timeStamp = counter;
                }
                
                _ShowInTableAndChart(cmdInfo, true);
                _ShowInFlagsChart(cmdInfo);

                // Scroll caps the points per series: with Scroll 500 and 503 points, the oldest 3
                // are removed from both the value and flag series, while Scroll 0 keeps
                // everything.
                int z = tChart.GetPointCountMax();

                if (z > g_VarStruct.ChartSettingsStruct.Scroll && g_VarStruct.ChartSettingsStruct.Scroll != 0)
                {
                    tChart.DelAllSeries(z - g_VarStruct.ChartSettingsStruct.Scroll);
                    tChart.Flag_DelAllSeries(z - g_VarStruct.ChartSettingsStruct.Scroll);
                }

                // The flags line is a fixed run of spaces with flag j marked at column j*5+1, so
                // flag 0 is at column 1 and flag 2 at column 11; the length of that run bounds how
                // many flags can be marked.
                int pos                          = 0;
                sb.Remove(0, sb.Length);
                sb.Append("                                                                              ");

                for(int j=0; j <g_VarStruct.FlagsSettings.Count; j++)
                {
                    pos = j*5 + 1;

                    if (g_VarStruct.GetFlagValue(j)) sb[pos] = 'X'; else sb[pos] = ' ';
                }

                cmdCount = 0;
            }
        }

        /// <summary>
        /// Puts the caret at the end so the newest text is visible.
        /// </summary>
        private void ScrollToCaret()
        {
            rtbOutput.SelectionStart = rtbOutput.TextLength;
            rtbOutput.ScrollToCaret();    

        }

        public void SetSyncObject(Control Sender)
        {
            this.Sender = Sender;
        }

        public void SetTextLog(RichTextBox rtbOutput)
        {
            this.rtbOutput = rtbOutput;
        }

        public void SetFileLog(RichTextBox rtbDataCollector)
        {
            this.rtbDataCollector = rtbDataCollector;
        }
        public void SetTableLog(DataGridView dgvCollector)
        {
            this.dgvCollector = dgvCollector;
        }
        public void SetChartLog(Chart.ChartFlag tChart)
        {
            this.tChart = tChart;
        }

        public void SetStatusInfo(StatusStrip sslInfo)
        {
            this.sslInfo = sslInfo;
        }
        public void  SetGVarStruct(ConfigData g_VarStruct)
        {
            this.g_VarStruct = g_VarStruct;
        }

        public void SetBLForm(I2CBLForm i2CBLForm)
        {
            this.i2CBLForm = i2CBLForm;
        }

        public void  SetLFlags(Label labelFV)
        {
            this.labelFV = labelFV;
        }

        public void SetIActions(IActions actions)
        {
            this.actions = actions;
        }
        
        public Control GetSender()
        {
            return Sender;
        }

        public int GetTableRowsCount()
        {
            // Counts grid rows, whereas GetDataTableRowsCount counts rows in collData.dt, which
            // the grid shows only after _ShowDataInTable binds it.
            return dgvCollector.Rows.Count;
        }

        public int GetDataTableRowsCount()
        {
            return collData.dt.Rows.Count;
        }

        #region Execute Commands and append to Log
        /// <summary>
        /// Takes the text from the command itself and applies side effects for VCC and SPEED
        /// commands through actions. Any type not listed yields false and the Unknown command text,
        /// replacing the command's own text.
        /// </summary>
        private bool GetCmdResult(CmdInfo cmdInfo, out String strResult)
        {
            bool Result = cmdInfo.GetCmdResult(out strResult);

            switch (cmdInfo.GetCmdType())
            {
                
                case enumCmdType.CMD_START:
                    break;
                
                
                case enumCmdType.CMD_RESTART:
                    break;

                case enumCmdType.CMD_VCC: 
                    SetVoltageSource(cmdInfo as CommandInfoVcc);
                    break;
                
                case enumCmdType.CMD_SPEED:
                    SetSpeed(cmdInfo as CommandInfoSpeed);
                    break;
                
                case enumCmdType.CMD_STOP:
                    break;

                case enumCmdType.CMD_RESET:
                case enumCmdType.I2C:
                case enumCmdType.SPI:
                case enumCmdType.RX8:
                    break;

                default:
                    Result = false;
                    strResult        = "Unknown command!";
                    break;
            }

            return Result;
        }

        /// <summary>
        /// Maps the script's voltage choice to the adapter action, with VCC_OFF triggering no
        /// action; returns whether the command's m_hr is non-negative, independent of the action.
        /// </summary>
        private bool SetVoltageSource(CommandInfoVcc cmdInfo)
        {
            switch (cmdInfo.vcc)
            {
                case enumVcc.VCC_30: actions.actSetVoltageSource(enum_Voltages.Voltages_30V); break;
                case enumVcc.VCC_33: actions.actSetVoltageSource(enum_Voltages.Voltages_33V); break;
                case enumVcc.VCC_50: actions.actSetVoltageSource(enum_Voltages.Voltages_50V); break;
                case enumVcc.VCC_51: actions.actSetVoltageSource(enum_Voltages.Voltages_5V  ); break;
                case enumVcc.VCC_OFF: break;
            }

            return SUCCEEDED(cmdInfo.m_hr);
        }

        /// <summary>
        /// Same pattern for the bus speed; a speed other than the three listed triggers no action.
        /// </summary>
        private bool SetSpeed(CommandInfoSpeed cmdInfo)
        {
           
            switch (cmdInfo.speed)
            {
                case enumSpeed.SPEED_100kHz: actions.actSetI2CSpeed(enum_I2CSpeed.I2CSpeed_100KHz); break;
                case enumSpeed.SPEED_400kHz: actions.actSetI2CSpeed(enum_I2CSpeed.I2CSpeed_400KHz); break;
                case enumSpeed.SPEED_1MHz: actions.actSetI2CSpeed(enum_I2CSpeed.I2CSpeed_1MHz); break;
            }

            return SUCCEEDED(cmdInfo.m_hr);
        }

        #endregion

        #region General Logs functions
        /// <summary>
        /// Rebuilds the table layout for the active variables. It replaces collData and gives the
        /// grid a # column plus one column per variable, or one blank column when none are active.
        /// It gives dt an auto-incrementing Int32 # column plus one column per variable, named
        /// after it.
        /// </summary>
        public void addRecords()
        {
            int[] indexes = null;
            int variablesCount = g_VarStruct.GetActiveVarsCount();

            g_VarStruct.GetIndexTable(ref indexes);

            bool empty_list;

            if (variablesCount == 0)
            {
                // With no active variables one placeholder column is still created.
                variablesCount = 1;
                empty_list   = true;
            }
            else
                empty_list = false;

            collData = new CollectedData();

            dgvCollector.Columns.Clear();

            dgvCollector.DataSource = null;

            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(1);
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvCollector.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;

            dgvCollector.AllowUserToAddRows = false;
            dgvCollector.Columns.Add(new DataGridViewTextBoxColumn());
            dgvCollector.Columns[0].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dgvCollector.Columns[0].Name = "ColNumber";
            dgvCollector.Columns[0].HeaderText = "#";

            dgvCollector.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvCollector.Columns[0].Width = 40;
            dgvCollector.Columns[0].MinimumWidth = 30;
            dgvCollector.Columns[0].DefaultCellStyle.BackColor = ColorTranslator.FromHtml("#ECE9D8");

            collData.dt.Columns.Clear();
            collData.dt.Rows.Clear();
            // AutoIncrement numbers added rows 0, 1, 2, ..., so rows added with Rows.Add() need no
            // explicit number.
            collData.dt.Columns.Add(new DataColumn("#", System.Type.GetType("System.Int32")));
            collData.dt.Columns[0].AutoIncrement = true;
            collData.dt.Columns[0].AutoIncrementSeed = 0;
            collData.dt.Columns[0].AutoIncrementStep = 1;

            for (int i = 1; i <= variablesCount; i++)
            {
                dgvCollector.Columns.Add(new DataGridViewTextBoxColumn());
                dgvCollector.Columns[i].CellTemplate.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                dgvCollector.Columns[i].Name = "Col" + i;

                if (variablesCount == 1 && empty_list == true)
                {
                    dgvCollector.Columns[i].HeaderText = "";
                    dgvCollector.Columns[i].Width = 70;
                }
                else
                {
                    // indexes maps grid column i to a VarSettings entry at position i-1, because
                    // column 0 is the # column.
                    dgvCollector.Columns[i].HeaderText = g_VarStruct.VarSettings[indexes[i - 1]].VariableName;
                    dgvCollector.Columns[i].Width = 80;
                }

                dgvCollector.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvCollector.Columns[i].MinimumWidth = 30;

                // When the first index entry is -1, dt gets no data columns, while the grid still
                // gets its placeholder.
                if (indexes[0] != -1) 
                   collData.dt.Columns.Add(g_VarStruct.VarSettings[indexes[i - 1]].VariableName);
            }
        }
        
        /// <summary>
        /// SINGLE-mode write: a NewLine command ends with a line break via _AppendTextToLog,
        /// otherwise its text continues the current line; the caret then moves to the end.
        /// </summary>
        private void _AppendCmd(CmdInfo cmdInfo)
        {
            String res = "";
            String strResult = "";


            GetCmdResult(cmdInfo, out strResult);
            res  += strResult;

            if (cmdInfo.NewLine)  
                _AppendTextToLog(res);     
            else             
                _AppendTextToLine(res);

            rtbOutput.SelectionStart = rtbOutput.TextLength;
            rtbOutput.ScrollToCaret();
        }

        /// <summary>
        /// Routes the cloned command by mode: SINGLE writes at once, REPEAT and TOFILE enqueue
        /// under the mutex, and NONE drops it.
        /// </summary>
        private void _AppendCommand(CmdInfo cmdInfo)
        {
            if (logMode == LogMode.SINGLE)
            {
                _AppendCmd(cmdInfo);
            }
            else
            {
                if (logMode == LogMode.REPEAT || logMode == LogMode.TOFILE)
                {
                    mutex.WaitOne();

                    // When more than 2000 commands are waiting, the oldest is dropped first, so at
                    // most 2001 are queued between ticks.
                    if (queueCommandsSource.Count > 2000)  
                        queueCommandsSource.Dequeue();
                    

                    queueCommandsSource.Enqueue(cmdInfo);
                    
                    mutex.ReleaseMutex();
                }              
            }
        }

        /// <summary>
        /// The clone, not the caller's object, is what gets written or queued. Queued modes enqueue
        /// on the calling thread and rely on the mutex.
        /// </summary>
        public void AppendCommand(CmdInfo cmdInfo)
        {
            CmdInfo clonedCmdInfo = new CmdInfo();
            cmdInfo.Clone(out clonedCmdInfo);
            if (logMode == LogMode.SINGLE && Sender.InvokeRequired) // the transcript is written on the window's thread
                Sender.Invoke(new Action<CmdInfo>(_AppendCommand), clonedCmdInfo);
            else
                _AppendCommand(clonedCmdInfo);
        }

        /// <summary>
        /// Invoke waits for the window thread, so the caller blocks until the status text is set.
        /// </summary>
        public void UpdateStatusStripInfo(string text)
        {
            if (Sender.InvokeRequired)
            {
                UpdateStatusStrip UpdateStatusInvoke = new UpdateStatusStrip(_UpdateStatusStripInfo);
                Sender.Invoke(UpdateStatusInvoke, new object[] { text });
            }
            else
                _UpdateStatusStripInfo(text);
        }

        private void _UpdateStatusStripInfo(string text)
        {
            // The count and rate text goes to the third item of the status strip; Refresh paints
            // it at once.
            sslInfo.Items[2].Text = text;
            sslInfo.Refresh();
        }
        
        /// <summary>
        /// Pending queued commands are pumped for the current mode before the new line is written,
        /// so queued output appears before it.
        /// </summary>
        private void _AppendTextToLog(string text)
        {
            PumpingQueue(logMode);                       
            rtbOutput.AppendText(text + "\r\n");
            _MoveCaret();
        }
        
        private void _AppendTextToLine(string text)
        {
            rtbOutput.AppendText(text);
        }

        public void AppendTextToLog(string text)
        {
            if (Sender.InvokeRequired)
            {
                UpdateTextToLog UpdateTextInvoke = new UpdateTextToLog(_AppendTextToLog);
                Sender.Invoke(UpdateTextInvoke, new object[] { text });
            }
            else
                _AppendTextToLog(text);
        }

        public void AppendTextToLine(string text)
        {

        }

        public void ClearTextLog()
        {
            rtbOutput.Clear();
        }

        /// <summary>
        /// Resetting cmdInfo makes the next CollectData take a new template command.
        /// </summary>
        public void ClearFileLog()
        {
            FileModeData.cmdInfo = null;
            rtbDataCollector.Clear();
        }
        /// <summary>
        /// addRecords replaces collData, so the dtX cleared here belongs to the new instance.
        /// </summary>
        public void ClearTableLog()
        {
            addRecords();
            collData.dtX.Clear();
        }
        public void ClearChartLog()
        {
            tChart.ClearAllSeries();
        }

        public void ClearFlagsChartLog()
        {
            tChart.Flag_ClearAllSeries();
        }
        /// <summary>
        /// Switching mode restarts the rate meter and both packet counters, so rates, packet
        /// grouping and packet numbering start fresh.
        /// </summary>
        public void SetMode(LogMode mode)
        {
            logMode = mode;
            rateMeter.InitRateMeater();
            cmdCount = 0;
            counter = 0;
        }
        public LogMode GetMode()
        {
            return logMode;
        }


        /// <summary>
        /// Drains queued TOFILE commands into FileModeData before formatting them.
        /// </summary>
        public void ShowFileData()
        {
            PumpingQueue(LogMode.TOFILE);                       
            _ShowFileData();
        }

        private byte GetByte(byte[] val_arr)
        {
            return (val_arr[0]);
        }

        /// <summary>
        /// Reinterprets the byte as signed, so 0xFF gives -1.
        /// </summary>
        private SByte GetSByte(byte[] val_arr)
        {
            SByte resSByte;

            resSByte = (SByte)(val_arr[0]);

            return resSByte;
        }

        /// <summary>
        /// Little-endian: val_arr[0] is the low byte and val_arr[1] the high byte; the cast to
        /// Int16 restores the sign, so {0xFE, 0xFF} gives -2.
        /// </summary>
        private Int16 GetInt(byte[] val_arr)
        {
            Int32 resInt;
            Int16 resShort;

            resInt = (Int32)val_arr[1];
            resInt = resInt << 8;

            resShort = (Int16)(val_arr[0] | resInt);

            return resShort;
        }

        /// <summary>
        /// Same byte order without sign, so {0xFE, 0xFF} gives 65534.
        /// </summary>
        private UInt16 GetUInt(byte[] val_arr)
        {
            Int32 resInt;
            UInt16 resShort;

            resInt = (Int32)val_arr[1];
            resInt = resInt << 8;

            resShort = (UInt16)(val_arr[0] | resInt);

            return resShort;
        }

        /// <summary>
        /// Assembles four little-endian bytes with val_arr[3] most significant: {0x78, 0x56, 0x34,
        /// 0x12} gives 0x12345678, and a top byte of 0x80 or more gives a negative result.
        /// </summary>
        private Int32 GetLongInt(byte[] val_arr)
        {
            Int32 result;

            result = (Int32)val_arr[3];
            result = result << 8;

            result = (Int32)val_arr[2] | result;
            result = result << 8;

            result = (Int32)val_arr[1] | result;
            result = result << 8;

            result = (Int32)val_arr[0] | result;

            return result;
        }

        /// <summary>
        /// Same assembly as GetLongInt, kept unsigned.
        /// </summary>
        private UInt32 GetULongInt(byte[] val_arr)
        {
            UInt32 result;

            result = (UInt32)val_arr[3];
            result = result << 8;

            result = (UInt32)val_arr[2] | result;
            result = result << 8;

            result = (UInt32)val_arr[1] | result;
            result = result << 8;

            result = (UInt32)val_arr[0] | result;

            return result;
        }

        /// <summary>
        /// Decodes the given raw record into the variables, as ProcessVarsCommand does with
        /// dataOut, then shows it; the command supplies only the variable layout and time stamp.
        /// </summary>
        private void ShowInTableAndChart(CmdInfo cmdInfo, byte[] data, bool AddRowMode)
        {
            for (int i = 0; i < (cmdInfo as CommandInfoVars).VarParams.Count; i++)
                g_VarStruct.SetVariable((cmdInfo as CommandInfoVars).VarParams[i].VarIndex, (cmdInfo as CommandInfoVars).VarParams[i].ByteIndex, data[(cmdInfo as CommandInfoVars).VarParams[i].VarPos]);

            _ShowInTableAndChart(cmdInfo, AddRowMode);
        }

        /// <summary>
        /// Writes the current variable values to one table row, one chart point per variable and
        /// the flags derived from each variable. With AddRowMode false, the values overwrite the
        /// last existing row. indexes maps a variable to its column, +1 skips the # column, and
        /// chart series index-1 matches that column.
        /// </summary>
        private void _ShowInTableAndChart(CmdInfo cmdInfo, bool AddRowMode)
        {
            if ((cmdInfo as CommandInfoVars).VarParams.Count == 0) return;

            int[] indexes = null;
            int[] fX = new int[1];
            Chart.Point[] fp = new Chart.Point[1];
            fp[0] = new Chart.Point();
            g_VarStruct.GetAuxIndexTable(ref indexes);

            if (AddRowMode)
            {
                collData.dt.Rows.Add();
            }

            // dtX receives the time stamp on every call, including calls that overwrite the last
            // row.
            collData.dtX.Add(cmdInfo.timeStamp);
            
            for (int i = 0; i < (cmdInfo as CommandInfoVars).ListOfActiveVars.Count; i++)
            {
                int desiredIndex = (cmdInfo as CommandInfoVars).ListOfActiveVars[i];

                int index = indexes[desiredIndex] + 1;

                object result = g_VarStruct.GetValue(desiredIndex);

                collData.dt.Rows[collData.dt.Rows.Count - 1][index] = result;

                int resInt = 0;

                // Flags need an integer; a value outside the Int32 range is replaced by
                // Int32.MaxValue.
                try
                {
                   resInt = Convert.ToInt32(result);
                }

                catch (OverflowException)
                {
                   resInt = Int32.MaxValue;      
                }

                double resultDouble = Convert.ToDouble(result);

                fp[0].X = (int)cmdInfo.timeStamp;
                fp[0].Y = resultDouble;
                tChart.Add(index - 1, fp);

                if (g_VarStruct.VarSettings[desiredIndex].f_indexes.Count == 0) continue;

                for (int j = 0; j < g_VarStruct.VarSettings[desiredIndex].f_indexes.Count; j++)
                {
                    int index2 = g_VarStruct.VarSettings[desiredIndex].f_indexes[j];

                    // BitMask is hex text. A flag is set only when every mask bit is set in the
                    // value, or in its complement with Inversion, and the mask is non-zero. Value
                    // 0x0C with mask 04 sets it; with Inversion, ~0x0C & 0x04 is 0, so it clears;
                    // mask 0 always clears.
                    int val = Int32.Parse(g_VarStruct.FlagsSettings[index2].BitMask, System.Globalization.NumberStyles.AllowHexSpecifier);

                    int flagInt = resInt;

                    if (g_VarStruct.FlagsSettings[index2].Inversion) flagInt = ~ resInt;

                    if ((flagInt & val) == val && val != 0)
                        g_VarStruct.SetFlagValue(index2, true);
                    else
                        g_VarStruct.SetFlagValue(index2, false);
                }
            }
        }

        /// <summary>
        /// Running packet number used as the X value when Packet is greater than one; reset by
        /// SetMode.
        /// </summary>
        private UInt32 counter = 0;

        /// <summary>
        /// Reused one-element buffer for flag chart points.
        /// </summary>
        private int[] fX = new int[1];
        
        /// <summary>
        /// Adds one point per flag series at this time stamp: aux_flags_indexes lists up to 16 flag
        /// indexes ending at the first -1, and series z plots the flag at position z.
        /// </summary>
        private void _ShowInFlagsChart(CmdInfo cmdInfo)
        {
            int z = 0;
            int index2;    

            for (;;)
            {
                if (z == 16 || g_VarStruct.aux_flags_indexes[z] == -1)  break;

                index2 = g_VarStruct.aux_flags_indexes[z];
                fX[0]  = (int)cmdInfo.timeStamp;
                
                tChart.Flag_Add(z, fX, g_VarStruct.FlagsSettings[index2].fValue);
                
                z++;
            }
        }
        #endregion

        /// <summary>
        /// Reapplies the widths, colours and non-sortable setting that addRecords used, for
        /// whatever columns are present after binding.
        /// </summary>
        private void SetDGVStyle()
        {
            for (int i = 0; i < dgvCollector.Columns.Count; i++)
            {
                dgvCollector.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                if (i != 0)
                {
                    dgvCollector.Columns[i].Width = 80;
                    dgvCollector.Columns[i].MinimumWidth = 30;
                }
            }

            if (dgvCollector.Columns.Count > 0)
            {
                dgvCollector.Columns[0].Width = 40;
                dgvCollector.Columns[0].MinimumWidth = 30;
                dgvCollector.Columns[0].DefaultCellStyle.BackColor = ColorTranslator.FromHtml("#ECE9D8");
                dgvCollector.Columns[0].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                dgvCollector.AllowUserToAddRows = false;
            }
        }

        public void ShowDataInTable( LogMode lMode)
        {
                _ShowDataInTable(lMode);
        }

        /// <summary>
        /// Pumps pending commands, trims dt to the newest Scroll rows, then rebinds the grid.
        /// TOFILE keeps every row; with Scroll 500 and 520 rows, the first 20 rows and the first 20
        /// dtX entries are removed. BeginLoadData and EndLoadData suspend table notifications
        /// around the binding.
        /// </summary>
        private void _ShowDataInTable( LogMode lMode)
        {
            PumpingQueue(lMode);                       

            int ScrollSize = g_VarStruct.ChartSettingsStruct.Scroll;
            if (lMode == LogMode.TOFILE) ScrollSize = 0;

            int rows = collData.dt.Rows.Count;

            dgvCollector.Columns.Clear();

	        if (ScrollSize != 0)	        
	        {
               for (int i = 0; i < (rows - ScrollSize); i++)
               {
                  collData.dt.Rows.RemoveAt(0);
                  collData.dtX.RemoveAt(0);
               }
	        }

            collData.dt.BeginLoadData();
            dgvCollector.DataSource = collData.dt;
            collData.dt.EndLoadData();

            SetDGVStyle();
        }

        /// <summary>
        /// Turns the TOFILE records into a hex dump, one line per record, and feeds each record
        /// through the table and chart with its own time stamp; the dump is then saved and appended
        /// to the collector box, and the table is shown.
        /// </summary>
        private void _ShowFileData()
        {
            if (FileModeData.cmdInfo == null) return;

            CmdInfo cmdInfo = FileModeData.cmdInfo;

            string strAddress = "";

            byte start_i;

            int dataLength;

            // Every record is formatted with the first record's length, or 16 when there are none.
            if (FileModeData.data.Count > 0)
                dataLength = FileModeData.data[0].Length;
            else
                dataLength = 16;

            // Each byte prints as three characters and each line adds \r\n, so 10 records of 16
            // bytes reserve (3*16+2)*10 = 500 characters.
            int dataSize = (3 * dataLength + 2) * FileModeData.data.Count;

            StringBuilder stringBuilder = new StringBuilder(dataSize);

            string stringForSB = "";

            // Builds the format once, for example ' {0:X2} {1:X2}' for two bytes, followed by
            // \r\n.
            for (int i = 0; i < dataLength; i++)
                stringForSB += " {"+i+":X2}";

            stringForSB += "\r\n";

            Type sbType = Type.GetType("System.Text.StringBuilder");
            
            // AppendFormat(string, object[]) is called through reflection with formatArgs, so
            // arguments is passed as the whole argument array. formatArgs keeps a reference to
            // arguments, so refilling it per record changes what each call formats.
            System.Reflection.MethodInfo methodInfo =
                sbType.GetMethod("AppendFormat", new Type[] {typeof(string), typeof(object[])});

            object[] arguments = new object[dataLength];

            // For I2C commands, slot 0 shows the address instead of the first data byte. Mode S,
            // in any case, prints (address<<1)+1, so 0x50 becomes A1; other modes print the
            // address itself, padded to two uppercase hex digits. A string ignores the X2
            // specifier and prints as is.
            if (FileModeData.cmdInfo is CommandInfoI2C)
            {
                int address = (FileModeData.cmdInfo as CommandInfoI2C).Address;
                
                if((FileModeData.cmdInfo as CommandInfoI2C).Mode.ToUpper() == "S")              
                     strAddress = Convert.ToString((address<<1)+1, 16);
                else  
                     strAddress = Convert.ToString(address, 16);

                strAddress = strAddress.PadLeft(2, '0').ToUpper();
                arguments[0] = strAddress;    
                start_i = 1;
            }
            else
            {
                start_i = 0;
            }

            object[] formatArgs =
                new object[2] {stringForSB, arguments};

            for (int i = 0; i < FileModeData.data.Count; i++ )
            {
                // Copying starts at start_i, so the address in slot 0 is kept.
                for (int j = start_i; j < FileModeData.data[i].Length; j++)
                {
                    arguments[j] = FileModeData.data[i][j];                    
                }

                methodInfo.Invoke(stringBuilder, formatArgs);

                // The shared template command carries each record's time stamp in turn.
                cmdInfo.timeStamp = FileModeData.timeStamp[i];

                ShowInTableAndChart(cmdInfo, FileModeData.data[i], true);
            }

            SaveDataToFile(stringBuilder);
            rtbDataCollector.AppendText(stringBuilder.ToString());
            ShowDataInTable(LogMode.TOFILE);
        }

        /// <summary>
        /// The path comes from Sender as ICache; an empty path skips saving, otherwise the file is
        /// created or overwritten with the dump.
        /// </summary>
        private void SaveDataToFile(StringBuilder sb)
        {
            ICache iCache = (Sender as ICache);

            string path = iCache.GetSaveBustFileNamePath();
            
            if (path == "") return;            

            using (StreamWriter sw = new StreamWriter(path))
            { 
                sw.Write(sb.ToString());
             }
        }

        /// <summary>
        /// Returns the directory part of path, or an empty string for an empty path.
        /// </summary>
        private string GetPath(string path)
        {
            if (path == "") return "";

            path = Path.GetDirectoryName(path);

            return path;
        }

        /// <summary>
        /// Marshals to the window thread and waits, so the table and chart are only touched there.
        /// </summary>
        public void ShowRepeatData(CmdInfo cmdInfo, bool AddRowMode)
        {
            if (Sender.InvokeRequired)
            {
                ShowRepeatDataDelegate ShowRepeatDataInvoke = new ShowRepeatDataDelegate(_ShowRepeatData);
                Sender.Invoke(ShowRepeatDataInvoke, new object[] { cmdInfo, AddRowMode });
            }
            else
                _ShowRepeatData(cmdInfo, AddRowMode);
        }

        private void _ShowRepeatData(CmdInfo cmdInfo, bool AddRowMode)
        {
            _ShowInTableAndChart(cmdInfo, AddRowMode);
        }

        /// <summary>
        /// Empties the record and time-stamp lists but keeps the template command, which
        /// ClearFileLog resets.
        /// </summary>
        public void ClearCollectedData()
        {
            if (FileModeData.data != null)
              FileModeData.data.Clear();

            if (FileModeData.timeStamp != null)
              FileModeData.timeStamp.Clear();
        }

        /// <summary>
        /// The first command collected becomes the template that _ShowFileData uses for layout and
        /// address. Each call appends its time stamp and a copy of dataOut at matching positions,
        /// so cmdInfo must be a CommandInfoVars.
        /// </summary>
        public void CollectData(CmdInfo cmdInfo)
        {
           if (FileModeData.cmdInfo == null)
               cmdInfo.Clone(out FileModeData.cmdInfo);

         FileModeData.timeStamp.Add(cmdInfo.timeStamp);
         FileModeData.data.Add(new byte[(cmdInfo as CommandInfoVars).dataOut.Length]);
         (cmdInfo as CommandInfoVars).dataOut.CopyTo(FileModeData.data[FileModeData.data.Count - 1],0);
        }

        public void MoveCaret()
        {
            if (Sender.InvokeRequired)
            {
                MoveCaretDelegate MoveCaretInvoke = new MoveCaretDelegate(_MoveCaret);
                Sender.Invoke(MoveCaretInvoke, new object[] { });
            }
            else
                _MoveCaret();
        }

        private void _MoveCaret()
        {
            rtbOutput.SelectionStart = rtbOutput.TextLength;
            rtbOutput.ScrollToCaret();
        }

        public int  GetCollectedDataSize()
        {
            return FileModeData.data.Count;
        }

        public void SetAuxTableCount(int count)
        {
            AuxTableCount = count;
        }

        public ToFileMode GetCollectedData()
        {
            return FileModeData;
        }

        public CollectedData GetCollData()
        {
            return collData;
        }

        /// <summary>
        /// Marshals the end-of-run handling to the window thread.
        /// </summary>
        public void ExecutionDone(int hr, string strError)
        {
            if (Sender.InvokeRequired)
            {
                ExecutionDoneDelegate ExecutionDoneInvoke = new ExecutionDoneDelegate(_ExecutionDone);
                Sender.Invoke(ExecutionDoneInvoke, new object[] { hr, strError });
            }
            else
            {
                _ExecutionDone(hr, strError);
            }
        }

        /// <summary>
        /// HRESULT convention: zero and positive values mean success.
        /// </summary>
        public static bool SUCCEEDED(int hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// Runs the timer handler directly, so commands still queued from the run are swapped and
        /// pumped before results are shown. A negative hr other than -100 is reported as an error;
        /// in the queued modes, -100 and success both end in ShowCollectedData.
        /// </summary>
        private void _ExecutionDone(int hr, string strError)
        {
            TimerUpdateLogsOutput(null, null);
            if (!SUCCEEDED(hr) && hr != -100)
            {
                PumpingQueue();

                // REPEAT error: the whole transcript replaces the text box and the error follows,
                // preceded by a line break when there is text; the mode stays REPEAT.
                if (GetMode() == LogMode.REPEAT)
                {
                    string[] strz =null;
                    clOutput.GetAllLines(out strz);
                    rtbOutput.Lines = strz;

                    if (strz.Length > 0) 
                        strError = "\r\n" + strError+ "\r\n";
                    else
                        strError = strError + "\r\n";
                    
                    rtbOutput.Text += strError;

                    ScrollToCaret();
                }
                else if(GetMode() == LogMode.TOFILE)
                {
                    ShowCollectedData();
                    AppendTextToLog(strError);
                }
                else
                    AppendTextToLog(strError);
            }
            else if(GetMode() == LogMode.REPEAT || GetMode() == LogMode.TOFILE)
            {
                ShowCollectedData();
            }
        }

        public void AppendError(int hr, string str)
        {
            AppendTextToLog(str);
        }

        /// <summary>
        /// Final display for a run: TOFILE formats the collected records, and REPEAT shows the
        /// table and the full transcript. The status line reports the average rate since the mode
        /// was set, read before SetMode(NONE) at the end resets the meter. DoEvents lets the wait
        /// cursor appear first.
        /// </summary>
        public void ShowCollectedData()
        {                       
            Cursor.Current = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            if (GetMode() == LogMode.TOFILE)
            {   
                ShowFileData();
                UpdateStatusStripInfo("Ct=" + rateMeter.totalSamples + " Rate=" + rateMeter.GetAvarageRate().ToString() + " smp/s");
            }
            else
                if (GetMode() == LogMode.REPEAT)
                {
                    ShowDataInTable(LogMode.REPEAT);                    
                    UpdateStatusStripInfo("Ct=" + rateMeter.totalSamples + " Rate=" + rateMeter.GetAvarageRate().ToString() + " smp/s");

                    string[] strz = null;
                    clOutput.GetAllLines(out strz);
                    rtbOutput.Lines = strz;
                    rtbOutput.Text  +="\r\n";

                    ScrollToCaret();  
                }
                
            Cursor.Current = Cursors.Default;
            SetMode(LogMode.NONE);
        }
    }
}
