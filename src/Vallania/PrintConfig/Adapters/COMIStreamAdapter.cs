namespace Vallania.PrintConfig.Adapters
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    ///  A <see cref="Stream"/> over a COM <see cref="IStream"/>.
    /// </summary>
    public class COMIStreamAdapter : Stream
    {
        #region Constants

        private const int STATFLAG_NONAME = 1;
        private const int STGC_DEFAULT = 0;

        #endregion

        #region Fields

        private IStream m_stream;
        private readonly bool m_ownsStream;
        private readonly bool m_canRead;
        private readonly bool m_canWrite;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="COMIStreamAdapter"/> class.
        /// </summary>
        /// <param name="stream">The COM stream.</param>
        /// <param name="ownsStream">true to release the COM stream when this stream is disposed.</param>
        /// <param name="canRead">true when the stream supports reading.</param>
        /// <param name="canWrite">true when the stream supports writing.</param>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
        public COMIStreamAdapter(IStream stream, bool ownsStream, bool canRead, bool canWrite)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            m_stream = stream;
            m_ownsStream = ownsStream;
            m_canRead = canRead;
            m_canWrite = canWrite;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get { return m_stream != null && m_canRead; }
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return m_stream != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return m_stream != null && m_canWrite; }
        }

        /// <summary>
        /// Gets the length of the stream in bytes (IStream::Stat).
        /// </summary>
        public override long Length
        {
            get
            {
                STATSTG stat;
                this.ComStream.Stat(out stat, STATFLAG_NONAME);
                return stat.cbSize;
            }
        }

        /// <summary>
        /// Gets or sets the position within the stream (IStream::Seek).
        /// </summary>
        public override long Position
        {
            get { return this.Seek(0, SeekOrigin.Current); }
            set { this.Seek(value, SeekOrigin.Begin); }
        }

        /// <summary>
        /// The COM stream; throws once disposed.
        /// </summary>
        private IStream ComStream
        {
            get
            {
                if (m_stream == null)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                return m_stream;
            }
        }

        #endregion

        #region Stream Methods

        /// <summary>
        /// Reads up to <paramref name="count"/> bytes (IStream::Read).
        /// </summary>
        /// <returns>The number of bytes read; 0 at the end of the stream.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            ValidateBufferArguments(buffer, offset, count);

            if (!this.CanRead)
            {
                throw new NotSupportedException("The stream does not support reading.");
            }

            if (count == 0)
            {
                return 0;
            }

            byte[] target = (offset == 0) ? buffer : new byte[count];
            IntPtr pcbRead = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                Marshal.WriteInt32(pcbRead, 0);
                this.ComStream.Read(target, count, pcbRead);
                int read = Marshal.ReadInt32(pcbRead);

                if (target != buffer)
                {
                    Buffer.BlockCopy(target, 0, buffer, offset, read);
                }

                return read;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbRead);
            }
        }

        /// <summary>
        /// Writes <paramref name="count"/> bytes (IStream::Write).
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            ValidateBufferArguments(buffer, offset, count);

            if (!this.CanWrite)
            {
                throw new NotSupportedException("The stream does not support writing.");
            }

            if (count == 0)
            {
                return;
            }

            byte[] source = buffer;
            if (offset != 0)
            {
                source = new byte[count];
                Buffer.BlockCopy(buffer, offset, source, 0, count);
            }

            IntPtr pcbWritten = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                Marshal.WriteInt32(pcbWritten, 0);
                this.ComStream.Write(source, count, pcbWritten);

                if (Marshal.ReadInt32(pcbWritten) != count)
                {
                    throw new IOException("The COM stream did not write all the bytes.");
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pcbWritten);
            }
        }

        /// <summary>
        /// Moves the position (IStream::Seek).
        /// </summary>
        /// <returns>The new position.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            IntPtr plibNewPosition = Marshal.AllocHGlobal(sizeof(long));
            try
            {
                Marshal.WriteInt64(plibNewPosition, 0);
                // SeekOrigin.Begin/Current/End have the values of STREAM_SEEK_SET/CUR/END.
                this.ComStream.Seek(offset, (int)origin, plibNewPosition);
                return Marshal.ReadInt64(plibNewPosition);
            }
            finally
            {
                Marshal.FreeHGlobal(plibNewPosition);
            }
        }

        /// <summary>
        /// Sets the length of the stream (IStream::SetSize).
        /// </summary>
        public override void SetLength(long value)
        {
            if (!this.CanWrite)
            {
                throw new NotSupportedException("The stream does not support writing.");
            }

            this.ComStream.SetSize(value);
        }

        /// <summary>
        /// Commits what was written (IStream::Commit); does nothing on a read-only stream.
        /// </summary>
        public override void Flush()
        {
            if (this.CanWrite)
            {
                this.ComStream.Commit(STGC_DEFAULT);
            }
        }

        /// <summary>
        /// Commits a writable stream and, when the adapter owns it, releases the COM stream.
        /// </summary>
        /// <param name="disposing">true when called from Dispose().</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && m_stream != null)
                {
                    this.Flush();
                }
            }
            finally
            {
                IStream stream = m_stream;
                m_stream = null;

                if (m_ownsStream && stream != null && OperatingSystem.IsWindows() && Marshal.IsComObject(stream))
                {
                    Marshal.ReleaseComObject(stream);
                }

                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
