using System;
using System.Runtime.InteropServices;

namespace EDIC2
{
    internal class NativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd); // Brings thread window to the front

        [DllImport("user32.dll")]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        internal static extern bool IsIconic(IntPtr hWnd); // Check to see if the window is minimized.

        /// <summary>
        /// The nCmdShow value passed to ShowWindowAsync to restore a minimized window.
        /// </summary>
        internal static int SW_RESTORE = 9;                // Restores the window if it is minimized
    }
}
