#region Using Directives 
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Drawing;
using Drarenor.FileIO;
#endregion

namespace Drarenor.TextOut
{
    /// <summary>
    /// Bridges the native text-capture hook through a named shared memory block and switches the
    /// capture on or off.
    /// </summary>
    class GuyTextOut
    {
        [DllImport("GuyTextOutSpy.x64.dll",
                     EntryPoint = "ActivateTextOutSpying", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern void ActivateTextOutSpying(int Activate);

        /// <summary>
        /// Both handles are left open for the life of this object; nothing here unmaps or closes
        /// them.
        /// </summary>
        private nint MMFHandle;
        private MemoryMappedFileView view;
        private const int WM_USER = 0x0400;
        public const Int32 WM_MY_SHOW_TRANSLATION = WM_USER + 300;
        public const Int32 WM_MY_HIDE_TOOLTIP = WM_USER + 301;
        private const int PAGE_READWRITE = 0x04;
        private const uint FILE_MAP_WRITE = 0x02;

        private TGlobalDLLData _GlobalData;
        private BalloonToolTip _gridValidationTooltip;
        private bool _Started = false;

        public TGlobalDLLData GlobalData
        {
            get { return _GlobalData; }
        }
        public BalloonToolTip gridValidationTooltip
        {
            get { return _gridValidationTooltip; }
        }
        public bool Started
        {
            get { return _Started; }
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class TCurrentMode
        {
            public nint WND;
            public System.Drawing.Point Pt;
            public System.Drawing.Point WordLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U1)]
            public byte[] MatchedWord = new byte[256];
            public int BeginPos = default;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class TGlobalDLLData
        {
            public int bShowedTooltip = default;
            public nint ServerWND;
            public nint g_hHookMouse;
            public nuint TimerID;
            public nint LastWND;
            public System.Drawing.Point LastPt;
            public TCurrentMode CurMod;
        }


        public GuyTextOut()
        {
            _GlobalData = new TGlobalDLLData();
            _GlobalData.CurMod = new TCurrentMode();
            if (MMFHandle.Equals(IntPtr.Zero))
            {
                // Named, page-file-backed mapping of WM_USER (0x400 = 1024) bytes. The hook
                // library has to open the same name, so renaming it breaks the link.
                MMFHandle = NTKernel.CreateFileMapping(uint.MaxValue, null,
                    PAGE_READWRITE, 0, (uint)WM_USER,
                     "EDic2TextOutHookSharedMem64");
            }

            if (view == null)
            {
                IntPtr ptr = NTKernel.MapViewOfFile(MMFHandle, FILE_MAP_WRITE, 0, 0, 0);
                // Size 0 in MapViewOfFile maps the whole mapping, so the view can use all 1024
                // bytes.
                view = new MemoryMappedFileView(ptr, WM_USER, MemoryMappedFileView.ViewAccess.ReadWrite);
                // Writes the zeroed header at offset 0 so the hook starts from known values.
                view.WriteStructure(_GlobalData);
            }
            _gridValidationTooltip = new BalloonToolTip(null, null);
        }

        /// <summary>
        /// The window handle is written before the hook is turned on, so the hook knows which
        /// window to message from its first capture.
        /// </summary>
        public void StartTextOut(nint handle)
        {
            _GlobalData.ServerWND = handle;
            view.WriteStructure(_GlobalData);
            ActivateTextOutSpying(1);
            _Started = true;
        }
        /// <summary>
        /// Does nothing unless StartTextOut ran, so the hook is never told to stop twice.
        /// </summary>
        public void StopTextOut()
        {
            if (!_Started)
                return;
            ActivateTextOutSpying(0);
            _Started = false;
        }
        /// <summary>
        /// Returns the captured word as 128 UTF-16 characters; unused bytes decode as '\0'
        /// characters and are not trimmed.
        /// </summary>
        public string GetText()
        {
            byte[] textbuf = new byte[256];
            // With Pack = 1 on 64-bit, the fields before MatchedWord take 4 + 5×8 + 3×8 = 68
            // bytes, so the word starts at byte 68.
            view.ReadBytes(textbuf, 68);

            UnicodeEncoding unicode = new UnicodeEncoding();
            return unicode.GetString(textbuf);
        }

        /// <summary>
        /// Offset 0 is bShowedTooltip, the first field of TGlobalDLLData.
        /// </summary>
        public void SetbShowedTooltip(int bset)
        {
            view.WriteInt32(bset, 0);
        }
    }
}
