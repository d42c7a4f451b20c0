/*
 * Fills the About dialog from the executing assembly's metadata: the window title and product
 * label show the product attribute, and the version label shows the assembly version.
 */
using System.Reflection;
using System.Windows.Forms;

namespace USBtoI2C
{
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            object[] attrs = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // Falls back to the assembly name when the assembly has no product attribute.
            string product = (attrs.Length > 0) ? ((AssemblyProductAttribute)attrs[0]).Product : assembly.GetName().Name;

            Text = "About " + product;
            labelProductName.Text = product;
            labelVersion.Text = "Version " + assembly.GetName().Version;
        }
    }
}
