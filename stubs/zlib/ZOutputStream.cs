// Stand-in for ComponentAce zlib's ZOutputStream (inflating variant): bytes written to it are
// zlib-inflated into the wrapped stream, through System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public class ZOutputStream : Stream
	{
		private readonly Stream m_out;
		private readonly MemoryStream m_buffer = new MemoryStream();
		private bool m_bClosed;

		public ZOutputStream(Stream out_Renamed) { m_out = out_Renamed; }

		public override void Write(byte[] buffer, int offset, int count) { m_buffer.Write(buffer, offset, count); }

		public override void Flush()
		{
			if (m_bClosed || m_buffer.Length < 2) return;
			// the zlib header is 2 bytes; DeflateStream reads the raw deflate data after it
			m_buffer.Position = 2;
			using (DeflateStream inflater = new DeflateStream(m_buffer, CompressionMode.Decompress, true))
				inflater.CopyTo(m_out);
			m_buffer.SetLength(0);
			m_out.Flush();
		}

		public override void Close()
		{
			if (!m_bClosed) { Flush(); m_bClosed = true; }
			base.Close();
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return !m_bClosed; } }
		public override long Length { get { return m_buffer.Length; } }
		public override long Position { get { return m_buffer.Position; } set { } }
		public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
		public override void SetLength(long value) { throw new System.NotSupportedException(); }
	}
}
