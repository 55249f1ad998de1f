using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace Evvovik.PortalClient.DataService
{
    /// <summary>
    /// A read stream over an upload file that reports the bytes read so far (ProgressAction with
    /// transferred bytes and total size) on the given dispatcher, and stops the transfer with an
    /// OperationCanceledException once the file's cancellation source is cancelled. WCF's streamed
    /// upload reads from it. No file held it; written from its callers (the streaming file transfer).
    /// </summary>
    public class StreamProgressWrapper : Stream
    {
        private readonly Stream inner;
        private readonly Dispatcher dispatcher;
        private readonly CancellationTokenSource cancellationTokenSource;
        private long transferred;

        public StreamProgressWrapper(string path, FileMode mode, FileAccess access, Dispatcher dispatcher, CancellationTokenSource cancellationTokenSource)
            : this(new FileStream(path, mode, access), dispatcher, cancellationTokenSource)
        {
        }

        public StreamProgressWrapper(Stream inner, Dispatcher dispatcher, CancellationTokenSource cancellationTokenSource)
        {
            this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
            this.dispatcher = dispatcher;
            this.cancellationTokenSource = cancellationTokenSource;
        }

        /// <summary>Called with (bytes read so far, length of the stream).</summary>
        public Action<long, long> ProgressAction { get; set; }

        public override bool CanRead => inner.CanRead;
        public override bool CanSeek => inner.CanSeek;
        public override bool CanWrite => false;
        public override long Length => inner.Length;

        public override long Position
        {
            get { return inner.Position; }
            set { inner.Position = value; transferred = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            cancellationTokenSource?.Token.ThrowIfCancellationRequested();
            int read = inner.Read(buffer, offset, count);
            if (read > 0)
            {
                transferred += read;
                report(transferred, inner.Length);
            }
            return read;
        }

        private void report(long bytes, long total)
        {
            Action<long, long> action = ProgressAction;
            if (action == null)
            {
                return;
            }
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action(bytes, total);
            }
            else
            {
                dispatcher.BeginInvoke(action, bytes, total);
            }
        }

        public override void Flush() => inner.Flush();
        public override long Seek(long offset, SeekOrigin origin) { long p = inner.Seek(offset, origin); transferred = p; return p; }
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
