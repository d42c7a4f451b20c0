using System.Windows.Forms;

namespace USBtoI2C
{
    // A number box whose typed value is read. Mono's NumericUpDown.UpdateEditText sets ChangingText before it sets
    // the text; when the text is the same (EndInit at start writes "0" over "0", a read of Value rewrites the typed
    // text) no TextChanged clears it, so the user's next typed change is taken as the program's own and Value never
    // parses it. A typed key is the user's.
    internal class TypedNumericUpDown : NumericUpDown
    {
        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            ChangingText = false;
            base.OnTextBoxKeyPress(source, e);
        }
    }
}
