#region Using Directives
using System;
using System.Runtime.InteropServices;
#endregion

namespace Drarenor.FileIO
{
    /// <summary>
    /// kernel32 calls for a named shared memory block. Under Mono kernel32 has none of these entry
    /// points, so each call throws EntryPointNotFoundException.
    /// </summary>
    public static class NTKernel
    {
        /// <summary>
        /// The handle value that makes CreateFileMapping back the mapping with the page file.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [StructLayout(LayoutKind.Sequential)]
        public class SecurityAttributes
        {
            public int nLength = Marshal.SizeOf(typeof(SecurityAttributes));
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFileMappingW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
        private static extern IntPtr CreateFileMappingW(IntPtr hFile, SecurityAttributes lpFileMappingAttributes,
            uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess,
            uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap);

        /// <summary>
        /// Creates or opens the named mapping. hFile is a 32-bit handle value; uint.MaxValue stands
        /// for INVALID_HANDLE_VALUE and is widened to -1, which a 64-bit process needs for a
        /// page-file-backed mapping.
        /// </summary>
        public static IntPtr CreateFileMapping(uint hFile, SecurityAttributes lpFileMappingAttributes,
            uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName)
        {
            IntPtr file = hFile.Equals(uint.MaxValue) ? INVALID_HANDLE_VALUE : new IntPtr((long)hFile);
            return CreateFileMappingW(file, lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);
        }
    }
}
