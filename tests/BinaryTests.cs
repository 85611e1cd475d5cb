/*
 * Tests hexBinary and base64Binary conversion between text and XBByteArray, including whitespace
 * handling, rejection of bad input, and reuse of an array passed in.
 */
using System;
using System.IO;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class BinaryTests
	{
		/// <summary>
		/// Each int is cast to sbyte, so 0xFF is stored as -1.
		/// </summary>
		private static XBByteArray bytes(params int[] values)
		{
			XBByteArray array = new XBByteArray();
			foreach (int v in values)
			{
				array.add((sbyte) v);
			}
			return array;
		}

		private static int[] values(XBByteArray array)
		{
			int[] result = new int[array.size()];
			for (int i = 0; i < result.Length; i++)
			{
				// Casting back through byte turns -1 into 255 again, so the result compares with
				// the hex literals.
				result[i] = (byte) array.internalArray()[i];
			}
			return result;
		}

		[Fact]
		public void base64FormatsToStringAndStreamAlike()
		{
			XBByteArray data = bytes(0x01, 0xFF, 0x41, 0x42);
			// Four bytes leave one byte over a group of three, and that byte is written as two
			// characters plus "==".
			Assert.Equal("Af9BQg==", XBSimpleType.formatBase64BinaryToString(data));

			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			XBSimpleType.formatBase64BinaryToStream(data, writer);
			// Without this flush, the StreamWriter may still hold the text, and the stream would
			// read back empty.
			writer.Flush();
			Assert.Equal("Af9BQg==", new StreamReader(new MemoryStream(stream.ToArray())).ReadToEnd());
		}

		[Fact]
		public void base64ParsesAcrossWhitespaceAndRefusesBadText()
		{
			Assert.Equal(new[] { 0x01, 0x0F, 0x41, 0x42 }, values(XBSimpleType.parseBase64Binary("AQ9B Qg==")));
			Assert.Throws<XBValidationException>(() => XBSimpleType.parseBase64Binary("A*=="));
		}

		[Fact]
		public void hexBinaryEncodesUpperCaseDigits()
		{
			Assert.Equal("01FF4142", XBHexBinary.encodeXMLToString(bytes(0x01, 0xFF, 0x41, 0x42)));
		}

		[Fact]
		public void hexBinaryDecodesIntoAResetArray()
		{
			XBByteArray reused = bytes(0x05, 0x06, 0x07);
			// The array passed in is returned and reset, so 05 06 07 are replaced. Whitespace
			// between pairs and mixed-case digits are accepted.
			Assert.Same(reused, XBHexBinary.decodeXML(" 0a Ff\n10 ", reused));
			Assert.Equal(new[] { 0x0A, 0xFF, 0x10 }, values(reused));
		}

		[Fact]
		public void hexBinaryRefusesBadDigitsAndHalfBytes()
		{
			Assert.Throws<XBValidationException>(() => XBHexBinary.decodeXML("0g"));
			// Three digits leave half a byte, so the text is refused.
			Assert.Throws<XBValidationException>(() => XBHexBinary.decodeXML("012"));
		}
	}
}
