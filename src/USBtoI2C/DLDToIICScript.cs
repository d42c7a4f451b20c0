/*
 * Turns a DLD bootloader file of hex lines into a text I2C script, and can save that script to
 * disk. ConvertDLDToIICScript validates each line as it reads it. The first line must be FF38
 * followed by the key, and every later line must be FF39 or FF3B followed by that key. In the same
 * pass each line is split into write commands of at most 16 bytes, addressed to the given 7-bit
 * device. ConvertDLDToIICFile calls it and writes the result to a file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace USBtoI2C
{
    public class DLD2IICConverter
    {
        /// <summary>
        /// Returns true with the lowercase script. On the first rejected line it returns false,
        /// names the line number in strError and empties IICScript, so no partial script is
        /// returned.
        /// </summary>
        public bool ConvertDLDToIICScript(byte address, enumBootloaderType type, string DLDPath, out string IICScript, out string strError)
        {
            IICScript = "";
            strError = "";
            string str = ""; //line from dld file
            string BOOTCMD = "";
            // Digits seen of the current byte pair (0..2). It is not reset between lines, which
            // works because every accepted line has an even length (FF3B lines must match the
            // first line's length, which is even).
            byte digitCount = 0;
            // Positions of the two placeholder '0' characters at the end of the latest 'w' header;
            // they are overwritten with the chunk's offset once the chunk closes.
            int index1 = 0;
            int index2 = 0;
            int str_num = 0;
            int otherLen = 0;
            StringBuilder sb = new StringBuilder(5000);
            // Bytes emitted into the current chunk; the chunk closes at 16.
            int portionCnt = 0;

            if (address > 0x7f)
            {
                strError = "Incorrect address! It should be in 1..7f range.";
                return false;
            }

            if (!File.Exists(DLDPath))
            {
                strError = "DLD file does not exists!";
                return false;
            }

            StreamReader sr = new StreamReader(DLDPath);
            while ((str = sr.ReadLine()) != null)
            {
                str_num++;
                if (str_num == 1)
                {
                    // The first line must hold FF38 plus at least one more character and consist
                    // of whole bytes.
                    if ((str.Length <= 4) || (IsEven(str.Length) == false))
                    {
                        strError = "Fail as getting correct line length from dld file.";
                        strError += " " + str_num.ToString() + " line error!";
                        IICScript = "";
                        sr.Close();
                        return false;
                    }
                    if (str.Substring(0, 4) != "FF38")
                    {
                        strError = "Fail as getting correct bootloader commands (38) from dld file.";
                        strError += " " + str_num.ToString() + " line error!";
                        IICScript = "";
                        sr.Close();
                        return false;
                    }
                    // The remainder is the key that every later line must repeat right after its
                    // prefix. Example: 'FF38A1B2' gives the key 'A1B2'.
                    BOOTCMD = str.Substring(4, str.Length - 4);
                }
                else
                {
                    if (str_num == 2) otherLen = str.Length;
                    if (str.Length < 4)
                    {
                        strError = "Fail as getting correct line length from dld file.";
                        strError += " " + str_num.ToString() + " line error!";
                        IICScript = "";
                        sr.Close();
                        return false;
                    }
                    if (otherLen != str.Length && str.Substring(0, 4) != "FF3B")
                    {
                        strError = "Fail as getting correct line length from dld file.";
                        strError += " " + str_num.ToString() + " line error!";
                        IICScript = "";
                        sr.Close();
                        return false;
                    }
                    // FF39 lines must carry whole bytes and at least one character beyond prefix
                    // and key. This also keeps the key Substring below in range.
                    if (((str.Length <= (4 + BOOTCMD.Length)) || (IsEven(str.Length) == false)) && (str.Substring(0, 4) != "FF3B"))
                    {
                        strError = "Fail as getting correct line length from dld file.";
                        strError += " " + str_num.ToString() + " line error!";
                        IICScript = "";
                        sr.Close();
                        return false;
                    }
                    if (str.Substring(0, 4) != "FF39")
                    {
                        if (str.Substring(0, 4) != "FF3B")
                        {
                            strError = "Fail as getting correct bootloader commands (FF, 39/3B byte) from dld file.";
                            strError += " " + str_num.ToString() + " line error!";
                            IICScript = "";
                            sr.Close();
                            return false;
                        }
                        
                        // An FF3B line must be exactly prefix plus key. With the key 'A1B2' that
                        // is 'FF3BA1B2', 8 characters.
                        if (4 + BOOTCMD.Length <= str.Length && str.Substring(4, BOOTCMD.Length) != BOOTCMD)
                        {
                            strError = "Fail as getting correct bootloader key from dll.";
                            strError += " " + str_num.ToString() + " line error!";
                            IICScript = "";
                            sr.Close();
                            return false;
                        }
                        if (4 + BOOTCMD.Length != str.Length)
                        {
                            strError = "Fail as getting correct line length from dld file.";
                            strError += " " + str_num.ToString() + " line error!";
                            IICScript = "";
                            sr.Close();
                            return false;
                        }
                    }
                    else
                    {
                        if (str.Substring(4, BOOTCMD.Length) != BOOTCMD)
                        {
                            strError = "Fail as getting correct bootloader key from dll";
                            strError += " " + str_num.ToString() + " line error!";
                            IICScript = "";
                            sr.Close();
                            return false;
                        }                        
                    }
                    //end of FF39/FF3B case
                    if (str_num == 2) otherLen = str.Length;
                }
                // Chunk header: the device address, then either the address again for SW type or
                // 00, then a 00 placeholder for the offset. Example: address 0x50 with SW gives 'w
                // 50 50 00'.
                sb.AppendFormat("w {0:X2} {1:X2} 00", address, (type == enumBootloaderType.SW) ? address : 0x0);
                index1 = sb.Length - 2;
                index2 = sb.Length - 1;
               
                int octetsCnt = 0;
                for (int j = 0; j < str.Length; j++)
                {
                    digitCount++;
                    if (digitCount == 1) sb.Append(' ');

                    sb.Append(str[j]);
                    if (digitCount == 2)
                    {
                        portionCnt++;
                        digitCount = 0;
                    }
                    // A chunk closes after 16 bytes or at the line's last character, whichever
                    // comes first.
                    if ((portionCnt == 16) || ((str.Length - 1) == j))
                    {
                        // The chunk's byte offset within its line fills the placeholder: offsets
                        // 0, 16 and 32 give '00', '10' and '20'. Only the first two characters are
                        // used.
                        string s = octetsCnt.ToString("X0").PadLeft(2, '0');
                        sb[index1] = s[0];
                        sb[index2] = s[1];
                        sb.AppendFormat(" p\r\n");
                        octetsCnt += 16;
                        portionCnt = 0;
                        // After the last chunk of each line except FF3B lines, three bytes are
                        // read back. For SW type the script first waits (300 for the FF38 line,
                        // 100 otherwise) and then writes a single 00.
                        if ((str.Length - 1) == j)
                        {
                            if (str.Substring(0, 4) != "FF3B")
                            {
                                if (type == enumBootloaderType.SW)
                                {
                                    int d = 100;
                                    if (str.Substring(0, 4) == "FF38") d = 300;
                                    sb.AppendFormat("[DELAY={1}] \r\n", address, d);
                                    sb.AppendFormat("w {0:X2} 00 p \r\n", address, d);
                                }
                                sb.AppendFormat("r {0:X2} x x x p\r\n", address);
                            }
                        }
                        // The line has more data, so a new header is opened for the next chunk.
                        if ((str.Length - 1) != j)
                        {
                            sb.AppendFormat("w {0:X2} {1:X2} 00", address, (type == enumBootloaderType.SW) ? address : 0x0);
                            index1 = sb.Length - 2;
                            index2 = sb.Length - 1;
                        }
                    }

                }
            }
            sr.Close();
            if (str_num == 0)
            {
                strError = "File is empty!";
                sr.Close();
                return false;
            }
            // Lowercasing covers the hex digits and the delay tag too, e.g. '[delay=300]'.
            IICScript = (sb.ToString()).ToLower();

            return true;
        }

        /// <summary>
        /// Writes the converted script to IICPath, replacing any existing file. Conversion errors
        /// pass through in strError, and exceptions from the write become their message with a
        /// false result.
        /// </summary>
        public bool ConvertDLDToIICFile(byte address, enumBootloaderType type, string DLDPath, string IICPath, out string strError)
        {
            string script = "";
            if (ConvertDLDToIICScript(address, type, DLDPath, out script, out strError) == false)
            {
                script = "";
                return false;
            }
            //copy script to file
            try
            {
                using (StreamWriter sw = new StreamWriter(IICPath))
                {
                    sw.Write(script);
                }
            }
            catch (Exception ex)
            {
                script = "";
                strError = ex.Message;
                return false;
            }
            //End of copy

            return true;
        }




        /// <summary>
        /// Tests only the lowest bit: 6 gives true, 7 gives false.
        /// </summary>
        private bool IsEven(int number)
        {
            int mask = 0x1;
            if (((number & mask) == 1)) return false;
            return true;
        }

    }
}
