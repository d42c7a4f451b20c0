/*
 * Edits a working copy (l_VarStruct) of a ConfigData: chart settings in the bottom panel, variable
 * rows in one grid and flag rows in a second grid. LoadDataToForm copies the caller's data into
 * the working copy and then fills the controls. SaveFormToData reads the controls back into the
 * working copy and copies it out, so the caller's data changes only when that method is called.
 * Each grid edit saves the cell's old value when editing begins, checks the new value when editing
 * ends, and writes the old value back if the check fails. The IVarSettings methods set the same
 * cells by row index, check them without a message box, and return 0 on success or -1 on a bad
 * index or a failed check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using RemoteTester;
using I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class VarSettingsForm : Form, IVarSettings
    {
        /// <summary>
        /// The form's own copy of the settings. Load, Save and the file buttons all read or write
        /// this copy, not the caller's data.
        /// </summary>
        ConfigData l_VarStruct = new ConfigData();
        /// <summary>
        /// Holds whatever SetGlobalVarStruct was last given.
        /// </summary>
        ConfigData g_VarStruct;
        /// <summary>
        /// The combo box editor of the Color column, kept here so cb_DrawItem can read its items
        /// while drawing them.
        /// </summary>
        ComboBox cb;
        /// <summary>
        /// Cell values saved when editing starts, or just before an IVarSettings setter changes a
        /// cell. The check methods write them back when a new value is rejected, so each must be
        /// set before its cell is changed.
        /// </summary>
        string previousVariableValue = "";
        string previousScaleValue = "";
        string previousOffsetValue = "";
        string previousFlagValue = "";
        string previousBitMaskValue = "";
        IActions actions;
        /// <summary>
        /// The last accepted Y-axis range. The min/max boxes fall back to this pair whenever a
        /// check fails.
        /// </summary>
        int mtbMin, mtbMax;
        /// <summary>
        /// State for the Insert/Delete context menu. RowIndex is the right-clicked row, or -1 when
        /// none is pending. posX/posY give the menu's position. expression picks out names of the
        /// form VarN, and digitsArr collects their numbers.
        /// </summary>
        private struct VarSettingsMechanism
        {
            public List<ulong> digitsArr;
            public int RowIndex;
            public int posX;
            public int posY;
            public Regex expression;
        };
        VarSettingsMechanism g_Value;

        /// <summary>
        /// The order matters. The controls must exist before InitHelpTable runs, and the Color
        /// column must have its items before any row takes ColColor.Items[0] as its default.
        /// InitStruct then adds 32 variable entries and 16 flag entries to the new lists.
        /// </summary>
        public VarSettingsForm()
        {
            InitializeComponent();
            InitHelpTable();
            InitComboBox();
            InitVarSettingsMechanismValue();
            l_VarStruct.VarSettings = new List<VariableSettings>(32);
            l_VarStruct.FlagsSettings = new List<FlagSettings>(16);
            InitStruct(ref l_VarStruct);
        }

        /// <summary>
        /// Only stores the reference. Nothing is copied to or from the form here.
        /// </summary>
        public void SetGlobalVarStruct(ref ConfigData varStruct)
        {
            this.g_VarStruct = varStruct;
        }

        public void SetIActions(IActions actions)
        {
            this.actions = actions;
        }

        /// <summary>
        /// An empty path stays empty, and any other path is cut to its folder, e.g.
        /// "C:\data\set.ini" becomes "C:\data".
        /// </summary>
        private string GetPath(string path)
        {
            if (path == "")
                return "";
            path = Path.GetDirectoryName(path);
            return path;
        }

        /// <summary>
        /// Gives the folder of the last file chosen in each dialog. If no file has been chosen yet,
        /// it falls back to the dialog's InitialDirectory, so a caller can save the path and hand
        /// it back later through SetLoadSavePath.
        /// </summary>
        public void GetLoadSavePath(out string loadPath, out string savePath)
        {
            loadPath = GetPath(openVariablesSettingsFileDialog.FileName);
            savePath = GetPath(saveVariablesSettingsFileDialog.FileName);
            if (loadPath == "")
                loadPath = openVariablesSettingsFileDialog.InitialDirectory;
            if (savePath == "")
                savePath = saveVariablesSettingsFileDialog.InitialDirectory;
        }

        public void SetLoadSavePath(string loadPath, string savePath)
        {
            openVariablesSettingsFileDialog.InitialDirectory = loadPath;
            saveVariablesSettingsFileDialog.InitialDirectory = savePath;
        }

        /// <summary>
        /// Copies into the working copy first, so edits made in the form never touch the caller's
        /// data until SaveFormToData.
        /// </summary>
        public void LoadDataToForm(ref ConfigData g_vStruct)
        {
            g_vStruct.CopyTo(ref l_VarStruct);
            LoadStructToForm(l_VarStruct);
        }

        /// <summary>
        /// Assigning to a NumericUpDown Value outside its Minimum..Maximum throws. Packet must
        /// therefore be 1..32000 and Scroll 0..50000, the limits set in the designer.
        /// </summary>
        private void LoadStructToForm(ConfigData varStruct)
        {
            numericUpDownPrintPacket.Value = varStruct.ChartSettingsStruct.Packet;
            numericUpDownScroll.Value = varStruct.ChartSettingsStruct.Scroll;
            // Both radio buttons are cleared first, so neither is left checked if AxisX_Type
            // matches neither value.
            radioButtonCount.Checked = false;
            radioButtonTime.Checked = false;
            if (varStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.eCount)
                radioButtonCount.Checked = true;
            if (varStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.eTime)
                radioButtonTime.Checked = true;
            if (varStruct.ChartSettingsStruct.AutoRangeAxisY)
                checkBoxAutoRange.Checked = true;
            else
                checkBoxAutoRange.Checked = false;

            // An inverted or empty Y range is shown as min and min+1. For example, AxisYMin 10 and
            // AxisYMax 5 give the boxes 10 and 11.
            if (varStruct.ChartSettingsStruct.AxisYMax <= varStruct.ChartSettingsStruct.AxisYMin)
            {
                maskedTextBoxMin.Text = varStruct.ChartSettingsStruct.AxisYMin.ToString();
                maskedTextBoxMax.Text = (varStruct.ChartSettingsStruct.AxisYMin + 1).ToString();
            }
            else
            {
                maskedTextBoxMin.Text = varStruct.ChartSettingsStruct.AxisYMin.ToString();
                maskedTextBoxMax.Text = varStruct.ChartSettingsStruct.AxisYMax.ToString();
            }

            int n = 0;
            dataGridViewVariables.Rows.Clear();
            VariableName.Items.Clear();
            // Rows are appended to a grid that was just cleared, so row n equals i-1 and the row
            // number shown is i.
            for (int i = 1; i <= varStruct.VarSettings.Count; i++)
            {
                dataGridViewVariables.Rows.Add();
                n = dataGridViewVariables.Rows.Count - 1;
                dataGridViewVariables.Rows[n].Height = 22;
                dataGridViewVariables.Rows[n].Resizable = DataGridViewTriState.False;
                dataGridViewVariables.Rows[n].Cells[0].Value = i.ToString();
                dataGridViewVariables.Rows[n].Cells[1].Value = varStruct.VarSettings[i - 1].Active;
                dataGridViewVariables.Rows[n].Cells[2].Value = varStruct.VarSettings[i - 1].VariableName;
                dataGridViewVariables.Rows[n].Cells[3].Value = varStruct.VarSettings[i - 1].Type;
                dataGridViewVariables.Rows[n].Cells[4].Value = varStruct.VarSettings[i - 1].Sign;
                dataGridViewVariables.Rows[n].Cells[5].Value = varStruct.VarSettings[i - 1].Scale.ToString();
                dataGridViewVariables.Rows[n].Cells[6].Value = varStruct.VarSettings[i - 1].Offset.ToString();
                dataGridViewVariables.Rows[n].Cells[7].Value = varStruct.VarSettings[i - 1].Color;
                // Active is compared as upper-case text, so both a bool true and the string "True"
                // count as active.
                if (dataGridViewVariables.Rows[i - 1].Cells[1].Value.ToString().ToUpper() == "True".ToUpper())
                    VariableName.Items.Add(dataGridViewVariables.Rows[i - 1].Cells[2].Value);
            }

            // Rebuilds the Flags grid's Variable Name list from the first 32 variable rows. The
            // grid must hold at least 32 rows by now. Only active variables become choices for a
            // flag.
            VariableName.Items.Clear();
            for (int i = 1; i <= 32; i++)
            {
                if (dataGridViewVariables.Rows[i - 1].Cells[1].Value.ToString().ToUpper() == "True".ToUpper())
                    VariableName.Items.Add(dataGridViewVariables.Rows[i - 1].Cells[2].Value);
            }

            n = 0;
            dataGridViewFlags.Rows.Clear();
            for (int i = 1; i <= varStruct.FlagsSettings.Count; i++)
            {
                dataGridViewFlags.Rows.Add();
                n = dataGridViewFlags.Rows.Count - 1;
                dataGridViewFlags.Rows[n].Height = 22;
                dataGridViewFlags.Rows[n].Resizable = DataGridViewTriState.False;
                // Flag numbers are copied from the data as they are, not recounted from the row
                // position.
                dataGridViewFlags.Rows[n].Cells[0].Value = varStruct.FlagsSettings[i - 1].Number;
                dataGridViewFlags.Rows[n].Cells[1].Value = varStruct.FlagsSettings[i - 1].Active;
                dataGridViewFlags.Rows[n].Cells[2].Value = varStruct.FlagsSettings[i - 1].VariableName;
                dataGridViewFlags.Rows[n].Cells[3].Value = varStruct.FlagsSettings[i - 1].FlagName;
                dataGridViewFlags.Rows[n].Cells[4].Value = varStruct.FlagsSettings[i - 1].BitMask;
                dataGridViewFlags.Rows[n].Cells[5].Value = varStruct.FlagsSettings[i - 1].Inversion;
            }
        }

        /// <summary>
        /// The reverse of LoadDataToForm: controls go into the working copy, then the working copy
        /// goes out to g_vStruct.
        /// </summary>
        public void SaveFormToData(ref ConfigData g_vStruct)
        {
            SaveFormToStruct(ref l_VarStruct);
            l_VarStruct.CopyTo(ref g_vStruct);
        }

        /// <summary>
        /// Grid rows are matched to list entries by position. Variable row i-1 fills
        /// VarSettings[i-1], and flag rows do the same, so each grid needs at least as many rows as
        /// its list. Each entry is read, filled and stored back at the same index.
        /// </summary>
        private void SaveFormToStruct(ref ConfigData varStruct)
        {
            varStruct.ChartSettingsStruct.Packet = Convert.ToInt32(numericUpDownPrintPacket.Value);
            varStruct.ChartSettingsStruct.Scroll = Convert.ToInt32(numericUpDownScroll.Value);
            // Defaults to a count axis when neither radio button is checked.
            enumAxisXUnits type = enumAxisXUnits.eCount;
            if (radioButtonCount.Checked)
                type = enumAxisXUnits.eCount;
            if (radioButtonTime.Checked)
                type = enumAxisXUnits.eTime;
            varStruct.ChartSettingsStruct.AxisX_Type = type;
            varStruct.ChartSettingsStruct.AutoRangeAxisY = checkBoxAutoRange.Checked;
            // Expects the min/max boxes to hold integer text. The min/max checks put the last
            // accepted pair back whenever they reject a value.
            varStruct.ChartSettingsStruct.AxisYMin = Convert.ToInt32(maskedTextBoxMin.Text);
            varStruct.ChartSettingsStruct.AxisYMax = Convert.ToInt32(maskedTextBoxMax.Text);
            int j = 0;
            VariableSettings varSettings;
            for (int i = 1; i <= varStruct.VarSettings.Count; i++)
            {
                varSettings = varStruct.VarSettings[i - 1];
                j = i - 1;
                varSettings.Number = Convert.ToInt32(dataGridViewVariables.Rows[j].Cells[0].Value);
                // Convert.ToBoolean turns both a bool and the strings "True"/"False" into a bool.
                // A null cell, left unset by the default-row code, becomes false.
                varSettings.Active = Convert.ToBoolean(dataGridViewVariables.Rows[j].Cells[1].Value);
                varSettings.VariableName = dataGridViewVariables.Rows[j].Cells[2].Value.ToString();
                varSettings.Type = dataGridViewVariables.Rows[j].Cells[3].Value.ToString();
                varSettings.Sign = Convert.ToBoolean(dataGridViewVariables.Rows[j].Cells[4].Value);
                // Scale and Offset are kept in the grid as text and converted here with the
                // current culture. The checks already parsed them the same way when they were
                // entered.
                varSettings.Scale = Convert.ToDouble(dataGridViewVariables.Rows[j].Cells[5].Value);
                varSettings.Offset = Convert.ToDouble(dataGridViewVariables.Rows[j].Cells[6].Value);
                varSettings.Color = dataGridViewVariables.Rows[j].Cells[7].Value.ToString();
                varStruct.VarSettings[i - 1] = varSettings;
            }
            j = 0;
            for (int i = 1; i <= varStruct.FlagsSettings.Count; i++)
            {
                FlagSettings flagSettings = varStruct.FlagsSettings[i - 1];
                j = i - 1;
                flagSettings.Number = Convert.ToInt32(dataGridViewFlags.Rows[j].Cells[0].Value);
                flagSettings.Active = Convert.ToBoolean(dataGridViewFlags.Rows[j].Cells[1].Value);
                flagSettings.VariableName = dataGridViewFlags.Rows[j].Cells[2].Value.ToString();
                flagSettings.FlagName = dataGridViewFlags.Rows[j].Cells[3].Value.ToString();
                flagSettings.BitMask = dataGridViewFlags.Rows[j].Cells[4].Value.ToString();
                flagSettings.Inversion = Convert.ToBoolean(dataGridViewFlags.Rows[j].Cells[5].Value);
                varStruct.FlagsSettings[i - 1] = flagSettings;
            }
        }

        /// <summary>
        /// Fills the Color column's drop-down from GlobalMethods. Item 0 becomes the default color
        /// for every new or reset row.
        /// </summary>
        private void InitComboBox()
        {
            string[] strColor = GlobalMethods.GetStrColor();
            for (int n = 0; n < GlobalMethods.GetStrColorLength(); n++)
                ColColor.Items.Add(strColor[n]);
        }

        /// <summary>
        /// Fills 32 default rows named key1..key7 and then Var8..Var32, all of type int with scale
        /// 1, offset 0 and the first color. Active and Sign are left unset and show as unchecked
        /// through the column NullValue.
        /// </summary>
        private void AddDataGridViewRowsVariable()
        {
            int n = 0;
            string key = "key";
            for (int i = 1; i <= 32; i++)
            {
                dataGridViewVariables.Rows.Add();
                n = dataGridViewVariables.Rows.Count - 1;
                dataGridViewVariables.Rows[n].Height = 22;
                dataGridViewVariables.Rows[n].Resizable = DataGridViewTriState.False;
                dataGridViewVariables.Rows[n].Cells[0].Value = i.ToString();
                if (i > 7)
                    key = "Var";
                dataGridViewVariables.Rows[n].Cells[2].Value = key + i.ToString();
                dataGridViewVariables.Rows[n].Cells[3].Value = "int";
                dataGridViewVariables.Rows[n].Cells[5].Value = "1";
                dataGridViewVariables.Rows[n].Cells[6].Value = "0";
                dataGridViewVariables.Rows[n].Cells[7].Value = ColColor.Items[0].ToString();
            }
        }

        /// <summary>
        /// Fills 16 default flag rows. Each name is "gf" plus the zero-based index in upper-case
        /// hex, e.g. row 11 becomes gfA. The variable name is empty and the mask is eight zeros.
        /// </summary>
        private void AddDataGridViewRowsFlags()
        {
            int n = 0;
            for (int i = 1; i <= 16; i++)
            {
                dataGridViewFlags.Rows.Add();
                n = dataGridViewFlags.Rows.Count - 1;
                dataGridViewFlags.Rows[n].Height = 22;
                dataGridViewFlags.Rows[n].Resizable = DataGridViewTriState.False;
                dataGridViewFlags.Rows[n].Cells[0].Value = i.ToString();
                dataGridViewFlags.Rows[n].Cells[2].Value = "";
                dataGridViewFlags.Rows[n].Cells[3].Value = "gf" + Convert.ToString(i - 1, 16).ToUpper();
                dataGridViewFlags.Rows[n].Cells[4].Value = "00000000";
            }
        }

        /// <summary>
        /// The manual Min/Max boxes can be edited only while auto range is off.
        /// </summary>
        private void checkBoxAutoRange_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAutoRange.CheckState == CheckState.Checked)
            {
                maskedTextBoxMin.Enabled = false;
                maskedTextBoxMax.Enabled = false;
            }
            else
            {
                maskedTextBoxMin.Enabled = true;
                maskedTextBoxMax.Enabled = true;
            }
        }

        /// <summary>
        /// An exact, case-sensitive match against the active-variable names offered in the Flags
        /// grid.
        /// </summary>
        private bool CheckVarName(string name)
        {
            for (int n = 0; n < VariableName.Items.Count; n++)
            {
                if (VariableName.Items[n].ToString() == name)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs only when the Flags tab (index 1) becomes selected. buttonLoad_Click also calls it
        /// directly with null arguments.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex != 1)
                return;

            // Rebuilds the choices from the current first 32 variable rows, because variables may
            // have been renamed or switched on or off since the last visit.
            VariableName.Items.Clear();
            for (int i = 1; i <= 32; i++)
            {
                if (dataGridViewVariables.Rows[i - 1].Cells[1].Value.ToString().ToUpper() == "True".ToUpper())
                    VariableName.Items.Add(dataGridViewVariables.Rows[i - 1].Cells[2].Value);
            }

            // A grid combo cell whose value is not among its items raises DataError. So every flag
            // that points at a missing or inactive variable is reset to the first active name, or
            // cleared when no variable is active.
            for (int i = 1; i <= 16; i++)
            {
                if (VariableName.Items.Count > 0)
                {
                    string str = dataGridViewFlags.Rows[i - 1].Cells[2].Value as string;
                    if (str == null) str = "";

                    if (!CheckVarName(str))
                        dataGridViewFlags.Rows[i - 1].Cells[2].Value = VariableName.Items[0].ToString();
                }
                else
                    dataGridViewFlags.Rows[i - 1].Cells[2].Value = "";
            }
        }

        /// <summary>
        /// The grid reuses its editing control, so the DrawMode check stops DrawItem from being
        /// attached again each time a Color cell is edited.
        /// </summary>
        private void dataGridViewVariables_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridViewVariables.CurrentCell.ColumnIndex == dataGridViewVariables.Columns["ColColor"].Index)
            {
                cb = (ComboBox)e.Control;
                if (cb.DrawMode == DrawMode.OwnerDrawFixed)
                    return;

                cb.DrawMode = DrawMode.OwnerDrawFixed;
                cb.DrawItem += new DrawItemEventHandler(cb_DrawItem);
            }
        }

        /// <summary>
        /// Draws each color item as a square swatch as tall as the item, with the color's name just
        /// to its right. For example, bounds at (0,0) with height 16 give a 16x16 swatch and text
        /// starting at x = 18.
        /// </summary>
        private void cb_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (dataGridViewVariables.CurrentCell.ColumnIndex == dataGridViewVariables.Columns["ColColor"].Index)
            {
                string strNameColor = "";
                e.DrawBackground();
                if (e.Index < 0)
                    return; // no item selected: nothing to draw
                Color color = GlobalMethods.StringToColor(cb.Items[e.Index].ToString());
                using (SolidBrush brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);
                // A Color with no known name reports its ARGB value in hex as Name. This
                // particular value is shown as "Red" instead.
                strNameColor = color.Name;
                if (strNameColor == "ffff0001")
                    strNameColor = "Red";
                e.Graphics.DrawString(strNameColor, e.Font, Brushes.Black, e.Bounds.X + e.Bounds.Height + 2, e.Bounds.Y);
            }
            else
                cb.DrawMode = DrawMode.Normal;
        }

        /// <summary>
        /// Reads both boxes into mtbMin/mtbMax and forces max above min. For example, Min 50 and
        /// Max 20 make Max 51. Form Load calls it to set the first fallback pair, and a passing
        /// range check calls it to store the new pair.
        /// </summary>
        void SetMinMaxValues()
        {
            mtbMin = Convert.ToInt32(maskedTextBoxMin.Text);
            mtbMax = Convert.ToInt32(maskedTextBoxMax.Text);
            if (mtbMin >= mtbMax)
            {
                maskedTextBoxMin.Text = mtbMin.ToString();
                mtbMax = mtbMin + 1;
                maskedTextBoxMax.Text = mtbMax.ToString();
            }
        }

        /// <summary>
        /// Returns 0 when both boxes hold integers with max greater than min. It returns -1 for bad
        /// text, -2 for a value outside Int32 and -3 when max is not above min. On every failure,
        /// both boxes go back to the last accepted pair.
        /// </summary>
        private int CheckMinMaxValueValidity()
        {
            int intMax = 0;
            int intMin = 0;
            try
            {
                intMax = Convert.ToInt32(maskedTextBoxMax.Text);
                intMin = Convert.ToInt32(maskedTextBoxMin.Text);
            }
            catch (FormatException)
            {
                maskedTextBoxMax.Text = mtbMax.ToString();
                maskedTextBoxMin.Text = mtbMin.ToString();
                return -1; // Wrong format
            }
            catch (OverflowException)
            {
                maskedTextBoxMax.Text = mtbMax.ToString();
                maskedTextBoxMin.Text = mtbMin.ToString();
                return -2; // Overflow value
            }
            if (intMax <= intMin)
            {
                maskedTextBoxMax.Text = mtbMax.ToString();
                maskedTextBoxMin.Text = mtbMin.ToString();
                return -3; // Max < Min
            }
            else
            {
                SetMinMaxValues();
                return 0; // Everything is OK!
            }
        }

        /// <summary>
        /// Only "Min" or "Max" moves the focus. Any other string does nothing.
        /// </summary>
        private void SetTextBoxFocus(string mode)
        {
            if (mode == "Min")
                maskedTextBoxMin.Focus();
            if (mode == "Max")
                maskedTextBoxMax.Focus();
        }

        /// <summary>
        /// Turns the check's result code into a message naming the box that was edited, then puts
        /// the focus back in that box so the user can retry. A result of 0 shows nothing.
        /// </summary>
        private void CheckMinMaxRange(string mode)
        {
            int result = CheckMinMaxValueValidity();
            if (result == -1)
            {
                MessageBox.Show("Incorrect format of " + mode + " value!", "Wrong format value!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetTextBoxFocus(mode);
            }
            if (result == -2)
            {
                string str = mode + " value out of range!";
                MessageBox.Show(str, "Value overflow!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetTextBoxFocus(mode);
            }
            if (result == -3)
            {
                string str = "";
                if (mode == "Min")
                    str = "Min value must be less than Max!";
                if (mode == "Max")
                    str = "Max value must be greater than Min!";
                MessageBox.Show(str, "Wrong variable value!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetTextBoxFocus(mode);
            }
        }

        /// <summary>
        /// Applies the naming rule shared by variable and flag names. It returns 0 when valid, -1
        /// when empty or null, -2 when the first char is not a letter or '_', -3 for a later char
        /// that is not a letter, digit or '_', and -4 when too long. char.IsLetter accepts any
        /// Unicode letter, not only ASCII.
        /// </summary>
        private int ValidVariable(int rowIndex, object currentValue)
        {
            if (currentValue == null || currentValue.ToString() == "")
                return -1; // Empty value
            char c;
            string str = currentValue as string;
            c = str[0];
            if (!char.IsLetter(c) && c != '_')
            {
                return -2; // first char is not valid!
            }
            if (str.Length == 1)
                return 0; // 1 char - OK !!!
            // n counts the chars checked so far and reaches 32 at the 33rd char. So a 32-char name
            // passes and a 33-char name returns -4, unless an illegal char appears first.
            for (int i = 1, n = 1; i < str.Length; i++, n++)
            {
                c = str[i];
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return -3; // Not valid symbol typed in.
                if (n >= 32)
                    return -4; // Too long name.
            }

            return 0; // Everything fine.
        }

        /// <summary>
        /// Case-sensitive duplicate search that skips the row being checked. Every row's name cell
        /// must be non-null, because each one is turned to text.
        /// </summary>
        private bool CheckUniqueVar(int rowIndex, object currentValue)
        {
            if (currentValue == null)
                return false;
            string newValue = currentValue as string;
            string valueInRow = "";
            for (int i = 0; i < dataGridViewVariables.RowCount; i++)
            {
                valueInRow = dataGridViewVariables.Rows[i].Cells["ColVarName"].Value.ToString();
                if ((newValue == valueInRow) && (rowIndex != i))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same duplicate rule for the Flag Name column, over all flag rows.
        /// </summary>
        private bool CheckUniqueFlag(int rowIndex, object currentValue)
        {
            if (currentValue == null)
                return false;
            string newValue = currentValue as string;
            string valueInRow = "";
            for (int i = 0; i < dataGridViewFlags.RowCount; i++)
            {
                valueInRow = dataGridViewFlags.Rows[i].Cells["FlagName"].Value.ToString();
                if ((newValue == valueInRow) && (rowIndex != i))
                    return false;
            }
            return true;
        }

        private void SetPreviousVariableValue(int rowIndex)
        {
            dataGridViewVariables.Rows[rowIndex].Cells["ColVarName"].Value = previousVariableValue;
        }

        private void SetPreviousFlagValue(int rowIndex)
        {
            dataGridViewFlags.Rows[rowIndex].Cells["FlagName"].Value = previousFlagValue;
        }

        /// <summary>
        /// Maps the ValidVariable codes to message text. Any code it does not list gets a general
        /// syntax message.
        /// </summary>
        private string GetErrorPrompt(int hr)
        {
            string errorStr = "";

            switch (hr)
            {
                case -1:
                    errorStr = "Value is empty!";
                    break;
                case -2:
                    errorStr = "First character is not valid!";
                    break;
                case -3:
                    errorStr = "Illegal symbol typed in the variable name!";
                    break;
                case -4:
                    errorStr = "Too long variable name!";
                    break;
                default:
                    errorStr = "Wrong variable syntax!";
                    break;
            }

            return errorStr;
        }

        /// <summary>
        /// Adds the naming rules under the specific reason before showing the message box.
        /// </summary>
        private void ShowError(string errorStr)
        {
            errorStr = "Not correct syntax of variable: \r\n" + errorStr + "\r\n\r\nSyntax rules are following:\r\n 1. Name Length is 32 characters.\r\n 2. First symbol must be underscore or alpha.\r\n 3. Second and other characters alpha, underscore, digit.";
            MessageBox.Show(errorStr, "Wrong variable name !", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// state is true for grid edits, which show a message box, and false for IVarSettings
        /// calls, which get the text through strError. On any failure the cell has already been
        /// reset to previousVariableValue when this returns.
        /// </summary>
        private bool ValidVariables(int rowIndex, bool state, out string strError)
        {
            strError = "";
            object currentValue = dataGridViewVariables.Rows[rowIndex].Cells["ColVarName"].Value;
            int result = ValidVariable(rowIndex, currentValue);
            string strErrorPrompt = "";
            if (result < 0)
            {
                strErrorPrompt = GetErrorPrompt(result);
                SetPreviousVariableValue(rowIndex);
            }
            else
            {
                if (!CheckUniqueVar(rowIndex, currentValue))
                {
                    strErrorPrompt = "Such variable already exists in the list!\r\nPlease type unique name.";
                    strError = strErrorPrompt;
                    SetPreviousVariableValue(rowIndex);
                    if (state)
                        MessageBox.Show(strErrorPrompt, "Variable duplicated!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            strError = strErrorPrompt;
            if (state)
                ShowError(strErrorPrompt);
            return false;
        }

        /// <summary>
        /// Flag names follow the same syntax and uniqueness rules as variable names and show the
        /// same messages. On failure the cell is reset to previousFlagValue.
        /// </summary>
        private bool ValidFlags(int rowIndex, bool state, out string strError)
        {
            strError = "";
            object currentValue = dataGridViewFlags.Rows[rowIndex].Cells["FlagName"].Value;
            int result = ValidVariable(rowIndex, currentValue);
            string strErrorPrompt = "";
            if (result < 0)
            {
                strErrorPrompt = GetErrorPrompt(result);
                SetPreviousFlagValue(rowIndex);
            }
            else
            {
                if (!CheckUniqueFlag(rowIndex, currentValue))
                {
                    strErrorPrompt = "Such variable already exists in the list!\r\nPlease type unique name.";
                    strError = strErrorPrompt;
                    SetPreviousFlagValue(rowIndex);
                    if (state)
                        MessageBox.Show(strErrorPrompt, "Variable duplicated!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            strError = strErrorPrompt;
            if (state)
                ShowError(strErrorPrompt);
            return false;
        }

        /// <summary>
        /// Only checks that the cell parses as a decimal in the current culture, and the parsed
        /// value is not kept. A null cell is reset to its old value and fails with an empty
        /// strError. Bad format or a value beyond decimal's range also resets the cell and reports
        /// the reason.
        /// </summary>
        private bool ValidScale(int rowIndex, bool state, out string strError)
        {
            strError = "";
            object value = dataGridViewVariables.Rows[rowIndex].Cells["ColScale"].Value;
            if (value == null)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColScale"].Value = previousScaleValue;
                return false;
            }
            value = value.ToString();

            try
            {
                decimal valueDec = Convert.ToDecimal(value);
            }
            catch (FormatException)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColScale"].Value = previousScaleValue;
                strError = "Not correct syntax!\r\nIt must be numeric formatted value.";
                if (state)
                    MessageBox.Show(strError, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (OverflowException)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColScale"].Value = previousScaleValue;
                strError = "Too long Scale value!\r\nIt must be in 16 byte range.";
                if (state)
                    MessageBox.Show(strError, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks as ValidScale, applied to the Offset column and its saved old value.
        /// </summary>
        private bool ValidOffset(int rowIndex, bool state, out string strError)
        {
            strError = "";
            object value = dataGridViewVariables.Rows[rowIndex].Cells["ColOffset"].Value;
            if (value == null)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColOffset"].Value = previousOffsetValue;
                return false;
            }
            value = value.ToString();

            try
            {
                decimal valueDec = Convert.ToDecimal(value);
            }
            catch (FormatException)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColOffset"].Value = previousOffsetValue;
                strError = "Not correct syntax!\r\nIt must be numeric formatted value.";
                if (state)
                    MessageBox.Show(strError, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (OverflowException)
            {
                dataGridViewVariables.Rows[rowIndex].Cells["ColOffset"].Value = previousOffsetValue;
                strError = "Too long Offset value!\r\nIt must be in 16 byte range.";
                if (state)
                    MessageBox.Show(strError, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks that the mask parses as a base-16 Int32. Up to eight hex digits pass, and a value
        /// such as FFFFFFFF is read as a negative number rather than rejected. Unlike the Scale and
        /// Offset checks, it never resets the cell itself; both callers do that.
        /// </summary>
        private bool ValidBitMask(int rowIndex, bool state, out string strError)
        {
            strError = "";
            object value = dataGridViewFlags.Rows[rowIndex].Cells["BitMask"].Value;
            if (value == null)
                return false;
            try
            {
                int valueDec = Convert.ToInt32(value.ToString(), 16);
            }
            catch (FormatException)
            {
                strError = "Not correct syntax!\r\nIt must be hex formatted value.";
                if (state)
                    MessageBox.Show(strError, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (OverflowException)
            {
                strError = "Too long BitMask value!\r\nIt must be in 4 byte range.";
                if (state)
                    MessageBox.Show(strError, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The column numbers follow the designer order: 2 is Variable Name, 5 is Scale and 6 is
        /// Offset. Other columns are not checked.
        /// </summary>
        private void dataGridViewVariables_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string strError = "";
            if (e.ColumnIndex == 2)
                ValidVariables(e.RowIndex, true, out strError);
            if (e.ColumnIndex == 5)
                ValidScale(e.RowIndex, true, out strError);
            if (e.ColumnIndex == 6)
                ValidOffset(e.RowIndex, true, out strError);
        }

        /// <summary>
        /// Saves the old text of the Name, Scale or Offset cell before editing, so that the
        /// CellEndEdit checks can put it back.
        /// </summary>
        private void dataGridViewVariables_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == 2)
                previousVariableValue = dataGridViewVariables.Rows[e.RowIndex].Cells["ColVarName"].Value.ToString();
            else
                if (e.ColumnIndex == 5)
                    previousScaleValue = dataGridViewVariables.Rows[e.RowIndex].Cells["ColScale"].Value.ToString();
            else
                    if (e.ColumnIndex == 6)
                        previousOffsetValue = dataGridViewVariables.Rows[e.RowIndex].Cells["ColOffset"].Value.ToString();
        }

        /// <summary>
        /// Column 3 is Flag Name and 4 is Bit Mask. The old mask is saved because ValidBitMask does
        /// not restore it.
        /// </summary>
        private void dataGridViewFlags_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == 3)
                previousFlagValue = dataGridViewFlags.Rows[e.RowIndex].Cells["FlagName"].Value.ToString();
            else
                if (e.ColumnIndex == 4)
                    previousBitMaskValue = dataGridViewFlags.Rows[e.RowIndex].Cells["BitMask"].Value.ToString();
        }

        /// <summary>
        /// A rejected mask goes back to its old value. Either way, the mask is left-padded with
        /// zeros to eight chars and turned to upper case, e.g. "1f" becomes "0000001F".
        /// </summary>
        private void dataGridViewFlags_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string strError = "";
            if (e.ColumnIndex == 3)
                ValidFlags(e.RowIndex, true, out strError);
            if (e.ColumnIndex == 4)
            {
                string bitMask;
                if (!ValidBitMask(e.RowIndex, true, out strError))
                    bitMask = previousBitMaskValue;
                else
                    bitMask = dataGridViewFlags.Rows[e.RowIndex].Cells["BitMask"].Value.ToString();
                dataGridViewFlags.Rows[e.RowIndex].Cells["BitMask"].Value = bitMask.PadLeft(8, '0').ToUpper();
            }
        }

        /// <summary>
        /// Reads each flag entry of varStruct and stores it back at the same index. The loop count
        /// comes from the form's own copy, so varStruct needs at least that many flag entries.
        /// </summary>
        public void SaveFlagsChartSettingsToStruct(ref ConfigData varStruct)
        {
            FlagSettings flagSettings;
            for (int i = 0; i < l_VarStruct.FlagsSettings.Count; i++)
            {
                flagSettings = varStruct.FlagsSettings[i];
                varStruct.FlagsSettings[i] = flagSettings;
            }
        }

        /// <summary>
        /// The designer gives this button DialogResult OK, and Cancel gets DialogResult Cancel.
        /// Both handlers only close the form, and neither copies any data.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Accept();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// A file loads into the working copy and is shown at once. The flag-name resync runs even
        /// if the dialog was cancelled, and it acts only while the Flags tab is selected.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            if (openVariablesSettingsFileDialog.ShowDialog() == DialogResult.OK)
            {
                string path = openVariablesSettingsFileDialog.FileName;
                VariablesPersistantData.LoadFileToStruct(ref l_VarStruct, path);
                LoadStructToForm(l_VarStruct);
            }
            tabControl_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// One loop adds 32 default variable entries and, while i is below 16, 16 default flag
        /// entries.
        /// </summary>
        private void InitStruct(ref ConfigData varStruct)
        {
            for (int i = 0; i < 32; i++)
            {
                varStruct.VarSettings.Add(new VariableSettings());
                if (i < 16)
                    varStruct.FlagsSettings.Add(new FlagSettings());
            }

        }

        /// <summary>
        /// Sets the first fallback Y range from the box texts, so a rejected value later has
        /// something to go back to.
        /// </summary>
        private void VarSettingsForm_Load(object sender, EventArgs e)
        {
            SetMinMaxValues();
        }

        /// <summary>
        /// Reads the current controls into the working copy before writing, so the file matches
        /// what is on screen. The caller's data is not updated here.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (saveVariablesSettingsFileDialog.ShowDialog() == DialogResult.OK)
            {
                string path = saveVariablesSettingsFileDialog.FileName;
                SaveFormToStruct(ref l_VarStruct);
                VariablesPersistantData.SaveStructToFile(l_VarStruct, path);
            }
        }

        /// <summary>
        /// Raised when the masked box checks its text against its ValidatingType of int, which runs
        /// the full min/max check.
        /// </summary>
        private void maskedTextBoxMax_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
        {
            CheckMinMaxRange("Max");
        }

        private void maskedTextBoxMin_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
        {
            CheckMinMaxRange("Min");
        }

        /// <summary>
        /// Enter runs the same check at once and then moves the focus to OK.
        /// </summary>
        private void maskedTextBoxMax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)//Enter
            {
                CheckMinMaxRange("Max");
                buttonOk.Focus();
            }
        }

        private void maskedTextBoxMin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)//Enter
            {
                CheckMinMaxRange("Min");
                buttonOk.Focus();
            }
        }

        /// <summary>
        /// An attached handler stops the grid's default error dialog. Combo cells whose value is
        /// not among their items are left without any message.
        /// </summary>
        private void dataGridViewFlags_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void dataGridViewVariables_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        #region IVarSettings Members

        /// <summary>
        /// Each IVarSettings method returns 0 on success. Those that take a row index return -1 for
        /// an index outside 0..31 for variables or 0..15 for flags.
        /// </summary>
        public int SetVariablesTab()
        {
            tabControl.SelectedIndex = 0;
            return 0;
        }

        public int SetFlagsTab()
        {
            tabControl.SelectedIndex = 1;
            return 0;
        }

        /// <summary>
        /// NumericUpDown throws for a value outside 1..32000 here and outside 0..50000 in
        /// SetScroll.
        /// </summary>
        public int SetPrintPacketEvery(int value)
        {
            numericUpDownPrintPacket.Value = value;
            return 0;
        }

        public int SetScroll(int value)
        {
            numericUpDownScroll.Value = value;
            return 0;
        }

        /// <summary>
        /// Any value other than eCount or eTime falls back to the count axis.
        /// </summary>
        public int SetAxisXType(int type)
        {
            if (type == (int)enumAxisXUnits.eCount)
                radioButtonCount.Checked = true;
            else
                if (type == (int)enumAxisXUnits.eTime)
                    radioButtonTime.Checked = true;
            else
                radioButtonCount.Checked = true;
            return 0;
        }

        public int SetAutoRange(bool state)
        {
            checkBoxAutoRange.Checked = state;
            return 0;
        }

        /// <summary>
        /// Sets the text only. The range check runs later, on the box's type validation or on
        /// Enter.
        /// </summary>
        public int SetMinValue(int min)
        {
            maskedTextBoxMin.Text = min.ToString();
            return 0;
        }

        public int SetMaxValue(int max)
        {
            maskedTextBoxMax.Text = max.ToString();
            return 0;
        }

        /// <summary>
        /// Accept and Cancel both just close the form. Neither copies the form into any data; the
        /// owner must call SaveFormToData itself.
        /// </summary>
        public int Accept()
        {
            Close();
            return 0;
        }

        public int Cancel()
        {
            Close();
            return 0;
        }

        public int SetVarActive(int index, bool state)
        {
            if (index < 0 || index > 31)
                return -1;
            dataGridViewVariables.Rows[index].Cells[1].Value = state;
            return 0;
        }

        /// <summary>
        /// Saves the old name before writing, so that a failed check puts it back. strError then
        /// explains the failure without any message box. An index out of range returns -1 with an
        /// empty strError.
        /// </summary>
        public int SetVarName(int index, string Name, out string strError)
        {
            strError = "";
            if (index < 0 || index > 31)
                return -1;
            previousVariableValue = dataGridViewVariables.Rows[index].Cells[2].Value.ToString();
            dataGridViewVariables.Rows[index].Cells[2].Value = Name;
            if (!ValidVariables(index, false, out strError))
                return -1;
            return 0;
        }

        /// <summary>
        /// Maps the enum to the text used by the Type column's items. Any other value becomes
        /// "byte".
        /// </summary>
        public int SetVarType(int index, global::RemoteTester.enumType type)
        {
            if (index < 0 || index > 31)
                return -1;
            object value;
            if (type == enumType.eChar)
                value = "byte";
            else
                if (type == enumType.eInt)
                    value = "int";
            else
                    if (type == enumType.eLongInt)
                        value = "long int";
            else
                        if (type == enumType.eFloat)
                            value = "float";
            else
                            value = "byte"; // default
            dataGridViewVariables.Rows[index].Cells[3].Value = value;
            return 0;
        }

        public int SetVarSign(int index, bool sign)
        {
            if (index < 0 || index > 31)
                return -1;
            dataGridViewVariables.Rows[index].Cells[4].Value = sign;
            return 0;
        }

        /// <summary>
        /// Scale and offset arrive as text and are checked exactly like a grid edit. A null string
        /// makes the cell null, which fails and puts back the old value with an empty strError.
        /// </summary>
        public int SetVarScale(int index, string scale, out string strError)
        {
            strError = "";
            if (index < 0 || index > 31)
                return -1;
            previousScaleValue = dataGridViewVariables.Rows[index].Cells[5].Value.ToString();
            dataGridViewVariables.Rows[index].Cells[5].Value = scale;
            if (!ValidScale(index, false, out strError))
                return -1;
            return 0;
        }

        public int SetVarOffset(int index, string offset, out string strError)
        {
            strError = "";
            if (index < 0 || index > 31)
                return -1;
            previousOffsetValue = dataGridViewVariables.Rows[index].Cells[6].Value.ToString();
            dataGridViewVariables.Rows[index].Cells[6].Value = offset;
            if (!ValidOffset(index, false, out strError))
                return -1;
            return 0;
        }

        /// <summary>
        /// GlobalMethods turns the enum into the same color name the Color column offers.
        /// </summary>
        public int SetVarColor(int index, enumColors Color)
        {
            if (index < 0 || index > 31)
                return -1;
            dataGridViewVariables.Rows[index].Cells[7].Value = GlobalMethods.ColorToString(Color);
            return 0;
        }

        public int SetFlagActive(int index, bool state)
        {
            if (index < 0 || index > 15)
                return -1;
            dataGridViewFlags.Rows[index].Cells[1].Value = state;
            return 0;
        }

        /// <summary>
        /// The name is not checked here. When the Flags tab is next selected, a name that is not an
        /// active variable is replaced.
        /// </summary>
        public int SetFlagVarName(int index, string Name)
        {
            if (index < 0 || index > 15)
                return -1;
            dataGridViewFlags.Rows[index].Cells[2].Value = Name;
            return 0;
        }

        /// <summary>
        /// Same save-set-check sequence as SetVarName, using the flag naming rules.
        /// </summary>
        public int SetFlagName(int index, string Name, out string strError)
        {
            strError = "";
            if (index < 0 || index > 15)
                return -1;
            previousFlagValue = dataGridViewFlags.Rows[index].Cells[3].Value.ToString();
            dataGridViewFlags.Rows[index].Cells[3].Value = Name;
            if (!ValidFlags(index, false, out strError))
                return -1;
            return 0;
        }

        /// <summary>
        /// The mask is normalized before the check, e.g. "ff" becomes "000000FF". A string longer
        /// than eight chars is not padded and fails if it overflows Int32. On failure the old mask
        /// is written back here, because ValidBitMask does not do it.
        /// </summary>
        public int SetFlagBitMask(int index, string Name, out string strError)
        {
            strError = "";
            if (index < 0 || index > 15)
                return -1;
            previousBitMaskValue = dataGridViewFlags.Rows[index].Cells[4].Value.ToString();
            dataGridViewFlags.Rows[index].Cells[4].Value = Name.PadLeft(8, '0').ToUpper();
            if (!ValidBitMask(index, false, out strError))
            {
                dataGridViewFlags.Rows[index].Cells[4].Value = previousBitMaskValue;
                return -1;
            }
            return 0;
        }

        public int SetFlagInversion(int index, bool state)
        {
            if (index < 0 || index > 15)
                return -1;
            dataGridViewFlags.Rows[index].Cells[5].Value = state;
            return 0;
        }
        #endregion

        /// <summary>
        /// KeyPreview is on, so this handler sees key presses before the focused control does.
        /// Escape closes the form with Cancel, and Enter reaching KeyDown closes it with OK.
        /// </summary>
        private void VarSettingsForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
                if (e.KeyData == Keys.Return)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
        }

        #region HelpTable
        /// <summary>
        /// Links the form to a topic in a compiled help file, so that F1 on the form opens that
        /// page.
        /// </summary>
        public void InitHelpTable()
        {
            hpVariableSettings.HelpNamespace = @"HelpFile.chm";
            hpVariableSettings.SetHelpKeyword(this, @"Data_Processing/Variables_Defenition_Setting.htm");
            hpVariableSettings.SetHelpNavigator(this, HelpNavigator.Topic);
        }
        #endregion HelpTable

        #region MechanismValue
        /// <summary>
        /// The pattern matches "var" in any letter case followed only by digits, e.g. Var12 or
        /// VAR3. No row is selected and no click has been recorded yet.
        /// </summary>
        private void InitVarSettingsMechanismValue()
        {
            g_Value.digitsArr = new List<ulong>();
            g_Value.RowIndex = -1;
            g_Value.posX = -1;
            g_Value.posY = -1;
            g_Value.expression = new Regex(@"^[v|V][a|A][r|R][0-9]+$");
        }

        /// <summary>
        /// Keeps the last click position in grid coordinates, where the context menu is later
        /// shown.
        /// </summary>
        private void dataGridViewVariables_MouseClick(object sender, MouseEventArgs e)
        {
            g_Value.posX = e.X;
            g_Value.posY = e.Y;
        }

        /// <summary>
        /// Only a right click on a data cell that is not being edited opens the menu. Header clicks
        /// report -1 for the row or column and are ignored.
        /// </summary>
        private void dataGridViewVariables_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if ((e.RowIndex == -1) || (e.ColumnIndex == -1))
                    return;
                if (!dataGridViewVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].IsInEditMode)
                {
                    g_Value.RowIndex = e.RowIndex;
                    cmsVarSettings.Show(dataGridViewVariables, g_Value.posX, g_Value.posY);
                }
            }
        }

        /// <summary>
        /// Inserts a blank row at the clicked position and pushes the rows below it down. The blank
        /// name is set at once because GetVarName turns every name cell to text.
        /// </summary>
        private void insertVariableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (g_Value.RowIndex == -1)
                return;
            dataGridViewVariables.Rows.Insert(g_Value.RowIndex, 1);
            dataGridViewVariables.Rows[g_Value.RowIndex].Cells[2].Value = "";
            // Once the grid grows past 32 rows, the 33rd row is dropped before the new name is
            // chosen. For example, inserting above Var1..Var32 drops Var32, so the new row is
            // named Var32.
            if (dataGridViewVariables.Rows.Count > 32)
                dataGridViewVariables.Rows.RemoveAt(32);
            string name = GetVarName();
            SetDefaultVarParams(name, g_Value.RowIndex);
            // Resetting RowIndex makes each right click good for one menu action.
            g_Value.RowIndex = -1;
        }

        /// <summary>
        /// Removes the clicked row, then appends a default row so the row count stays the same. For
        /// example, deleting Var5 from Var1..Var32 leaves a highest number of 32, so the new last
        /// row is named Var33.
        /// </summary>
        private void deleteVariableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (g_Value.RowIndex == -1)
                return;
            dataGridViewVariables.Rows.RemoveAt(g_Value.RowIndex);
            string name = GetVarName();
            dataGridViewVariables.Rows.Insert(dataGridViewVariables.Rows.Count, 1);
            int i = dataGridViewVariables.Rows.Count - 1;
            SetDefaultVarParams(name, i);
            g_Value.RowIndex = -1;
        }

        /// <summary>
        /// A new row is inactive, of type byte, with scale 1, offset 0 and the first color. Sign is
        /// not set. Afterwards every row is renumbered 1..Count, which also replaces the 0 written
        /// here.
        /// </summary>
        private void SetDefaultVarParams(string VarName, int index)
        {
            dataGridViewVariables.Rows[index].Height = 22;
            dataGridViewVariables.Rows[index].Resizable = DataGridViewTriState.False;
            dataGridViewVariables.Rows[index].Cells[0].Value = 0;
            dataGridViewVariables.Rows[index].Cells[1].Value = false;
            dataGridViewVariables.Rows[index].Cells[2].Value = VarName;
            dataGridViewVariables.Rows[index].Cells[3].Value = "byte";
            dataGridViewVariables.Rows[index].Cells[5].Value = "1";
            dataGridViewVariables.Rows[index].Cells[6].Value = "0";
            dataGridViewVariables.Rows[index].Cells[7].Value = ColColor.Items[0].ToString();
            for (int i = 0; i < dataGridViewVariables.Rows.Count; i++)
                dataGridViewVariables.Rows[i].Cells[0].Value = i + 1;
        }

        /// <summary>
        /// Collects the number after the three-letter prefix of every name matching the pattern and
        /// returns "Var" plus the highest number plus one. For example, Var3, var10 and VAR7 give
        /// Var11, and "Var007" counts as 7. A number too large for ulong is skipped. With no
        /// matches the result is Var1.
        /// </summary>
        private string GetVarName()
        {
            string str = "";
            bool isMatch = false;
            g_Value.digitsArr.Clear();
            for (int n = 0; n < dataGridViewVariables.Rows.Count; n++)
            {
                str = dataGridViewVariables.Rows[n].Cells[2].Value.ToString();
                isMatch = g_Value.expression.IsMatch(str);
                if (isMatch)
                {
                    string str1 = str.Substring(3, str.Length - 3);
                    ulong value = 0;
                    try
                    {
                        value = Convert.ToUInt64(str1);
                        g_Value.digitsArr.Add(value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (g_Value.digitsArr.Count > 0)
            {
                ulong maxDigit = g_Value.digitsArr[0];
                for (int i = 0; i < g_Value.digitsArr.Count; i++)
                {
                    if (g_Value.digitsArr[i] > maxDigit)
                    {
                        maxDigit = g_Value.digitsArr[i];
                    }
                }
                try
                {
                    maxDigit++;
                    str = "Var" + maxDigit.ToString();
                }
                catch (Exception)
                {
                    str = "Var1";
                }
            }
            else
                str = "Var1";

            return str;
        }
        #endregion MechanismValue
    }
}
