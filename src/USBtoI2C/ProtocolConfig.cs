/*
 * A Windows Forms dialog that edits a ProtConfig settings value across three tabs: SPI (bit order,
 * mode, clock frequency, slave device), I2C (speed and pin routing) and a UART tab (bit rate,
 * framing, flow control, connector). Before LoadStructToForm runs, the frequency and bit-rate
 * lists must be filled through SPI_FreqUpdates and RX8_BitsPerSecUpdates. Every combo box is a
 * DropDownList, and a value can only be selected when its text matches an existing item.
 * SaveFormToStruct reads the controls back into the same value. Port.IsCOMPort(portName) picks the
 * COMPORT_ or MP3_ field set, and load and save use the same test.
 */
#region Using directives

using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PortLibrary;

#endregion

namespace USBtoI2C
{
	/// <summary>
	/// Summary description for ProtocolConfig.
	/// </summary>
	public class ProtocolConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// Controls built by InitializeComponent; tControl receives its pages in the order SPI,
		/// I2C, RX8, and the Enable...Tab methods below rely on those positions.
		/// </summary>
		private System.Windows.Forms.TabControl tControl;
		private System.Windows.Forms.TabPage tSPI;
		private System.Windows.Forms.TabPage tI2C;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbLSB;
		private System.Windows.Forms.RadioButton rbMSB;
		private System.Windows.Forms.GroupBox gbMode;
		private System.Windows.Forms.RadioButton rbMode01;
		private System.Windows.Forms.RadioButton rbMode00;
		private System.Windows.Forms.Label lFreq;
		private System.Windows.Forms.GroupBox gbSpeed;
		private System.Windows.Forms.RadioButton rb50;
		private System.Windows.Forms.RadioButton rb100;
		private System.Windows.Forms.RadioButton rb400;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lUnits;
		private System.Windows.Forms.HelpProvider hpProtocolConfig;

		public ProtocolConfig()
		{
			// Must come first: InitHelpTable uses hpProtocolConfig, which is only created inside
			// InitializeComponent.
			InitializeComponent();
			InitHelpTable();
		}

		public void EnableI2CTab(bool val)
		{
			// Index 1 is tI2C, given the order pages are added to tControl.
			tControl.Controls[1].Enabled = val;
		}
		private System.Windows.Forms.ComboBox cbTargetDevice;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbFreq;
        private System.Windows.Forms.GroupBox gbTTBridgeI2CPins;
        private System.Windows.Forms.RadioButton rbPins78;
        private System.Windows.Forms.RadioButton rbPins34;
		private System.Windows.Forms.RadioButton rbTTBridgePins12;
        private System.Windows.Forms.RadioButton rbMode03;
        private System.Windows.Forms.RadioButton rbMode02;
        private System.Windows.Forms.RadioButton rb1MHz;
        
        public void EnableSPITab(bool val)
        {
            // Index 0 is tSPI.
            tControl.Controls[0].Enabled = val;
        }
        public void EnableRX8Tab(bool val)
        {
            // Index 2 is tRX8, the UART page.
            tControl.Controls[2].Enabled = val;
        }
        public void EnableTTBridgePins(bool val)
        {
            gbTTBridgeI2CPins.Enabled = val;
        }
        public void VisibleTTBridgePins(bool val)
        {
            gbTTBridgeI2CPins.Visible = val;
        }
        /// <summary>
        /// gbDVKProg1 and gbTTBridgeI2CPins sit at almost the same spot on the I2C tab, so these
        /// visibility switches decide which pin group is shown.
        /// </summary>
        public void VisibleDVKProg1Pins(bool val)
        {
            gbDVKProg1.Visible = val;
        }
        public void VisibleMP3Connector(bool val)
        {
            // The connector combo and its label are toggled together; only the MP3 branch of load
            // and save reads or writes cbConnector.
            cbConnector.Visible = val;
            label7.Visible =val;
        }

        private System.Windows.Forms.TabPage tRX8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbParityType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbDataBits;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbBitsPerSec;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFlowControl;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbStopBit;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbConnector;


        public void EnableDataBits(bool val)
        {
            cbDataBits.Enabled = val;
        }
        public void EnableParityType(bool val)
        {
            cbParityType.Enabled = val;
        }
        public void EnableStopBit(bool val)
        {
            cbStopBit.Enabled = val;
        }
        /// <summary>
        /// 0 selects 400 kHz, 1 selects 100 kHz, 2 selects 50 kHz and 3 selects 1 MHz; any other
        /// number changes nothing.
        /// </summary>
        public void EnableClockSpeed(byte ctrlNumber, bool val)
        {
            if (ctrlNumber == 0) 
                this.rb400.Enabled = val;
			else if (ctrlNumber == 1)
				this.rb100.Enabled = val;
			else if (ctrlNumber == 2)
				this.rb50.Enabled = val;
            else if (ctrlNumber == 3)
                this.rb1MHz.Enabled = val;
        }
        private System.Windows.Forms.GroupBox gbDVKProg1;
        private System.Windows.Forms.RadioButton rbSPI_DVKProg1;
        private System.Windows.Forms.RadioButton rbISSP_DVKProg1;
        private System.Windows.Forms.RadioButton rbI2C_DVKProg1;

        /// <summary>
        /// Indexes 0–2 map to the exact item texts of cbStopBit; any other value gives an empty
        /// string, which matches no item.
        /// </summary>
        public string ConvertIntStopBitToString(int val)
        {
            if (val == 0) return "One";
            else if (val == 1) return "One and a Half";
            else if (val == 2) return "Two";
            else return "";
        }
        /// <summary>
        /// Unrecognized text maps to 0, the same as "One", so an invalid stop bit round-trips as
        /// one stop bit.
        /// </summary>
        public int ConvertStringStopBitToInt(string val)
        {
            if (val == "One") return 0;
            else if (val == "One and a Half") return 1;
            else if (val == "Two") return 2;
            else return 0;
        }

        /// <summary>
        /// Indexes 0–4 follow the same order as the items in cbParityType; other values give an
        /// empty string.
        /// </summary>
        public string ConvertIntParityToString(int val)
        {
            if (val == 0) return "None";
            else if (val == 1) return "Odd";
            else if (val == 2) return "Even";
            else if (val == 3) return "Mark";
            else if (val == 4) return "Space";
            else return "";
        }
        /// <summary>
        /// Unrecognized text maps to 0 ("None").
        /// </summary>
        public int ConvertStringParityToInt(string val)
        {
            if (val == "None") return 0;
            else if (val == "Odd") return 1;
            else if (val == "Even") return 2;
            else if (val == "Mark") return 3;
            else if (val == "Space") return 4;
            else return 0;
        }

        #region InitializeForm
        /// <summary>
        /// Copies every setting into the controls. Combo boxes are set through Text and then
        /// checked for SelectedIndex == -1, which replaces a value absent from the list with a
        /// fallback.
        /// </summary>
        public void LoadStructToForm(ProtConfig varStruct)
		{
			if(varStruct.BitOrder == enum_SpiBitOrder.MSB)
				rbMSB.Checked = true;
			else
				rbLSB.Checked = true;

			// There is no default case: an unlisted mode leaves whichever mode button was already
			// checked.
			switch(varStruct.mode)
			{
                case enum_SpiMode.MODE_00:
					rbMode00.Checked = true;
					break;
                case enum_SpiMode.MODE_01:
					rbMode01.Checked = true;
					break;
                case enum_SpiMode.MODE_02:
					rbMode02.Checked = true;
					break;
                case enum_SpiMode.MODE_03:
					rbMode03.Checked = true;
					break;
			}
			
            // Formatting with "N0" and the invariant culture reproduces the item text from
            // SPI_FreqUpdates, e.g. 4000000 becomes "4,000,000". With no match, the last list item
            // is selected.
            this.cbFreq.Text = varStruct.freq.ToString("N0", CultureInfo.InvariantCulture);
            if (cbFreq.SelectedIndex == -1) 
                cbFreq.SelectedIndex = cbFreq.Items.Count - 1;
			
			// Any other interface version leaves cbTargetDevice as it was.
			switch(varStruct.interfaceVersion)
			{
				case (int)SPIInterface.SPI_INTERFACE_V1 :
					cbTargetDevice.SelectedIndex = 0;
					break;
				case (int)SPIInterface.SPI_INTERFACE_V2 :
					cbTargetDevice.SelectedIndex = 1;
					break;

			}
			// An unlisted speed keeps the current button; on a fresh form that is the designer
			// default, 100 kHz.
			switch(varStruct.speed)
			{
                case enum_I2CSpeed.I2C_50_KHZ:
					rb50.Checked = true;
					break;   
				case enum_I2CSpeed.I2C_100_KHZ:
					rb100.Checked = true;
					break;
                case enum_I2CSpeed.I2C_400_KHZ:
					rb400.Checked = true;
					break;		
                case enum_I2CSpeed.I2C_1000_KHZ:
                    rb1MHz.Checked = true;
                    break;
			}

            // Unknown pin codes fall back to the original I2C pins, as does the DVK switch below.
            switch (varStruct.TTBridgeI2CPins)
            {
                case (int)TTBridgeI2CPins.TTBRIDGE_ORIGINAL_I2C :
                    rbTTBridgePins12.Checked = true;
                    break;
                case (int)TTBridgeI2CPins.TTBRIDGE_ISSP_PROGRAM_PINS :
                    rbPins34.Checked = true;
                    break;
                case (int)TTBridgeI2CPins.TTBRIDGE_SPU_PINS :
                    rbPins78.Checked = true;
                    break;
                default :
                    rbTTBridgePins12.Checked = true;
                    break;
            }
            switch (varStruct.DVKProg1I2CPins)
            {
                case (int)DVKProg1I2CPins.DVKPROG1_I2C :
                    rbI2C_DVKProg1.Checked = true;
                    break;
                case (int)DVKProg1I2CPins.DVKPROG1_ISSP :
                    rbISSP_DVKProg1.Checked = true;
                    break;
                case (int)DVKProg1I2CPins.DVKPROG1_SPI :
                    rbSPI_DVKProg1.Checked = true;
                    break;
                default :
                    rbI2C_DVKProg1.Checked = true;
                    break;
            }

            // The UART tab serves two port kinds with separate stored fields; this test chooses
            // which set is shown.
            if(Port.IsCOMPort(varStruct.portName))
            {
			    cbBitsPerSec.Text = varStruct.COMPORT_BITS_PER_SEC.ToString("N0", CultureInfo.InvariantCulture);
                if (cbBitsPerSec.SelectedIndex == -1) 
                    cbBitsPerSec.SelectedIndex = cbBitsPerSec.Items.Count - 1;
			
			    cbDataBits.Text = varStruct.COMPORT_DATA_BITS.ToString();
                if (cbDataBits.SelectedIndex == -1) 
                    cbDataBits.Text = "8";

                // The COM field stores parity as an index, so it is converted to item text here.
                cbParityType.Text = ConvertIntParityToString(varStruct.COMPORT_PARITY_TYPE);
                if (cbParityType.SelectedIndex == -1)
                    cbParityType.Text = "None";

                cbStopBit.Text = ConvertIntStopBitToString(varStruct.COMPORT_STOP_BIT);
                if (cbStopBit.SelectedIndex == -1)
                    cbStopBit.Text = "One";

			    // cbFlowControl is disabled in the designer, so this loaded value is shown but
			    // cannot be changed by the user.
			    cbFlowControl.Text = varStruct.COMPORT_FLOW_CONTROL.ToString();
                if (cbFlowControl.SelectedIndex == -1) 
                    cbFlowControl.Text = "None";
            }
            else
            {
        		cbBitsPerSec.Text = varStruct.MP3_BITS_PER_SEC.ToString("N0", CultureInfo.InvariantCulture);
				if( cbBitsPerSec.SelectedIndex == -1 ) 
					cbBitsPerSec.SelectedIndex = cbBitsPerSec.Items.Count-1;
			
				cbDataBits.Text = varStruct.MP3_DATA_BITS.ToString();
				if( cbDataBits.SelectedIndex == -1 ) 
					cbDataBits.Text = "8";

                // The MP3 field already holds parity as text, unlike the COM field.
                cbParityType.Text = varStruct.MP3_PARITY_TYPE;
                if (cbParityType.SelectedIndex == -1)
                    cbParityType.Text = "None";

                cbStopBit.Text = ConvertIntStopBitToString(varStruct.MP3_STOP_BIT);
                if (cbStopBit.SelectedIndex == -1)
                    cbStopBit.Text = "One";

				cbFlowControl.Text = varStruct.MP3_FLOW_CONTROL.ToString();
				if( cbFlowControl.SelectedIndex == -1 ) 
					cbFlowControl.Text = "None";

				// The connector defaults to "5 pin" when the stored text matches neither item.
				cbConnector.Text = varStruct.MP3_PINS.ToString();
				if( cbConnector.SelectedIndex == -1 ) 
					cbConnector.Text = "5 pin";
            }
        }

        //
        // If the value will be part of the string supplied to the CY7C63743, the
        // value must be independent of the local culture.
        //
        private string ConvertToNoneCulturalString(string strValue)
        {
            // Keeps only digit characters, so invariant "N0" text such as "115,200" becomes
            // "115200". Signs and decimal separators are dropped as well, and text with no digits
            // yields an empty string.
            string newString = "";

            for (int i = 0; i < strValue.Length; i++)
            {
                if (Char.IsDigit(strValue[i])) newString += strValue[i];
            }

            return newString;
        }

		/// <summary>
		/// The reverse of LoadStructToForm; ref lets the caller's variable receive each assignment.
		/// </summary>
		public void SaveFormToStruct(ref ProtConfig varStruct)
		{
			if(rbMSB.Checked)
				varStruct.BitOrder = enum_SpiBitOrder.MSB;
			else
                varStruct.BitOrder = enum_SpiBitOrder.LSB;
			
			// If no mode button is checked, mode keeps its earlier value; the speed and pin chains
			// below behave the same way.
			if(rbMode00.Checked)
				varStruct.mode = enum_SpiMode.MODE_00;
			else if(rbMode01.Checked)
				varStruct.mode = enum_SpiMode.MODE_01;
			else if(rbMode02.Checked)
			    varStruct.mode = enum_SpiMode.MODE_02;
			else if(rbMode03.Checked)
				varStruct.mode = enum_SpiMode.MODE_03;

			// Frequency is only overwritten when a list item is selected, so an empty list leaves
			// the old value.
			if(cbFreq.SelectedIndex != -1)
                varStruct.freq = int.Parse(ConvertToNoneCulturalString(cbFreq.Text));
			
			// Any index other than 0, including -1, is saved as interface version 2.
			if( cbTargetDevice.SelectedIndex == 0) 
				varStruct.interfaceVersion = (int)SPIInterface.SPI_INTERFACE_V1;
			else
				varStruct.interfaceVersion = (int)SPIInterface.SPI_INTERFACE_V2;

			if( rb50.Checked ) 
				varStruct.speed = enum_I2CSpeed.I2C_50_KHZ;
			else if( rb100.Checked ) 
				varStruct.speed = enum_I2CSpeed.I2C_100_KHZ;
			else if( rb400.Checked ) 
				varStruct.speed = enum_I2CSpeed.I2C_400_KHZ;
            else if( rb1MHz.Checked )
                varStruct.speed = enum_I2CSpeed.I2C_1000_KHZ;			

            if (rbTTBridgePins12.Checked)
                varStruct.TTBridgeI2CPins = (int)TTBridgeI2CPins.TTBRIDGE_ORIGINAL_I2C;
            else if (rbPins34.Checked)
                varStruct.TTBridgeI2CPins = (int)TTBridgeI2CPins.TTBRIDGE_ISSP_PROGRAM_PINS;
            else if (rbPins78.Checked)
                varStruct.TTBridgeI2CPins = (int)TTBridgeI2CPins.TTBRIDGE_SPU_PINS;

            if (rbI2C_DVKProg1.Checked)
                varStruct.DVKProg1I2CPins = (int)DVKProg1I2CPins.DVKPROG1_I2C;
            else if (rbISSP_DVKProg1.Checked)
                varStruct.DVKProg1I2CPins = (int)DVKProg1I2CPins.DVKPROG1_ISSP;
            else if (rbSPI_DVKProg1.Checked)
                varStruct.DVKProg1I2CPins = (int)DVKProg1I2CPins.DVKPROG1_SPI;

            // This test must match the one in LoadStructToForm so that values go back into the
            // field set they came from.
            if (Port.IsCOMPort(varStruct.portName))
            {
			    varStruct.COMPORT_BITS_PER_SEC = Int32.Parse(ConvertToNoneCulturalString(cbBitsPerSec.Text));
			    // The data-bit items are plain digits ("5" to "9"), so they are parsed without
			    // stripping.
			    varStruct.COMPORT_DATA_BITS = Int32.Parse(cbDataBits.Text);
                varStruct.COMPORT_PARITY_TYPE = ConvertStringParityToInt(cbParityType.Text);
                varStruct.COMPORT_STOP_BIT = ConvertStringStopBitToInt(cbStopBit.Text);
			    varStruct.COMPORT_FLOW_CONTROL = cbFlowControl.Text;
            }
            else
            {
			    varStruct.MP3_BITS_PER_SEC =  Int32.Parse(ConvertToNoneCulturalString(cbBitsPerSec.Text));
			    varStruct.MP3_DATA_BITS = Int32.Parse(cbDataBits.Text);
                // Parity is saved as text for MP3 but as an index for COM, mirroring how each was
                // loaded.
                varStruct.MP3_PARITY_TYPE = cbParityType.Text;
                varStruct.MP3_STOP_BIT = ConvertStringStopBitToInt(cbStopBit.Text);
			    varStruct.MP3_FLOW_CONTROL = cbFlowControl.Text;
			    varStruct.MP3_PINS = cbConnector.Text;
            }
		}
		#endregion

		/// <summary>
		/// Replaces the frequency list, using the same "N0" invariant format that LoadStructToForm
		/// matches against.
		/// </summary>
		public void SPI_FreqUpdates(int[] freqArr)
		{
			this.cbFreq.Items.Clear();
			for(int i=0;i<freqArr.Length;i++)
			{
				cbFreq.Items.Add( freqArr[i].ToString("N0", CultureInfo.InvariantCulture) );
			}
		} 
		
		/// <summary>
		/// Replaces the bit-rate list in the same format; it must run before LoadStructToForm for
		/// the stored rate to be found.
		/// </summary>
		public void RX8_BitsPerSecUpdates(int[] bitsPerSec)
		{
			cbBitsPerSec.Items.Clear();
			for(int i=0;i<bitsPerSec.Length;i++)
			{
				cbBitsPerSec.Items.Add( bitsPerSec[i].ToString("N0", CultureInfo.InvariantCulture) );
			}
		}
  
		/// <summary>
		/// Closes the form and always returns 0.
		/// </summary>
		public int Cancel()
		{
			this.Close();
			return 0;
		}

		/// <summary>
		/// bOK also carries DialogResult.OK from the designer, so the dialog result is OK when this
		/// closes it.
		/// </summary>
		private void bOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// KeyPreview is set, so these keys reach the form even while a child control has focus:
		/// Escape closes with Cancel and Return closes with OK.
		/// </summary>
		private void ProtocolConfig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyData == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
				this.Close();
			}

			if( e.KeyData == Keys.Return)
			{
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		/// <summary>
		/// Associates the form with one topic of HelpFile.chm, so F1 on this form opens that topic.
		/// </summary>
		public void InitHelpTable()
		{
			hpProtocolConfig.HelpNamespace = "HelpFile.chm";
			hpProtocolConfig.SetHelpKeyword(this, @"Interface/Protocol_Configuration.htm" );
			hpProtocolConfig.SetHelpNavigator(this, HelpNavigator.Topic);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds imageList1 and toolTip1, which were created with it as their
			// container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.IContainer components = null;

		
		/// <summary>
		/// Designer-generated layout. The defaults it sets are MSB first and 100 kHz, with flow
		/// control disabled.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolConfig));
            this.tControl = new System.Windows.Forms.TabControl();
            this.tSPI = new System.Windows.Forms.TabPage();
            this.lUnits = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.rbMode03 = new System.Windows.Forms.RadioButton();
            this.rbMode02 = new System.Windows.Forms.RadioButton();
            this.rbMode01 = new System.Windows.Forms.RadioButton();
            this.rbMode00 = new System.Windows.Forms.RadioButton();
            this.cbFreq = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbLSB = new System.Windows.Forms.RadioButton();
            this.rbMSB = new System.Windows.Forms.RadioButton();
            this.lFreq = new System.Windows.Forms.Label();
            this.cbTargetDevice = new System.Windows.Forms.ComboBox();
            this.tI2C = new System.Windows.Forms.TabPage();
            this.gbDVKProg1 = new System.Windows.Forms.GroupBox();
            this.rbSPI_DVKProg1 = new System.Windows.Forms.RadioButton();
            this.rbISSP_DVKProg1 = new System.Windows.Forms.RadioButton();
            this.rbI2C_DVKProg1 = new System.Windows.Forms.RadioButton();
            this.gbTTBridgeI2CPins = new System.Windows.Forms.GroupBox();
            this.rbPins78 = new System.Windows.Forms.RadioButton();
            this.rbPins34 = new System.Windows.Forms.RadioButton();
            this.rbTTBridgePins12 = new System.Windows.Forms.RadioButton();
            this.gbSpeed = new System.Windows.Forms.GroupBox();
            this.rb1MHz = new System.Windows.Forms.RadioButton();
            this.rb50 = new System.Windows.Forms.RadioButton();
            this.rb100 = new System.Windows.Forms.RadioButton();
            this.rb400 = new System.Windows.Forms.RadioButton();
            this.tRX8 = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.cbConnector = new System.Windows.Forms.ComboBox();
            this.cbFlowControl = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbStopBit = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbParityType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbDataBits = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbBitsPerSec = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.hpProtocolConfig = new System.Windows.Forms.HelpProvider();
            this.tControl.SuspendLayout();
            this.tSPI.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tI2C.SuspendLayout();
            this.gbDVKProg1.SuspendLayout();
            this.gbTTBridgeI2CPins.SuspendLayout();
            this.gbSpeed.SuspendLayout();
            this.tRX8.SuspendLayout();
            this.SuspendLayout();
            // 
            // tControl
            // 
            this.tControl.Controls.Add(this.tSPI);
            this.tControl.Controls.Add(this.tI2C);
            this.tControl.Controls.Add(this.tRX8);
            this.tControl.Location = new System.Drawing.Point(2, 1);
            this.tControl.Name = "tControl";
            this.tControl.SelectedIndex = 0;
            this.tControl.Size = new System.Drawing.Size(287, 186);
            this.tControl.TabIndex = 0;
            // 
            // tSPI
            // 
            this.tSPI.Controls.Add(this.lUnits);
            this.tSPI.Controls.Add(this.label1);
            this.tSPI.Controls.Add(this.gbMode);
            this.tSPI.Controls.Add(this.cbFreq);
            this.tSPI.Controls.Add(this.groupBox1);
            this.tSPI.Controls.Add(this.lFreq);
            this.tSPI.Controls.Add(this.cbTargetDevice);
            this.tSPI.Location = new System.Drawing.Point(4, 22);
            this.tSPI.Name = "tSPI";
            this.tSPI.Padding = new System.Windows.Forms.Padding(3);
            this.tSPI.Size = new System.Drawing.Size(279, 160);
            this.tSPI.TabIndex = 0;
            this.tSPI.Text = "SPI";
            this.tSPI.UseVisualStyleBackColor = true;
            // 
            // lUnits
            // 
            this.lUnits.AutoSize = true;
            this.lUnits.Location = new System.Drawing.Point(256, 90);
            this.lUnits.Name = "lUnits";
            this.lUnits.Size = new System.Drawing.Size(20, 13);
            this.lUnits.TabIndex = 4;
            this.lUnits.Text = "Hz";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(166, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Slave Device:";
            // 
            // gbMode
            // 
            this.gbMode.Controls.Add(this.rbMode03);
            this.gbMode.Controls.Add(this.rbMode02);
            this.gbMode.Controls.Add(this.rbMode01);
            this.gbMode.Controls.Add(this.rbMode00);
            this.gbMode.Location = new System.Drawing.Point(8, 64);
            this.gbMode.Name = "gbMode";
            this.gbMode.Size = new System.Drawing.Size(155, 62);
            this.gbMode.TabIndex = 1;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "Mode";
            // 
            // rbMode03
            // 
            this.rbMode03.AutoSize = true;
            this.rbMode03.Location = new System.Drawing.Point(84, 37);
            this.rbMode03.Name = "rbMode03";
            this.rbMode03.Size = new System.Drawing.Size(67, 17);
            this.rbMode03.TabIndex = 3;
            this.rbMode03.Text = "Mode 03";
            this.toolTip1.SetToolTip(this.rbMode03, "CPOL=1, CPHA=1");
            this.rbMode03.UseVisualStyleBackColor = true;
            // 
            // rbMode02
            // 
            this.rbMode02.AutoSize = true;
            this.rbMode02.Location = new System.Drawing.Point(8, 37);
            this.rbMode02.Name = "rbMode02";
            this.rbMode02.Size = new System.Drawing.Size(67, 17);
            this.rbMode02.TabIndex = 2;
            this.rbMode02.Text = "Mode 02";
            this.toolTip1.SetToolTip(this.rbMode02, "CPOL=0, CPHA=1");
            this.rbMode02.UseVisualStyleBackColor = true;
            // 
            // rbMode01
            // 
            this.rbMode01.AutoSize = true;
            this.rbMode01.Location = new System.Drawing.Point(84, 17);
            this.rbMode01.Name = "rbMode01";
            this.rbMode01.Size = new System.Drawing.Size(67, 17);
            this.rbMode01.TabIndex = 1;
            this.rbMode01.Text = "Mode 01";
            this.toolTip1.SetToolTip(this.rbMode01, "CPOL=1, CPHA=0");
            this.rbMode01.UseVisualStyleBackColor = true;
            // 
            // rbMode00
            // 
            this.rbMode00.AutoSize = true;
            this.rbMode00.Location = new System.Drawing.Point(8, 17);
            this.rbMode00.Name = "rbMode00";
            this.rbMode00.Size = new System.Drawing.Size(67, 17);
            this.rbMode00.TabIndex = 0;
            this.rbMode00.Text = "Mode 00";
            this.toolTip1.SetToolTip(this.rbMode00, "CPOL=0, CPHA=0");
            this.rbMode00.UseVisualStyleBackColor = true;
            // 
            // cbFreq
            // 
            this.cbFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreq.FormattingEnabled = true;
            this.cbFreq.Location = new System.Drawing.Point(169, 87);
            this.cbFreq.Name = "cbFreq";
            this.cbFreq.Size = new System.Drawing.Size(86, 21);
            this.cbFreq.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbLSB);
            this.groupBox1.Controls.Add(this.rbMSB);
            this.groupBox1.Location = new System.Drawing.Point(8, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(154, 49);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Shift Direction";
            // 
            // rbLSB
            // 
            this.rbLSB.AutoSize = true;
            this.rbLSB.Location = new System.Drawing.Point(84, 19);
            this.rbLSB.Name = "rbLSB";
            this.rbLSB.Size = new System.Drawing.Size(67, 17);
            this.rbLSB.TabIndex = 1;
            this.rbLSB.Text = "LSB First";
            this.rbLSB.UseVisualStyleBackColor = true;
            // 
            // rbMSB
            // 
            this.rbMSB.AutoSize = true;
            this.rbMSB.Checked = true;
            this.rbMSB.Location = new System.Drawing.Point(8, 19);
            this.rbMSB.Name = "rbMSB";
            this.rbMSB.Size = new System.Drawing.Size(70, 17);
            this.rbMSB.TabIndex = 0;
            this.rbMSB.TabStop = true;
            this.rbMSB.Text = "MSB First";
            this.rbMSB.UseVisualStyleBackColor = true;
            // 
            // lFreq
            // 
            this.lFreq.AutoSize = true;
            this.lFreq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lFreq.Location = new System.Drawing.Point(166, 71);
            this.lFreq.Name = "lFreq";
            this.lFreq.Size = new System.Drawing.Size(60, 13);
            this.lFreq.TabIndex = 2;
            this.lFreq.Text = "Frequency:";
            // 
            // cbTargetDevice
            // 
            this.cbTargetDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTargetDevice.FormattingEnabled = true;
            this.cbTargetDevice.Items.AddRange(new object[] {
            "CY8CTMA3xx",
            "CY8CTMA4xx"});
            this.cbTargetDevice.Location = new System.Drawing.Point(168, 29);
            this.cbTargetDevice.Name = "cbTargetDevice";
            this.cbTargetDevice.Size = new System.Drawing.Size(107, 21);
            this.cbTargetDevice.TabIndex = 3;
            // 
            // tI2C
            // 
            this.tI2C.Controls.Add(this.gbDVKProg1);
            this.tI2C.Controls.Add(this.gbTTBridgeI2CPins);
            this.tI2C.Controls.Add(this.gbSpeed);
            this.tI2C.Location = new System.Drawing.Point(4, 22);
            this.tI2C.Name = "tI2C";
            this.tI2C.Padding = new System.Windows.Forms.Padding(3);
            this.tI2C.Size = new System.Drawing.Size(279, 160);
            this.tI2C.TabIndex = 1;
            this.tI2C.Text = "I2C";
            this.tI2C.UseVisualStyleBackColor = true;
            // 
            // gbDVKProg1
            // 
            this.gbDVKProg1.Controls.Add(this.rbSPI_DVKProg1);
            this.gbDVKProg1.Controls.Add(this.rbISSP_DVKProg1);
            this.gbDVKProg1.Controls.Add(this.rbI2C_DVKProg1);
            this.gbDVKProg1.Location = new System.Drawing.Point(9, 46);
            this.gbDVKProg1.Name = "gbDVKProg1";
            this.gbDVKProg1.Size = new System.Drawing.Size(189, 83);
            this.gbDVKProg1.TabIndex = 2;
            this.gbDVKProg1.TabStop = false;
            this.gbDVKProg1.Text = "I2C Pins";
            // 
            // rbSPI_DVKProg1
            // 
            this.rbSPI_DVKProg1.AutoSize = true;
            this.rbSPI_DVKProg1.Location = new System.Drawing.Point(7, 60);
            this.rbSPI_DVKProg1.Name = "rbSPI_DVKProg1";
            this.rbSPI_DVKProg1.Size = new System.Drawing.Size(160, 17);
            this.rbSPI_DVKProg1.TabIndex = 3;
            this.rbSPI_DVKProg1.TabStop = true;
            this.rbSPI_DVKProg1.Text = "SCLK/MOSI - SPI: Clk, Data";
            this.rbSPI_DVKProg1.UseVisualStyleBackColor = true;
            // 
            // rbISSP_DVKProg1
            // 
            this.rbISSP_DVKProg1.AutoSize = true;
            this.rbISSP_DVKProg1.Location = new System.Drawing.Point(7, 40);
            this.rbISSP_DVKProg1.Name = "rbISSP_DVKProg1";
            this.rbISSP_DVKProg1.Size = new System.Drawing.Size(171, 17);
            this.rbISSP_DVKProg1.TabIndex = 2;
            this.rbISSP_DVKProg1.TabStop = true;
            this.rbISSP_DVKProg1.Text = "CLK/DATA   -  ISSP: Clk, Data";
            this.rbISSP_DVKProg1.UseVisualStyleBackColor = true;
            // 
            // rbI2C_DVKProg1
            // 
            this.rbI2C_DVKProg1.AutoSize = true;
            this.rbI2C_DVKProg1.Location = new System.Drawing.Point(7, 19);
            this.rbI2C_DVKProg1.Name = "rbI2C_DVKProg1";
            this.rbI2C_DVKProg1.Size = new System.Drawing.Size(147, 17);
            this.rbI2C_DVKProg1.TabIndex = 0;
            this.rbI2C_DVKProg1.TabStop = true;
            this.rbI2C_DVKProg1.Text = "SCL/SDA   -   Original I2C";
            this.rbI2C_DVKProg1.UseVisualStyleBackColor = true;
            // 
            // gbTTBridgeI2CPins
            // 
            this.gbTTBridgeI2CPins.Controls.Add(this.rbPins78);
            this.gbTTBridgeI2CPins.Controls.Add(this.rbPins34);
            this.gbTTBridgeI2CPins.Controls.Add(this.rbTTBridgePins12);
            this.gbTTBridgeI2CPins.Location = new System.Drawing.Point(9, 47);
            this.gbTTBridgeI2CPins.Name = "gbTTBridgeI2CPins";
            this.gbTTBridgeI2CPins.Size = new System.Drawing.Size(163, 83);
            this.gbTTBridgeI2CPins.TabIndex = 1;
            this.gbTTBridgeI2CPins.TabStop = false;
            this.gbTTBridgeI2CPins.Text = "I2C Pins";
            // 
            // rbPins78
            // 
            this.rbPins78.AutoSize = true;
            this.rbPins78.Location = new System.Drawing.Point(7, 60);
            this.rbPins78.Name = "rbPins78";
            this.rbPins78.Size = new System.Drawing.Size(151, 17);
            this.rbPins78.TabIndex = 3;
            this.rbPins78.TabStop = true;
            this.rbPins78.Text = "Pins 13,15 - SPI: Clk, Data";
            this.rbPins78.UseVisualStyleBackColor = true;
            // 
            // rbPins34
            // 
            this.rbPins34.AutoSize = true;
            this.rbPins34.Location = new System.Drawing.Point(7, 40);
            this.rbPins34.Name = "rbPins34";
            this.rbPins34.Size = new System.Drawing.Size(158, 17);
            this.rbPins34.TabIndex = 2;
            this.rbPins34.TabStop = true;
            this.rbPins34.Text = "Pins 9, 7   -  ISSP: Clk, Data";
            this.rbPins34.UseVisualStyleBackColor = true;
            // 
            // rbTTBridgePins12
            // 
            this.rbTTBridgePins12.AutoSize = true;
            this.rbTTBridgePins12.Location = new System.Drawing.Point(7, 19);
            this.rbTTBridgePins12.Name = "rbTTBridgePins12";
            this.rbTTBridgePins12.Size = new System.Drawing.Size(141, 17);
            this.rbTTBridgePins12.TabIndex = 0;
            this.rbTTBridgePins12.TabStop = true;
            this.rbTTBridgePins12.Text = "Pins 6, 8   -   Original I2C";
            this.rbTTBridgePins12.UseVisualStyleBackColor = true;
            // 
            // gbSpeed
            // 
            this.gbSpeed.Controls.Add(this.rb1MHz);
            this.gbSpeed.Controls.Add(this.rb50);
            this.gbSpeed.Controls.Add(this.rb100);
            this.gbSpeed.Controls.Add(this.rb400);
            this.gbSpeed.Location = new System.Drawing.Point(9, 5);
            this.gbSpeed.Name = "gbSpeed";
            this.gbSpeed.Size = new System.Drawing.Size(262, 38);
            this.gbSpeed.TabIndex = 0;
            this.gbSpeed.TabStop = false;
            this.gbSpeed.Text = "I2C Speed";
            // 
            // rb1MHz
            // 
            this.rb1MHz.AutoSize = true;
            this.rb1MHz.Location = new System.Drawing.Point(8, 15);
            this.rb1MHz.Name = "rb1MHz";
            this.rb1MHz.Size = new System.Drawing.Size(56, 17);
            this.rb1MHz.TabIndex = 3;
            this.rb1MHz.Text = "1 MHz";
            this.rb1MHz.UseVisualStyleBackColor = true;
            // 
            // rb50
            // 
            this.rb50.AutoSize = true;
            this.rb50.Location = new System.Drawing.Point(200, 15);
            this.rb50.Name = "rb50";
            this.rb50.Size = new System.Drawing.Size(59, 17);
            this.rb50.TabIndex = 2;
            this.rb50.Text = "50 kHz";
            this.rb50.UseVisualStyleBackColor = true;
            // 
            // rb100
            // 
            this.rb100.AutoSize = true;
            this.rb100.Checked = true;
            this.rb100.Location = new System.Drawing.Point(133, 15);
            this.rb100.Name = "rb100";
            this.rb100.Size = new System.Drawing.Size(65, 17);
            this.rb100.TabIndex = 1;
            this.rb100.TabStop = true;
            this.rb100.Text = "100 kHz";
            this.rb100.UseVisualStyleBackColor = true;
            // 
            // rb400
            // 
            this.rb400.AutoSize = true;
            this.rb400.Location = new System.Drawing.Point(66, 15);
            this.rb400.Name = "rb400";
            this.rb400.Size = new System.Drawing.Size(65, 17);
            this.rb400.TabIndex = 0;
            this.rb400.Text = "400 kHz";
            this.rb400.UseVisualStyleBackColor = true;
            // 
            // tRX8
            // 
            this.tRX8.Controls.Add(this.label7);
            this.tRX8.Controls.Add(this.cbConnector);
            this.tRX8.Controls.Add(this.cbFlowControl);
            this.tRX8.Controls.Add(this.label6);
            this.tRX8.Controls.Add(this.cbStopBit);
            this.tRX8.Controls.Add(this.label5);
            this.tRX8.Controls.Add(this.cbParityType);
            this.tRX8.Controls.Add(this.label4);
            this.tRX8.Controls.Add(this.cbDataBits);
            this.tRX8.Controls.Add(this.label3);
            this.tRX8.Controls.Add(this.cbBitsPerSec);
            this.tRX8.Controls.Add(this.label2);
            this.tRX8.Location = new System.Drawing.Point(4, 22);
            this.tRX8.Name = "tRX8";
            this.tRX8.Padding = new System.Windows.Forms.Padding(3);
            this.tRX8.Size = new System.Drawing.Size(279, 160);
            this.tRX8.TabIndex = 2;
            this.tRX8.Text = "RX8 (UART)";
            this.tRX8.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 135);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Connector:";
            // 
            // cbConnector
            // 
            this.cbConnector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnector.FormattingEnabled = true;
            this.cbConnector.Items.AddRange(new object[] {
            "5 pin",
            "10 pin"});
            this.cbConnector.Location = new System.Drawing.Point(95, 133);
            this.cbConnector.Name = "cbConnector";
            this.cbConnector.Size = new System.Drawing.Size(121, 21);
            this.cbConnector.TabIndex = 10;
            // 
            // cbFlowControl
            // 
            this.cbFlowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlowControl.Enabled = false;
            this.cbFlowControl.FormattingEnabled = true;
            this.cbFlowControl.Items.AddRange(new object[] {
            "None",
            "Hardware"});
            this.cbFlowControl.Location = new System.Drawing.Point(95, 107);
            this.cbFlowControl.Name = "cbFlowControl";
            this.cbFlowControl.Size = new System.Drawing.Size(121, 21);
            this.cbFlowControl.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 109);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Flow control:";
            // 
            // cbStopBit
            // 
            this.cbStopBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopBit.FormattingEnabled = true;
            this.cbStopBit.Items.AddRange(new object[] {
            "One",
            "One and a Half",
            "Two"});
            this.cbStopBit.Location = new System.Drawing.Point(95, 81);
            this.cbStopBit.Name = "cbStopBit";
            this.cbStopBit.Size = new System.Drawing.Size(121, 21);
            this.cbStopBit.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 84);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Stop bit:";
            // 
            // cbParityType
            // 
            this.cbParityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParityType.FormattingEnabled = true;
            this.cbParityType.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.cbParityType.Location = new System.Drawing.Point(95, 56);
            this.cbParityType.Name = "cbParityType";
            this.cbParityType.Size = new System.Drawing.Size(121, 21);
            this.cbParityType.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Parity type:";
            // 
            // cbDataBits
            // 
            this.cbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDataBits.FormattingEnabled = true;
            this.cbDataBits.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8",
            "9"});
            this.cbDataBits.Location = new System.Drawing.Point(95, 31);
            this.cbDataBits.Name = "cbDataBits";
            this.cbDataBits.Size = new System.Drawing.Size(121, 21);
            this.cbDataBits.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 34);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Data bits:";
            // 
            // cbBitsPerSec
            // 
            this.cbBitsPerSec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBitsPerSec.FormattingEnabled = true;
            this.cbBitsPerSec.Location = new System.Drawing.Point(95, 6);
            this.cbBitsPerSec.Name = "cbBitsPerSec";
            this.cbBitsPerSec.Size = new System.Drawing.Size(121, 21);
            this.cbBitsPerSec.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Bit rate (bps):";
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.ImageList = this.imageList1;
            this.bOK.Location = new System.Drawing.Point(174, 193);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(52, 23);
            this.bOK.TabIndex = 3;
            this.bOK.Text = "OK";
            this.toolTip1.SetToolTip(this.bOK, "OK");
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "Ok.bmp");
            this.imageList1.Images.SetKeyName(1, "Cancel.bmp");
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.ImageList = this.imageList1;
            this.bCancel.Location = new System.Drawing.Point(233, 193);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(52, 23);
            this.bCancel.TabIndex = 4;
            this.bCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.bCancel, "Cancel");
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // ProtocolConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(289, 219);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.tControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximumSize = new System.Drawing.Size(400, 399);
            this.MinimumSize = new System.Drawing.Size(232, 200);
            this.Name = "ProtocolConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Protocol Configuration";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProtocolConfig_KeyDown);
            this.tControl.ResumeLayout(false);
            this.tSPI.ResumeLayout(false);
            this.tSPI.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tI2C.ResumeLayout(false);
            this.gbDVKProg1.ResumeLayout(false);
            this.gbDVKProg1.PerformLayout();
            this.gbTTBridgeI2CPins.ResumeLayout(false);
            this.gbTTBridgeI2CPins.PerformLayout();
            this.gbSpeed.ResumeLayout(false);
            this.gbSpeed.PerformLayout();
            this.tRX8.ResumeLayout(false);
            this.tRX8.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
