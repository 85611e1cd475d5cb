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
		}

		[Fact]
		public void formatDecimalWithFacetsRoundsPadsAndSigns()
		{
			Assert.Equal("3.142", XBSimpleType.formatDecimal(3.14159m, -1, 3, 0, 1, false, false, true));
			Assert.Equal("5.0", XBSimpleType.formatDecimal(5.000m, -1, 3, 1, 1, false, false, true));
			Assert.Equal("-005", XBSimpleType.formatDecimal(-5m, -1, 0, 0, 3, false, false, true));
			Assert.Equal("+3.14", XBSimpleType.formatDecimal(3.14159m, -1, 2, 0, 1, true, false, true));
		}

		[Fact]
		public void totalDigitsCountsEveryDigitButNotSignOrPoint()
		{
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("12345", 4, -1));
			Assert.Throws<XBTotalDigitsVioException>(() => XBSimpleType.parseDecimalAndValidate("12300", 4, -1));
			Assert.Equal(-12.3m, XBSimpleType.parseDecimalAndValidate("-12.3", 3, -1));
			Assert.Equal(123.45m, XBSimpleType.parseDecimalAndValidate("123.45", 5, -1));
			Assert.Equal(1.5m, XBSimpleType.parseDecimalAndValidate("1.50", 2, -1));
		}
	}
}
