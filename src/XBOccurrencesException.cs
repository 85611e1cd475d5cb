/*
 * Validation error for a wrong count of values, whose message reads as a missing value when the
 * count is zero and otherwise states the count.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	public class XBOccurrencesException : XBValidationException
	{
		public XBOccurrencesException(int actual):base((actual == 0)?"Missing required value":"Too many values: " + actual)
		{
		}
		
		public XBOccurrencesException(int actual, System.String name):base((actual == 0)?("Missing element " + name):(name + " occurred " + actual))
		{
		}
	}
}
