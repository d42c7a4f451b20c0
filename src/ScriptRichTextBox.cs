using System.Windows.Forms;

namespace USBtoI2C
{
    // The script editor. Mono's RichTextBox, deleting up to the end of the text when the last character is a
    // format run of its own, leaves that run past the end (Line.DeleteCharacters) and the next paint throws.
    // Formatting the last character again first adds the end tag Mono needs to clean up after the delete.
    // Mono also drops a key's character only after its KeyDown handlers return, so one that a handler's
    // DoEvents dispatches first (Enter's Send) would be typed; it is dropped here as Windows does. A message
    // box that a handler shows (Send's syntax error) leaves Mono's keyboard focus nowhere; it is taken back.
    internal class ScriptRichTextBox : RichTextBox
    {
        private const int WM_CHAR = 0x102;
        private KeyEventArgs m_keyDown;

        protected override bool ProcessKeyEventArgs(ref Message m)
        {
            if (m.Msg == WM_CHAR && m_keyDown != null && m_keyDown.SuppressKeyPress)
                return true;
            return base.ProcessKeyEventArgs(ref m);
        }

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
            m_keyDown = e;
            base.OnKeyDown(e);
            m_keyDown = null;
            if (!Focused)
                Focus();
        }
    }
}
