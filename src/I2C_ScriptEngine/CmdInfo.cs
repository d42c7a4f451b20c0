using System.Collections.Generic;
using System.Text;

namespace I2C_ScriptEngine
{
    #region Enums, delegates, interfaces

    public enum enumCmdType { CMD_START, CMD_RESTART, CMD_STOP, CMD_VCC, CMD_SPEED, CMD_RESET, I2C, SPI, RX8 }

    public enum enumVcc { VCC_OFF, VCC_30, VCC_33, VCC_50, VCC_51 }

    public enum enumSpeed { SPEED_100kHz, SPEED_400kHz, SPEED_1MHz }

    public enum enumAxisXUnits { eCount, Counts = eCount, eTime, ADDITIONAL }

    // DataIn.mode flags; bit 0 is "read a byte" in every read mode
    public static class TypeDataIn
    {
        public const int READ = 0x01;
        public const int CHAR = 0x03;
        public const int CHAR_ONCE = 0x05;
        public const int TERMINATED = 0x08;
    }

    public delegate void LineCompiledHandler(int totalCount, int lineNumber, bool fCancel);

    public interface ILog
    {
        void AppendCommand(CmdInfo cmdInfo);
        void AppendError(int hr, string str);
        void ExecutionDone(int hr, string strError);
    }

    public interface ILogCustom
    {
    }

    // Variables defined in the data settings (ConfigData), as the lexer resolves @N<name>
    public interface IVariableInfo
    {
        void GetIndexTable(ref int[] arr);
        bool GetVarName(int index, out string VariableName);
        bool GetVarType(int index, out string type);
    }

    public class RunResult
    {
        public int result;  // < 0: syntax error at RowPos:ColPos (1-based); -2: nothing to run
        public int RowPos;
        public int ColPos;
    }

    #endregion

    #region Commands

    public class CmdInfo
    {
        public bool NewLine;    // last command of its script line
        public uint timeStamp;  // repeat pass (counts) or ms since the run started
        public int m_hr;
        internal enumCmdType m_type;
        internal string m_text = "";
        internal int m_line;

        public enumCmdType GetCmdType()
        {
            return m_type;
        }

        public virtual bool GetCmdResult(out string strResult)
        {
            strResult = Separate(m_text);
            return m_hr >= 0;
        }

        public virtual int GetTrnCount()
        {
            return 0;
        }

        public void Clone(out CmdInfo cmdInfo)
        {
            cmdInfo = (CmdInfo)MemberwiseClone();
        }

        protected string Separate(string text)
        {
            return NewLine ? text : text + " ";
        }
    }

    public class CommandInfoVcc : CmdInfo
    {
        public enumVcc vcc;
    }

    public class CommandInfoSpeed : CmdInfo
    {
        public enumSpeed speed;
    }

    // [delay=N]: m_type stays CMD_START, so the log shows it without any action
    internal class CmdDelay : CmdInfo
    {
        public int ms;
    }

    public class DataIn
    {
        public int mode;    // TypeDataIn flags, 0 = write data
        public byte data;
    }

    public class VarParam
    {
        public int VarIndex;    // index in ConfigData.VarSettings
        public int ByteIndex;   // byte of the variable (@N)
        public int VarPos;      // index in dataOut
    }

    // SPI and RX8 commands; base of I2C. dataOut holds the bytes read (I2C: see CommandInfoI2C).
    public class CommandInfoVars : CmdInfo
    {
        public List<DataIn> dataIn = new List<DataIn>();
        public List<VarParam> VarParams = new List<VarParam>();
        public List<int> ListOfActiveVars = new List<int>();
        public byte[] dataOut;

        public virtual bool IsTransactionValid()
        {
            return dataOut != null;
        }

        public override int GetTrnCount()
        {
            return 1;
        }

        public override bool GetCmdResult(out string strResult)
        {
            StringBuilder sb = new StringBuilder(m_text);
            if (m_type == enumCmdType.SPI)
            {
                foreach (DataIn d in dataIn)
                    sb.Append(((d.mode & TypeDataIn.READ) != 0) ? " 00" : " " + d.data.ToString("X2"));
                sb.Append(" >");
            }
            if (dataOut != null)
                foreach (byte b in dataOut)
                    sb.Append(" " + b.ToString("X2"));
            strResult = Separate(sb.ToString());
            return m_hr >= 0 && IsTransactionValid();
        }
    }

    // dataOut = [0] address ACK (1/0), [1..n] the ACK of each written byte or the bytes read
    public class CommandInfoI2C : CommandInfoVars
    {
        public int Address;     // 7-bit
        public string Mode;     // "w", "r" or "s" (8-bit address form)
        internal bool m_read;
        internal bool m_stop;

        public override bool IsTransactionValid()
        {
            return dataOut != null && dataOut.Length > 0 && dataOut[0] != 0;
        }

        public override bool GetCmdResult(out string strResult)
        {
            int shown = (Mode == "s") ? (Address << 1) | (m_read ? 1 : 0) : Address;
            bool valid = IsTransactionValid();
            StringBuilder sb = new StringBuilder(Mode + " " + shown.ToString("X2"));
            if (dataOut != null)
            {
                sb.Append(valid ? "+" : "-");
                for (int i = 1; i < dataOut.Length && valid; i++)
                {
                    if (m_read)
                        sb.Append(" " + dataOut[i].ToString("X2"));
                    else
                        sb.Append(" " + dataIn[i - 1].data.ToString("X2") + (dataOut[i] != 0 ? "+" : "-"));
                }
            }
            if (m_stop)
                sb.Append(" p");
            strResult = Separate(sb.ToString());
            return m_hr >= 0 && valid;
        }
    }

    #endregion
}
