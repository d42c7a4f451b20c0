using I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class I2CBLForm
    {
        #region --- CScriptEngine log ---

        private void _AppendCommand(CmdInfo cmdInfo)
        {
            cmdNo++;
            if (IsNACKED(cmdInfo, out strNACKedInfo))
                NACKED = true;
            UpdateProgressBar(cmdNo, totalCmdCount);
        }

        #endregion
    }
}
