using System.Windows.Forms;

namespace USBtoI2C
{
    // The script editor. Mono's RichTextBox, deleting up to the end of the text when the last character is a
    // format run of its own, leaves that run past the end (Line.DeleteCharacters) and the next paint throws.
    // Formatting the last character again first adds the end tag Mono needs to clean up after the delete.
    internal class ScriptRichTextBox : RichTextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            int start = SelectionStart, length = SelectionLength;
            int end = start + (length == 0 && e.KeyCode == Keys.Delete ? 1 : length);

            if ((e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete) && TextLength > 0 && end == TextLength)
            {
                Select(TextLength - 1, 1);
                SelectionColor = SelectionColor;
                Select(start, length);
            }
            base.OnKeyDown(e);
        }
    }
}
