/*
 * Copies a GDI+ metafile onto the Windows clipboard as an enhanced metafile, using user32 and
 * gdi32 calls. The EMF handle is duplicated, the copy is handed to the clipboard, and the original
 * handle is deleted. The result is true only when SetClipboardData accepts the copy.
 */
#region Using Directives
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
#endregion

namespace USBtoI2C
{
    #region class ClipboardMetafileHelper
    // Puts an enhanced metafile on the clipboard as CF_ENHMETAFILE (Windows Forms' Clipboard has no EMF format)
    public static class ClipboardMetafileHelper
    {
        private const uint CF_ENHMETAFILE = 14;

        [DllImport("user32.dll")]
        static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll")]
        static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [DllImport("user32.dll")]
        static extern bool CloseClipboard();

        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);

        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile mf)
        {
            bool fResult = false;
            IntPtr hEmf = mf.GetHenhmetafile();
            // With no handle, nothing is opened or freed.
            if (hEmf == IntPtr.Zero)
                return false;
            // the clipboard owns the copy; the original handle is ours to delete
            IntPtr hEmfCopy = CopyEnhMetaFile(hEmf, null);
            if (hEmfCopy != IntPtr.Zero && OpenClipboard(hWnd))
            {
                if (EmptyClipboard())
                    fResult = SetClipboardData(CF_ENHMETAFILE, hEmfCopy) == hEmfCopy;
                CloseClipboard();
            }
            // If the clipboard did not take the copy, the copy is still ours to delete.
            if (!fResult && hEmfCopy != IntPtr.Zero)
                DeleteEnhMetaFile(hEmfCopy);
            DeleteEnhMetaFile(hEmf);
            return fResult;
        }
    }
    #endregion
}
