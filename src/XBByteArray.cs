using System;
using System.IO;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// A growable byte buffer for hexBinary and base64Binary values. The backing array may be
	/// longer than the content; only the first size() bytes are valid.
	/// </summary>
	public class XBByteArray
	{
		private sbyte[] data = new sbyte[16];
		private int count;

		public XBByteArray()
		{
		}

		/// <summary>
		/// Empties the buffer and keeps its backing array.
		/// </summary>
		public virtual void reset()
		{
			count = 0;
		}

		public virtual void add(sbyte b)
		{
			if (count == data.Length)
			{
				Array.Resize(ref data, data.Length * 2);
			}
			data[count++] = b;
		}

		public virtual sbyte[] internalArray()
		{
			return data;
		}

		public virtual int size()
		{
			return count;
		}

		/// <summary>
		/// Writes the bytes to the stream in one call, then flushes it.
		/// </summary>
		public virtual void writeToStream(Stream stream)
		{
			byte[] bytes = new byte[count];
			Buffer.BlockCopy(data, 0, bytes, 0, count);
			stream.Write(bytes, 0, count);
			stream.Flush();
		}
	}
}
