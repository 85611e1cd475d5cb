using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// Helpers for operations that C# has no operator for.
	/// </summary>
	public class SupportClass
	{
		/// <summary>
		/// Unsigned right shift: zeros are shifted in from the left whatever the sign.
		/// </summary>
		public static int URShift(int number, int bits)
		{
			return (int) ((uint) number >> bits);
		}
	}
}
