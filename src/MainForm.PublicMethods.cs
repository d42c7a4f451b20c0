/*
 * Implements MainForm's public methods: re-lexing and recoloring of the script editor after edits,
 * a check of the lexeme table for errors, and forwarding wrappers for the variable settings, I2C
 * bootloader and export dialog interfaces. Process freezes the rich text box, picks one of several
 * reprocessing routines from the change in line count, the caret line and the Check_CTRL_ENTER,
 * Check_DEL_BACKSPACE and EmptyRTB flags, then unfreezes it. LinesSize carries the line count from
 * one Process call to the next, so each pass is judged against the previous one. VerifyCommand
 * reads CLexemT.LexemTable, which the Process routines fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;


using RemoteTester;
using I2C_ScriptEngine;

using Microsoft.Win32;


namespace USBtoI2C
{
    public partial class MainForm : Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        #region Public Methods

        /// <summary>
        /// Chooses how much of the editor text to re-lex after an edit, so that a single-line
        /// change reprocesses only nearby lines rather than the whole script.
        /// </summary>
        public void Process()
        {
            // Rich edit message that returns the control's current event mask, so the mask can be
            // put back after it is cleared.
            const int EM_GETEVENTMASK = 0x043B;

            // The caret line is read before any reformatting moves the selection, and every branch
            // below is decided from it.
            int curLine     = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
            int startPos    = 0;
            int selLength   = 0;

            // Saves the selection start and length so the full-reprocess paths can put the caret
            // back afterwards.
            StoreCurrent(ref startPos, ref selLength);

            // Saves the scroll position, which is restored only on the paths that reprocess all
            // commands.
            Win32.POINT pnt = GetScrollPos();
            IntPtr eventMask = IntPtr.Zero;

            try
            {
                // Redraw is stopped before the mask is read, so the text changes below cause no
                // flicker.
                Win32.SendMessage(richTextBoxInput.Handle, Win32.WM_SETREDRAW, (IntPtr)0, IntPtr.Zero); // Stop redrawing 
                eventMask = Win32.SendMessage(richTextBoxInput.Handle,
                EM_GETEVENTMASK, (IntPtr)0,
                IntPtr.Zero); // Current event mask 
                Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_SETEVENTMASK, (IntPtr)0, IntPtr.Zero); // No events while reformatting

                // An empty box skips lexing and only resets the typing style in the else branch.
                if (richTextBoxInput.Text.Length != 0)
                {
                    // A pending request to insert a command line takes priority over line-count
                    // tracking, and its flag is cleared once the current command is reprocessed.
                    if (GetInsertCmdLine())
                    {
                        ProcessCurrentCommand();
                        SetInsertCmdLine(false);
                    }
                    else if (LinesSize < richTextBoxInput.Lines.Length || LinesSize > richTextBoxInput.Lines.Length)
                    {
                        // Reached when the line count differs from the last pass. Each Ctrl+Enter
                        // branch below clears the flag before processing, so one keypress is
                        // handled once. The first matching condition decides which neighbour lines
                        // are reprocessed.
                        EmptyRTB = false;
                        if (curLine == 0) Check_CTRL_ENTER = false; // after Ctrl+Enter the caret is below its line break: on the first line the flag is left over

                        if (curLine == 1 && richTextBoxInput.Lines[curLine].Length == 0 && richTextBoxInput.Lines[curLine - 1].Length == 0)
                        {
                            // Пустая, новая линия.
                            Check_CTRL_ENTER = false;
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && richTextBoxInput.Lines[curLine - 1].Length != 0 && (richTextBoxInput.Lines.Length - 1) == curLine)
                        {
                            // Добавлена пустая строка в конце.
                            Check_CTRL_ENTER = false;
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine - 1].Length != 0 && richTextBoxInput.Lines[curLine].Length != 0)
                        {
                            // Добавлена пустая строка до <- curLine -> команды
                            Check_CTRL_ENTER = false;
                            // Both the caret line and the line above have text, so the break
                            // between them is reprocessed.
                            ProcessBreakCommands();
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && (curLine + 1 <= (richTextBoxInput.Lines.Length - 1)) && richTextBoxInput.Lines[curLine + 1].Length != 0 && richTextBoxInput.Lines[curLine - 1].Length != 0)
                        {
                            // Добавлена пустая строка в середине
                            Check_CTRL_ENTER = false;
                            // An empty line now sits between two lines with text, so the commands
                            // above and below it are reprocessed.
                            ProcessTopBottomCommands();
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && (curLine + 1 <= (richTextBoxInput.Lines.Length - 1)) && richTextBoxInput.Lines[curLine + 1].Length == 0 && richTextBoxInput.Lines[curLine - 1].Length == 0)
                        {
                            // Жать не нужно.
                            Check_CTRL_ENTER = false;
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && richTextBoxInput.Lines[curLine - 1].Length == 0 && curLine == (richTextBoxInput.Lines.Length - 1))
                        {
                            // Жать не нужно.
                            Check_CTRL_ENTER = false;
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && (curLine + 1 <= (richTextBoxInput.Lines.Length - 1)) && richTextBoxInput.Lines[curLine + 1].Length == 0 && richTextBoxInput.Lines[curLine - 1].Length != 0)
                        {
                            Check_CTRL_ENTER = false;
                            // The caret line and the one below are empty but the one above has
                            // text, so the lines around the gap are reprocessed.
                            ProcessTopBottomCommands();
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length == 0 && (curLine + 1 <= (richTextBoxInput.Lines.Length - 1)) && richTextBoxInput.Lines[curLine + 1].Length != 0 && richTextBoxInput.Lines[curLine - 1].Length == 0)
                        {
                            Check_CTRL_ENTER = false;
                            // The caret line and the one above are empty but the one below has
                            // text, so the same top and bottom pass is used.
                            ProcessTopBottomCommands();
                        }
                        else if (Check_CTRL_ENTER && richTextBoxInput.Lines[curLine].Length != 0 && richTextBoxInput.Lines[curLine - 1].Length == 0 && (curLine - 2 >= 0) && (richTextBoxInput.Lines[curLine - 2].Length != 0 || richTextBoxInput.Lines[curLine - 2].Length == 0))
                        {
                            // Добавлена пустая строка перед замененной. Выделялись несколько строк.
                            Check_CTRL_ENTER = false;
                            // The test on the line two above is true for any length, so this
                            // branch needs only text on the caret line, an empty line above and a
                            // caret line of at least 2.
                            ProcessTwoTopCommands();
                        }
                        else if (Check_CTRL_ENTER && curLine == 1 && richTextBoxInput.Lines[curLine].Length != 0)
                        {
                            // Добавлена пустая строка в начале.
                            Check_CTRL_ENTER = false;
                            ProcessCurrentCommand();
                        }
                        else if (Check_DEL_BACKSPACE == true)
                        {
                            // A deletion changed the line count, so the caret line and the line
                            // above it are reprocessed and the flag is cleared.
                            Check_DEL_BACKSPACE = false;
                            ProcessTopCurrentCommands();
                        }
                        else
                        {
                            // Any change no branch above recognises clears both flags and falls
                            // back to a full pass.
                            Check_CTRL_ENTER	= false;
                            Check_DEL_BACKSPACE	= false;			

                            // Relexes every line. Only this path and the EmptyRTB path below put
                            // back the saved selection and scroll position.
                            ProcessAllCommands();
                            RestoreCurrent(startPos, selLength);
                            SetScrollPos(pnt);
                        }
                    }
                    else
                    {
                        // Вставлена. Окончательная обработка, настройка lexResults.
                        Check_DEL_BACKSPACE = false;
                        // The line count is unchanged. If the box was empty on the last pass,
                        // everything is lexed once and the flag is cleared.
                        if (EmptyRTB == true)
                        {
                            // Только что была пустая.
                            ProcessAllCommands();
                            EmptyRTB = false;
                            RestoreCurrent(startPos, selLength);
                            SetScrollPos(pnt);
                        }
                        else
                        {
                            // Вставлена строка до или после существующей. По ENTER.
                            if (richTextBoxInput.Lines[curLine].Length == 0)
                                ProcessTopBottomCommands();
                            else
                                ProcessCurrentBottomCommand();
                        }
                    }

                    // Stored only for non-empty text, so the next call compares its line count
                    // against this pass.
                    LinesSize = richTextBoxInput.Lines.Length;
                }
                else
                {
                    // With no text, selecting the empty range sets the colour and font that newly
                    // typed text will take.
                    richTextBoxInput.SelectionStart = 0;
                    richTextBoxInput.SelectionLength = richTextBoxInput.Text.Length;
                    richTextBoxInput.SelectionColor = Color.Black;
                    richTextBoxInput.SelectionFont = new Font("Courier New", 12f, FontStyle.Bold);
                    // Tells the next non-empty pass with an unchanged line count to reprocess
                    // everything.
                    EmptyRTB = true;
                }

                richTextBoxInput.Focus(); // Чтобы защитить от посторонних нажатий.
            }
            finally
            {
                // In finally so the event mask and redraw come back even if a reprocessing routine
                // throws. The mask is restored before redraw is turned on.
                Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_SETEVENTMASK, (IntPtr)0, eventMask);
                Win32.SendMessage(richTextBoxInput.Handle, Win32.WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
            }

            // Repaints once, after redraw is re-enabled, to show every change made while frozen.
            richTextBoxInput.Refresh();
        }

        
        /// <summary>
        /// Scans the lexeme table for the first lexical or syntax error and reports where it is.
        /// </summary>
        public bool VerifyCommand(out int lineNumber, out int startPos)
        {
            // Stays -1 when the table is empty, which is how a caller can tell "nothing lexed"
            // from a located error, as both return false.
            lineNumber = -1;
			startPos = -1;

            if (CLexemT.LexemTable.Count == 0)
                return false;

            // Stops at the first error in table order, so only one location is reported even if
            // several lexemes are bad.
            for (int i = 0; i < CLexemT.LexemTable.Count; i++)
            {
                // A lexeme fails if either its lexical type or its syntax status is ERROR_LEXEM.
                if (CLexemT.LexemTable[i].LexType == LexemType.ERROR_LEXEM ||
                    CLexemT.LexemTable[i].Syntax_Status ==LexemType.ERROR_LEXEM)
                {
                    lineNumber	= CLexemT.LexemTable[i].LNumber + 1;
                	startPos	= CLexemT.LexemTable[i].St_Pos + 1;

                    return false;
                }
            }
            // True only when the table is non-empty and no lexeme is marked as an error.
            return true;
        }

		#region IVarSettings Members

        /// <summary>
        /// Each IVarSettings member here forwards to theVarSettingsForm and returns its result.
        /// </summary>
        public  int SetVariablesTab() { return theVarSettingsForm.SetVariablesTab(); }
		public  int SetFlagsTab() { return theVarSettingsForm.SetFlagsTab(); }
		public  int SetPrintPacketEvery(int value) { return theVarSettingsForm.SetPrintPacketEvery(value); }
		public  int SetScroll(int value) { return theVarSettingsForm.SetScroll(value); }
		public  int SetAxisXType(int type) { return theVarSettingsForm.SetAxisXType(type); }
		public  int SetAutoRange(bool state) { return theVarSettingsForm.SetAutoRange(state); }
		public  int SetMinValue(int min) { return theVarSettingsForm.SetMinValue(min); }
		public  int SetMaxValue(int max) { return theVarSettingsForm.SetMaxValue(max); }

		/// <summary>
		/// Applies the settings form's values, and the order matters: the data is saved, the index
		/// table is rebuilt, the variables are reloaded and only then is the script re-lexed with
		/// the new names.
		/// </summary>
		public int Accept()
		{
			theVarSettingsForm.SaveFormToData(ref g_VarStruct);
			g_VarStruct.CreateIndexTable();
			actLoadVars();
			// Text-changed handling is off during the full reprocess, so recoloring does not fire
			// Process again. It is turned back on right after.
			TurnOffTextChanged();
			this.Process("all");
			TurnOnTextChanged();
			// Both Accept and Cancel end by calling CacheOpenVarSettings and return 0.
			CacheOpenVarSettings();
			return 0;
		}

		public int Cancel()
		{
			CacheOpenVarSettings();
			return 0;
		}

		public  int SetVarActive(int index, bool state) { return theVarSettingsForm.SetVarActive(index, state); }
		public  int SetVarName(int index, string Name, out string strError) { strError = "";  return theVarSettingsForm.SetVarName(index, Name, out strError); }
		public  int SetVarType(int index, enumType type) { return theVarSettingsForm.SetVarType(index, type); }
		public  int SetVarSign(int index, bool sign) { return theVarSettingsForm.SetVarSign(index, sign); }
		public  int SetVarScale(int index, string scale, out string strError) { return theVarSettingsForm.SetVarScale(index, scale, out strError); }
		public  int SetVarOffset(int index, string offset, out string strError) { return theVarSettingsForm.SetVarOffset(index, offset, out strError); }
		public  int SetVarColor(int index, enumColors Color) { return theVarSettingsForm.SetVarColor(index, Color); }

		public  int SetFlagActive(int index, bool state) { return theVarSettingsForm.SetFlagActive(index, state); }
		public  int SetFlagVarName(int index, string Name) { return theVarSettingsForm.SetFlagVarName(index, Name); }
		public  int SetFlagName(int index, string Name, out string strError) { return theVarSettingsForm.SetFlagName(index, Name, out strError); }
		public  int SetFlagBitMask(int index, string Name, out string strError) { return theVarSettingsForm.SetFlagBitMask(index, Name, out strError); }
		public  int SetFlagInversion(int index, bool state) { return theVarSettingsForm.SetFlagInversion(index, state); }

		#endregion
        #region II2CBootLoader Members

		/// <summary>
		/// Each II2CBootloader member forwards to I2CBootLoaderForm, and error strings and device
		/// lists come back through its out parameters.
		/// </summary>
		public int InitBootLoader() { return I2CBootLoaderForm.InitBootLoader(); }
		public int ReleaseBL() { return I2CBootLoaderForm.ReleaseBL(); }
		public int SetBLFileName(string Name) { return I2CBootLoaderForm.SetBLFileName(Name); }
		public int SetBLAutodetection(bool state) { return I2CBootLoaderForm.SetBLAutodetection(state); }
		public int SetBLAddress(byte address) { return I2CBootLoaderForm.SetBLAddress(address); }
		public int SetBLDownload(out string strError) { return I2CBootLoaderForm.SetBLDownload(out strError); }
        public int GetBLDevices(out string[] devices) { return I2CBootLoaderForm.GetBLDevices(out devices); }

		public int AbortBL() { return I2CBootLoaderForm.AbortBL(); }

		#endregion

		#region IExportDialog Members

		/// <summary>
		/// Initialises the export dialog before each modal showing, and the call blocks until the
		/// dialog closes.
		/// </summary>
		public void actShowExportDialog()
		{
			InitExportDialog();
			theExportDialog.ShowDialog();
		}
		/// <summary>
		/// The remaining IExportDialog members forward to theExportDialog and return its result.
		/// </summary>
		public int SetBitmap() { return theExportDialog.SetBitmap(); }
		public int SetMetafile() { return theExportDialog.SetMetafile(); }
		public int SetData() { return theExportDialog.SetData(); }

		public int SetPicture() { return theExportDialog.SetPicture(); }
		public int SetColor(enumBits bits) { return theExportDialog.SetColor(bits); }
		public int SetMonochrome(bool state) { return theExportDialog.SetMonochrome(state); }
		public int SetWidth(int value) { return theExportDialog.SetWidth(value); }
		public int SetHeigth(int value) { return theExportDialog.SetHeigth(value); }
		public int SetAspectRation(bool state) { return theExportDialog.SetAspectRation(state); }
		public int SetEnhanced(bool state) { return theExportDialog.SetEnhanced(state); }
		public int Copy() { return theExportDialog.Copy(); }
		public int Save() { return theExportDialog.Save(); }
		public int SendMail() { return theExportDialog.SendMail(); }
		public int CloseExportDialog() { return theExportDialog.CloseExportDialog(); }

		public int SetSeries(string name) { return theExportDialog.SetSeries(name); }
		public int SetFormat(enumFormat format) { return theExportDialog.SetFormat(format); }
		public int SetPointIndex(bool state) { return theExportDialog.SetPointIndex(state); }
		public int SetHeaderIndex(bool state) { return theExportDialog.SetHeaderIndex(state); }
		public int SetDelimiter(enumDelimiter delimiter) { return theExportDialog.SetDelimiter(delimiter); }
		public int SetTextQuotes(string text) { return theExportDialog.SetTextQuotes(text); }
		public int SetCustomDelimiter(string text) { return theExportDialog.SetCustomDelimiter(text); }

		#endregion
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not when called from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
