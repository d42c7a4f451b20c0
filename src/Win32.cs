/*
 * Declares the user32 functions and message numbers that the editor and main window call through
 * P/Invoke. SendMessage covers redraw, event mask and scroll position, and GetWindowPlacement and
 * SetWindowPlacement work with the structs declared here.
 */
using System;
using System.Runtime.InteropServices;

namespace USBtoI2C
{
    // user32 calls of the editor and the main window (under Mono: stubs/win32/user32.c)
    public static class Win32
    {
        #region Constants

        /// <summary>
        /// Sent with wParam 0 to stop a window repainting, and with 1 to let it repaint again.
        /// </summary>
        public const int WM_SETREDRAW = 0x000B;
        public const int EM_SETEVENTMASK = 0x0445;
        /// <summary>
        /// For both scroll messages, lParam points to a POINT that holds the scroll position.
        /// </summary>
        public const int EM_GETSCROLLPOS = 0x04DD;
        public const int EM_SETSCROLLPOS = 0x04DE;

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Must be set to the struct's size before either placement call. The struct holds
            /// eleven ints, so this is 44 bytes, the value Marshal.SizeOf returns.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public POINT ptMinPosition;
            public POINT ptMaxPosition;
            public RECT normalPosition;
        }

        #endregion

        #region user32

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        #endregion
    }
}
