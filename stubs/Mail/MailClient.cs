// Stand-in for the user's mail client (Simple MAPI's MAPISendMail on Windows), used under Mono.
// Each message goes into the outbox folder $USBTOI2C_OUTBOX (default ~/.USBtoI2C/outbox) as a folder
// <yyyyMMdd-HHmmss-fff>[-n]/ holding message.txt (Subject, Attachment, blank line, body) and a copy of the attachment.
#region Using Directives
using System;
using System.IO;
#endregion

namespace USBtoI2C.Mail
{
    #region class MailClient
    public static class MailClient
    {
        private static string OutboxPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("USBTOI2C_OUTBOX");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".USBtoI2C"), "outbox");
                return path;
            }
        }

        // Returns the folder of the message written, null when the attachment is missing
        public static string Send(string attachment, string subject, string body)
        {
            if (!File.Exists(attachment))
                return null;
            string stamp = Path.Combine(OutboxPath, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
            string folder = stamp;
            for (int n = 1; Directory.Exists(folder); n++)
                folder = stamp + "-" + n;
            Directory.CreateDirectory(folder);
            // the program builds Windows-style paths; either separator ends the directory part
            string name = attachment.Substring(attachment.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            File.Copy(attachment, Path.Combine(folder, name));
            File.WriteAllText(Path.Combine(folder, "message.txt"), "Subject: " + subject + Environment.NewLine + "Attachment: " + name + Environment.NewLine + Environment.NewLine + body + Environment.NewLine);
            return folder;
        }
    }
    #endregion
}
