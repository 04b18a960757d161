/*
 * Wraps a client connection to a Windows named pipe as a Stream. The constructor only records the
 * server, pipe name and direction. Connect opens the pipe through CreateFile, using access rights
 * mapped from the direction, and wraps the handle in an asynchronous FileStream. Write, Flush and
 * Dispose forward to that FileStream. Until Connect succeeds, the stream is null and Write and
 * Flush do nothing. A later successful Connect disposes the earlier stream and replaces it.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.IO;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.StateManagement
{
    internal class CustomNamedPipeClientStream : Stream
    {
        // private variables
        private FileStream _stream;
        /// <summary>
        /// Buffer size in bytes for the FileStream built in Connect.
        /// </summary>
        private const int BufferSize = 1024;
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Opens the handle for overlapped I/O, which matches the isAsync value of true given to
        /// the FileStream in Connect.
        /// </summary>
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;

        /// <summary>
        /// SetLastError keeps the Win32 error code available through Marshal.GetLastWin32Error
        /// after a failed open.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern SafeFileHandle CreateFile(
             string pipeName, uint dwDesiredAccess, uint dwShareMode,
             IntPtr lpSecurityAttributes, uint dwCreationDisposition,
             uint dwFlagsAndAttributes, IntPtr hTemplate);

        public override long Length
        {
            get { throw new NotImplementedException(); }
        }
        public override bool CanRead
        {
            get { throw new NotImplementedException(); }
        }
        public override bool CanSeek
        {
            get { return _stream != null && _stream.CanSeek; }
        }
        public override bool CanWrite
        {
            get { return _stream == null || _stream.CanWrite; }
        }
        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// These are set only by the public constructor, and Connect reads them each time it opens
        /// the pipe.
        /// </summary>
        public string ServerName { get; private set; }
        public string PipeName { get; private set; }
        public CustomPipeDirection PipeDirection { get; private set; }

        private CustomNamedPipeClientStream() : base() { }
        public CustomNamedPipeClientStream(string serverName, string pipeName, CustomPipeDirection direction) : base()
        {
            this.ServerName = serverName;
            this.PipeName = pipeName;
            this.PipeDirection = direction;
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes are dropped silently while no pipe is connected.
            if (_stream != null)
            {
                _stream.Write(buffer, offset, count);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void Flush()
        {
            if (_stream != null)
            {
                _stream.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The FileStream owns the pipe handle, so disposing it also closes the pipe.
            if (disposing && _stream != null)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }

        public bool Connect()
        {
            // For example, ServerName "." and PipeName "state" give \\.\pipe\state, which is a
            // pipe on the local machine.
            string path = @"\\{0}\pipe\{1}";
            // OPEN_EXISTING with share mode 0 only connects to a pipe a server has already
            // created; it never creates one.
            SafeFileHandle handle = CreateFile(String.Format(path, this.ServerName, this.PipeName), GetPipeDirection(this.PipeDirection),
                0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            // On failure the method returns false and leaves any previously connected stream in
            // place.
            if (handle.IsInvalid)
            {
                return false;
            }
            // A successful reconnect disposes the old stream so its handle is released before
            // being replaced.
            if (_stream != null)
            {
                _stream.Dispose();
            }
            // The FileAccess given here must agree with the rights requested from CreateFile,
            // which is why both helpers map the same direction value.
            _stream = new FileStream(handle, GetFileAccessDirection(this.PipeDirection), BufferSize, true);
            return true;
        }

        private uint GetPipeDirection(CustomPipeDirection direction)
        {
            switch (direction)
            {
                case CustomPipeDirection.In:
                    return GENERIC_READ;
                case CustomPipeDirection.Out:
                    return GENERIC_WRITE;
                case CustomPipeDirection.InOut:
                    // InOut combines both rights, giving 0xC0000000.
                    return GENERIC_READ | GENERIC_WRITE;
                default:
                    throw new NotImplementedException();
            }
        }

        private FileAccess GetFileAccessDirection(CustomPipeDirection direction)
        {
            switch (direction)
            {
                case CustomPipeDirection.In:
                    return FileAccess.Read;
                case CustomPipeDirection.Out:
                    return FileAccess.Write;
                case CustomPipeDirection.InOut:
                    return FileAccess.ReadWrite;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
