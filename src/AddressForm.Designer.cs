namespace USBtoI2C
{
    partial class AddressForm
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
            this.labelAddress = new System.Windows.Forms.Label();
            this.nudAddress = new TypedNumericUpDown();
            this.cbBootldrType = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(12, 16);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Text = "I2C address (7-bit, hex):";
            // 
            // nudAddress
            // 
            this.nudAddress.Hexadecimal = true;
            this.nudAddress.Location = new System.Drawing.Point(296, 13);
            this.nudAddress.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.nudAddress.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAddress.Name = "nudAddress";
            this.nudAddress.Size = new System.Drawing.Size(60, 20);
            this.nudAddress.TabIndex = 0;
            this.nudAddress.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbBootldrType
            // 
            this.cbBootldrType.AutoSize = true;
            this.cbBootldrType.Location = new System.Drawing.Point(15, 46);
            this.cbBootldrType.Name = "cbBootldrType";
            this.cbBootldrType.Size = new System.Drawing.Size(344, 17);
            this.cbBootldrType.TabIndex = 1;
            this.cbBootldrType.Text = "Software Only I2C Topology of BootLdrI2C User Module";
            this.cbBootldrType.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(200, 78);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(281, 78);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // AddressForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 113);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.nudAddress);
            this.Controls.Add(this.cbBootldrType);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "I2C Address";
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.NumericUpDown nudAddress;
        private System.Windows.Forms.CheckBox cbBootldrType;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
