/*
 * Tests for XBSimpleType conversions between XML Schema lexical forms and .NET values. They cover
 * decimal formatting with and without facets, and totalDigits and fractionDigits checks. They also
 * cover boolean literals, double and single special values, and whitespace normalization.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class SimpleValueTests
	{
		[Fact]
		public void formatDecimalKeepsIntegerZerosAndDropsTrailingFractionZeros()
		{
			Assert.Equal("100", XBSimpleType.formatDecimal(100m));
			Assert.Equal("12.5", XBSimpleType.formatDecimal(12.50m));
			// With no facets, all 28 fraction digits of the value are kept.
			Assert.Equal("0.1234567890123456789012345678", XBSimpleType.formatDecimal(0.1234567890123456789012345678m));
			// The same 28-digit fraction breaks a fractionDigits limit of 27, while -1 leaves
			// totalDigits unchecked.
			Assert.Throws<XBFractionDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("0.1234567890123456789012345678", -1, 27));
		}

		[Fact]
		public void formatDecimalWithFacetsRoundsPadsAndSigns()
		{
			// As these cases use them, the arguments are total digits, maximum fraction digits,
			// minimum fraction digits, minimum integer digits, a leading plus and a forced decimal
			// point; -1 turns a limit off. Here 3.14159 limited to 3 fraction digits gives 3.142.
			Assert.Equal("3.142", XBSimpleType.formatDecimal(3.14159m, -1, 3, 0, 1, false, false, true));
			// Trailing zeros are dropped only down to the minimum of one fraction digit, giving
			// 5.0.
			Assert.Equal("5.0", XBSimpleType.formatDecimal(5.000m, -1, 3, 1, 1, false, false, true));
			// A minimum of three integer digits pads -5 with zeros after the sign.
			Assert.Equal("-005", XBSimpleType.formatDecimal(-5m, -1, 0, 0, 3, false, false, true));
			Assert.Equal("+3.14", XBSimpleType.formatDecimal(3.14159m, -1, 2, 0, 1, true, false, true));
			Assert.Equal("1.5", XBSimpleType.formatDecimal(1.5m, -1, -1, -1, 1, false, false, true));
			Assert.Equal("12.25", XBSimpleType.formatDecimal(12.25m, -1, 4, 1, 1, false, false, true));
			// With a minimum of zero integer digits, zero itself still prints as 0.
			Assert.Equal("0", XBSimpleType.formatDecimal(0m, -1, -1, -1, 0, false, false, true));
			// The forced decimal point is written even when there are no fraction digits.
			Assert.Equal("0.", XBSimpleType.formatDecimal(0m, -1, 0, -1, 0, false, true, true));
			// 0.25 with no fraction digits allowed becomes 0.
			Assert.Equal("0", XBSimpleType.formatDecimal(0.25m, -1, 0, -1, 0, false, false, true));
			// With a minimum of zero integer digits, the leading zero before the point is dropped.
			Assert.Equal(".5", XBSimpleType.formatDecimal(0.5m, -1, -1, -1, 0, false, false, true));
			Assert.Equal("-.5", XBSimpleType.formatDecimal(-0.5m, -1, 1, -1, 0, false, false, true));
		}

		[Fact]
		public void totalDigitsCountsTheValuesDigitsButNotLeadingOrTrailingZeros()
		{
			// 0.05 passes a totalDigits of 1, so leading zeros are not counted.
			Assert.Equal(0.05m, XBSimpleType.parseDecimalAndValidate("0.05", 1, -1));
			Assert.Equal("0.5", XBSimpleType.formatDecimal(0.5m, 1, -1, -1, 1, false, false, true));
			// 12300 needs five digits, more than the limit of 4, so formatting throws just as
			// parsing does.
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.formatDecimal(12300m, 4, 2, -1, 1, false, false, true));
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("12345", 4, -1));
			// Trailing zeros of the integer part count: 12300 is five digits.
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("12300", 4, -1));
			// All 28 fraction digits count against a totalDigits limit of 27.
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("0.1234567890123456789012345678", 27, -1));
			Assert.Equal(-12.3m, XBSimpleType.parseDecimalAndValidate("-12.3", 3, -1));
			Assert.Equal(123.45m, XBSimpleType.parseDecimalAndValidate("123.45", 5, -1));
			// The trailing fraction zero of 1.50 is not counted, so a limit of 2 is enough, and
			// the value parses as 1.5.
			Assert.Equal(1.5m, XBSimpleType.parseDecimalAndValidate("1.50", 2, -1));
		}

		[Fact]
		public void booleanTakesTheFourSchemaLiterals()
		{
			Assert.True(XBSimpleType.parseBoolean("true"));
			Assert.True(XBSimpleType.parseBoolean("1"));
			Assert.False(XBSimpleType.parseBoolean("false"));
			Assert.False(XBSimpleType.parseBoolean("0"));
			// Only true, false, 1 and 0 are accepted; yes is a validation error.
			Assert.Throws<XBValidationException>(() => XBSimpleType.parseBoolean("yes"));
		}

		[Fact]
		public void doubleAndSingleTakeSchemaForms()
		{
			Assert.Equal(1.5, XBSimpleType.parseDouble("1.5"));
			Assert.Equal(-2000.0, XBSimpleType.parseDouble("-2E3"));
			// Infinities use the schema spellings INF and -INF; the spelling Infinity is rejected.
			Assert.Equal(Double.PositiveInfinity, XBSimpleType.parseDouble("INF"));
			Assert.Equal(Double.NegativeInfinity, XBSimpleType.parseDouble("-INF"));
			Assert.True(Double.IsNaN(XBSimpleType.parseDouble("NaN")));
			// -0 parses to positive zero, since the result is not negative.
			Assert.False(Double.IsNegative(XBSimpleType.parseDouble("-0")));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseDouble("Infinity"));

			Assert.Equal(0.25f, XBSimpleType.parseSingle(".25"));
			Assert.Equal(1.0e3f, XBSimpleType.parseSingle("1e+3"));
			Assert.Equal(Single.PositiveInfinity, XBSimpleType.parseSingle("INF"));
			Assert.Equal(Single.NegativeInfinity, XBSimpleType.parseSingle("-INF"));
			Assert.True(Single.IsNaN(XBSimpleType.parseSingle("NaN")));
			Assert.False(Single.IsNegative(XBSimpleType.parseSingle("-0.0")));
			// A comma is not accepted as a decimal separator.
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseSingle("1,5"));
		}

		[Fact]
		public void decimalRefusesExponentNotation()
		{
			Assert.Equal(-1.25m, XBSimpleType.parseDecimal("-1.25"));
			// Unlike double, decimal has no exponent form, so 1E5 fails.
			Assert.Throws<XBValidationException>(() => XBSimpleType.parseDecimal("1E5"));
		}

		[Fact]
		public void whitespaceIsReplacedOrCollapsed()
		{
			// Replace turns each tab, newline and carriage return into one space and keeps the
			// length. Collapse also merges runs of spaces and trims both ends.
			Assert.Equal(" a  b c ", XBSimpleType.whitespaceReplace("\ta \nb\rc "));
			Assert.Equal("a b c", XBSimpleType.whitespaceCollapse(" \ta \n b\r\rc  "));
		}
	}
}
