using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class DurationTests
	{
		[Fact]
		public void parseXmlWrapsTheCauseOfBadText()
		{
			XBValidationException e = Assert.Throws<XBValidationException>(() => XBDurationHelper.parseXML("X1"));
			Assert.NotNull(e.InnerException);
			Assert.Equal(e.InnerException.Message, e.Message);
		}
	}
}
