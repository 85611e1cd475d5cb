using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable]
	public class XBTotalDigitsVioException : XBConsVioException
	{
		/// <summary>
		/// Raised when a value has more digits than the totalDigits facet allows.
		/// </summary>
		public XBTotalDigitsVioException(int value_Renamed):base("Value " + value_Renamed + " does not meet the total digit constraint")
		{
		}
		
		public XBTotalDigitsVioException(long value_Renamed):base("Value " + value_Renamed + " does not meet the total digit constraint")
		{
		}
		
		public XBTotalDigitsVioException(decimal value_Renamed):base("Value " + value_Renamed + " does not meet the total digit constraint")
		{
		}
	}
}
