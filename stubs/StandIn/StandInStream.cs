// Stand-in for the Windows print system: the COM IStream objects that the print system hands out
// for print tickets, capabilities and property bag values. Not product code.
namespace Vallania.StandIn
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// A COM <see cref="IStream"/> over bytes in memory. A stream given a commit action hands what was
    /// written (from the start up to the furthest byte written) to that action on <see cref="Commit"/>.
    /// </summary>
    public class StandInStream : IStream
    {
        #region Fields

        private readonly MemoryStream m_data;
        private readonly Action<byte[]> m_commit;
        private long m_written = -1;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInStream"/> class, at position 0.
        /// </summary>
        /// <param name="content">The bytes the stream starts with.</param>
        /// <param name="commit">Called by <see cref="Commit"/> with the written bytes; null for a read stream.</param>
        public StandInStream(byte[] content, Action<byte[]> commit)
        {
            m_data = new MemoryStream();
            m_data.Write(content, 0, content.Length);
            m_data.Position = 0;
            m_commit = commit;
        }

        #endregion

        #region IStream Methods

        /// <summary>
        /// Reads up to <paramref name="cb"/> bytes and writes the count read to <paramref name="pcbRead"/>.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = m_data.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        /// <summary>
        /// Writes <paramref name="cb"/> bytes and writes the count written to <paramref name="pcbWritten"/>.
        /// </summary>
        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            if (m_commit == null)
            {
                throw new COMException("The stream is read-only.", unchecked((int)0x80030005)); // STG_E_ACCESSDENIED
            }

            m_data.Write(pv, 0, cb);
            m_written = Math.Max(m_written, m_data.Position);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        /// <summary>
        /// Moves the position and writes the new position to <paramref name="plibNewPosition"/>.
        /// </summary>
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = m_data.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        /// <summary>
        /// Sets the size of the stream; the new size is also what <see cref="Commit"/> hands on.
        /// </summary>
        public void SetSize(long libNewSize)
        {
            m_data.SetLength(libNewSize);
            m_written = libNewSize;
        }

        /// <summary>
        /// Fills the size of the stream.
        /// </summary>
        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new STATSTG();
            pstatstg.type = 2; // STGTY_STREAM
            pstatstg.cbSize = m_data.Length;
        }

        /// <summary>
        /// Hands what was written to the commit action; does nothing when nothing was written.
        /// </summary>
        public void Commit(int grfCommitFlags)
        {
            if (m_commit != null && m_written >= 0)
            {
                byte[] written = new byte[m_written];
                Array.Copy(m_data.GetBuffer(), written, m_written);
                m_commit(written);
            }
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void Revert()
        {
            throw new NotSupportedException();
        }

        /// <summary>Not supported by the stand-in.</summary>
        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
