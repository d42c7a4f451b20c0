// The script language (one or more commands per line; words separated by blanks or commas; not case-sensitive):
//   w AA dd dd .. [p]      I2C write of the hex bytes dd to the 7-bit address AA (00..7F); p = stop condition
//   r AA x @1v @0v .. [p]  I2C read of one byte per x or @N<name> (byte N of a defined variable; @<name> = byte 0)
//   s AA .. [p]            the same with an 8-bit address AA: bit 0 set = read (x, @), clear = write (hex bytes)
//                          a new w/r/s before p begins with a repeated start
//   spi dd x @v ..         SPI full-duplex exchange of one byte per item (x and @ send 00 and keep the answer)
//   rx8 x @v ..            RX8 receive of one byte per item
//   [delay=N]              wait N ms          [reset]   reset the I2C bus     [stop]  stop condition
//   [vcc=off|3.0|3.3|5.0|5.1]  [speed=100|400|1000] (kHz): applied by the log through IActions
//   [start] / [restart]    the next transfer begins with a start / a repeated start
//   ; comment              to the end of the line
// The script is compiled (lexed and checked) on the caller's thread, then runs on a worker thread.
// RunScript: result 0 = started, -1 = syntax error at RowPos:ColPos (1-based), -2 = nothing to run or busy.
// Each executed command goes to ILog.AppendCommand ([delay] too, as a no-op CMD_START); the run ends with
// ExecutionDone(hr, error): 0, a bridge error (< 0) or -100 after Stop(). A NACK is not an error.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using PortLibrary;

namespace I2C_ScriptEngine
{
    public class CScriptEngine
    {
        #region Fields

        /// <summary>
        /// Mode bits ORed into one value per I2C_DataTransfer call.
        /// </summary>
        private const int I2C_READ = 0x01, I2C_START = 0x02, I2C_RESTART = 0x04, I2C_STOP = 0x08;
        private const int E_STOPPED = -100;   // ExecutionDone code of a run ended by Stop()

        public event LineCompiledHandler OnLineCompiled;

        private ILog m_log;
        private IVariableInfo m_vars;
        private IPort m_port;
        private string m_portName = "";
        private enum_Interfaces m_protocol;
        private enumAxisXUnits m_axisX = enumAxisXUnits.eCount;

        private readonly object m_lock = new object();
        /// <summary>
        /// Written and read by both the caller's and the worker thread.
        /// </summary>
        private volatile bool m_fBusy;
        private volatile bool m_fStop;
        /// <summary>
        /// Every wait in a run uses this event, so Stop cuts a delay or the scan period short.
        /// </summary>
        private readonly ManualResetEvent m_stopEvent = new ManualResetEvent(false);
        private int m_lastResult;
        private bool m_fOpen;       // an I2C transfer without stop is pending
        private int m_nextStart;    // start condition forced by [start] / [restart]

        #endregion

        #region Settings

        public void SetLog(ILog log)
        {
            m_log = log;
        }

        public void SetVariables(IVariableInfo vars)
        {
            m_vars = vars;
        }

        public void SetPort(IPort port)
        {
            m_port = port;
        }

        public void SetPortName(string portName)
        {
            m_portName = portName ?? "";
        }

        public void SetProtocol(enum_Interfaces protocol)
        {
            m_protocol = protocol;
        }

        public void SetAxisXType(enumAxisXUnits axisX)
        {
            m_axisX = axisX;
        }

        // Bridges that queue transfers could group them; here every command is one bridge call either way.
        public void DoOptimization(bool fOptimize)
        {
        }

        #endregion

        #region Run control

        public RunResult RunScript(string script, int repeatCount, int scanPeriod)
        {
            // Only a quick check; Start checks again under the lock.
            if (IsBusy())
                return new RunResult { result = -2 };
            List<CmdInfo> program = new List<CmdInfo>();
            RunResult res = Compile(script, program);
            if (res.result >= 0)
                Start(program, repeatCount, scanPeriod);
            return res;
        }

        public bool RunCommands(List<CmdInfo> commands, int repeatCount, int scanPeriod)
        {
            // A copy, so the caller may change its list while the run uses this one.
            return Start(new List<CmdInfo>(commands), repeatCount, scanPeriod);
        }

        public RunResult GetPreparsedInfo(string script, ref List<CmdInfo> commands)
        {
            List<CmdInfo> program = new List<CmdInfo>();
            RunResult res = Compile(script, program);
            // The caller gets the commands without the [delay] entries.
            commands.AddRange(program.FindAll(c => !(c is CmdDelay)));
            return res;
        }

        public bool IsBusy()
        {
            return m_fBusy;
        }

        // Stops the run; one that comes while a run reports its end stops the next run (a script run line by line)
        public void Stop()
        {
            lock (m_lock)
            {
                if (!m_fBusy)
                    return;
                // The flag is set before the event, so a wait ended by it sees the stop.
                m_fStop = true;
                m_stopEvent.Set();
            }
        }

        public int GetLastResult()
        {
            return m_lastResult;
        }

        public void SetLastResult(int hr)
        {
            m_lastResult = hr;
        }

        #endregion

        #region Compile

        private RunResult Compile(string script, List<CmdInfo> program)
        {
            RunResult res = new RunResult();
            // Dropping \r lets CRLF and LF scripts split the same way.
            string[] lines = (script ?? "").Replace("\r", "").Split('\n');
            CLexemTable table = new CLexemTable();
            CLexemAnalizer lexer = new CLexemAnalizer(table);
            CSyntaxAnalizer parser = new CSyntaxAnalizer(table);
            try
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    LineCompiled(lines.Length, i);
                    // Lexems are kept per line; the table is emptied before each one.
                    table.Clear();
                    lexer.SetCommandLine(lines[i], i);
                    lexer.StripCommand(m_vars);
                    Lexem err = parser.Parse(program);
                    if (err != null)
                    {
                        res.result = -1;
                        // Lexer positions are 0-based; the result is 1-based.
                        res.RowPos = err.LNumber + 1;
                        res.ColPos = err.St_Pos + 1;
                        return res;
                    }
                }
            }
            finally
            {
                // Reports the end even when a syntax error returns early or the lexer throws.
                LineCompiled(lines.Length, lines.Length);
            }
            // -2 keeps RunScript from starting a run.
            if (program.Count == 0)
                res.result = -2;
            for (int i = 0; i < program.Count; i++)
                program[i].NewLine = i == program.Count - 1 || program[i].m_line != program[i + 1].m_line;
            return res;
        }

        private void LineCompiled(int totalCount, int lineNumber)
        {
            if (OnLineCompiled != null)
                OnLineCompiled(totalCount, lineNumber, false);
        }

        #endregion

        #region Execution

        private bool Start(List<CmdInfo> program, int repeatCount, int scanPeriod)
        {
            lock (m_lock)
            {
                if (m_fBusy)
                    return false;
                // Set under the lock so two callers cannot both start a worker.
                m_fBusy = true;
            }
            Thread worker = new Thread(() => Run(program, repeatCount, scanPeriod));
            // A background thread does not keep the process alive after the window closes.
            worker.IsBackground = true;
            worker.Start();
            return true;
        }

        // repeatCount passes over the commands (0 = until Stop), scanPeriod ms between passes
        private void Run(List<CmdInfo> program, int repeatCount, int scanPeriod)
        {
            int hr = 0;
            string err = "";
            Stopwatch clock = Stopwatch.StartNew();
            m_fOpen = false;
            m_nextStart = 0;
            try
            {
                // repeatCount 0 or less runs until Stop; a bridge error (hr < 0) ends all passes.
                for (uint pass = 0; (repeatCount <= 0 || pass < repeatCount) && !m_fStop && hr >= 0; pass++)
                {
                    if (pass > 0 && scanPeriod > 0)
                        m_stopEvent.WaitOne(scanPeriod);
                    foreach (CmdInfo cmd in program)
                    {
                        if (m_fStop)
                            break;
                        hr = Execute(cmd, out err);
                        if (hr < 0)
                            break;
                        // Stamped only after success: milliseconds since the run began, or the
                        // pass number.
                        cmd.timeStamp = (m_axisX == enumAxisXUnits.eTime) ? (uint)clock.ElapsedMilliseconds : pass;
                        if (m_log != null)
                            m_log.AppendCommand(cmd);
                    }
                    // An empty program would otherwise loop forever when repeatCount is 0.
                    if (program.Count == 0)
                        break;
                }
                // A bridge error is reported instead of the stop.
                if (m_fStop && hr >= 0)
                {
                    hr = E_STOPPED;
                    err = "Stopped by user";
                }
                // Cleared before ExecutionDone, so a Stop from inside it carries over to the next
                // run.
                m_fStop = false;
                m_stopEvent.Reset();
                m_lastResult = hr;
                if (m_log != null)
                    m_log.ExecutionDone(hr, err);
            }
            catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException)
            {
                // the log's window closed during the run: the engine is left ready for the next one
                m_fStop = false;
                m_stopEvent.Reset();
                m_lastResult = hr;
            }
            finally
            {
                // Cleared on every exit, so a failed run never leaves the engine busy.
                m_fBusy = false;
            }
        }

        private int Execute(CmdInfo cmd, out string err)
        {
            err = "";
            object read = null;
            CmdDelay delay = cmd as CmdDelay;
            if (delay != null)
            {
                // Returns 0 even when cut short; Run sees m_fStop before the next command.
                m_stopEvent.WaitOne(delay.ms);
                return 0;
            }
            enumCmdType type = cmd.GetCmdType();
            if (type == enumCmdType.CMD_VCC || type == enumCmdType.CMD_SPEED)
                return cmd.m_hr = 0;
            if (type == enumCmdType.CMD_START || type == enumCmdType.CMD_RESTART)
            {
                // Consumed by the next I2C transfer only.
                m_nextStart = (type == enumCmdType.CMD_START) ? I2C_START : I2C_RESTART;
                return cmd.m_hr = 0;
            }
            if (m_port == null)
            {
                err = "Port is not opened!";
                return cmd.m_hr = -1;
            }
            enum_Interfaces need = (type == enumCmdType.SPI) ? enum_Interfaces.SPI : (type == enumCmdType.RX8) ? enum_Interfaces.RX8 : enum_Interfaces.I2C;
            // Protocol 0 accepts every command type.
            if (m_protocol != 0 && m_protocol != need)
            {
                err = "The " + type + " command needs the " + need + " protocol selected on " + m_portName;
                return cmd.m_hr = -1;
            }

            CommandInfoVars data = cmd as CommandInfoVars;
            int hr;
            switch (type)
            {
                case enumCmdType.CMD_RESET:
                    hr = m_port.I2C_ResetBus(out err);
                    m_fOpen = false;
                    break;
                case enumCmdType.CMD_STOP:
                    hr = m_port.I2C_DataTransfer(0, I2C_STOP, 0, null, out read, out err);
                    m_fOpen = false;
                    break;
                case enumCmdType.I2C:
                    CommandInfoI2C i2c = (CommandInfoI2C)cmd;
                    // Example: after "w 50 01" without p, "r 50 x p" sends RESTART | READ | STOP =
                    // 0x0D.
                    int mode = (m_nextStart != 0) ? m_nextStart : (m_fOpen ? I2C_RESTART : I2C_START);
                    mode |= (i2c.m_read ? I2C_READ : 0) | (i2c.m_stop ? I2C_STOP : 0);
                    m_nextStart = 0;
                    hr = m_port.I2C_DataTransfer(i2c.Address, mode, i2c.dataIn.Count, i2c.m_read ? null : WriteData(i2c), out read, out err);
                    // Without a stop the next transfer starts with a repeated start.
                    m_fOpen = !i2c.m_stop;
                    break;
                case enumCmdType.SPI:
                    hr = m_port.SPI_DataTransfer(WriteData(data), out read, out err);
                    break;
                default:
                    // RX8 is the only type left at this point.
                    hr = m_port.RX8_ReadData(data.dataIn.Count, out read, out err);
                    break;
            }
            if (data != null)
                data.dataOut = read as byte[];
            return cmd.m_hr = hr;
        }

        private static byte[] WriteData(CommandInfoVars cmd)
        {
            byte[] write = new byte[cmd.dataIn.Count];
            for (int i = 0; i < write.Length; i++)
                write[i] = cmd.dataIn[i].data;
            return write;
        }

        #endregion
    }
}
