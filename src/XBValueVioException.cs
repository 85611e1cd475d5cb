/*
 * Constraint violation for a value outside its allowed range. The numeric overloads put the number
 * into the message through string concatenation, which uses the current culture. The object
 * overload calls ToString on the value, so it needs a non-null value.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable]
	public class XBValueVioException : XBConsVioException
	{
		public XBValueVioException(int value):base("Value " + value + " does not meet the range constraint")
		{
		}
		
		public XBValueVioException(long value):base("Value " + value + " does not meet the range constraint")
		{
		}
		
		public XBValueVioException(float value):base("Value " + value + " does not meet the range constraint")
		{
		}
		
		public XBValueVioException(double value):base("Value " + value + " does not meet the range constraint")
		{
		}
		
		public XBValueVioException(System.Object value):base("Value " + value.ToString() + " does not meet the range constraint")
		{
		}
	}
}
