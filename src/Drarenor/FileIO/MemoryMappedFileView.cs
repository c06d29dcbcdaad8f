#region Using Directives
using System;
using System.Runtime.InteropServices;
#endregion

namespace Drarenor.FileIO
{
    /// <summary>
    /// Reads and writes a view returned by NTKernel.MapViewOfFile. Offsets are bytes from the
    /// start of the view; every access must lie inside the size given to the constructor.
    /// </summary>
    public class MemoryMappedFileView
    {
        public enum ViewAccess
        {
            ReadOnly,
            ReadWrite
        }

        private IntPtr m_Base;
        private int m_Size;
        private ViewAccess m_Access;

        public MemoryMappedFileView(IntPtr baseAddress, int size, ViewAccess access)
        {
            if (baseAddress.Equals(IntPtr.Zero))
            {
                throw new ArgumentException("The view is not mapped.", "baseAddress");
            }
            m_Base = baseAddress;
            m_Size = size;
            m_Access = access;
        }

        /// <summary>
        /// Marshals the structure (a class or struct with sequential layout) to the start of the
        /// view.
        /// </summary>
        public void WriteStructure(object structure)
        {
            CheckRange(0, Marshal.SizeOf(structure), true);
            Marshal.StructureToPtr(structure, m_Base, false);
        }

        /// <summary>
        /// Fills the whole buffer from the view, starting at the offset.
        /// </summary>
        public void ReadBytes(byte[] buffer, int offset)
        {
            CheckRange(offset, buffer.Length, false);
            Marshal.Copy(new IntPtr(m_Base.ToInt64() + offset), buffer, 0, buffer.Length);
        }

        public void WriteInt32(int value, int offset)
        {
            CheckRange(offset, 4, true);
            Marshal.WriteInt32(m_Base, offset, value);
        }

        private void CheckRange(int offset, int length, bool write)
        {
            if (write && m_Access.Equals(ViewAccess.ReadOnly))
            {
                throw new InvalidOperationException("The view is read-only.");
            }
            if (offset < 0 || length < 0 || m_Size < offset + length)
            {
                throw new ArgumentOutOfRangeException("offset", "The access lies outside the view.");
            }
        }
    }
}
