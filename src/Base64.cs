using System;
using System.IO;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// Base64 encoding and decoding of base64Binary values, done by System.Convert.
	/// </summary>
	public class Base64
	{
		/// <summary>
		/// Standard Base64 with '=' padding and no line breaks.
		/// </summary>
		public static String encodeBytes(sbyte[] data, int offset, int len)
		{
			byte[] bytes = new byte[len];
			Buffer.BlockCopy(data, offset, bytes, 0, len);
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Adds the decoded bytes to bytes. Whitespace in the text is skipped.
		/// </summary>
		public static void decode(String text, XBByteArray bytes)
		{
			byte[] decoded;
			try
			{
				decoded = Convert.FromBase64String(text);
			}
			catch (FormatException e)
			{
				throw new XBValidationException(e);
			}
			foreach (byte b in decoded)
			{
				bytes.add((sbyte) b);
			}
		}

		/// <summary>
		/// A write-only stream that writes the Base64 text of the bytes written to it to a
		/// StreamWriter. Bytes that do not fill a group of three wait for the next write; Flush
		/// writes them with padding.
		/// </summary>
		public class EncoderOutputStream : Stream
		{
			private StreamWriter writer;
			private byte[] pending = new byte[2];
			private int pendingCount;

			public EncoderOutputStream(StreamWriter writer)
			{
				this.writer = writer;
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				byte[] bytes = new byte[pendingCount + count];
				Buffer.BlockCopy(pending, 0, bytes, 0, pendingCount);
				Buffer.BlockCopy(buffer, offset, bytes, pendingCount, count);
				int whole = bytes.Length - bytes.Length % 3;
				writer.Write(Convert.ToBase64String(bytes, 0, whole));
				pendingCount = bytes.Length - whole;
				Buffer.BlockCopy(bytes, whole, pending, 0, pendingCount);
			}

			public override void Flush()
			{
				if (pendingCount > 0)
				{
					writer.Write(Convert.ToBase64String(pending, 0, pendingCount));
					pendingCount = 0;
				}
				writer.Flush();
			}

			public override bool CanRead
			{
				get
				{
					return false;
				}
			}

			public override bool CanSeek
			{
				get
				{
					return false;
				}
			}

			public override bool CanWrite
			{
				get
				{
					return true;
				}
			}

			public override long Length
			{
				get
				{
					throw new NotSupportedException();
				}
			}

			public override long Position
			{
				get
				{
					throw new NotSupportedException();
				}
				set
				{
					throw new NotSupportedException();
				}
			}

			public override int Read(byte[] buffer, int offset, int count)
			{
				throw new NotSupportedException();
			}

			public override long Seek(long offset, SeekOrigin origin)
			{
				throw new NotSupportedException();
			}

			public override void SetLength(long value)
			{
				throw new NotSupportedException();
			}
		}
	}
}
