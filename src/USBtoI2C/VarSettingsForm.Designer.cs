namespace USBtoI2C
{
    partial class VarSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VarSettingsForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageVariables = new System.Windows.Forms.TabPage();
            this.dataGridViewVariables = new System.Windows.Forms.DataGridView();
            this.ColNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColVarName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColSign = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColScale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColColor = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tabPageFlags = new System.Windows.Forms.TabPage();
            this.dataGridViewFlags = new System.Windows.Forms.DataGridView();
            this.N = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.VariableName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.FlagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BitMask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inversion = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel = new System.Windows.Forms.Panel();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.maskedTextBoxMax = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBoxMin = new System.Windows.Forms.MaskedTextBox();
            this.checkBoxAutoRange = new System.Windows.Forms.CheckBox();
            this.radioButtonTime = new System.Windows.Forms.RadioButton();
            this.radioButtonCount = new System.Windows.Forms.RadioButton();
            this.labelScroll = new System.Windows.Forms.Label();
            this.labelPrintPacket = new System.Windows.Forms.Label();
            this.numericUpDownScroll = new TypedNumericUpDown();
            this.numericUpDownPrintPacket = new TypedNumericUpDown();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.imageListColors = new System.Windows.Forms.ImageList(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.openVariablesSettingsFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveVariablesSettingsFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.cmsVarSettings = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertVariableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteVariableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hpVariableSettings = new System.Windows.Forms.HelpProvider();
            this.tabControl.SuspendLayout();
            this.tabPageVariables.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVariables)).BeginInit();
            this.tabPageFlags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFlags)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScroll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrintPacket)).BeginInit();
            this.cmsVarSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageVariables);
            this.tabControl.Controls.Add(this.tabPageFlags);
            this.tabControl.Location = new System.Drawing.Point(1, 1);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(515, 224);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageVariables
            // 
            this.tabPageVariables.Controls.Add(this.dataGridViewVariables);
            this.tabPageVariables.Location = new System.Drawing.Point(4, 22);
            this.tabPageVariables.Name = "tabPageVariables";
            this.tabPageVariables.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVariables.Size = new System.Drawing.Size(507, 198);
            this.tabPageVariables.TabIndex = 0;
            this.tabPageVariables.Text = "Variables";
            this.tabPageVariables.UseVisualStyleBackColor = true;
            // 
            // dataGridViewVariables
            // 
            this.dataGridViewVariables.AllowUserToAddRows = false;
            this.dataGridViewVariables.AllowUserToDeleteRows = false;
            this.dataGridViewVariables.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewVariables.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewVariables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewVariables.ColumnHeadersHeight = 21;
            this.dataGridViewVariables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewVariables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNumber,
            this.ColActive,
            this.ColVarName,
            this.ColType,
            this.ColSign,
            this.ColScale,
            this.ColOffset,
            this.ColColor});
            this.dataGridViewVariables.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewVariables.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewVariables.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewVariables.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewVariables.Name = "dataGridViewVariables";
            this.dataGridViewVariables.RowHeadersVisible = false;
            this.dataGridViewVariables.Size = new System.Drawing.Size(501, 192);
            this.dataGridViewVariables.TabIndex = 1;
            this.dataGridViewVariables.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewVariables_CellBeginEdit);
            this.dataGridViewVariables.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewVariables_CellEndEdit);
            this.dataGridViewVariables.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewVariables_CellMouseClick);
            this.dataGridViewVariables.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewVariables_DataError);
            this.dataGridViewVariables.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewVariables_EditingControlShowing);
            this.dataGridViewVariables.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridViewVariables_MouseClick);
            // 
            // ColNumber
            // 
            this.ColNumber.FillWeight = 49.39108F;
            this.ColNumber.HeaderText = "N";
            this.ColNumber.Name = "ColNumber";
            this.ColNumber.ReadOnly = true;
            this.ColNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColActive
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.NullValue = false;
            this.ColActive.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColActive.FalseValue = "False";
            this.ColActive.FillWeight = 79.52229F;
            this.ColActive.HeaderText = "Active";
            this.ColActive.IndeterminateValue = "None";
            this.ColActive.Name = "ColActive";
            this.ColActive.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColActive.TrueValue = "True";
            // 
            // ColVarName
            // 
            this.ColVarName.FillWeight = 142.4107F;
            this.ColVarName.HeaderText = "Variable Name";
            this.ColVarName.Name = "ColVarName";
            this.ColVarName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColType
            // 
            this.ColType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.ColType.FillWeight = 112.6176F;
            this.ColType.HeaderText = "Type";
            this.ColType.Items.AddRange(new object[] {
            "byte",
            "int",
            "long int",
            "float"});
            this.ColType.Name = "ColType";
            this.ColType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ColSign
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.NullValue = false;
            this.ColSign.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColSign.FalseValue = "False";
            this.ColSign.FillWeight = 52.79189F;
            this.ColSign.HeaderText = "Sign";
            this.ColSign.IndeterminateValue = "None";
            this.ColSign.Name = "ColSign";
            this.ColSign.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColSign.TrueValue = "True";
            // 
            // ColScale
            // 
            this.ColScale.FillWeight = 121.2565F;
            this.ColScale.HeaderText = "Scale";
            this.ColScale.Name = "ColScale";
            this.ColScale.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColOffset
            // 
            this.ColOffset.FillWeight = 124.7048F;
            this.ColOffset.HeaderText = "Offset";
            this.ColOffset.Name = "ColOffset";
            this.ColOffset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColColor
            // 
            this.ColColor.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.ColColor.FillWeight = 117.3052F;
            this.ColColor.HeaderText = "Color";
            this.ColColor.Name = "ColColor";
            this.ColColor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // tabPageFlags
            // 
            this.tabPageFlags.Controls.Add(this.dataGridViewFlags);
            this.tabPageFlags.Location = new System.Drawing.Point(4, 22);
            this.tabPageFlags.Name = "tabPageFlags";
            this.tabPageFlags.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFlags.Size = new System.Drawing.Size(507, 198);
            this.tabPageFlags.TabIndex = 1;
            this.tabPageFlags.Text = "Flags";
            this.tabPageFlags.UseVisualStyleBackColor = true;
            // 
            // dataGridViewFlags
            // 
            this.dataGridViewFlags.AllowUserToAddRows = false;
            this.dataGridViewFlags.AllowUserToDeleteRows = false;
            this.dataGridViewFlags.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewFlags.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewFlags.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewFlags.ColumnHeadersHeight = 21;
            this.dataGridViewFlags.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewFlags.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.N,
            this.Active,
            this.VariableName,
            this.FlagName,
            this.BitMask,
            this.Inversion});
            this.dataGridViewFlags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewFlags.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewFlags.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewFlags.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewFlags.Name = "dataGridViewFlags";
            this.dataGridViewFlags.RowHeadersVisible = false;
            this.dataGridViewFlags.Size = new System.Drawing.Size(501, 192);
            this.dataGridViewFlags.TabIndex = 1;
            this.dataGridViewFlags.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewFlags_CellBeginEdit);
            this.dataGridViewFlags.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFlags_CellEndEdit);
            this.dataGridViewFlags.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewFlags_DataError);
            // 
            // N
            // 
            this.N.FillWeight = 36.54822F;
            this.N.HeaderText = "N";
            this.N.Name = "N";
            this.N.ReadOnly = true;
            this.N.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Active
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.NullValue = false;
            this.Active.DefaultCellStyle = dataGridViewCellStyle3;
            this.Active.FalseValue = "False";
            this.Active.FillWeight = 52.99649F;
            this.Active.HeaderText = "Active";
            this.Active.IndeterminateValue = "None";
            this.Active.Name = "Active";
            this.Active.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Active.TrueValue = "True";
            // 
            // VariableName
            // 
            this.VariableName.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.VariableName.FillWeight = 150.4667F;
            this.VariableName.HeaderText = "Variable Name";
            this.VariableName.Name = "VariableName";
            this.VariableName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // FlagName
            // 
            this.FlagName.FillWeight = 109.908F;
            this.FlagName.HeaderText = "Flag Name";
            this.FlagName.Name = "FlagName";
            this.FlagName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BitMask
            // 
            this.BitMask.FillWeight = 140.1726F;
            this.BitMask.HeaderText = "Bit Mask(HEX)";
            this.BitMask.Name = "BitMask";
            this.BitMask.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Inversion
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.NullValue = false;
            this.Inversion.DefaultCellStyle = dataGridViewCellStyle4;
            this.Inversion.FalseValue = "False";
            this.Inversion.FillWeight = 109.908F;
            this.Inversion.HeaderText = "Inversion";
            this.Inversion.IndeterminateValue = "None";
            this.Inversion.Name = "Inversion";
            this.Inversion.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Inversion.TrueValue = "True";
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel.Controls.Add(this.labelMax);
            this.panel.Controls.Add(this.labelMin);
            this.panel.Controls.Add(this.maskedTextBoxMax);
            this.panel.Controls.Add(this.maskedTextBoxMin);
            this.panel.Controls.Add(this.checkBoxAutoRange);
            this.panel.Controls.Add(this.radioButtonTime);
            this.panel.Controls.Add(this.radioButtonCount);
            this.panel.Controls.Add(this.labelScroll);
            this.panel.Controls.Add(this.labelPrintPacket);
            this.panel.Controls.Add(this.numericUpDownScroll);
            this.panel.Controls.Add(this.numericUpDownPrintPacket);
            this.panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel.Location = new System.Drawing.Point(-2, 224);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(520, 62);
            this.panel.TabIndex = 1;
            // 
            // labelMax
            // 
            this.labelMax.AutoSize = true;
            this.labelMax.Location = new System.Drawing.Point(404, 33);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(27, 13);
            this.labelMax.TabIndex = 10;
            this.labelMax.Text = "Max";
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Location = new System.Drawing.Point(309, 32);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(24, 13);
            this.labelMin.TabIndex = 9;
            this.labelMin.Text = "Min";
            // 
            // maskedTextBoxMax
            // 
            this.maskedTextBoxMax.Enabled = false;
            this.maskedTextBoxMax.Location = new System.Drawing.Point(432, 30);
            this.maskedTextBoxMax.Name = "maskedTextBoxMax";
            this.maskedTextBoxMax.Size = new System.Drawing.Size(50, 20);
            this.maskedTextBoxMax.TabIndex = 8;
            this.maskedTextBoxMax.Text = "1000";
            this.maskedTextBoxMax.ValidatingType = typeof(int);
            this.maskedTextBoxMax.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.maskedTextBoxMax_TypeValidationCompleted);
            this.maskedTextBoxMax.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBoxMax_KeyDown);
            // 
            // maskedTextBoxMin
            // 
            this.maskedTextBoxMin.Enabled = false;
            this.maskedTextBoxMin.Location = new System.Drawing.Point(335, 29);
            this.maskedTextBoxMin.Name = "maskedTextBoxMin";
            this.maskedTextBoxMin.Size = new System.Drawing.Size(58, 20);
            this.maskedTextBoxMin.TabIndex = 7;
            this.maskedTextBoxMin.Text = "0";
            this.maskedTextBoxMin.ValidatingType = typeof(int);
            this.maskedTextBoxMin.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.maskedTextBoxMin_TypeValidationCompleted);
            this.maskedTextBoxMin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBoxMin_KeyDown);
            // 
            // checkBoxAutoRange
            // 
            this.checkBoxAutoRange.AutoSize = true;
            this.checkBoxAutoRange.Checked = true;
            this.checkBoxAutoRange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoRange.Location = new System.Drawing.Point(312, 5);
            this.checkBoxAutoRange.Name = "checkBoxAutoRange";
            this.checkBoxAutoRange.Size = new System.Drawing.Size(124, 17);
            this.checkBoxAutoRange.TabIndex = 6;
            this.checkBoxAutoRange.Text = "Auto Range of AxisY";
            this.checkBoxAutoRange.UseVisualStyleBackColor = true;
            this.checkBoxAutoRange.CheckedChanged += new System.EventHandler(this.checkBoxAutoRange_CheckedChanged);
            // 
            // radioButtonTime
            // 
            this.radioButtonTime.AutoSize = true;
            this.radioButtonTime.Location = new System.Drawing.Point(176, 32);
            this.radioButtonTime.Name = "radioButtonTime";
            this.radioButtonTime.Size = new System.Drawing.Size(92, 17);
            this.radioButtonTime.TabIndex = 5;
            this.radioButtonTime.Text = "AxisX is a time";
            this.radioButtonTime.UseVisualStyleBackColor = true;
            // 
            // radioButtonCount
            // 
            this.radioButtonCount.AutoSize = true;
            this.radioButtonCount.Checked = true;
            this.radioButtonCount.Location = new System.Drawing.Point(176, 8);
            this.radioButtonCount.Name = "radioButtonCount";
            this.radioButtonCount.Size = new System.Drawing.Size(100, 17);
            this.radioButtonCount.TabIndex = 4;
            this.radioButtonCount.TabStop = true;
            this.radioButtonCount.Text = "AxisX is a count";
            this.radioButtonCount.UseVisualStyleBackColor = true;
            // 
            // labelScroll
            // 
            this.labelScroll.AutoSize = true;
            this.labelScroll.Location = new System.Drawing.Point(64, 38);
            this.labelScroll.Name = "labelScroll";
            this.labelScroll.Size = new System.Drawing.Size(33, 13);
            this.labelScroll.TabIndex = 3;
            this.labelScroll.Text = "Scroll";
            // 
            // labelPrintPacket
            // 
            this.labelPrintPacket.AutoSize = true;
            this.labelPrintPacket.Location = new System.Drawing.Point(8, 9);
            this.labelPrintPacket.Name = "labelPrintPacket";
            this.labelPrintPacket.Size = new System.Drawing.Size(93, 13);
            this.labelPrintPacket.TabIndex = 2;
            this.labelPrintPacket.Text = "Print packet every";
            // 
            // numericUpDownScroll
            // 
            this.numericUpDownScroll.Location = new System.Drawing.Point(107, 35);
            this.numericUpDownScroll.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.numericUpDownScroll.Name = "numericUpDownScroll";
            this.numericUpDownScroll.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownScroll.TabIndex = 3;
            // 
            // numericUpDownPrintPacket
            // 
            this.numericUpDownPrintPacket.Location = new System.Drawing.Point(107, 5);
            this.numericUpDownPrintPacket.Maximum = new decimal(new int[] {
            32000,
            0,
            0,
            0});
            this.numericUpDownPrintPacket.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPrintPacket.Name = "numericUpDownPrintPacket";
            this.numericUpDownPrintPacket.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownPrintPacket.TabIndex = 2;
            this.numericUpDownPrintPacket.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonLoad
            // 
            this.buttonLoad.Location = new System.Drawing.Point(12, 307);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(70, 23);
            this.buttonLoad.TabIndex = 9;
            this.buttonLoad.Text = "Load...";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(95, 307);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(70, 23);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "Save...";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.White;
            this.imageListButtons.Images.SetKeyName(0, "Ok.bmp");
            this.imageListButtons.Images.SetKeyName(1, "Cancel.bmp");
            // 
            // imageListColors
            // 
            this.imageListColors.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListColors.ImageStream")));
            this.imageListColors.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListColors.Images.SetKeyName(0, "Black.bmp");
            this.imageListColors.Images.SetKeyName(1, "Blue.bmp");
            this.imageListColors.Images.SetKeyName(2, "BlueViolet.bmp");
            this.imageListColors.Images.SetKeyName(3, "Chocolate.bmp");
            this.imageListColors.Images.SetKeyName(4, "Gray.bmp");
            this.imageListColors.Images.SetKeyName(5, "Green.bmp");
            this.imageListColors.Images.SetKeyName(6, "Lawngreen.bmp");
            this.imageListColors.Images.SetKeyName(7, "Lime.bmp");
            this.imageListColors.Images.SetKeyName(8, "Magenta.bmp");
            this.imageListColors.Images.SetKeyName(9, "Maroon.bmp");
            this.imageListColors.Images.SetKeyName(10, "MidnighBlue.bmp");
            this.imageListColors.Images.SetKeyName(11, "Olive.bmp");
            this.imageListColors.Images.SetKeyName(12, "Orange.bmp");
            this.imageListColors.Images.SetKeyName(13, "OrangeRed.bmp");
            this.imageListColors.Images.SetKeyName(14, "Purple.bmp");
            this.imageListColors.Images.SetKeyName(15, "Red.bmp");
            this.imageListColors.Images.SetKeyName(16, "SaddleBrown.bmp");
            this.imageListColors.Images.SetKeyName(17, "Seagreen.bmp");
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancel.ImageIndex = 1;
            this.buttonCancel.ImageList = this.imageListButtons;
            this.buttonCancel.Location = new System.Drawing.Point(260, 307);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "    Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOk.ImageIndex = 0;
            this.buttonOk.ImageList = this.imageListButtons;
            this.buttonOk.Location = new System.Drawing.Point(177, 307);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.buttonOk.Size = new System.Drawing.Size(70, 23);
            this.buttonOk.TabIndex = 11;
            this.buttonOk.Text = " OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // openVariablesSettingsFileDialog
            // 
            this.openVariablesSettingsFileDialog.Filter = "ini (*.ini)|*.ini";
            this.openVariablesSettingsFileDialog.Title = "Open";
            // 
            // saveVariablesSettingsFileDialog
            // 
            this.saveVariablesSettingsFileDialog.Filter = "ini (*.ini)|*.ini";
            this.saveVariablesSettingsFileDialog.Title = "Save as";
            // 
            // cmsVarSettings
            // 
            this.cmsVarSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertVariableToolStripMenuItem,
            this.deleteVariableToolStripMenuItem});
            this.cmsVarSettings.Name = "cmsVarSettings";
            this.cmsVarSettings.Size = new System.Drawing.Size(153, 48);
            // 
            // insertVariableToolStripMenuItem
            // 
            this.insertVariableToolStripMenuItem.Name = "insertVariableToolStripMenuItem";
            this.insertVariableToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.insertVariableToolStripMenuItem.Text = "Insert Variable";
            this.insertVariableToolStripMenuItem.Click += new System.EventHandler(this.insertVariableToolStripMenuItem_Click);
            // 
            // deleteVariableToolStripMenuItem
            // 
            this.deleteVariableToolStripMenuItem.Name = "deleteVariableToolStripMenuItem";
            this.deleteVariableToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteVariableToolStripMenuItem.Text = "Delete Variable";
            this.deleteVariableToolStripMenuItem.Click += new System.EventHandler(this.deleteVariableToolStripMenuItem_Click);
            // 
            // VarSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(507, 375);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.tabControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(523, 413);
            this.MinimumSize = new System.Drawing.Size(523, 413);
            this.Name = "VarSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Variable Settings";
            this.TransparencyKey = System.Drawing.Color.Red;
            this.Load += new System.EventHandler(this.VarSettingsForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VarSettingsForm_KeyDown);
            this.tabControl.ResumeLayout(false);
            this.tabPageVariables.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVariables)).EndInit();
            this.tabPageFlags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFlags)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScroll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrintPacket)).EndInit();
            this.cmsVarSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageVariables;
        private System.Windows.Forms.TabPage tabPageFlags;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelPrintPacket;
        private System.Windows.Forms.NumericUpDown numericUpDownScroll;
        private System.Windows.Forms.NumericUpDown numericUpDownPrintPacket;
        private System.Windows.Forms.Label labelScroll;
        private System.Windows.Forms.RadioButton radioButtonTime;
        private System.Windows.Forms.RadioButton radioButtonCount;
        private System.Windows.Forms.CheckBox checkBoxAutoRange;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxMax;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxMin;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.DataGridView dataGridViewVariables;
        private System.Windows.Forms.ImageList imageListColors;
        private System.Windows.Forms.DataGridView dataGridViewFlags;
        private System.Windows.Forms.DataGridViewTextBoxColumn N;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Active;
        private System.Windows.Forms.DataGridViewComboBoxColumn VariableName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FlagName;
        private System.Windows.Forms.DataGridViewTextBoxColumn BitMask;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Inversion;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNumber;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColActive;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColVarName;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColType;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColSign;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColScale;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColOffset;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColColor;
        private System.Windows.Forms.OpenFileDialog openVariablesSettingsFileDialog;
        private System.Windows.Forms.SaveFileDialog saveVariablesSettingsFileDialog;
        private System.Windows.Forms.ContextMenuStrip cmsVarSettings;
        private System.Windows.Forms.ToolStripMenuItem insertVariableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteVariableToolStripMenuItem;
        private System.Windows.Forms.HelpProvider hpVariableSettings;
    }
}
