/*
 * Tests XBDoubleFormat output: when an exponent is used, exponent padding and sign, fraction
 * padding, rounding carry, and the names of the special values.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class DoubleFormatTests
	{
		/// <summary>
		/// Fixes 'E' as the exponent symbol and passes the same flag to all four boolean
		/// parameters.
		/// </summary>
		private static XBDoubleFormat withExponent(int fractionMinDigits, int expMinValue, int expDigits, bool flags)
		{
			return new XBDoubleFormat(-1, -1, fractionMinDigits, -1, 1, 'E', expMinValue, 32767, expDigits, flags, flags, flags, flags);
		}

		[Fact]
		public void defaultFormatWritesSmallExponentsOut()
		{
			XBDoubleFormat format = new XBDoubleFormat();
			Assert.Equal("1234.5678", format.format(1234.5678));
			// The small value takes an exponent, while 1234.5678 is written out in full.
			Assert.Equal("1.23E-4", format.format(0.000123));
			Assert.Equal("-2.5", format.format(-2.5));
		}

		[Fact]
		public void exponentIsPaddedAndSigned()
		{
			// -1234.5 becomes mantissa 1.2345 with exponent 3, which is padded to two digits and
			// given a "+".
			Assert.Equal("-1.2345E+03", withExponent(0, -32768, 2, true).format(-1234.5));
		}

		[Fact]
		public void narrowedExponentRangeMovesDigitsIntoTheFraction()
		{
			// 1.5e-7 would need exponent -7, but the floor of -3 moves the extra digits into the
			// fraction: 0.00015 × 10^-3.
			Assert.Equal("0.00015E-3", withExponent(0, -3, -1, false).format(1.5e-7));
		}

		[Fact]
		public void fractionIsPaddedToItsMinimum()
		{
			Assert.Equal("1.250", withExponent(3, -32768, -1, false).format(1.25));
		}

		[Fact]
		public void carryAtTheIntegerLimitGoesToTheExponentOnlyWhereOneIsAllowed()
		{
			// 999.99 rounds up to 1000. With 'E' the carry goes into the exponent as 100E1; with
			// '0' it is written as 1000.
			Assert.Equal("100E1", new XBDoubleFormat(-1, 1, 0, 3, 1, 'E', -32768, 32767, 0, false, false, false, false).format(999.99));
			Assert.Equal("1000", new XBDoubleFormat(-1, 1, 0, 3, 1, '0', -32768, 32767, 0, false, false, false, false).format(999.99));
		}

		[Fact]
		public void noExponentSymbolWritesEveryDigitOut()
		{
			XBDoubleFormat format = new XBDoubleFormat(-1, -1, 0, -1, 1, '0', -32768, 32767, -1, false, false, false, false);
			Assert.Equal("150000000000000000000", format.format(1.5e20));
			Assert.Equal("0.000123", format.format(0.000123));
			// Even with an exponent digit count of 2, the '0' symbol still writes no exponent.
			Assert.Equal("0.000123", new XBDoubleFormat(-1, -1, 0, -1, 1, '0', -32768, 32767, 2, false, false, false, false).format(0.000123));
		}

		[Fact]
		public void specialValuesUseTheirSchemaNames()
		{
			XBDoubleFormat format = new XBDoubleFormat();
			Assert.Equal("INF", format.format(Double.PositiveInfinity));
			Assert.Equal("-INF", format.format(Double.NegativeInfinity));
			// Single.NaN widened to double is still NaN.
			Assert.Equal("NaN", format.format(Single.NaN));
		}

		[Fact]
		public void badExponentSymbolIsRefused()
		{
			Assert.Throws<ArgumentException>(() => new XBDoubleFormat(-1, -1, 0, -1, 1, 'x', -32768, 32767, -1, false, false, false, false));
		}
	}
}
