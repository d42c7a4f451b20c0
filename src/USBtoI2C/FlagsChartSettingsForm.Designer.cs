namespace USBtoI2C
{
    partial class FlagsChartSettingsForm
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

        private void InitializeComponent()
        {
            this.dgvFlagsConfig = new System.Windows.Forms.DataGridView();
            this.ColNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColColor = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbThickness = new System.Windows.Forms.MaskedTextBox();
            this.tbAmplitude = new System.Windows.Forms.MaskedTextBox();
            this.lThickness = new System.Windows.Forms.Label();
            this.lAmplitude = new System.Windows.Forms.Label();
            this.cbShowFlags = new System.Windows.Forms.CheckBox();
            this.hpFlagsChartSettings = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFlagsConfig)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvFlagsConfig
            // 
            this.dgvFlagsConfig.AllowUserToAddRows = false;
            this.dgvFlagsConfig.AllowUserToDeleteRows = false;
            this.dgvFlagsConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFlagsConfig.BackgroundColor = System.Drawing.Color.White;
            this.dgvFlagsConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvFlagsConfig.ColumnHeadersHeight = 21;
            this.dgvFlagsConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvFlagsConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNumber,
            this.ColVisible,
            this.ColName,
            this.ColPosition,
            this.ColColor});
            this.dgvFlagsConfig.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvFlagsConfig.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.dgvFlagsConfig.Location = new System.Drawing.Point(3, 3);
            this.dgvFlagsConfig.Margin = new System.Windows.Forms.Padding(0);
            this.dgvFlagsConfig.Name = "dgvFlagsConfig";
            this.dgvFlagsConfig.RowHeadersVisible = false;
            this.dgvFlagsConfig.Size = new System.Drawing.Size(335, 150);
            this.dgvFlagsConfig.TabIndex = 0;
            this.dgvFlagsConfig.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvFlagsConfig_CellBeginEdit);
            this.dgvFlagsConfig.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFlagsConfig_CellContentClick);
            this.dgvFlagsConfig.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFlagsConfig_CellEndEdit);
            this.dgvFlagsConfig.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvFlagsConfig_EditingControlShowing);
            // 
            // ColNumber
            // 
            this.ColNumber.FillWeight = 27.47058F;
            this.ColNumber.HeaderText = "N";
            this.ColNumber.MinimumWidth = 15;
            this.ColNumber.Name = "ColNumber";
            this.ColNumber.ReadOnly = true;
            this.ColNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColVisible
            // 
            this.ColVisible.FillWeight = 47.48981F;
            this.ColVisible.HeaderText = "Visible";
            this.ColVisible.MinimumWidth = 25;
            this.ColVisible.Name = "ColVisible";
            // 
            // ColName
            // 
            this.ColName.FillWeight = 81.96001F;
            this.ColName.HeaderText = "Name";
            this.ColName.MinimumWidth = 43;
            this.ColName.Name = "ColName";
            this.ColName.ReadOnly = true;
            this.ColName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColPosition
            // 
            this.ColPosition.FillWeight = 91.2315F;
            this.ColPosition.HeaderText = "Position, %";
            this.ColPosition.MinimumWidth = 55;
            this.ColPosition.Name = "ColPosition";
            this.ColPosition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColColor
            // 
            this.ColColor.FillWeight = 78.62272F;
            this.ColColor.HeaderText = "Color";
            this.ColColor.MinimumWidth = 45;
            this.ColColor.Name = "ColColor";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.tbThickness);
            this.panel1.Controls.Add(this.tbAmplitude);
            this.panel1.Controls.Add(this.lThickness);
            this.panel1.Controls.Add(this.lAmplitude);
            this.panel1.Controls.Add(this.cbShowFlags);
            this.panel1.Location = new System.Drawing.Point(-2, 152);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(345, 45);
            this.panel1.TabIndex = 1;
            // 
            // tbThickness
            // 
            this.tbThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbThickness.Location = new System.Drawing.Point(276, 13);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(50, 20);
            this.tbThickness.TabIndex = 3;
            this.tbThickness.ValidatingType = typeof(int);
            this.tbThickness.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.tbThickness_TypeValidationCompleted);
            this.tbThickness.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbThickness_KeyDown);
            // 
            // tbAmplitude
            // 
            this.tbAmplitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbAmplitude.Location = new System.Drawing.Point(160, 13);
            this.tbAmplitude.Name = "tbAmplitude";
            this.tbAmplitude.Size = new System.Drawing.Size(50, 20);
            this.tbAmplitude.TabIndex = 2;
            this.tbAmplitude.ValidatingType = typeof(int);
            this.tbAmplitude.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.tbAmplitude_TypeValidationCompleted);
            this.tbAmplitude.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbAmplitude_KeyDown);
            // 
            // lThickness
            // 
            this.lThickness.AutoSize = true;
            this.lThickness.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lThickness.Location = new System.Drawing.Point(216, 16);
            this.lThickness.Name = "lThickness";
            this.lThickness.Size = new System.Drawing.Size(59, 13);
            this.lThickness.TabIndex = 2;
            this.lThickness.Text = "Thickness:";
            // 
            // lAmplitude
            // 
            this.lAmplitude.AutoSize = true;
            this.lAmplitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lAmplitude.Location = new System.Drawing.Point(102, 16);
            this.lAmplitude.Name = "lAmplitude";
            this.lAmplitude.Size = new System.Drawing.Size(56, 13);
            this.lAmplitude.TabIndex = 1;
            this.lAmplitude.Text = "Amplitude:";
            // 
            // cbShowFlags
            // 
            this.cbShowFlags.AutoSize = true;
            this.cbShowFlags.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbShowFlags.Location = new System.Drawing.Point(11, 15);
            this.cbShowFlags.Name = "cbShowFlags";
            this.cbShowFlags.Size = new System.Drawing.Size(81, 17);
            this.cbShowFlags.TabIndex = 0;
            this.cbShowFlags.Text = "Show Flags";
            this.cbShowFlags.UseVisualStyleBackColor = true;
            this.cbShowFlags.CheckedChanged += new System.EventHandler(this.cbShowFlags_CheckedChanged);
            // 
            // FlagsChartSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(330, 186);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgvFlagsConfig);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximumSize = new System.Drawing.Size(346, 220);
            this.MinimumSize = new System.Drawing.Size(346, 220);
            this.Name = "FlagsChartSettingsForm";
            this.Text = "Flags Chart Settings";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FlagsChartSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.FlagsChartSettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFlagsConfig)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgvFlagsConfig;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbShowFlags;
        private System.Windows.Forms.Label lThickness;
        private System.Windows.Forms.Label lAmplitude;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNumber;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPosition;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColColor;
        private System.Windows.Forms.MaskedTextBox tbAmplitude;
        private System.Windows.Forms.MaskedTextBox tbThickness;
        private System.Windows.Forms.HelpProvider hpFlagsChartSettings;
    }
}
