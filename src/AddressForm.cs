/*
 * Dialog that collects a 7-bit I2C address and, for bootloader conversions, a bootloader type. The
 * caller sets the captions with SetFormType, enables the type checkbox if needed, and reads the
 * results once the dialog closes.
 */
using System.Windows.Forms;

namespace USBtoI2C
{
    // I2C slave address (7-bit, hex) for a .dld bootloader conversion (with the bootloader type) or a .mbm mailbox import
    public partial class AddressForm : Form
    {
        public AddressForm()
        {
            InitializeComponent();
        }

        public void SetFormType(fType type)
        {
            // Any type other than Bootldr gets the mailbox captions.
            if (type == fType.Bootldr)
            {
                Text = "I2C Bootloader Address";
                labelAddress.Text = "Bootloader I2C address (7-bit, hex):";
            }
            else
            {
                Text = "Mailbox Address";
                labelAddress.Text = "Mailbox I2C address (7-bit, hex):";
            }
        }

        public void EnableBootldrTypeCheckbox(bool state)
        {
            cbBootldrType.Enabled = state;
        }

        public byte GetCurrentAddress()
        {
            // Truncates the control's decimal value to a byte.
            return (byte)nudAddress.Value;
        }

        public enumBootloaderType GetBootloaderType()
        {
            // Checked means the software bootloader; unchecked means the hardware one.
            if (cbBootldrType.Checked) return enumBootloaderType.SW;
            return enumBootloaderType.HW;
        }
    }
}
