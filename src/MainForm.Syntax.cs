/*
 * Highlights a command script in richTextBoxInput. CLexemA turns one editor line into entries
 * appended to the shared CLexemT.LexemTable, CSyntaxA.AnalizeCommand marks them, and each entry is
 * then recoloured by its LexemType and Syntax_Status. Lines are grouped into commands by REMARK
 * and BREAK lexems. A full pass, Process("ALL") → ProcessAllCommands → RedrawCommand, runs with
 * painting and control events suspended. The incremental path, ProcessCurrentCommand → GetCommand
 * (UpSearch/DownSearch gathering into commandLexems) → UpdateTable → DrawCommand, rebuilds only
 * the command around the caret, and the Process*Commands helpers repeat it for neighbouring
 * commands. These helpers wrap their work in StoreCurrent/RestoreCurrent so the user's selection
 * survives the recolouring.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


using USBtoI2C;
using System.Diagnostics;
using  I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class MainForm : IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        //----------------------------------------------------------------------
        // RestoreCurrent(int CurrentSelectionStart,
        //                int CurrentSelectionLength)
        //----------------------------------------------------------------------
        private void RestoreCurrent(int CurrentSelectionStart, int CurrentSelectionLength)
        {
            // Reselects a range saved by StoreCurrent. A negative start skips the reselect and
            // leaves whatever selection the drawing code placed last.
            if (CurrentSelectionStart >= 0)
                richTextBoxInput.Select(CurrentSelectionStart, CurrentSelectionLength);
        }
        //------------------------------------------------------------------------
        // RedrawCommand()
        //------------------------------------------------------------------------
        private void RedrawCommand()
        {
            // Colours the command now held in CLexemT using each lexem's stored offset, St_Pos,
            // within its line. It reads line lengths from linesRtb, so ProcessAllCommands must
            // fill that snapshot first.
            int FirstPos = 0;
            int SecondPos = 0;
            int PosOfLine = 0;
            int i = 0;
            int CommandStart = 0;
            int CommandEnd = 0;
            int StartLine = 0;

            // GetCurrentLinePos gives the first and last editor line covered by the table; when it
            // returns false there is nothing to colour.
            if(!CLexemT.GetCurrentLinePos(ref FirstPos, ref SecondPos))
                return;
            for (int k = FirstPos; k <= SecondPos; k++)
            {
                // Putting the caret at the line start makes the line-relative St_Pos values below
                // absolute by simple addition.
                PosOfLine = richTextBoxInput.GetFirstCharIndexFromLine(k);
                richTextBoxInput.Select(PosOfLine, 0);
                CommandStart = richTextBoxInput.GetFirstCharIndexFromLine(FirstPos);
                // CommandEnd is a length measured from CommandStart, not an index: if the command
                // starts at 100 and its last line starts at 120 with 10 characters, CommandEnd is
                // 120 + 10 - 100 = 30.
                CommandEnd = richTextBoxInput.GetFirstCharIndexFromLine(SecondPos)
                           + linesRtb[SecondPos].Length
                           - richTextBoxInput.GetFirstCharIndexFromLine(FirstPos);
                StartLine = PosOfLine;
                // i is not reset per line, so lexems must be ordered by line; the inner loop
                // consumes only the entries whose LNumber equals the current line k.
                while ((i != CLexemT.LexemTable.Count)&&(k == CLexemT.LexemTable[i].LNumber))
                {
                    String Name = CLexemT.LexemTable[i].LexName;
                    LexemType Type = CLexemT.LexemTable[i].LexType;
                    int StartPos = CLexemT.LexemTable[i].St_Pos;
                    int EndPos = CLexemT.LexemTable[i].End_Pos;
                    int LNumber = CLexemT.LexemTable[i].LNumber;
                    LexemType Syntax_Status = CLexemT.LexemTable[i].Syntax_Status;

                    richTextBoxInput.Select(PosOfLine + StartPos, Name.Length);

                    // Each lexem starts from black, so a colour from an earlier pass does not stay
                    // on a lexem whose type has changed.
                    if (richTextBoxInput.SelectionColor != Color.Black)
                        richTextBoxInput.SelectionColor = Color.Black;
                    if(Type == LexemType.ERROR)
                    {
                        richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                        richTextBoxInput.SelectionColor = Color.Blue;
                    }
                    else if((Type == LexemType.BREAK)&&(Syntax_Status != LexemType.ERROR))
                    {
                        richTextBoxInput.SelectionColor = Color.Green;
                        richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Italic);
                    }
                    else if (Syntax_Status == LexemType.ERROR)
                    {
                        // Extends the red selection from the erroneous lexem to the end of the
                        // command: with CommandStart 100, CommandEnd 30 and selection start 110,
                        // the length becomes 30 - 10 = 20, covering 110 to 130.
                        richTextBoxInput.SelectionLength = CommandEnd
                                                         - (richTextBoxInput.SelectionStart - CommandStart); 
                        richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                        richTextBoxInput.SelectionColor = Color.Red;
                        // Stops the whole redraw after the first syntax error, because the rest of
                        // the command is already painted red.
                        return;
                    }
                    else if ((Type == LexemType.VARIABLE || Type == LexemType.BINARY)
                            && (Syntax_Status != LexemType.ERROR))
                    {
                                   richTextBoxInput.SelectionColor = Color.Brown;
                                   richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                    }
                    i++;
                }
            }
        }
        //----------------------------------------------------------------------
        //public void ProcessAllCommands()
        //----------------------------------------------------------------------
        public void ProcessAllCommands()
        {  
            // DoEvents lets the wait cursor appear before the long loop holds the UI thread.
            Application.UseWaitCursor = true;
            Application.DoEvents();

            int CommandStart = 0;
            int LinesCount = richTextBoxInput.Lines.Length;
            int AfterAnalizeLexCount = 0;
            bool cmd_ch_proc = false;
            // Snapshot of the lines read by RedrawCommand, so both methods see the same text while
            // lines are walked.
            linesRtb = richTextBoxInput.Lines;
            CLexemT.Clear();

            // Each line's lexems are appended to the table; a command grows until a line ends it,
            // and then the whole command is analysed, drawn and cleared.
            for (int k = 0; k < LinesCount; k++)
            {
                CLexemA.SetCommandLine(linesRtb[k], k);

                //normalization status
                CLexemA.StripCommand(g_VarStruct);

                // The count did not change, so this line produced no lexems; any command collected
                // so far ends here and is flushed.
                if (AfterAnalizeLexCount == CLexemT.LexemTable.Count)
                {
                    if (CLexemT.LexemTable.Count != 0)
                    {
                        if (AfterAnalizeLexCount == 0)
                            CommandStart = richTextBoxInput.GetFirstCharIndexFromLine(k);
                        CSyntaxA.AnalizeCommand();
                        RedrawCommand();
                        CLexemT.Clear();
                        // After Clear, this resets the baseline to the empty table so the next
                        // line starts a new command.
                        AfterAnalizeLexCount = CLexemT.LexemTable.Count;
                    }
                }
                else
                {
                     if (AfterAnalizeLexCount == 0)
                        CommandStart = richTextBoxInput.GetFirstCharIndexFromLine(k);

                    // Records the new table size so the next line can tell whether it added
                    // lexems.
                    AfterAnalizeLexCount = CLexemT.LexemTable.Count;
                    // A line that holds only a REMARK keeps the command open; on the last line
                    // cmd_ch_proc is set so the command is still flushed after the loop.
                    if (CLexemT.LexemTable.Count == 1)
                    {
                        if (CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.REMARK)
                        {
                            if (k == LinesCount - 1)
                                cmd_ch_proc = true;
                            continue;
                        }
                    }

                    if (CLexemT.LexemTable.Count >= 2)
                    {
                        if (CLexemT.LexemTable.Count == 1 && CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.REMARK)
                        {
                            continue;
                        }
                        // Because && binds tighter than ||, this reads: the last lexem is REMARK,
                        // or the last two are BREAK after REMARK on the same line. Either way the
                        // command continues onto the next line.
                        if ((
                             CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.REMARK)
                          ||
                            (CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.BREAK)
                                &&
                            (CLexemT.LexemTable[CLexemT.LexemTable.Count - 2].LexType == LexemType.REMARK)
                                &&
                            (CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LNumber == CLexemT.LexemTable[CLexemT.LexemTable.Count - 2].LNumber)
                           )
                        {
                            if (k == LinesCount - 1)
                                cmd_ch_proc = true;
                            continue;
                        }
                        // A BREAK that starts a new line ends the previous command. It is removed,
                        // the earlier lexems are analysed below, and k-- makes the same line lex
                        // again, where the lone BREAK becomes a command of its own.
                        if ((CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.BREAK)
                                &&
                            (CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LNumber != CLexemT.LexemTable[CLexemT.LexemTable.Count - 2].LNumber))
                          {
                          CLexemT.RemoveAt(CLexemT.LexemTable.Count - 1);
                          k--;
                         }
                    }

                    // Any other line ends the command, so the collected lexems are analysed,
                    // coloured and dropped.
                    CSyntaxA.AnalizeCommand();
                    RedrawCommand();
                    CLexemT.Clear();
                    AfterAnalizeLexCount = CLexemT.LexemTable.Count;
                }
            }

            // Flushes a command that was still open when the last line was reached.
            if (cmd_ch_proc == true)
            {
                CSyntaxA.AnalizeCommand();
                RedrawCommand();
                CLexemT.Clear();
                AfterAnalizeLexCount = CLexemT.LexemTable.Count;
            }
            // Stores the line count for the rest of the form to compare against after this full
            // pass.
            LinesSize = richTextBoxInput.Lines.Length;
            Application.UseWaitCursor = false;
        }

        //----------------------------------------------------------------------
        // ProcessCurrentCommand()
        //----------------------------------------------------------------------
        public void ProcessCurrentCommand()
        {
            // Rebuilds and recolours only the command that contains the caret line, keeping the
            // user's selection.
            int CurrentLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;

            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);

            ProcessCommand(CurrentLineNumber);

            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);
        }

        //----------------------------------------------------------------------
        // ProcessCommand(int CurrentLineNumber)
        //----------------------------------------------------------------------
        private void ProcessCommand(int CurrentLineNumber)
        {
            // Order matters: GetCommand collects into commandLexems, UpdateTable copies that into
            // CLexemT, and DrawCommand colours from CLexemT.
            GetCommand(CurrentLineNumber);
            UpdateTable();
            DrawCommand(CurrentLineNumber);
        }
        //----------------------------------------------------------------------
        // DrawSeparators(int LineNumber)
        //----------------------------------------------------------------------
        private void DrawSeparators(int LineNumber)
        {
            // Paints every comma on one line black bold; it searches the text instead of using
            // lexems.
            int CommandStart = richTextBoxInput.GetFirstCharIndexFromLine(LineNumber);
            int LineIndex = 0;
            int Current = CommandStart;

            for (int i = Current; i < richTextBoxInput.Lines[LineNumber].Length + CommandStart ; i++ )
            {
                // The loop variable is replaced by the Find result, so each pass jumps straight to
                // the next comma after Current.
                i = richTextBoxInput.Find(",", Current, RichTextBoxFinds.NoHighlight);
                LineIndex = richTextBoxInput.GetLineFromCharIndex(i);
                // Stops when no comma remains (Find gives -1) or when the next comma lies on a
                // later line.
                if (i >= 0 && LineIndex == LineNumber)
                {
                    richTextBoxInput.SelectionStart = i;
                    richTextBoxInput.SelectionLength = 1;
                    richTextBoxInput.SelectionColor = Color.Black;
                    richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                }               
                else
                    return;
                // Searching resumes one character past the comma just painted.
                Current = i + 1;
            }
        }
        //----------------------------------------------------------------------
        // DrawCommand(int CurrentLineNumber)
        //----------------------------------------------------------------------
        private void DrawCommand(int CurrentLineNumber)
        {
            // Analyses and colours the command loaded by UpdateTable. Unlike RedrawCommand, it
            // finds each lexem by searching its text forward from the previous match, and it
            // colours plain lexems black bold.
            string CommandName = "";
            LexemType Type = LexemType.NONE;
            int StartPos = 0;
            int EndPos = 0;
            int Line = CurrentLineNumber;
            LexemType Syntax = LexemType.NONE;
            int LexIndex = 0;
            int FirstPos = 0, SecondPos = 0;
            int PosOfLine = 0;
            int CommandStart = 0, CommandEnd = 0;
            int StartLine = 0,Index = 0;

            if (CLexemT.GetCurrentLinePos(ref FirstPos, ref SecondPos))
            {
                // Analysis runs here, so Syntax values are current before any colour is chosen.
                CSyntaxA.AnalizeCommand();

                PosOfLine = richTextBoxInput.GetFirstCharIndexFromLine(FirstPos);
                CommandStart = PosOfLine;


                // Same length rule as in RedrawCommand, but it reads the live Lines rather than
                // the linesRtb snapshot.
                CommandEnd = richTextBoxInput.GetFirstCharIndexFromLine(SecondPos)
                            + richTextBoxInput.Lines[SecondPos].Length
                            - richTextBoxInput.GetFirstCharIndexFromLine(FirstPos);
                StartLine = PosOfLine;

                // The k >= 0 guard keeps a negative first line from indexing the box.
                for (int k = FirstPos; (k <= SecondPos) && (k >= 0); k++)
                {
                    DrawSeparators(k);
                    // LexIndex runs on across lines; this loop takes lexems while they belong to
                    // line k and breaks at the first one from another line.
                    while (true)
                    {
                        if (LexIndex > CLexemT.GetLexemTableSize() - 1)
                        {
                            break;
                        }
                        CLexemT.GetCommand(LexIndex, ref CommandName, ref Type,
                            ref StartPos, ref EndPos, ref Line, ref Syntax);
                        if (Line == k)
                        {
                            CLexemT.GetCommand(LexIndex, ref CommandName, ref Type,
                                              ref StartPos, ref EndPos, ref Line, ref Syntax);

                            // Case-sensitive search starting from StartLine, so repeated names in
                            // one command match successive occurrences in order.
                            Index = richTextBoxInput.Find(CommandName, StartLine, RichTextBoxFinds.MatchCase);
                            if (Index >= 0) richTextBoxInput.Select(Index, CommandName.Length); // Mono's Find does not select
                            // Moves the search start past this match, so the next lexem is looked
                            // for after it.
                            StartLine = Index + CommandName.Length;
                            if (Type == LexemType.ERROR)
                            {
                                richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                                richTextBoxInput.SelectionColor = Color.Blue;
                            }
                            else if ((Type == LexemType.BREAK) && (Syntax != LexemType.ERROR))
                            {
                                richTextBoxInput.SelectionColor = Color.Green;
                                richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Italic);
                            }
                            else if (Syntax == LexemType.ERROR)
                            {
                                // Same extension to the end of the command as in RedrawCommand;
                                // drawing stops at the first syntax error.
                                richTextBoxInput.SelectionLength = CommandEnd
                                                                  - (richTextBoxInput.SelectionStart - CommandStart); 
                                richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                                richTextBoxInput.SelectionColor = Color.Red;
                                return;
                            }
                            else
                            {
                                if ((Type == LexemType.VARIABLE || Type == LexemType.BINARY)
                                    && (Syntax != LexemType.ERROR))
                                {
                                    richTextBoxInput.SelectionColor = Color.Brown;
                                    richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                                }
                                else
                                {
                                    // Plain lexems are reset to black bold, which clears any
                                    // earlier error colouring on them.
                                    richTextBoxInput.SelectionColor = Color.Black;
                                    richTextBoxInput.SelectionFont = new Font("Courier New", 12.0F, System.Drawing.FontStyle.Bold);
                                }
                            }
                        }
                        else
                            break; 
                        LexIndex++;
                    }
                }
            }         
        }

        //----------------------------------------------------------------------
        // UpdateTable()
        //----------------------------------------------------------------------
        private void UpdateTable()
        {
            // Replaces the shared table with the lexems gathered for the current command.
            CLexemT.Clear();
            CLexemT.LexemTable.AddRange(commandLexems);
        }
        //----------------------------------------------------------------------
        // GetRichBoxText(int CurrentLineNumber)
        //----------------------------------------------------------------------
        private string GetRichBoxText(int CurrentLineNumber)
        {
            string outstring = "";
            // Index of the last line; a request past it yields "" instead of an exception.
            int res = richTextBoxInput.Lines.Length - 1;

            if (CurrentLineNumber > res)
                return "";
            outstring = richTextBoxInput.Lines[CurrentLineNumber];
            return outstring;
        }
        //----------------------------------------------------------------------
        // GetRichBoxLength()
        //----------------------------------------------------------------------
        private int GetRichBoxLength()
        {
            return richTextBoxInput.Lines.Length;
        }

        //----------------------------------------------------------------------
        // AddLine(string status)
        //----------------------------------------------------------------------
        private void AddLine(string status)
        {
            // "add" appends the lexems of the line just lexed to commandLexems, and "insert"
            // prepends them, so lines found above end up before the current one. Any other string
            // does nothing.
            if (status == "add")
            {
                commandLexems.AddRange(CLexemT.LexemTable);
            }
            else if (status == "insert")
            {
                commandLexems.InsertRange(0, CLexemT.LexemTable);
            }
        }

        //----------------------------------------------------------------------
        // UpSearch(int index,  int CurrentLineNumber, string Command)
        //----------------------------------------------------------------------
        private void UpSearch(int index, int CurrentLineNumber, string Command)
        {
            // Walks upward from line index and prepends each earlier line that carries on into the
            // command. It stops at a line that is empty, starts with BREAK, or does not end in a
            // continuation pattern. A stopping line is not added unless the single-lexem or
            // end-of-loop rules say so.
            string TmpBuf = "";
            LexemType Type = LexemType.NONE;
            int StartPos = 0;
            int EndPos = 0;
            int Line = CurrentLineNumber;
            LexemType Syntax = LexemType.NONE;
            LexemType LType = LexemType.NONE;
            int TableSize = 0;
            CLexemT.Clear();
            int Count = GetRichBoxLength();

            while (true)
            {
                // Each pass clears the table first, so TableSize is the table size right after
                // that Clear and only the lexems of line index are checked.
                index--;
                CLexemT.Clear();
                TableSize = CLexemT.GetLexemTableSize();
                // Stops above the first line.
                if (index > Count - 1 || index < 0)
                    return;
                Command = GetRichBoxText(index);

                CLexemA.SetCommandLine(Command, index);
                CLexemA.StripCommand(g_VarStruct);
                // A line with no lexems separates commands, so the search ends.
                if (CLexemT.GetLexemTableSize() == 0)
                    return;
                // Reads the first lexem of this line.
                CLexemT.GetCommand(TableSize, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                // A line that starts with REMARK is taken whole and the search goes on upward; a
                // line that starts with BREAK is dropped and ends the search.
                if (Type == LexemType.REMARK || Type == LexemType.BREAK)
                {
                    if (Type == LexemType.REMARK)
                    {
                        AddLine("insert");
                        continue;
                    }
                    else
                    {
                        CLexemT.RemoveRange(TableSize, CLexemT.GetLexemTableSize() - TableSize);
                        return;
                    }
                }

                // A lone lexem that is neither REMARK nor BREAK finishes an earlier command, so it
                // is removed and not joined.
                if (CLexemT.GetLexemTableSize() - TableSize == 1)
                {
                    if (Type != LexemType.REMARK && Type != LexemType.BREAK)
                    {
                        CLexemT.RemoveAt(CLexemT.GetLexemTableSize() - 1);
                        return;
                    }
                }
                // With two lexems the first is already known not to be REMARK, so this test stops
                // the search unless the last lexem is REMARK.
                if (CLexemT.GetLexemTableSize() - TableSize == 2)
                {
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 1, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    LType = Type;
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 2, ref TmpBuf, ref Type,
                                       ref StartPos, ref EndPos, ref Line, ref Syntax);
                    // The stop branch discards the whole line.
                    if ((LType == LexemType.BREAK)
                        || ((Type != LexemType.REMARK) && (LType != LexemType.REMARK)))
                    {
                        CLexemT.RemoveRange(TableSize, CLexemT.GetLexemTableSize() - TableSize);
                        return;
                    }
                }

                // Three or more lexems: the line joins when it ends in REMARK, or when its
                // second-last lexem is REMARK and its last is not NUMERIC; otherwise it is
                // discarded and the search stops.
                if (CLexemT.GetLexemTableSize() - TableSize > 2)
                {
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 1, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    LType = Type;
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 2, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    if (Type != LexemType.REMARK || LType == LexemType.NUMERIC)
                        if (LType != LexemType.REMARK)
                        {
                            CLexemT.RemoveRange(TableSize, CLexemT.GetLexemTableSize() - TableSize);
                            return;
                        }
                }
                // The line continues into the command, so it is prepended and the next line up is
                // examined.
                AddLine("insert");
            }
        }
        //----------------------------------------------------------------------
        // DownSearch(int index,  int CurrentLineNumber, string Command)
        //----------------------------------------------------------------------
        private void DownSearch(int index, int CurrentLineNumber, string Command)
        {
            // Mirror of UpSearch going downward: each following line is appended, and the search
            // stops either after appending a line that closes the command or without it at an
            // empty line, a leading BREAK, or a REMARK followed by BREAK.
            string TmpBuf = "";
            LexemType Type = LexemType.NONE;
            int StartPos = 0;
            int EndPos = 0;
            int Line = CurrentLineNumber;
            LexemType Syntax = LexemType.NONE;
            LexemType LType = LexemType.NONE;
            int TableSize = 0;
            int Count = GetRichBoxLength();

            while (true)
            {
                index++;
                CLexemT.Clear();
                TableSize = CLexemT.GetLexemTableSize();
                if (index > Count - 1)
                    return;
                Command = GetRichBoxText(index);
                // An empty text line ends the search before it is lexed.
                if (Command == "")
                    return;
                CLexemA.SetCommandLine(Command, index);
                CLexemA.StripCommand(g_VarStruct);

                if (CLexemT.LexemTable.Count <= 0)
                    return;
                // Reads the first lexem of the new line.
                CLexemT.GetCommand(TableSize, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                // A line that starts with BREAK belongs to the next command, so it is dropped and
                // not joined.
                if (Type == LexemType.BREAK)
                {
                    CLexemT.RemoveRange(TableSize, CLexemT.GetLexemTableSize() - TableSize);
                    return;
                }
                // A single ordinary lexem closes the command: it is appended and the search stops.
                // A single REMARK falls through to the append at the bottom and the search
                // continues.
                if (CLexemT.GetLexemTableSize() - TableSize == 1)
                {
                    if (Type != LexemType.REMARK && Type != LexemType.BREAK)
                    {
                        AddLine("add");
                        return;
                    }
                }
                if (CLexemT.GetLexemTableSize() - TableSize == 2)
                {
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 1, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    LType = Type;
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 2, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    // For two lexems, REMARK then BREAK is treated as the start of another
                    // command, so the line is discarded.
                    if (Type == LexemType.REMARK && LType == LexemType.BREAK)
                    {
                        CLexemT.Clear();
                        return;
                    }
                    // If the last lexem is not REMARK, the line closes the command; otherwise it
                    // is appended below and the search continues.
                    if (LType != LexemType.REMARK)
                    {
                        AddLine("add");
                        return;
                    }
                }
                if (CLexemT.GetLexemTableSize() - TableSize > 2)
                {
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 1, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    LType = Type;
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 2, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                    // REMARK followed by NUMERIC closes the command with this line.
                    if (Type == LexemType.REMARK && LType == LexemType.NUMERIC)
                    {
                        AddLine("add");
                        return;
                    }
                    // The two alternatives together reduce to "second-last is not REMARK";
                    // combined with a last lexem other than REMARK, the line is appended as the
                    // final one.
                    if (Type != LexemType.REMARK && LType != LexemType.BREAK
                        || (Type != LexemType.REMARK && LType == LexemType.BREAK)
                        )
                        if (LType != LexemType.REMARK)
                        {
                            AddLine("add");
                            return;
                        }
                }
                // The line ends in a continuation, so it is appended and the next line is read.
                AddLine("add");
            }
        }
        //----------------------------------------------------------------------
        // GetCommand(int CurrentLineNumber)
        //----------------------------------------------------------------------
        private void GetCommand(int CurrentLineNumber)
        {
            // Builds commandLexems for the command that contains CurrentLineNumber. It starts from
            // that line and, depending on its first and last lexems, extends downward with
            // DownSearch and/or upward with UpSearch. Down-appends and up-inserts leave the list
            // in line order.
            string TmpBuf = "";
            LexemType Type = LexemType.NONE;
            int StartPos = 0;
            int EndPos = 0;
            int Line = CurrentLineNumber;
            LexemType Syntax = LexemType.NONE;
            string Command = "";
            LexemType LType = LexemType.NONE, PType = LexemType.NONE;
            int Count = 0;
            int index = 0;

            // Both lists start empty so lexems from an earlier command cannot leak in.
            commandLexems.Clear();
            CLexemT.Clear();

            Command = GetRichBoxText(CurrentLineNumber);

            CLexemA.SetCommandLine(Command, CurrentLineNumber);
            CLexemA.StripCommand(g_VarStruct);

            // The current line's lexems go in first, and the searches add around them.
            AddLine("add");

            if (CLexemT.GetLexemTableSize() == 0)
                return;

            Count = CLexemT.GetLexemTableSize();
            index = Count - 1;
            if (index < 0)
                return;
            CLexemT.GetCommand(index, ref TmpBuf, ref Type,
                ref StartPos, ref EndPos, ref Line, ref Syntax);
            LType = Type;
            CLexemT.GetCommand(0, ref TmpBuf, ref Type,
            ref StartPos, ref EndPos, ref Line, ref Syntax);
            // A line holding only BREAK is its own command, with no neighbours.
            if (Type == LexemType.BREAK && Count == 1)
                return;
 
            // A single lexem: a REMARK continues downward, so lines below are gathered, and in
            // every single-lexem case the lines above are searched too.
            if (Count == 1)
            {
                if (Type == LexemType.REMARK)
                {
                    index = CurrentLineNumber;
                    DownSearch(index, CurrentLineNumber, Command);

                }
                index = CurrentLineNumber;
                UpSearch(index, CurrentLineNumber, Command);
            }
            else
            {
                index = Count - 2;
                CLexemT.GetCommand(index, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
                // With two lexems, Type is the first and LType the last. Only REMARK then BREAK
                // searches both ways, and the other listed cases search only upward.
                if (Count == 2)
                {
                     if (LType == LexemType.BREAK && Type == LexemType.REMARK)
                     {
                         index = CurrentLineNumber;
	                     DownSearch(index, CurrentLineNumber, Command);
                         index = CurrentLineNumber;
       	                 UpSearch(index, CurrentLineNumber, Command);
                         return;
                     }
                     if (LType == LexemType.BREAK && Type != LexemType.REMARK)
                     {
		                 index = CurrentLineNumber;
 		                 UpSearch(index, CurrentLineNumber, Command);
                         return;
                     }
                     if (LType != LexemType.BREAK && Type == LexemType.REMARK)
                     {
 		                 index = CurrentLineNumber;
		                 UpSearch(index, CurrentLineNumber, Command);
		                 return;
                     }
                     // Reached only when the last lexem is REMARK and the first is not; this
                     // branch is skipped and the code falls to the two-way search at the end.
                     if (LType != LexemType.REMARK)
                      {
 		                 index = CurrentLineNumber;
		                 UpSearch(index, CurrentLineNumber, Command);
		                 return;
                     }
                }
                // Three or more lexems use the same continuation test as UpSearch: without a
                // trailing REMARK pattern, only the lines above are gathered.
                if (Count > 2)
                {
                    CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 1, ref TmpBuf, ref Type,
                                    ref StartPos, ref EndPos, ref Line, ref Syntax);
	                LType =  Type;
	                CLexemT.GetCommand(CLexemT.GetLexemTableSize() - 2, ref TmpBuf, ref Type,
		                                ref StartPos, ref EndPos, ref Line, ref Syntax);
                    if (Type != LexemType.REMARK || LType == LexemType.NUMERIC)
	                {
                        if (LType != LexemType.REMARK)
                        {
	                    index = CurrentLineNumber;
	                    UpSearch(index, CurrentLineNumber, Command);
	                    return;
                        }
	                }
                }
	            // Line holds the LNumber of the last lexem read, which is the current line, so
	            // both searches start next to it.
	            index = Line;
	            DownSearch(index, CurrentLineNumber, Command);

	            index = Line;
	            UpSearch(index, CurrentLineNumber, Command);
            }
        }
        //----------------------------------------------------------------------
        // GetCurrentCmdRange(ref int UpIndex, ref int DownIndex)
        //----------------------------------------------------------------------
        public void GetCurrentCmdRange(ref int UpIndex, ref int DownIndex)
        {
            // Returns the first and last line numbers of the command under the caret; with no
            // lexems both equal the caret line.
            int CurrentLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);

            GetCommand(CurrentLineNumber);
            UpdateTable();

            if (CLexemT.GetLexemTableSize() == 0)
            {
                UpIndex = DownIndex = CurrentLineNumber;
            }
            else
            {
                // UpdateTable has loaded the lexems in line order, so the first and last entries
                // give the range.
                UpIndex = CLexemT.LexemTable[0].LNumber;
                DownIndex = CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LNumber;
            }
        }
        //----------------------------------------------------------------------
        // public void Process()
        //----------------------------------------------------------------------
        public void Process(string mode)
        {
            // Message number used below to read the box's notification mask.
            const int EM_GETEVENTMASK = 0x043B;

            // Only "ALL", in any letter case, triggers work; other modes return at once.
            if (mode.ToUpper() != "ALL")
                return;
            
            Win32.POINT CurrentPos = GetScrollPos();

            int iSelStart = 0, iSelLen = 0;

            // save current selection and scroll position
            StoreCurrent(ref iSelStart, ref iSelLen);

            // Holds the saved mask so the finally block can put it back.
            IntPtr nEventMask = IntPtr.Zero;
            try
            {
                // suspend painting
                Win32.SendMessage(richTextBoxInput.Handle, Win32.WM_SETREDRAW, 0, IntPtr.Zero);

                // read the current event mask
                nEventMask = Win32.SendMessage(richTextBoxInput.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);
                // A zero mask stops the control from raising change and selection notifications
                // while thousands of selections are made for colouring.
                Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_SETEVENTMASK, 0, IntPtr.Zero); // no control events while reformatting

                // All selection changes happen here with painting off, so the user does not see
                // the lines being walked.
                ProcessAllCommands();

                richTextBoxInput.Focus();

                // restore selection and scroll position
                RestoreCurrent(iSelStart, iSelLen);
                SetScrollPos(CurrentPos);

            }
            finally
            {
                
                // Restores notifications and re-enables painting even if highlighting throws, so
                // the box is not left frozen.
                Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_SETEVENTMASK, 0, nEventMask);

                Win32.SendMessage(richTextBoxInput.Handle, Win32.WM_SETREDRAW, 1, IntPtr.Zero);
            }

            // Painting was suppressed, so a full repaint is needed to show the new colours.
            richTextBoxInput.Refresh();
        }
        //----------------------------------------------------------------------
        // public bool GetInsertCmdLine()
        //----------------------------------------------------------------------
        public bool GetInsertCmdLine()
        {
            // Accessors for the InsertCmdLine flag kept on the form.
            return InsertCmdLine;
        }
        //----------------------------------------------------------------------
        // public void SetInsertCmdLine(bool state)
        //----------------------------------------------------------------------
        public void SetInsertCmdLine(bool state)
        {
            InsertCmdLine = state;
        }
        //----------------------------------------------------------------------
        // ProcessBreakCommands()
        //----------------------------------------------------------------------
        private void ProcessBreakCommands()
        {
            // Recolours the command at the caret, then the command that holds the character just
            // before the caret, then the one that starts on the next line. Commands on both sides
            // are redrawn after a line edit.
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;

            int CurrentLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);
            ProcessCurrentCommand();
            // Start of the following line: end of the caret line plus one for the line break. It
            // is taken now, before later calls move the selection.
            int AfterElementStart = richTextBoxInput.GetFirstCharIndexFromLine(CurrentLineNumber) + richTextBoxInput.Lines[CurrentLineNumber].Length + 1;

            // One character before the caret; when the caret sits at a line start this lands on
            // the previous line, so the command above is redrawn. It is clamped at 0 for the first
            // character.
            int BeforeElementStart = richTextBoxInput.SelectionStart - 1;
            if (BeforeElementStart < 0) BeforeElementStart = 0;
            richTextBoxInput.Select(BeforeElementStart, 0);
            ProcessCurrentCommand();

            richTextBoxInput.Select(AfterElementStart, 0);
            ProcessCurrentCommand();
            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);

        }
        //----------------------------------------------------------------------
        // ProcessTopBottomCommands()
        //----------------------------------------------------------------------
        private void ProcessTopBottomCommands()
        {
            // Recolours the command at the character before the caret and the one just after it.
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;

            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);

            int BeforeElementStart = richTextBoxInput.SelectionStart - 1;
            if (BeforeElementStart < 0) BeforeElementStart = 0;

            richTextBoxInput.Select(BeforeElementStart, 0);
            ProcessCurrentCommand();

            // Measured from the selection start after the call above. When that is still the
            // position chosen above, a caret at 50 gives 49 and then 51, one character on each
            // side of the original caret.
            int AfterElementStart = richTextBoxInput.SelectionStart + 2;

            richTextBoxInput.Select(AfterElementStart, 0);
            ProcessCurrentCommand();

            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);
        }
        //----------------------------------------------------------------------
        // ProcessTopCurrentCommands()
        //----------------------------------------------------------------------
        private void ProcessTopCurrentCommands()
        {
            // Recolours the caret's command and then the one holding the character before the
            // caret, clamped at 0.
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;

            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);

            ProcessCurrentCommand();

            int BeforeElementStart = richTextBoxInput.SelectionStart - 1;
            if (BeforeElementStart < 0) BeforeElementStart = 0;

            richTextBoxInput.Select(BeforeElementStart, 0);
            ProcessCurrentCommand();

            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);
        }

        //----------------------------------------------------------------------
        // ProcessTwoTopCommands()
        //----------------------------------------------------------------------
        private void ProcessTwoTopCommands()
        {
            // Like ProcessTopCurrentCommands but steps back two characters, reaching a line above
            // when the caret is near a line start.
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;

            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);

            ProcessCurrentCommand();

            // Two characters back from the selection start; for a caret at 10 this processes
            // position 8, and the clamp keeps it at 0 or more.
            int BeforeElementStart = richTextBoxInput.SelectionStart - 2;
            if (BeforeElementStart < 0) BeforeElementStart = 0;

            richTextBoxInput.Select(BeforeElementStart, 0);
            ProcessCurrentCommand();

            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);
        }

        //----------------------------------------------------------------------
        // ProcessCurrentBottomCommand()
        //----------------------------------------------------------------------
        private void ProcessCurrentBottomCommand()
        {
            // Recolours the caret's command and the one starting on the next line; when the caret
            // line is a lone BREAK, the command above it is redrawn too.
            int CurrentSelectionStart = 0;
            int CurrentSelectionLength = 0;
            int AfterElementStart = 0, BeforeElementStart = 0;
            int CurrentLineNumber = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);

            StoreCurrent(ref CurrentSelectionStart, ref CurrentSelectionLength);

            ProcessCurrentCommand();

            // Start of the next line, computed before later calls change the selection.
            AfterElementStart = richTextBoxInput.GetFirstCharIndexFromLine(CurrentLineNumber)
                              + richTextBoxInput.Lines[CurrentLineNumber].Length + 1;

            // After ProcessCurrentCommand, LexemTable holds the command just built; a single BREAK
            // entry means the caret line separates two commands.
            if (CLexemT.LexemTable.Count == 1
                && CLexemT.LexemTable[CLexemT.LexemTable.Count - 1].LexType == LexemType.BREAK)
            {

                // One before the line's first character is the line break that ends the previous
                // line, so the command above is processed.
                BeforeElementStart = richTextBoxInput.GetFirstCharIndexFromLine(CurrentLineNumber) - 1;
                if (BeforeElementStart < 0) BeforeElementStart = 0;

                richTextBoxInput.Select(BeforeElementStart, 0);
                ProcessCurrentCommand();
            }

            richTextBoxInput.Select(AfterElementStart, 0);
            ProcessCurrentCommand();
            RestoreCurrent(CurrentSelectionStart, CurrentSelectionLength);
        }
        //----------------------------------------------------------------------
        // GetActiveLineStartPos()
        //----------------------------------------------------------------------
        private int GetActiveLineStartPos()
        {
            // Finds the character index where the caret's line begins by scanning Text backward
            // for a '\n'.
            int Pos = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            int BeforeElementStart = 0;

            if (richTextBoxInput.SelectionStart == 0)
                return BeforeElementStart;
            if ((Pos == 1) && (richTextBoxInput.Lines[0].Length == 0))
                return 1;

            BeforeElementStart = richTextBoxInput.SelectionStart - 1;

            // Scans from the character before the caret down to index 1; for "ab\ncd" with the
            // caret at 4 it reaches '\n' at 2 and returns 3, and without a break it returns 0.
            for (; BeforeElementStart > 0; BeforeElementStart--)
                if (richTextBoxInput.Text[BeforeElementStart] == '\n')
                {
                    // The line starts just after the break character.
                    BeforeElementStart++;
                    break;
                }
            return BeforeElementStart;
        }
    }
}
