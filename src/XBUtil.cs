/*
 * Static helpers for output: two-digit lowercase hex for signed bytes, a space-separated hex dump
 * of a byte range, a base-2 logarithm, and indentation at three spaces per level.
 */
using System;

namespace com.garlabex.xbinder.runtime
{

    using System.Text;
	
	public class XBUtil
	{
		public XBUtil()
		{
		}

		public static System.String toHexString(sbyte b)
		{
            System.Text.StringBuilder sb = new System.Text.StringBuilder(4);
            return toHexString(b, sb).ToString();
		}

        public static System.Text.StringBuilder toHexString(sbyte b, System.Text.StringBuilder hexbuf)
        {
            hexbuf.EnsureCapacity(4);
            // Widening to Int16 and formatting in base 16 gives the two's-complement short, so -1
            // gives "ffff" and only the last two characters are kept, giving "ff". A positive 5
            // gives "5", which is padded to "05".
            System.String hexString = System.Convert.ToString((System.Int16)b, 16);
            int length = hexString.Length;
            if (length < 2)
            {
                hexbuf.Append('0');
                hexbuf.Append(hexString);
            }
            else if (length > 2)
            {
                hexbuf.Append(hexString[length-2]);
                hexbuf.Append(hexString[length-1]);
            }
            else
            {
                hexbuf.Append(hexString);
            }
            return hexbuf;
        }

        /// <summary>
        /// Each byte is followed by a space, the last one included, so bytes 1 and -1 give "01 ff
        /// ".
        /// </summary>
        public static System.String toHexString(sbyte[] b, int offset, int nbytes)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(nbytes * 4);
            for (int bytesWritten = 0; bytesWritten < nbytes; bytesWritten++)
            {
                sb.Append(toHexString(b[offset + bytesWritten]));
                sb.Append(' ');
            }
            return sb.ToString();
        }

        public static double log2(double val)
        {
            // Divides natural logarithms; for example, 8 gives 3, up to floating-point rounding.
            return System.Math.Log(val) / System.Math.Log(2);
        }

        public static void indent(System.IO.TextWriter _out, int level)
        {
            // A level of 2 writes six spaces, and a zero or negative level writes none.
            int numSpaces = level * 3;
            for (int i = 0; i < numSpaces; i++)
            {
                _out.Write(" ");
            }
        }
	}
}
