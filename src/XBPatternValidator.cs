/*
 * Checks a string against a list of regular expressions. It passes when any one of them matches
 * the whole string, and then hands the string on to an optional nested validator, which may throw
 * in turn.
 */
using System;
using System.Collections;

namespace com.garlabex.xbinder.runtime
{

    using System.Text.RegularExpressions;
	
	public class XBPatternValidator
	{
        internal XBPatternValidator nestedValidator;
		internal System.Collections.Generic.IList<System.Text.RegularExpressions.Regex> patterns = new System.Collections.Generic.List<System.Text.RegularExpressions.Regex>();
		
		public XBPatternValidator()
		{
        }
		
		public XBPatternValidator(XBPatternValidator nestedValidator)
		{
            this.nestedValidator = nestedValidator;
		}
		
		public virtual void addPattern(System.String pattern)
		{
            // Wrapping the pattern in ^( )$ makes it match the entire text rather than a
            // substring, and the group keeps an alternation such as a|b inside both anchors.
            patterns.Add(new Regex("^(" + pattern + ")$"));
		}
		
		public virtual void  validate(System.String text)
		{
			for (int i = 0; i < patterns.Count; i++)
			{
				System.Text.RegularExpressions.Regex re = patterns[i];
				if (re.IsMatch(text))
				{
					if (nestedValidator != null)
						nestedValidator.validate(text);
					return ;
				}
			}
			// Also reached when no pattern was ever added, so an empty validator rejects every
			// string.
			throw new XBPatternViolation("String \"" + text + "\" does not match defined pattern(s)");
		}
	}
}
