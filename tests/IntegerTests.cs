/*
 * Tests the XBSimpleType integer parsers at the exact ends of each type's range, one past each
 * end, and on malformed text, all of which must throw XBNumberFormatException.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class IntegerTests
	{
		[Fact]
		public void signedTypesTakeTheirWholeRangeAndNoMore()
		{
			Assert.Equal(Int32.MaxValue, XBSimpleType.parseInt32("2147483647"));
			Assert.Equal(Int32.MinValue, XBSimpleType.parseInt32("-2147483648"));
			// One past MaxValue or MinValue is refused, not wrapped.
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt32("2147483648"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt32("-2147483649"));

			// A leading plus sign is accepted.
			Assert.Equal(Int64.MaxValue, XBSimpleType.parseInt64("+9223372036854775807"));
			Assert.Equal(Int64.MinValue, XBSimpleType.parseInt64("-9223372036854775808"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt64("9223372036854775808"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt64("-9223372036854775809"));
		}

		[Fact]
		public void unsignedTypesTakeTheirMaxAndRefuseAMinus()
		{
			Assert.Equal(UInt32.MaxValue, XBSimpleType.parseUInt32("4294967295"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt32("4294967296"));
			// "-0" is refused for unsigned types even though its value is zero.
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt32("-0"));

			Assert.Equal(UInt64.MaxValue, XBSimpleType.parseUInt64("18446744073709551615"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt64("18446744073709551616"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt64("-0"));
		}

		[Fact]
		public void narrowTypesCheckTheirRange()
		{
			// Each narrow type accepts its own limit and refuses the next value.
			Assert.Equal(Int16.MinValue, XBSimpleType.parseInt16("-32768"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt16("32768"));
			Assert.Equal(UInt16.MaxValue, XBSimpleType.parseUInt16("65535"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt16("65536"));
			Assert.Equal(SByte.MinValue, XBSimpleType.parseSByte("-128"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseSByte("128"));
			Assert.Equal(Byte.MaxValue, XBSimpleType.parseByte("255"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseByte("256"));
		}

		[Fact]
		public void emptyTextAndNonDigitsAreRefused()
		{
			// Empty text, an inner space and letters mixed with digits are all refused.
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt32(""));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt32("1 2"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseInt64("x"));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt32(""));
			Assert.Throws<XBNumberFormatException>(() => XBSimpleType.parseUInt64("1a"));
		}
	}
}
