/*
 * Constraint violation for a number with more digits than allowed. Each overload puts the value
 * into the message, and XBSimpleType throws the decimal one.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable]
	public class XBTotalDigitsVioException : XBConsVioException
	{
		public XBTotalDigitsVioException(int value):base("Value " + value + " does not meet the total digit constraint")
		{
		}
		
		public XBTotalDigitsVioException(long value):base("Value " + value + " does not meet the total digit constraint")
		{
		}
		
		public XBTotalDigitsVioException(decimal value):base("Value " + value + " does not meet the total digit constraint")
		{
		}
	}
}
