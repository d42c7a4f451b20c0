/*
 * Turns script text into commands in two passes over one shared CLexemTable. For each line, the
 * caller calls SetCommandLine and then StripCommand; CLexemAnalizer splits the line into lexems
 * (brackets, comments, hex bytes, x, @variables, command words), classifies each one, resolves
 * variables through IVariableInfo, and appends them. CSyntaxAnalizer.Parse then walks the whole
 * table, grouping data lexems under the preceding w, r, s, spi or rx8 word and turning brackets
 * into control commands. It stops at the first lexem that breaks the grammar. AnalizeCommand runs
 * the same check without keeping any commands.
 */
using System;
using System.Collections.Generic;

namespace I2C_ScriptEngine
{
    // BREAK: a ";" comment (to the end of the line); REMARK: a line continuation (this language has none);
    // VARIABLE: @N<name>; BINARY: x (a byte read); NUMERIC: a hex byte; NONE: a command word; ERROR: a bad word.
    public enum LexemType { NONE, ERROR, ERROR_LEXEM = ERROR, BREAK, REMARK, VARIABLE, BINARY, NUMERIC }

    public class Lexem
    {
        public string LexName;
        public LexemType LexType;
        /// <summary>
        /// Parse resets this to NONE on every lexem, then sets ERROR on the lexem where parsing
        /// failed.
        /// </summary>
        public LexemType Syntax_Status;
        public int St_Pos;          // 0-based column
        public int End_Pos;         // column after the lexem
        public int LNumber;         // 0-based line
        internal int Value;         // byte, variable index, or the kind of a [..] command
        internal int SubIndex;      // byte of a variable, or the parameter of a [..] command
    }

    public class CLexemTable
    {
        public List<Lexem> LexemTable = new List<Lexem>();

        public void Clear()
        {
            LexemTable.Clear();
        }

        public void RemoveAt(int index)
        {
            LexemTable.RemoveAt(index);
        }

        public void RemoveRange(int index, int count)
        {
            LexemTable.RemoveRange(index, count);
        }

        public int GetLexemTableSize()
        {
            return LexemTable.Count;
        }

        /// <summary>
        /// Reports the line numbers of the first and last lexem. On an empty table it returns false
        /// and leaves the arguments unchanged.
        /// </summary>
        public bool GetCurrentLinePos(ref int first, ref int last)
        {
            if (LexemTable.Count == 0)
                return false;
            first = LexemTable[0].LNumber;
            last = LexemTable[LexemTable.Count - 1].LNumber;
            return true;
        }

        public void GetCommand(int index, ref string name, ref LexemType type, ref int start, ref int end, ref int line, ref LexemType syntax)
        {
            Lexem l = LexemTable[index];
            name = l.LexName;
            type = l.LexType;
            start = l.St_Pos;
            end = l.End_Pos;
            line = l.LNumber;
            syntax = l.Syntax_Status;
        }
    }

    // Splits one script line into lexems appended to the table
    public class CLexemAnalizer
    {
        /// <summary>
        /// -1 keeps delay distinct from the enumCmdType values, which start at 0.
        /// </summary>
        internal const int DELAY = -1;  // kind of [delay=N]; other [..] kinds are enumCmdType values

        private CLexemTable m_table;
        private string m_line = "";
        private int m_lineNumber;

        public CLexemAnalizer(CLexemTable table)
        {
            m_table = table;
        }

        public void SetCommandLine(string line, int lineNumber)
        {
            // A null line is treated as empty and yields no lexems.
            m_line = line ?? "";
            m_lineNumber = lineNumber;
        }

        public void StripCommand(IVariableInfo vars)
        {
            int i = 0;
            while (i < m_line.Length)
            {
                char c = m_line[i];
                // Whitespace and commas only separate lexems and are never stored.
                if (char.IsWhiteSpace(c) || c == ',')
                {
                    i++;
                    continue;
                }
                int start = i;
                // A comment takes the rest of the line as a single lexem.
                if (c == ';')
                    i = m_line.Length;
                else if (c == '[')
                {
                    // A bracket lexem runs through the first ']'. Without one it takes the rest of
                    // the line and is later classified as ERROR because it does not end with ']'.
                    i = m_line.IndexOf(']', i);
                    i = (i < 0) ? m_line.Length : i + 1;
                }
                else
                    while (i < m_line.Length && !char.IsWhiteSpace(m_line[i]) && ",;[".IndexOf(m_line[i]) < 0)
                        i++;
                Lexem l = new Lexem();
                l.LexName = m_line.Substring(start, i - start);
                l.St_Pos = start;
                l.End_Pos = i;
                l.LNumber = m_lineNumber;
                l.LexType = Classify(l, vars);
                m_table.LexemTable.Add(l);
            }
        }

        private static LexemType Classify(Lexem l, IVariableInfo vars)
        {
            // The lower-cased copy is used only for matching; LexName keeps its case, and
            // FindVariable matches names against that original case.
            string s = l.LexName.ToLower();
            if (s[0] == ';')
                return LexemType.BREAK;
            if (s[0] == '[')
                return ParseBracket(s, l) ? LexemType.NONE : LexemType.ERROR;
            if (s[0] == '@')
                return FindVariable(l.LexName, l, vars) ? LexemType.VARIABLE : LexemType.ERROR;
            if (s == "x")
                return LexemType.BINARY;
            if (s == "w" || s == "r" || s == "s" || s == "p" || s == "spi" || s == "rx8")
                return LexemType.NONE;
            int value;
            // A number is one or two hex digits, 00 to FF, so "100" is an ERROR lexem.
            if (s.Length <= 2 && int.TryParse(s, System.Globalization.NumberStyles.AllowHexSpecifier, null, out value))
            {
                l.Value = value;
                return LexemType.NUMERIC;
            }
            return LexemType.ERROR;
        }

        // [delay=N] [vcc=3.0|3.3|5.0|5.1|off] [speed=100|400|1000] [reset] [start] [restart] [stop]
        private static bool ParseBracket(string s, Lexem l)
        {
            if (!s.EndsWith("]"))
                return false;
            // Spaces inside the brackets are dropped, so "[ vcc = 3.3 ]" reads as vcc and 3.3.
            // Without '=' the argument is null.
            string[] parts = s.Substring(1, s.Length - 2).Replace(" ", "").Split('=');
            string arg = (parts.Length == 2) ? parts[1] : null;
            int index;
            switch (parts[0])
            {
                case "delay":
                    l.Value = DELAY;
                    // Delay needs a non-negative integer number of milliseconds, which is stored
                    // in SubIndex.
                    return arg != null && int.TryParse(arg, out l.SubIndex) && l.SubIndex >= 0;
                case "vcc":
                    l.Value = (int)enumCmdType.CMD_VCC;
                    // The position in this list is the enumVcc value: 3.3 gives 2, which is
                    // VCC_33.
                    index = Array.IndexOf(new string[] { "off", "3.0", "3.3", "5.0", "5.1" }, arg);
                    break;
                case "speed":
                    l.Value = (int)enumCmdType.CMD_SPEED;
                    // Index 0 to 2 likewise matches enumSpeed.
                    index = Array.IndexOf(new string[] { "100", "400", "1000" }, arg);
                    break;
                default:
                    // Positions match enumCmdType: start 0, restart 1, stop 2, reset 5. The empty
                    // slots sit at the CMD_VCC and CMD_SPEED positions and are excluded by the
                    // parts[0] check, so "[]" and "[stop=1]" fail.
                    index = Array.IndexOf(new string[] { "start", "restart", "stop", "", "", "reset" }, parts[0]);
                    l.Value = index;
                    return parts.Length == 1 && index >= 0 && parts[0] != "";
            }
            l.SubIndex = index;
            return index >= 0;
        }

        // @<name> or @N<name>: byte N (default 0) of an active variable
        private static bool FindVariable(string text, Lexem l, IVariableInfo vars)
        {
            int pos = 1;
            l.SubIndex = 0;
            // One digit after @ selects the byte, so @1speed means byte 1 of the variable speed.
            if (text.Length > 1 && char.IsDigit(text[1]))
            {
                l.SubIndex = text[1] - '0';
                pos = 2;
            }
            string name = text.Substring(pos);
            int[] table = null;
            if (vars == null || name == "")
                return false;
            vars.GetIndexTable(ref table);
            // The index table ends at its length or at the first -1 entry.
            for (int i = 0; i < table.Length && table[i] != -1; i++)
            {
                string varName, type;
                if (!vars.GetVarName(table[i], out varName) || varName != name)
                    continue;
                vars.GetVarType(table[i], out type);
                // The first letter of the type sets the byte count: i gives 2, l or f gives 4, and
                // anything else or an empty type gives 1. So @2 is rejected for an i variable.
                char t = string.IsNullOrEmpty(type) ? 'b' : char.ToLower(type[0]);
                l.Value = table[i];
                return l.SubIndex < ((t == 'i') ? 2 : (t == 'l' || t == 'f') ? 4 : 1);
            }
            return false;
        }
    }

    // Checks the lexems in the table against the language and builds the commands they describe
    public class CSyntaxAnalizer
    {
        private CLexemTable m_table;

        public CSyntaxAnalizer(CLexemTable table)
        {
            m_table = table;
        }

        public void AnalizeCommand()
        {
            Parse(null);
        }

        // Marks the first error (Syntax_Status = ERROR) and returns its lexem, or null; appends the commands to cmds.
        internal Lexem Parse(List<CmdInfo> cmds)
        {
            List<Lexem> lex = m_table.LexemTable;
            foreach (Lexem l in lex)
                l.Syntax_Status = LexemType.NONE;

            CommandInfoVars cur = null;
            Lexem curLex = null;
            for (int i = 0; i < lex.Count; i++)
            {
                Lexem l = lex[i];
                string s = l.LexName.ToLower();
                if (l.LexType == LexemType.BREAK)
                    continue;
                // A data group ends at a new line, a command word or a bracket. An ended group
                // with no data fails at its command word. The group stays open only for a p on the
                // same line, which then closes it.
                if (cur != null && (l.LNumber != curLex.LNumber || l.LexType == LexemType.NONE))
                {
                    if (cur.dataIn.Count == 0)
                        return Fail(curLex);
                    if (s != "p" || l.LNumber != curLex.LNumber)
                        cur = null;
                }
                if (l.LexType == LexemType.ERROR)
                    return Fail(l);

                CmdInfo cmd = null;
                if (s == "w" || s == "r" || s == "s")
                {
                    // The address is the next lexem on the same line. If there is none, or it is a
                    // comment, the command word itself is checked and reported as the error.
                    Lexem a = (i + 1 < lex.Count && lex[i + 1].LNumber == l.LNumber) ? lex[i + 1] : l;
                    if (a.LexType == LexemType.BREAK)
                        a = l;
                    // w and r take a 7-bit address up to 7F. s takes the 8-bit form with the read
                    // bit in bit 0, so "s A1" gives Address 50 and a read.
                    if (a.LexType != LexemType.NUMERIC || (s != "s" && a.Value > 0x7F))
                        return Fail(a);
                    CommandInfoI2C i2c = new CommandInfoI2C();
                    i2c.m_type = enumCmdType.I2C;
                    i2c.Mode = s;
                    i2c.Address = (s == "s") ? a.Value >> 1 : a.Value;
                    i2c.m_read = (s == "r") || (s == "s" && (a.Value & 1) != 0);
                    cmd = cur = i2c;
                    // Skips the address lexem just consumed.
                    i++;
                }
                else if (s == "spi" || s == "rx8")
                {
                    cur = new CommandInfoVars();
                    cur.m_type = (s == "spi") ? enumCmdType.SPI : enumCmdType.RX8;
                    cur.m_text = s;
                    cmd = cur;
                }
                else if (s == "p")
                {
                    // p is valid only while an I2C command is open. Its data was already checked
                    // when the p arrived.
                    if (!(cur is CommandInfoI2C))
                        return Fail(l);
                    ((CommandInfoI2C)cur).m_stop = true;
                    cur = null;
                }
                else if (l.LexType == LexemType.NONE)
                    cmd = Bracket(l);
                else if (!AddData(cur, l))
                    return Fail(l);

                if (cmd != null)
                {
                    // Recording the command word lets a later empty-group error point at it.
                    curLex = l;
                    cmd.m_line = l.LNumber;
                    // With cmds null only validation runs.
                    if (cmds != null)
                        cmds.Add(cmd);
                }
            }
            // The last group in the table must also hold data.
            if (cur != null && cur.dataIn.Count == 0)
                return Fail(curLex);
            return null;
        }

        private static Lexem Fail(Lexem l)
        {
            l.Syntax_Status = LexemType.ERROR;
            return l;
        }

        private static CmdInfo Bracket(Lexem l)
        {
            CmdInfo cmd;
            if (l.Value == CLexemAnalizer.DELAY)
            {
                CmdDelay delay = new CmdDelay();
                delay.ms = l.SubIndex;
                cmd = delay;
            }
            else if (l.Value == (int)enumCmdType.CMD_VCC)
            {
                CommandInfoVcc vcc = new CommandInfoVcc();
                vcc.vcc = (enumVcc)l.SubIndex;
                cmd = vcc;
            }
            else if (l.Value == (int)enumCmdType.CMD_SPEED)
            {
                CommandInfoSpeed speed = new CommandInfoSpeed();
                speed.speed = (enumSpeed)l.SubIndex;
                cmd = speed;
            }
            else
                cmd = new CmdInfo();
            // CmdDelay keeps the default m_type, CMD_START.
            if (l.Value != CLexemAnalizer.DELAY)
                cmd.m_type = (enumCmdType)l.Value;
            // Holds the normalized bracket text, so "[Speed = 400]" becomes "[speed=400]".
            cmd.m_text = l.LexName.ToLower().Replace(" ", "");
            return cmd;
        }

        // Hex bytes are written (I2C write, SPI); x and @ variables read (I2C read, SPI, RX8)
        private static bool AddData(CommandInfoVars cur, Lexem l)
        {
            if (cur == null)
                return false;
            bool read = l.LexType != LexemType.NUMERIC;
            CommandInfoI2C i2c = cur as CommandInfoI2C;
            // For I2C the direction must match the command: hex bytes only after w or an even s
            // address, and x or variables only after r or an odd s address. RX8 accepts only
            // reads, while SPI accepts both.
            if (i2c != null ? read != i2c.m_read : (!read && cur.m_type == enumCmdType.RX8))
                return false;
            DataIn d = new DataIn();
            d.mode = read ? TypeDataIn.READ : 0;
            d.data = read ? (byte)0 : (byte)l.Value;
            cur.dataIn.Add(d);
            if (l.LexType == LexemType.VARIABLE)
            {
                VarParam v = new VarParam();
                v.VarIndex = l.Value;
                v.ByteIndex = l.SubIndex;
                // For I2C, VarPos counts the address ACK in dataOut[0], so the first data byte is
                // at position 1; for SPI and RX8 it is 0-based.
                v.VarPos = cur.dataIn.Count - ((i2c != null) ? 0 : 1);
                cur.VarParams.Add(v);
                // A variable is listed once even if several of its bytes are read.
                if (!cur.ListOfActiveVars.Contains(v.VarIndex))
                    cur.ListOfActiveVars.Add(v.VarIndex);
            }
            return true;
        }
    }
}
