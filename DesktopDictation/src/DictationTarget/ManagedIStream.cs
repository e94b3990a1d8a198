/*
 * Lets COM code read, write and seek a .NET Stream by mapping each IStream call onto the matching
 * Stream call. Counts and positions are written through the out pointers only when the caller
 * passed non-null ones. Revert, region locking and cloning throw, so COM callers receive a failure
 * for them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// A .NET stream as a COM stream (IStream), for handing audio to the editor control.
    /// </summary>
    public class ManagedIStream : IStream
    {
        private readonly Stream stream_;

        public ManagedIStream(Stream stream)
        {
            stream_ = stream;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            // Stream.Read may return fewer than cb bytes, and 0 at the end; the actual count is
            // reported.
            int read = stream_.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            // Stream.Write either writes all cb bytes or throws, so cb is reported as written.
            stream_.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The COM seek origins (set, current, end = 0, 1, 2) have the same values as
            // SeekOrigin's Begin, Current and End.
            long position = stream_.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void SetSize(long libNewSize)
        {
            stream_.SetLength(libNewSize);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type (2, a stream in STGTY) and the length are filled in; grfStatFlag is
            // not read.
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG { type = 2, cbSize = stream_.Length };
        }

        public void Commit(int grfCommitFlags)
        {
            stream_.Flush();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // Reads at most cb bytes from the current position and writes only the bytes actually
            // read; the same count is reported as both read and written.
            var buffer = new byte[cb];
            int read = stream_.Read(buffer, 0, (int)cb);
            pstm.Write(buffer, read, IntPtr.Zero);
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt64(pcbRead, read);
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt64(pcbWritten, read);
        }

        public void Revert() { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}
