/*
 * Opens a prefilled mail message with one attached file. On Windows it builds a Simple MAPI
 * message with a single file descriptor in unmanaged memory and calls MAPISendMail with the logon
 * and dialog flags, so the mail client shows its compose window. Under Mono or on Unix it calls
 * Mail.MailClient.Send instead and reports success when that returns non-null.
 */
#region Using Directives
using System;
using System.IO;
using System.Runtime.InteropServices;
#endregion

namespace USBtoI2C
{
    #region class EmailController
    // Hands a message with one attachment to the user's mail client: Simple MAPI on Windows,
    // the mail client stand-in (stubs/Mail) elsewhere.
    public static class EmailController
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int SUCCESS_SUCCESS = 0;

        /// <summary>
        /// Field order and types follow the Simple MAPI message layout. Strings are marshalled as
        /// ANSI, and the class is passed to MAPISendMail by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        // true when the mail client took the message
        public static bool SendMail(string attachment, string subject, string body)
        {
            if (Type.GetType("Mono.Runtime") != null || Environment.OSVersion.Platform == PlatformID.Unix)
                return Mail.MailClient.Send(attachment, subject, body) != null;

            MapiFileDesc file = new MapiFileDesc();
            // A position of -1 leaves the attachment's placement in the body to MAPI.
            file.position = -1;
            file.path = attachment;
            file.name = Path.GetFileName(attachment);
            MapiMessage msg = new MapiMessage();
            msg.subject = subject;
            msg.noteText = body;
            msg.fileCount = 1;
            // The file array is unmanaged memory holding exactly one MapiFileDesc, which matches
            // fileCount = 1.
            msg.files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
            try
            {
                Marshal.StructureToPtr(file, msg.files, false);
                // Only a zero result counts as success, so a cancelled dialog returns false.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0) == SUCCESS_SUCCESS;
            }
            finally
            {
                // DestroyStructure frees the ANSI strings that StructureToPtr allocated before the
                // block itself is freed.
                Marshal.DestroyStructure(msg.files, typeof(MapiFileDesc));
                Marshal.FreeHGlobal(msg.files);
            }
        }
    }
    #endregion
}
