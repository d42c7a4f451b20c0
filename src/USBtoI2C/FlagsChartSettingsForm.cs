/*
 * Lets the user edit how flags are drawn on a ChartFlag: a grid with one row per active flag
 * (visible, name, position in %, color), a show-all checkbox, and amplitude and thickness boxes.
 * Any accepted edit calls Apply. Apply first writes the controls into the ConfigData given by
 * SetGVarStruct, then pushes that data to the chart given by SetChart, so both setters and
 * LoadStructToForm must run before the user edits anything. Enter keys are caught by an
 * application message filter. The shared lastErrorFlag lets a failed validation stop that filter
 * from applying values.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Chart;


namespace USBtoI2C 
{
    /// <summary>
    /// Column indexes in the order the designer adds the grid columns. Cells are indexed by casting
    /// these values to int, so reordering the designer columns without updating this enum mixes up
    /// the cells.
    /// </summary>
    public enum ColumnsForFlagsDataset
    {
        Number  = 0,
        Visible = 1,
        Name    = 2,
        Position= 3,
        Color   = 4
    }

    public partial class FlagsChartSettingsForm : Form, IMessageFilter
    {
        /// <summary>
        /// Set by every validator on failure and cleared on success, so the most recent validation
        /// decides. PreFilterMessage skips Apply while it is true.
        /// </summary>
        bool lastErrorFlag = false;
        /// <summary>
        /// Position text captured when a position cell starts editing. ValidPosition writes it back
        /// when the new value is missing or rejected.
        /// </summary>
        string previousPositionValue = "";

        private MainForm mForm;

        /// <summary>
        /// Last accepted amplitude and thickness. They stay -1 until Load reads them from the text
        /// boxes, and they are used to restore the text after bad input.
        /// </summary>
        private double Amplitude    = -1;
        private int Thickness       = -1;

        public void SetFormInstance(MainForm mForm)
        {
            this.mForm = mForm;
        }

        private ChartFlag chart;


        private ConfigData g_VarStruct;

        /// <summary>
        /// The color items are filled here, before any rows exist, so combo cells added later by
        /// LoadStructToForm can show the stored color strings.
        /// </summary>
        public FlagsChartSettingsForm()
        {
            InitializeComponent();
            InitComboBox();
            InitHelpTable();
        }


        /// <summary>
        /// Covers only the checkbox, text boxes and labels; the grid stays enabled.
        /// </summary>
        private void EnableChartFlagsControls(bool val)
        {
            cbShowFlags.Enabled     = val;
            tbAmplitude.Enabled     = val;
            tbThickness.Enabled     = val;

            lAmplitude.Enabled      = val;
            lThickness.Enabled      = val;
        }


        private void FlagsChartSettingsForm_Load(object sender, EventArgs e)
        {
            SetAmplitudeValues();
            SetThicknessValues();
            SetShowAllFlagsState();
        }

        /// <summary>
        /// The loop runs to GetStrColorLength rather than the array length, so the two must agree.
        /// </summary>
        private void InitComboBox()
        {
            string[] Colors = GlobalMethods.GetStrColor();

            for (int i = 0; i < GlobalMethods.GetStrColorLength(); i++)
                ColColor.Items.Add(Colors[i]);
        }


        /// <summary>
        /// Editing combo box of the color column, kept so cb_DrawItem can read its items.
        /// </summary>
        private ComboBox cb;    

        /// <summary>
        /// The close is cancelled and the form hidden, so this instance is reused. The filter is
        /// removed so Enter is ignored while hidden, and AddMessageFilter has to be called again
        /// when the form is shown.
        /// </summary>
        private void FlagsChartSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RemoveMessageFilter();
            Hide();
            mForm.ClearFlags();
            e.Cancel = true;
        }


        public void SetChart(ChartFlag chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// With no rows the flag controls are disabled. Unchecking the box here still runs
        /// cbShowFlags_CheckedChanged and Apply if it was checked.
        /// </summary>
        public void UpdateFlagsChartSettingsControls()
        {
            if (dgvFlagsConfig.Rows.Count == 0)
            {
                cbShowFlags.Checked = false;   
                EnableChartFlagsControls(false);
            }
            else
            {
                EnableChartFlagsControls(true);
            }
            SetShowAllFlagsState();
        }


        public void SetGVarStruct(ConfigData varStruct)
        {
            g_VarStruct = varStruct;
        }

        /// <summary>
        /// The handler is detached around the assignment so loading a stored state does not trigger
        /// SetCheckBoxesState and Apply.
        /// </summary>
        public void LoadStructToForm(ConfigData varStruct)
        {
            cbShowFlags.CheckedChanged -= new EventHandler(cbShowFlags_CheckedChanged);
            cbShowFlags.Checked = varStruct.ChartSettingsStruct.ShowFlags;
            cbShowFlags.CheckedChanged += new EventHandler(cbShowFlags_CheckedChanged);

            // The custom format ".000" keeps three decimals and prints no leading zero, e.g. 5
            // gives "5.000" and 0.5 gives ".500".
            tbAmplitude.Text = varStruct.ChartSettingsStruct.Amplitude.ToString(".000");
            tbThickness.Text = varStruct.ChartSettingsStruct.Thickness.ToString();

            // Only active flags get a row, numbered 1..n without gaps. UpdateGlobalVarStruct maps
            // grid row i back through aux_flags_indexes[i], so that array must list the active
            // flags in this same order.
            int rowCounter = 0;
            dgvFlagsConfig.Rows.Clear();

            for (int i = 0; i < varStruct.FlagsSettings.Count; i++)
            {
                if (varStruct.FlagsSettings[i].Active)
                {
                    dgvFlagsConfig.Rows.Add();
                    dgvFlagsConfig.Rows[rowCounter].Height = 22;
                    dgvFlagsConfig.Rows[rowCounter].Resizable = DataGridViewTriState.False;

                    dgvFlagsConfig.Rows[rowCounter].Cells[(int)ColumnsForFlagsDataset.Number].Value = (rowCounter + 1).ToString();
                    dgvFlagsConfig.Rows[rowCounter].Cells[(int)ColumnsForFlagsDataset.Visible].Value = varStruct.FlagsSettings[i].Visible;
                    dgvFlagsConfig.Rows[rowCounter].Cells[(int)ColumnsForFlagsDataset.Name].Value = varStruct.FlagsSettings[i].FlagName;
                    dgvFlagsConfig.Rows[rowCounter].Cells[(int)ColumnsForFlagsDataset.Position].Value = varStruct.FlagsSettings[i].Position.ToString(".000");
                    dgvFlagsConfig.Rows[rowCounter].Cells[(int)ColumnsForFlagsDataset.Color].Value = varStruct.FlagsSettings[i].Color;
                    rowCounter++;
                }
            }
        }


        /// <summary>
        /// The box ends checked only when every row is visible, e.g. visibilities true, false, true
        /// give unchecked. An empty grid gives checked. The handler is detached so this sync does
        /// not rewrite the rows.
        /// </summary>
        private void SetShowAllFlagsState()
        {
            cbShowFlags.CheckedChanged -= new EventHandler(cbShowFlags_CheckedChanged);

            bool hideFlag = false;
            for (int i = 0; i < dgvFlagsConfig.Rows.Count; i++)
            {
                // Direct cast: a row whose Visible cell is not a bool throws here.
                bool visibility = (bool)dgvFlagsConfig.Rows[i].Cells[(int)ColumnsForFlagsDataset.Visible].Value;
                if (!visibility)
                {
                    hideFlag = true;
                    break;
                }
            }
            if (hideFlag) cbShowFlags.Checked = false;
            else cbShowFlags.Checked = true;

            cbShowFlags.CheckedChanged += new EventHandler(cbShowFlags_CheckedChanged);
        }

        /// <summary>
        /// The grid reuses its editing combo box, so the DrawMode check keeps DrawItem from being
        /// attached twice.
        /// </summary>
        private void dgvFlagsConfig_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {           
            if (dgvFlagsConfig.CurrentCell.ColumnIndex == dgvFlagsConfig.Columns["ColColor"].Index) // Desired Column
            {
                cb = e.Control as ComboBox;

                if (cb.DrawMode == DrawMode.OwnerDrawFixed) return; 
                cb.DrawMode = DrawMode.OwnerDrawFixed;
                cb.DrawItem += new DrawItemEventHandler(cb_DrawItem);
            }

            if (dgvFlagsConfig.CurrentCell.ColumnIndex == (int)ColumnsForFlagsDataset.Color)
            {
                ComboBox comboBox = e.Control as ComboBox;
                comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            }
        }


        /// <summary>
        /// The selected index is converted to a color string through StringIndexToColor and applied
        /// at once, so the chart updates as soon as a color is picked.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int val = ((ComboBox)sender).SelectedIndex;
            int rowIndex = dgvFlagsConfig.CurrentCell.RowIndex;

            dgvFlagsConfig.Rows[rowIndex].Cells[(int)ColumnsForFlagsDataset.Color].Value = GlobalMethods.StringIndexToColor(val.ToString());
            Apply();
        }


        /// <summary>
        /// Draws a square swatch with sides equal to the item height, with the color name to its
        /// right. For a height of 16 the swatch spans X..X+16 and the text starts at X+18.
        /// </summary>
        private void cb_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (dgvFlagsConfig.CurrentCell.ColumnIndex == dgvFlagsConfig.Columns["ColColor"].Index) // Desired Column
            { 
                string val = "";
                e.DrawBackground();
                if (e.Index < 0) return; // no item selected: nothing to draw

                Color color = GlobalMethods.StringToColor(cb.Items[e.Index].ToString());
                using (SolidBrush brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height);
                // Color.Name gives the known color name, or the ARGB hex string for an unnamed
                // color; one such hex value is shown as "Red".
                val = color.Name;
                if (val == "ffff0001") 
                    val = "Red";

                e.Graphics.DrawString(val, e.Font, Brushes.Black, e.Bounds.X + e.Bounds.Height + 2, e.Bounds.Y);
            }
            else
                cb.DrawMode = DrawMode.Normal;
        }


        /// <summary>
        /// Copies the controls into g_VarStruct. Both text conversions throw on non-numeric text,
        /// so they rely on the validators having restored bad input.
        /// </summary>
        private void UpdateGlobalVarStruct()
        {
            g_VarStruct.ChartSettingsStruct.ShowFlags    = cbShowFlags.Checked;
            g_VarStruct.ChartSettingsStruct.Amplitude    = Convert.ToDouble(tbAmplitude.Text);
            g_VarStruct.ChartSettingsStruct.Thickness    = Convert.ToInt32(tbThickness.Text);

            int index = -1;
            int i = 0;
            // The walk stops at the first -1 or after 16 entries, whichever comes first. Grid row
            // i feeds FlagsSettings[aux_flags_indexes[i]].
            while (i < 16 && g_VarStruct.aux_flags_indexes[i] != -1)
            {
                index = g_VarStruct.aux_flags_indexes[i];

                // The element is read, changed and stored back at the same index.
                FlagSettings tempData = g_VarStruct.FlagsSettings[index];

                tempData.Visible    = Convert.ToBoolean(dgvFlagsConfig.Rows[i].Cells[(int)ColumnsForFlagsDataset.Visible].Value);
                tempData.Position   = Convert.ToDouble(dgvFlagsConfig.Rows[i].Cells[(int)ColumnsForFlagsDataset.Position].Value);
                tempData.Color      = dgvFlagsConfig.Rows[i].Cells[(int)ColumnsForFlagsDataset.Color].Value.ToString();

                g_VarStruct.FlagsSettings[index] = tempData;

                i++;
            }
        }


        /// <summary>
        /// Chart flag slots are numbered by active order i, not by the FlagsSettings index, so slot
        /// 0 is the first active flag.
        /// </summary>
        private void UpdateFlagsSettingsOnChart()
        {
            int index = -1;

            chart.Flag_Amplitude = g_VarStruct.ChartSettingsStruct.Amplitude;
            chart.Flag_Thickness = g_VarStruct.ChartSettingsStruct.Thickness;

            for (int i = 0; i < g_VarStruct.GetActiveFlagsCount(); i++)
            {
                 index = g_VarStruct.aux_flags_indexes[i];

                 chart.Flag_SetPosition(i, g_VarStruct.FlagsSettings[index].Position);
                 chart.Flag_SetVisible(i, g_VarStruct.FlagsSettings[index].Visible);
                 chart.Flag_SetColor(i, GlobalMethods.StringToColor(g_VarStruct.FlagsSettings[index].Color));
            }
        }

        private void SetCheckBoxesState(bool val)
        {
            for (int i = 0; i < dgvFlagsConfig.Rows.Count; i++)
                dgvFlagsConfig.Rows[i].Cells[(int)ColumnsForFlagsDataset.Visible].Value = val;
        }


        /// <summary>
        /// Application.AddMessageFilter filters messages of the calling thread's message loop, so
        /// Enter in any window on that thread reaches PreFilterMessage while registered.
        /// </summary>
        public void AddMessageFilter()
        {
            Application.AddMessageFilter(this);
        }

        public void RemoveMessageFilter()
        {
            Application.RemoveMessageFilter(this);
        }


        /// <summary>
        /// 256 is the Win32 WM_KEYDOWN message, and the low 16 bits of WParam hold the virtual key
        /// code. Focus is moved to the panel before applying. Returning false lets the key still
        /// reach its target.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 256)
            {
                Keys kcode = (Keys)((int)(long)m.WParam & 65535);
                if (kcode == System.Windows.Forms.Keys.Return)
                {
                    panel1.Focus();
                    if (!lastErrorFlag)
                        Apply();
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: the chart is updated from g_VarStruct, so the struct must be written
        /// first.
        /// </summary>
        public void Apply()
        {
            UpdateGlobalVarStruct();
            UpdateFlagsSettingsOnChart();
        }

        /// <summary>
        /// A checkbox or combo click does not commit the cell until EndEdit. CellEndEdit is
        /// detached around it so the position reformatting does not run for these columns, and
        /// Refresh redraws the committed value.
        /// </summary>
        private void dgvFlagsConfig_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)ColumnsForFlagsDataset.Visible)
            {
                dgvFlagsConfig.CellEndEdit -= new DataGridViewCellEventHandler(dgvFlagsConfig_CellEndEdit);
                dgvFlagsConfig.EndEdit();
                dgvFlagsConfig.CellEndEdit += new DataGridViewCellEventHandler(dgvFlagsConfig_CellEndEdit);
                dgvFlagsConfig.Refresh();

                SetShowAllFlagsState();
                Apply();
            }

            if (e.ColumnIndex == (int)ColumnsForFlagsDataset.Color)
            {
                dgvFlagsConfig.CellEndEdit -= new DataGridViewCellEventHandler(dgvFlagsConfig_CellEndEdit);
                dgvFlagsConfig.EndEdit();
                dgvFlagsConfig.CellEndEdit += new DataGridViewCellEventHandler(dgvFlagsConfig_CellEndEdit);
                dgvFlagsConfig.Refresh();

                Apply();
            }


        }

        /// <summary>
        /// Forces every row to match the box, then applies, e.g. unchecking hides all flags.
        /// </summary>
        private void cbShowFlags_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowFlags.Checked) SetCheckBoxesState(true);
            else SetCheckBoxesState(false);
            Apply();
        }


        /// <summary>
        /// Saves the old position text so a rejected entry can be restored.
        /// </summary>
        private void dgvFlagsConfig_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == (int)ColumnsForFlagsDataset.Position)
                previousPositionValue = dgvFlagsConfig.Rows[e.RowIndex].Cells["ColPosition"].Value.ToString();
        }

        /// <summary>
        /// A valid position is rewritten with three decimals, e.g. "42.5" becomes "42.500". Invalid
        /// values were already restored inside ValidPosition.
        /// </summary>
        private void dgvFlagsConfig_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string strError = "";
            if (e.ColumnIndex == (int)ColumnsForFlagsDataset.Position)
            if (ValidPosition(e.RowIndex, true, out strError))
            {
                Decimal val = Convert.ToDecimal(dgvFlagsConfig.Rows[e.RowIndex].Cells["ColPosition"].Value.ToString());
                dgvFlagsConfig.Rows[e.RowIndex].Cells["ColPosition"].Value = val.ToString(".000");
                    
            }
            
        }


        /// <summary>
        /// The range is 0..100 inclusive. Out-of-range values throw OverflowException so they share
        /// the handler used when Convert itself overflows. The state argument controls whether a
        /// message box is shown.
        /// </summary>
        private bool ValidPosition(int rowIndex, bool state, out string strError)
        {
            strError    = "";
            Object temp = dgvFlagsConfig.Rows[rowIndex].Cells["ColPosition"].Value;

            // A cleared cell is restored with no message, and lastErrorFlag is left as it was.
            if (temp == null)
            {
                dgvFlagsConfig.Rows[rowIndex].Cells["ColPosition"].Value = previousPositionValue;
                return false;
            }
            else
            {
                temp = temp.ToString();
                try
                {
                    Decimal val = Convert.ToDecimal(temp);
                    if (val < 0 || val > 100)
                        throw new System.OverflowException();
                }
                catch (FormatException)
                {
                    lastErrorFlag = true;
                    dgvFlagsConfig.Rows[rowIndex].Cells["ColPosition"].Value = previousPositionValue;
                    strError = "Not correct syntax!" + '\r' + '\n' + "It must be numeric formatted value in 0..100% range.";
                    if (state)
                        MessageBox.Show(strError, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (OverflowException)
                {
                    lastErrorFlag = true;
                    dgvFlagsConfig.Rows[rowIndex].Cells["ColPosition"].Value = previousPositionValue;
                    strError = "Too long Position value!" + '\r' + '\n' + "It must be in 0..100% range.";
                    if (state)
                        MessageBox.Show(strError, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (Exception)
                {
                    lastErrorFlag = true;                   
                    return false;
                }
                lastErrorFlag = false;
                return true;
            }
        }


        /// <summary>
        /// Enter puts focus back on the amplitude box.
        /// </summary>
        private void tbAmplitude_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                tbAmplitude.Focus();
            }
        }


        /// <summary>
        /// Raised when the masked box checks its text against ValidatingType. The real range check
        /// is done by ValidAmplitude.
        /// </summary>
        private void tbAmplitude_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
        {
            ValidAmplitude();
        }


        private void SetAmplitudeValues()
        {
            Amplitude = Convert.ToDouble(tbAmplitude.Text);
        }


        /// <summary>
        /// Accepts 0..100 inclusive, rewrites the text with three decimals and stores it, e.g. "7"
        /// becomes "7.000" and Amplitude becomes 7. Empty text or a rejected value restores the
        /// last accepted amplitude. A rejected value also returns focus to the box.
        /// </summary>
        private bool ValidAmplitude()
        {
            string val = "";
            double temp = -1;

            if (tbAmplitude.Text == "")
            {
                tbAmplitude.Text = Amplitude.ToString(".000");
                return false;
            }
            else
            {
                try
                {

                    temp = Convert.ToDouble(tbAmplitude.Text);
                    if (temp > 100 || temp < 0)
                        throw new System.OverflowException();
                    tbAmplitude.Text = temp.ToString(".000");
                    SetAmplitudeValues();
                }
                catch (FormatException)
                {
                    lastErrorFlag = true;
                    tbAmplitude.Text = Amplitude.ToString(".000");
                    tbAmplitude.Focus();
                    val = "Not correct syntax!" + '\r' + '\n' + "It must be numeric formatted value in 0..100% range.";
                    MessageBox.Show(val, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (OverflowException)
                {
                    lastErrorFlag = true;
                    tbAmplitude.Text = Amplitude.ToString(".000");
                    tbAmplitude.Focus();
                    val = "Too long Position value!" + '\r' + '\n' + "It must be in 0..100% range.";
                    MessageBox.Show(val, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (Exception)
                {
                    lastErrorFlag = true;                  
                    return false;
                }
                lastErrorFlag = false;
                return true;
            }
        }


        private void tbThickness_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                tbThickness.Focus();
            }
        }


        private void tbThickness_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
        {
            ValidThickness();
        }


        private void SetThicknessValues()
        {
            Thickness = Convert.ToInt32(tbThickness.Text);
        }


        /// <summary>
        /// Accepts integers 0..5 inclusive. For example "2.5" fails Convert.ToInt32 with
        /// FormatException and "6" fails the range check; both restore the last accepted Thickness
        /// and show a message.
        /// </summary>
        private bool ValidThickness()
        {
            string val = "";
            double temp = -1;

            if (tbThickness.Text == "")
            {
                tbThickness.Text = Thickness.ToString();
                return false;
            }
            else
            {
                try
                {
                    temp = Convert.ToInt32(tbThickness.Text);
                    if (temp > 5 || temp < 0)
                        throw new System.OverflowException();
                    tbThickness.Text = temp.ToString();
                    SetThicknessValues();
                }
                catch (FormatException)
                {
                    lastErrorFlag = true;
                    tbThickness.Text = Thickness.ToString();
                    tbThickness.Focus();
                    val = "Not correct syntax!" + '\r' + '\n' + "It must be integer formatted value in 0..5 range.";
                    MessageBox.Show(val, "Format error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (OverflowException)
                {
                    lastErrorFlag = true;
                    tbThickness.Text = Thickness.ToString();
                    tbThickness.Focus();
                    val = "Too long Position value!" + '\r' + '\n' + "It must be in 0..5 range.";
                    MessageBox.Show(val, "Long variable value!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                catch (Exception)
                {
                    lastErrorFlag = true;                   
                    return false;
                }
                lastErrorFlag = false;
                return true;
            }
        }

        /// <summary>
        /// The help file path is relative, so it resolves against the process's current directory.
        /// Pressing F1 on the form opens the given topic.
        /// </summary>
        public void InitHelpTable()
        {
            hpFlagsChartSettings.HelpNamespace = "HelpFile.chm";
            hpFlagsChartSettings.SetHelpKeyword(this, "Data_Processing/Flags_Chart_Settings.htm");
            hpFlagsChartSettings.SetHelpNavigator(this, HelpNavigator.Topic);
        }
    }
}
