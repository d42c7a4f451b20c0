namespace USBtoI2C
{
    public partial class Log
    {
        public partial class CLogOutput
        {
            // Ring buffer of output lines: a line stays open (text appended to it) until newLine ends it.
            public void AppendLine(string str, bool newLine)
            {
                if (CurrentNewLine)
                {
                    lastActiveLine++;
                    if (lastActiveLine == strLog.Length)
                    {
                        lastActiveLine = 0;
                        fFull = true;
                    }
                    strLog[lastActiveLine] = str;
                }
                else
                    strLog[lastActiveLine] += str;

                CurrentNewLine = newLine;
            }
        }
    }
}
