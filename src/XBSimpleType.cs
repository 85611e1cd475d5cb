/*
 * Converts XML schema simple-type text to .NET values and back. It covers base64 through Base64
 * and XBByteArray, decimals with total and fraction digit limits, booleans, and floats with INF,
 * -INF and NaN. Integers of each width from sbyte to ulong are read by a hand-written digit loop
 * that checks for overflow before and after each step, and the narrower types parse as int or uint
 * and then range-check. The static constructor precomputes a tenth of each maximum for those
 * loops. Failures surface as XBValidationException or its subclasses, and two helpers apply the
 * whitespace replace and collapse rules.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using com.garlabex.xbinder.runtime;

namespace com.garlabex.xbinder.runtime
{
	public class XBSimpleType
	{
		/// <summary>
		/// A tenth of Int32.MaxValue, that is 214748364: once the running value is above it, one
		/// more digit must overflow, so the loop throws before multiplying.
		/// </summary>
		static private readonly int	intMaxValueTenth;
		static private readonly long longMaxValueTenth;

		/// <summary>
		/// Unsigned counterparts, 429496729 and 1844674407370955161. At exactly that value the next
		/// digit may still fit or may wrap, and the wrap check in the loop decides.
		/// </summary>
		static private readonly uint	uintMaxValueTenth;
		static private readonly ulong	ulongMaxValueTenth;

        /// <summary>
        /// Accepts an optional sign, then digits with an optional fraction or a bare fraction such
        /// as .5, then an optional exponent. It allows no surrounding spaces and no INF or NaN,
        /// which the parsers test separately.
        /// </summary>
        static private readonly String DOUBLE_PATTERN = @"^[-+]?(([0-9]+(\.[0-9]*)?)|(\.[0-9]+))([Ee][-+]?[0-9]+)?$";


		/// <summary>
		/// Runs once before the class is first used, so the parse loops always see the limits
		/// already set.
		/// </summary>
		static XBSimpleType()
		{
			intMaxValueTenth = Int32.MaxValue/10;
			longMaxValueTenth = Int64.MaxValue/10;

			uintMaxValueTenth = uint.MaxValue/10;
			ulongMaxValueTenth = ulong.MaxValue/10;
		}
		
		public XBSimpleType()
		{
		}
		
		public static System.String formatBase64BinaryToString(XBByteArray bytes)
		{
            // Encodes only the first size() bytes of the internal array, not the whole array.
            return Base64.encodeBytes(bytes.internalArray(),0,bytes.size());
		}
		
		public static void  formatBase64BinaryToStream(XBByteArray bytes, System.IO.StreamWriter stream)
		{
            try
            {
                // The encoder writes through to the given StreamWriter as the bytes are copied
                // into it.
                Base64.EncoderOutputStream base64Out = new Base64.EncoderOutputStream(stream);
                bytes.writeToStream(base64Out);
            }
            catch (System.IO.IOException ex)
            {
                // Write errors reach the caller as XBException, with the IOException as its cause.
                throw new XBException(ex);
            }
		}
		
		/// <summary>
		/// For example, 1.500m gives "1.5", 2.0m gives "2" and -0.25m gives "-0.25".
		/// </summary>
		public static System.String formatDecimal(decimal value)
		{
            // Invariant culture keeps '.' as the separator, and 28 optional places cover decimal's
            // full scale.
            // The optional places leave no trailing fraction zeros and no dangling point.
            return value.ToString("0.############################", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats a decimal under schema-style limits, where a negative fraction limit means unset
		/// and a totalMaxDigits below 1 means no total limit. It picks the number of fraction
		/// places to round to, trims surplus zeros, and pads the integer and fraction parts. It
		/// then adds or drops the point and the plus sign. When the rounded value has more than
		/// totalMaxDigits digits, it throws if validate is set and otherwise falls back to a short
		/// exponent form.
		/// </summary>
		public static System.String formatDecimal(decimal decValue, 
			int totalMaxDigits, int fractionMaxDigits, int fractionMinDigits, int integerMinDigits, 
			bool signAlwaysPresent, bool pointAlwaysPresent, bool validate)
		{
			int fractionDigits = 2;
			// F28 writes all 28 places that decimal can hold, so the count of trailing '0's gives
			// 28 minus the significant fraction digits. For example, 1.25 leaves 26 zeros, so
			// nondec is 2, and 5 leaves 28, so nondec is 0.
			String tmpString = decValue.ToString("F28", CultureInfo.InvariantCulture);

			int lim = 0;
			for (int j = tmpString.Length-1; j >= 0; j--) {
				if (tmpString[j] != '0') {
					break;
				}
				lim++;
			}

			int nondec = 28 - lim;

			// The lower bound on fraction places: fractionMinDigits; fractionMaxDigits when only
			// the maximum is set; the smaller of the two when both are set; it stays negative when
			// neither is set.
			int nondecMinField;
			if (fractionMinDigits < 0 && fractionMaxDigits < 0) 
			{
				nondecMinField = fractionMinDigits;
			} 
			else if (fractionMinDigits < 0 && fractionMaxDigits >= 0)
			{
				nondecMinField = fractionMaxDigits;
			} 
			else if (fractionMinDigits >= 0 && fractionMaxDigits < 0)
			{
				nondecMinField = fractionMinDigits;
			}
			else
			{
				nondecMinField = (fractionMinDigits <= fractionMaxDigits) ? fractionMinDigits : fractionMaxDigits;
			}
				
			// With no maximum, every significant fraction digit is kept, but never fewer than the
			// minimum; for example, nondec 2 with a minimum of 4 rounds to 4 places.
			if (fractionMaxDigits < 0) 
			{
				fractionDigits = System.Math.Max(nondecMinField, nondec);				
			}

			// Specify precision
			if (fractionMaxDigits == 0) 
			{
				fractionDigits = 0;
			}

			// With a maximum, nondec is used when it lies between the bounds and is clamped
			// otherwise; for example, 1.23456 with maximum 3 and minimum 1 has nondec 5, so it
			// rounds to 3 places and gives 1.235.
			if (fractionMaxDigits > 0) 
			{
				if (nondec >= nondecMinField && nondec <= fractionMaxDigits)
				{
					fractionDigits = nondec;
				}	
				else if (nondec < nondecMinField)
				{
					fractionDigits = nondecMinField;
				}	
				else
				{
					fractionDigits = fractionMaxDigits;
				}	
			}

			// Fixed-point format with fractionDigits places, such as "F3".
			System.String formatStr = "F" + fractionDigits.ToString();
            StringBuilder sb = new StringBuilder(decValue.ToString(formatStr, CultureInfo.InvariantCulture));

			// Handle trailing zeroes.

			System.String decString = sb.ToString();

			// With zero places the rounded text has no point, so only one part comes back and the
			// else branch sets both counts to zero.
			System.String[] comps = decString.Split('.');
			int l2;
			if (comps.Length == 2)
			{
				lim = 0;   
				l2 = comps[1].Length;
				for (int i = l2-1; i >= 0; i--) 
				{
					if (comps[1][i] != '0') 
					{
						break;
					}
					lim++;
				}
			
				nondec = l2 - lim;
				// When every written fraction digit is zero and there are more of them than
				// fractionMinDigits, the surplus is cut from the end. For example, "2.000" with a
				// minimum of 1 becomes "2.0". With a minimum of 0 it becomes "2.", and the point
				// is dropped further down. With a minimum of -1 the cut also takes the point and
				// gives "2".
				if (l2 > 0 && nondec == 0 && fractionMinDigits < l2)
				{
					int removeLim = l2-fractionMinDigits;
					int sbStart = sb.Length-1;
					int sbInsert = sbStart-removeLim+1;
					sb.Remove(sbInsert, removeLim);
				}
			}		
			// No decimal point
			else
			{
				nondec = 0;
				l2 = 0;
			}

			// Counts integer digits without the minus sign, so "-12" gives 2, as does "12".
			int digits = (decValue >= 0) ? comps[0].Length : comps[0].Length-1;

			// The value as written, after rounding to fractionDigits.
			int totdigits = countTotalDigits(Decimal.Parse(decString, CultureInfo.InvariantCulture));
			bool tooManyDigits = false;

			// For example, 123.456 rounded to two places is 123.46, which has five digits and so
			// fails a totalMaxDigits of 4.
			if (totalMaxDigits >= 1 && totdigits > totalMaxDigits)
			{	
				tooManyDigits = true;
				if (validate) 
				{
					throw new XBTotalDigitsVioException(decValue);
				}
				else
				{
					// Without validation the unrounded value is written in a short exponent form,
					// such as "1.2e3" for 1234, and the padding steps below are skipped for it.
					sb = new StringBuilder(decValue.ToString("#.#e0",CultureInfo.InvariantCulture));
					digits = (decValue >= 0) ? sb.Length : sb.Length-1;
					l2 = 0;
				}

			}

			if (!tooManyDigits) 
			{
				// Do min integer digits padding
				// for positive
				int index = (decValue >= 0) ? 0 : 1; 
				if (digits < integerMinDigits)
				{
					sb.Insert(index, "0", integerMinDigits-digits);
				}

				// Do min fraction digits padding
				if (l2 < fractionMinDigits)
				{
					// Pads the fraction with zeros up to fractionMinDigits; for example, "1.5"
					// with a minimum of 3 gets two zeros and becomes "1.500".
					sb.Append('0', fractionMinDigits-l2);
				}

				// Specify special case of 0.#
				if (integerMinDigits == 0 && digits == 1) 
				{
					index = (decValue >= 0) ? 0 : 1;
					if (sb[index] == '0' && sb.Length > index + 1)
					{
						sb.Remove(index, 1);
					}	
				}
			}

			// Specify decimalPointAlwaysPresent
			if (pointAlwaysPresent && fractionDigits == 0 && sb[sb.Length-1] != '.')
			{
				sb.Append('.');
			}			

			// Specify not decimalPointAlwaysPresent
			if (!pointAlwaysPresent) 
			{
				// Specify remove trailing zeroes ending on decimal point
				int sbIndex = sb.Length - 1; 
				// Drops a point left at the end, as when the zero trimming above cut "2.000" down
				// to "2.".
				if (sb[sbIndex] == '.') 
				{
					sb.Remove(sbIndex, 1);
				}
			}

			System.String after = sb.ToString();

			System.String intPart=null;
			System.String decPart=null;

			// Re-measures the parts of the text built so far, so the second padding pass below
			// works on the current lengths rather than on the earlier ones.
			bool noDec = (after.IndexOf('.') == -1);

			if (!noDec) 
			{
				System.String[] defParts = (after.Split('.'));
				intPart = defParts[0];
				decPart = defParts[1];

				digits = intPart.Length;
				l2 = decPart.Length;
			} 
			else 
			{
				intPart = after;
				decPart = "";
				digits = after.Length;
				l2 = 0;
			}

			int padded = 0;
			// Min integers
			if (integerMinDigits > digits) 
			{
				padded = integerMinDigits - digits;
				for (ushort i = 1; i <= padded; i++) 
				{
					sb.Insert(0, '0');
				}
			}

			// Min fraction
			if (fractionMinDigits > l2) 
			{
				padded = fractionMinDigits - l2;
				// When the text has no point yet, one is added first so that the zeros land after
				// it.
				if (noDec) 
				{
					sb.Append('.');
				}
				for (ushort i = 1; i <= padded; i++) 
				{
					sb.Append('0');
				}
			}

            // A plus sign is added only for values above zero; zero and negative values keep their
            // own form.
            if (signAlwaysPresent && decValue > 0)
            {
                sb.Insert(0, '+');
            }
			
			return sb.ToString();
		}
		
		public static XBByteArray parseBase64Binary(System.String text)
		{
			return parseBase64Binary(text, null);
		}
		
		/// <summary>
		/// Decodes into the given array, or into a new one when it is null, and returns whichever
		/// one was filled.
		/// </summary>
		public static XBByteArray parseBase64Binary(System.String text, XBByteArray bytes)
		{
			if (bytes == null)
				bytes = new XBByteArray();
			Base64.decode(text, bytes);
			return bytes;
		}
		
		public static bool parseBoolean(String text)
		{
            // Only the exact, case-sensitive forms "true", "1", "false" and "0" are accepted; any
            // other text, surrounding spaces included, throws.
            if (text.Equals("true") || text.Equals("1"))
            {
                return true;
            }
            else if (text.Equals("false") || text.Equals("0"))
            {
                return false;
            }
            else
            {
                throw new XBValidationException("Non-boolean value '" + text);
            }
		}
		
		public static decimal parseDecimal(String text)
		{
            // Scans backwards only as far as the last point, so an E or e after the point, or
            // anywhere when there is no point, is refused; for example, "1.5E3" and "2e5" throw
            // here.
            for (int i = text.Length - 1; i >= 0; i--)
            {
                char c = text[i];
                if (c == 'E' || c == 'e')
                {
                    throw new XBValidationException("The lexical form of a decimal data '" + text + "' can not have scientific notation.");
                }
                else if (c == '.')
                {
                    break;
                }
            }

            try
            {
                // A leading sign and a point only; the white space around the value is allowed,
                // as the schema collapses it.
                return Decimal.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                    | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            }
            catch (System.FormatException nfe)
            {
                throw new XBValidationException(nfe);
            }
		}
		
		/// <summary>
		/// A negative fractionDigits or a totalDigits below 1 turns that check off. Trailing
		/// fraction zeros do not count, so "1.50" passes a fractionDigits of 1.
		/// </summary>
		public static decimal parseDecimalAndValidate(System.String text, int totalDigits, int fractionDigits)
		{
			decimal decValue = parseDecimal(text);
            if (fractionDigits >= 0 && countFractionDigits(decValue, true) > fractionDigits)
            {
                throw new XBFractionDigitsVioException(decValue);
            }
            if (totalDigits >= 1 && countTotalDigits(decValue) > totalDigits)
            {
                throw new XBTotalDigitsVioException(decValue);
            }
			return decValue;
		}
		
		public static double parseDouble(String text)
		{
                // Only text matching DOUBLE_PATTERN reaches Double.Parse. The special values must
                // be spelled exactly INF, -INF or NaN, so "+INF" and "inf" throw.
                if (Regex.IsMatch(text, DOUBLE_PATTERN))
                {
                    try
                    {
                        double n = System.Double.Parse(text, CultureInfo.InvariantCulture);
                        // Negative zero compares equal to 0, so "-0" and "+0" both come back as
                        // positive zero.
                        return (n == 0) ? +0.0 : n;
                    }
                    catch (System.FormatException nfe)
                    {
                        throw new XBNumberFormatException(nfe);
                    }
                }
                else if (text.Equals("INF"))
                {
                    return double.PositiveInfinity;
                }
                else if (text.Equals("-INF"))
                {
                    return double.NegativeInfinity;
                }
                else if (text.Equals("NaN"))
                {
                    return double.NaN;
                }
                else
                {
                    throw new XBNumberFormatException(text);
                }
		}
		
		public static float parseSingle(System.String text)
		{
                // Follows the same rules as parseDouble, but Single.Parse is called without a
                // catch around it.
                if (Regex.IsMatch(text, DOUBLE_PATTERN))
                {
                    float f = System.Single.Parse(text, CultureInfo.InvariantCulture);
                    // As in parseDouble, zero of either sign comes back positive.
                    return (f == 0) ? +0.0f : f;
                }
                else if (text.Equals("INF"))
                {
                    return float.PositiveInfinity;
                }
                else if (text.Equals("-INF"))
                {
                    return float.NegativeInfinity;
                }
                else if (text.Equals("NaN"))
                {
                    return float.NaN;
                }
                else
                {
                    throw new XBNumberFormatException(text);
                }
		}
		
		/// <summary>
		/// Parses as int first, so text outside int range fails with the int message; only after
		/// that is the result narrowed to -128..127.
		/// </summary>
		public static sbyte parseSByte(System.String value)
		{
            int i_result = parseInt32(value);
            if (i_result < SByte.MinValue || i_result > SByte.MaxValue)
            {
                throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: sbyte");
            }

            return (sbyte)i_result;
		}

        public static byte parseByte(System.String value)
        {
            // A leading minus is already refused by parseUInt32; only the upper bound of 255 is
            // checked here.
            uint u_result = parseUInt32(value);
            if (u_result > Byte.MaxValue)
            {
                throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: byte");
            }

            return (byte) u_result;
        }

		/// <summary>
		/// Accepts only an optional leading sign followed by ASCII digits, with no spaces, point or
		/// exponent, and empty text throws. Leading zeros are allowed, so "007" gives 7.
		/// </summary>
		public static int parseInt32(System.String value)
		{
            int length = value.Length;
            if (length == 0)
            {
                throw new XBNumberFormatException("The value of string is empty");
            }

            int x;
            bool sign = false;
            char s = value[0];
            if (s == '-')
            {
                sign = true;
                x = 1;
            }
            else if ((s >= '0') && (s <= '9'))
            {
                sign = false;
                x = 0;
            }
            else if (s == '+')
            {
                sign = false;
                x = 1;
            }
            else
            {
                throw new XBNumberFormatException("For input string: " + value);
            }

            int y = 0;

            for (; x < length; x++)
            {
                s = value[x];
                if ((s < '0') || (s > '9'))
                {
                    throw new XBNumberFormatException("For input string: " + value);
                }

                // Above 214748364, the multiply would pass Int32.MaxValue, so the loop throws
                // before it can overflow.
                if (y > intMaxValueTenth)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: int");
                }
                y = (y * 10) + (s - '0');
                // At exactly 214748364, a last digit of 8 or 9 wraps the value negative. Only
                // "-2147483648" is let through, and it is returned as is, because 2147483648 has
                // no positive int to negate.
                if (y < 0)
                {
                    if (sign && (x == length - 1) && y == Int32.MinValue)
                    {
                        return Int32.MinValue;
                    }
                    else
                    {
                        throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: int");
                    }
                }
            }

            return (sign)? -y : y;
		}
		
		/// <summary>
		/// Uses the same digit loop as parseInt32 but has no negative branch, so a leading minus
		/// throws, even in "-0".
		/// </summary>
		public static uint parseUInt32(System.String value)
		{
            int length = value.Length;
            if (length == 0)
            {
                throw new XBNumberFormatException("The value of string is empty");
            }

            int x;
            char s = value[0];
            if (s == '-')
            {
                throw new XBNumberFormatException("For input string: " + value);
            }
            else if ((s >= '0') && (s <= '9'))
            {
                x = 0;
            }
            else if (s == '+')
            {
                x = 1;
            }
            else
            {
                throw new XBNumberFormatException("For input string: " + value);
            }

            uint y = 0;
            uint y1 = 0;

            for (; x < length; x++)
            {
                s = value[x];
                if ((s < '0') || (s > '9'))
                {
                    throw new XBNumberFormatException("For input string: " + value);
                }

                if (y > uintMaxValueTenth)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: uint");
                }

                // At exactly 429496729, a last digit above 5 takes the sum past uint.MaxValue, and
                // it wraps to a small number that is less than the previous value kept in y1.
                y1 = y;
                y = (uint)((y * 10) + (s - '0'));
                if (y < y1)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: uint");
                }
            }

            return y;
		}

        public static ulong parseUInt64(System.String value)
        {
            int length = value.Length;
            if (length == 0)
            {
                throw new XBNumberFormatException("The value of string is empty");
            }

            int x;
            char s = value[0];
            if (s == '-')
            {
                throw new XBNumberFormatException("For input string: " + value);
            }
            else if ((s >= '0') && (s <= '9'))
            {
                x = 0;
            }
            else if (s == '+')
            {
                x = 1;
            }
            else
            {
                throw new XBNumberFormatException("For input string: " + value);
            }

            ulong y = 0;
            ulong y1 = 0;

            for (; x < length; x++)
            {
                s = value[x];
                if ((s < '0') || (s > '9'))
                {
                    throw new XBNumberFormatException("For input string: " + value);
                }

                if (y > ulongMaxValueTenth)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: ulong");
                }

                // Uses the same wrap test as parseUInt32: past ulong.MaxValue the sum wraps to a
                // value below y1.
                y1 = y;
                y = (y * 10) + (ulong)(s - '0');
                if (y < y1)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: ulong");
                }
            }

            return y;
        }
		
		public static long parseInt64(System.String value)
		{
            int length = value.Length;
            if (length == 0)
            {
                throw new XBNumberFormatException("The value of string is empty");
            }

            int x;
            bool sign = false;
            char s = value[0];
            if (s == '-')
            {
                sign = true;
                x = 1;
            }
            else if ((s >= '0') && (s <= '9'))
            {
                sign = false;
                x = 0;
            }
            else if (s == '+')
            {
                sign = false;
                x = 1;
            }
            else
            {
                throw new XBNumberFormatException("For input string: " + value);
            }

            long y = 0;

            for (; x < length; x++)
            {
                s = value[x];
                if ((s < '0') || (s > '9'))
                {
                    throw new XBNumberFormatException("For input string: " + value);
                }

                if (y > longMaxValueTenth)
                {
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: long");
                }
                y = (y * 10) + (s - '0');
                // As in parseInt32, only a final digit that wraps to exactly Int64.MinValue under
                // a minus sign is accepted.
                if (y < 0)
                {
                    if (sign && (x == length - 1) && y == Int64.MinValue)
                     {
                         return Int64.MinValue;
                     }
                    throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: long");
                }
            }

            return (sign) ? -y : y;
		}
		
		public static System.Int16 parseInt16(System.String value)
		{
            // For example, "40000" parses as an int and then fails the short range check.
            int i_result = parseInt32(value);
            if (i_result < System.Int16.MinValue || i_result > System.Int16.MaxValue)
            {
                throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: short");
            }
            return (System.Int16) i_result;
		}

        public static ushort parseUInt16(System.String value)
        {
            uint u_result = parseUInt32(value);
            if (u_result > ushort.MaxValue)
            {
                throw new XBNumberFormatException("The value of " + value + "cannot be converted to type: ushort");
            }
            return (ushort) u_result;
        }
		
		/// <summary>
		/// Maps each tab, newline and carriage return to one space without merging runs, so the
		/// length is unchanged; for example, "a\t\nb" becomes "a  b".
		/// </summary>
		public static System.String whitespaceReplace(System.String value)
		{
            int max = value.Length;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(max);
            for (int i = 0; i < max; i++)
            {
                char cur = value[i];
                if (cur == '\t' || cur == '\n' || cur == '\r')
                {
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(cur);
                }
            }
            return sb.ToString();
		}
		
		public static System.String whitespaceCollapse(System.String value)
		{
            // State 0 means no text has been kept yet, so leading white space is skipped. State 1
            // means the last kept character was not white space. State 2 means white space was
            // seen since then, and one space is written only when more text follows, so trailing
            // white space disappears. For example, "  a \t b  " becomes "a b".
            int state = 0;
            int max = value.Length;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(max);
            for (int i = 0; i < max; i++)
            {
                char cur = value[i];
                if (cur == ' ' || cur == '\t' || cur == '\n' || cur == '\r')
                {
                    if (state == 1)
                    {
                        state = 2;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    if (state == 2)
                    {
                        sb.Append(' ');
                    }
                    sb.Append(cur);
                    if (state == 0 || state == 2)
                    {
                        state = 1;
                    }
                }
            }
            return sb.ToString();
		}

        /// <summary>
        /// Counts significant fraction digits from the fixed-point text, for example 1.250 gives 2
        /// and 3 gives 0. Trimming zeros from an integer text such as "100" leaves no point, so it
        /// still gives 0.
        /// </summary>
        private static ushort countFractionDigits(decimal number, bool trimZeroEnd)
        {
            string strVal;
            if (trimZeroEnd) {
                strVal = number.ToString("0.############################", CultureInfo.InvariantCulture).TrimEnd('0');
            }
            else {
                strVal = number.ToString("0.############################", CultureInfo.InvariantCulture);
            }
            String[] decimalComps = (strVal.Split('.'));
            if (decimalComps.Length == 1) return 0;

            ushort ntail = 0;
            for (short p = (short)(decimalComps[1].Length - 1); p >= 0; p--)
            {
                if (decimalComps[1][p] != '0') break;
                ntail++;
            }
            return (ushort)(decimalComps[1].Length - ntail);
        }

        /// <summary>
        /// Counts the digits of the value, e.g. 0.050 gives 1 and 12300 gives 5: leading zeros,
        /// trailing fraction zeros, the sign and the point are not digits.
        /// </summary>
        private static int countTotalDigits(decimal number)
        {
            String strVal = number.ToString("0.############################", CultureInfo.InvariantCulture);
            return strVal.Replace("-", "").Replace(".", "").TrimStart('0').Length;
        }
	}
}
