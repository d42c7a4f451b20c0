using I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class I2CBLForm
    {
        #region --- CScriptEngine log ---

        // One script line per run: its last command advances the download; a NACK stops the run (hr -100)
        private void _AppendCommand(CmdInfo cmdInfo)
        {
            // Only entries that start a new line count, so progress follows script lines rather
            // than sub-commands.
            if (cmdInfo.NewLine)
                cmdNo++;
            // strNACKedInfo keeps the details for reporting after the stop.
            if (cmdInfo is CommandInfoI2C && IsNACKED(cmdInfo, out strNACKedInfo))
            {
                NACKED = true;
                ScriptEngine.Stop();
            }
            UpdateProgressBar(cmdNo, totalCmdCount);
        }

        #endregion
    }
}
