/*
 * Tests parsing, printing, ordering, equality and hashing of XBDuration values built from lexical
 * text.
 */
using System;
using System.Globalization;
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
			// The inner exception's message is carried up unchanged.
			Assert.Equal(e.InnerException.Message, e.Message);
		}

		private static XBDuration d(String text)
		{
			return XBDurationHelper.parseXML(text);
		}

		[Fact]
		public void secondsAreReadAndWrittenInAnyCulture()
		{
			CultureInfo before = CultureInfo.CurrentCulture;
			// de-DE uses a comma as the decimal separator, so "1.5" survives only if parsing and
			// printing do not use the current culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal("PT1.5S", d("PT1.5S").ToString());
			}
			finally
			{
				CultureInfo.CurrentCulture = before;
			}
		}

		[Fact]
		public void orderingTakesTheSignIntoAccount()
		{
			// The sign counts: -P2Y is less than both P1Y and -P1Y.
			Assert.False(d("-P2Y") > d("P1Y"));
			Assert.True(d("-P2Y") < d("P1Y"));
			Assert.True(d("-P2Y") < d("-P1Y"));
			Assert.True(d("-P1Y") > d("-P2Y"));
			Assert.True(d("PT2H") > d("PT90M"));
			// 30 days orders below one month.
			Assert.True(d("P30D") < d("P1M"));
		}

		[Fact]
		public void equalDurationsHashAlike()
		{
			// Equality and hash code follow the value, not the text: 60 minutes equals one hour.
			Assert.True(d("PT60M") == d("PT1H"));
			Assert.Equal(d("PT60M").GetHashCode(), d("PT1H").GetHashCode());
		}

		[Fact]
		public void nullAndOtherTypesAreNotEqual()
		{
			Assert.False(d("PT1H").Equals(null));
			Assert.False(d("PT1H").Equals("PT1H"));
		}

		[Fact]
		public void durationsPrintBackAsWritten()
		{
			// Each text prints back exactly, and a default duration prints as PT0S.
			foreach (String text in new[] { "P1Y2M3DT4H5M6S", "-P2Y", "PT0S" })
			{
				Assert.Equal(text, d(text).ToString());
			}
			Assert.Equal("PT0S", new XBDuration().ToString());
			// 2 years equals 24 months.
			Assert.True(d("P2Y") == d("P24M"));
		}
	}
}
