/*
 * Checks that text passes only when the whole string matches one of the validator's own patterns
 * and then also the nested validator's.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class PatternTests
	{
		[Fact]
		public void wholeTextMustMatchOnePatternThenTheNestedOne()
		{
			XBPatternValidator nested = new XBPatternValidator();
			nested.addPattern("[a-c].*");
			XBPatternValidator validator = new XBPatternValidator(nested);
			validator.addPattern("[0-9]+");
			validator.addPattern("[a-z]+");

			validator.validate("abc");
			// ab1 fails because [a-z]+ must cover the whole text; 123 passes the outer patterns
			// but the nested [a-c].* rejects it.
			Assert.Throws<XBPatternViolation>(() => validator.validate("ab1"));
			Assert.Throws<XBPatternViolation>(() => validator.validate("123"));
		}
	}
}
