/*
 * Wraps a native Win32 tooltip control, created as a balloon popup, around one tracked tool so
 * text can be shown at any screen position on demand. The constructor creates the window,
 * registers a single TOOLINFO and leaves tracking off. Show rewrites that same TOOLINFO's text,
 * then sets title, icon and position and activates it; Hide deactivates it. The stored TOOLINFO is
 * the state every message reuses. Close must come last: it hides the tip, detaches the Layout
 * handler and destroys the native handle.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Drarenor.TextOut
{
    public class BalloonToolTip : NativeWindow
    {
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        private const int WM_USER = 0x0400;

        /// <summary>
        /// The popup style bit 0x80000000 written as a signed int, because CreateParams.Style is an
        /// int.
        /// </summary>
        public const int WS_POPUP = -2147483648;

        public const int TTS_ALWAYSTIP = 0x01;
        public const int TTS_NOPREFIX = 0x02;
        public const int TTS_BALLOON = 0x40;
        public const int TTS_CLOSE = 0x80;

        public const int TTF_IDISHWND = 0x0001;
        public const int TTF_CENTERTIP = 0x0002;
        public const int TTF_RTLREADING = 0x0004;
        public const int TTF_SUBCLASS = 0x0010;
        public const int TTF_TRACK = 0x0020;
        public const int TTF_ABSOLUTE = 0x0080;
        public const int TTF_TRANSPARENT = 0x0100;
        public const int TTF_PARSELINKS = 0x1000;
        public const int TTF_DI_SETITEM = 0x8000;

        public const int TTM_ADDTOOL = WM_USER + 50;
        public const int TTM_GETTOOLINFO = WM_USER + 53;
        public const int TTM_SETTOOLINFO = WM_USER + 54;
        public const int TTM_UPDATETIPTEXT = WM_USER + 57;
        public const int TTM_TRACKACTIVATE = WM_USER + 17;
        public const int TTM_TRACKPOSITION = WM_USER + 18;
        public const int TTM_SETMAXTIPWIDTH = WM_USER + 24;
        public const int TTM_SETWINDOWTHEME = 0x200B;
        public const int TTM_SETTITLE = WM_USER + 33;
        public const int TTM_POPUP = WM_USER + 34;

        public const int SWP_NOSIZE = 0x01;
        public const int SWP_NOMOVE = 0x02;
        public const int SWP_NOACTIVATE = 0x10;

        public const int SW_HIDE = 0;

        /// <summary>
        /// Packs x into the low word and y into the high word, each cut to 16 bits. Example:
        /// lo=100, hi=200 gives 200*65536+100 = 13107300. The low word is masked with 0xffff so a
        /// negative x does not fill the high word with sign bits.
        /// </summary>
        internal static IntPtr MakeLParam(int lo, int hi)
        {
            return (IntPtr)((((short)hi) << 16) | ((short)lo & 0xffff));
        }

        [DllImport("User32", SetLastError = true)]
        public static extern int GetClientRect(IntPtr hWnd, ref RECT lpRect);

        [DllImport("User32", SetLastError = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out Point lpPoint);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        public struct TOOLINFO
        {
            public int cbSize;

            public int uFlags;
            public IntPtr hwnd;
            public IntPtr uId;
            public RECT rect;
            public IntPtr hinst;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszText;
            public uint lParam;
        }


        private class ToolTipAPI
        {
            [DllImport("User32", SetLastError = true)]
            public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref TOOLINFO lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern int SendMessage(IntPtr hWndControl, int Msg, int wParam, [MarshalAs(UnmanagedType.LPWStr)] string pszTitle);

            [DllImport("User32", SetLastError = true)]
            public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

            [DllImport("User32", SetLastError = true)]
            public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        }

        /// <summary>
        /// The one tool registered with the control; Show and Hide pass it back by reference, so it
        /// must keep identifying the tool added by TTM_ADDTOOL.
        /// </summary>
        private TOOLINFO ti;
        /// <summary>
        /// Kept only so Close can detach the Layout handler; may be null.
        /// </summary>
        private Control tool;


        /// <summary>
        /// Either control may be null: a null owner gives an unparented popup, and a null tool
        /// registers a zero window handle with an empty rectangle and skips the Layout
        /// subscription.
        /// </summary>
        public BalloonToolTip(Control owner, Control tool)
        {
            IntPtr toolHandle = tool != null ? tool.Handle : IntPtr.Zero;

            CreateParams cp = new CreateParams();
            cp.ClassName = "tooltips_class32";
            cp.Style = WS_POPUP | TTS_ALWAYSTIP | TTS_NOPREFIX | TTS_BALLOON | TTS_CLOSE;
            cp.Parent = owner != null ? owner.Handle : IntPtr.Zero;

            this.CreateHandle(cp);
            // Raises the tooltip above other windows without moving, resizing or activating it, so
            // it does not take focus from the owner.
            SetWindowPos(this.Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOACTIVATE | SWP_NOSIZE | SWP_NOMOVE);


            ti = new TOOLINFO();
            ti.cbSize = Marshal.SizeOf(ti);
            // With TTF_TRACK the tip appears only while tracking is active, at the point given by
            // TTM_TRACKPOSITION, not on mouse hover.
            ti.uFlags = TTF_IDISHWND | TTF_TRACK | TTF_PARSELINKS;
            ti.hwnd = toolHandle;
            ti.lpszText = " ";
            if (toolHandle != IntPtr.Zero)
                GetClientRect(toolHandle, ref ti.rect);

            // A maximum width of 500 pixels lets long messages wrap onto several lines.
            ToolTipAPI.SendMessage(Handle, TTM_SETMAXTIPWIDTH, 0, 500);
            ToolTipAPI.SendMessage(Handle, TTM_SETTITLE, (int)BalloonToolTipIcon.Info, "InfoTooltip");
            ToolTipAPI.SendMessage(Handle, TTM_ADDTOOL, 0, ref ti);
            ToolTipAPI.SendMessage(Handle, TTM_SETWINDOWTHEME, 0, "Olive Green");
            // wParam 0 turns tracking off, so the balloon stays hidden until Show.
            ToolTipAPI.SendMessage(Handle, TTM_TRACKACTIVATE, 0, ref ti);


            if (tool != null)
                tool.Layout += new LayoutEventHandler(tool_Layout);
            this.tool = tool;
        }

        private void tool_Layout(object sender, LayoutEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// TTM_TRACKPOSITION takes screen coordinates. Text and title are set before position and
        /// activation so the balloon appears already filled and placed.
        /// </summary>
        public void Show(int x, int y, string message, string title, BalloonToolTipIcon icon)
        {
            ti.lpszText = message;
            ToolTipAPI.SendMessage(Handle, TTM_SETTOOLINFO, 0, ref ti);
            ToolTipAPI.SendMessage(Handle, TTM_SETTITLE, (int)icon, title);
            ToolTipAPI.SendMessage(Handle, TTM_TRACKPOSITION, IntPtr.Zero, MakeLParam(x, y));
            ToolTipAPI.SendMessage(Handle, TTM_TRACKACTIVATE, 1, ref ti);
        }

        public void Hide()
        {
            ToolTipAPI.SendMessage(Handle, TTM_TRACKACTIVATE, 0, ref ti);
        }


        public void Close()
        {
            Hide();
            if (tool != null)
                tool.Layout -= new LayoutEventHandler(tool_Layout);
            DestroyHandle();
        }
    }




}
