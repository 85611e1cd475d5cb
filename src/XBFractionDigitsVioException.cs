namespace com.garlabex.xbinder.runtime
{
	using System;
	
	// DESCRIPTION:
	// Represents a failure constraint violation for a fractionDigits constraint
	
	[Serializable]
	public class XBFractionDigitsVioException : XBConsVioException
	{
	  /// <summary>
	  /// Puts the decimal's text in quotes inside the message; culture-dependent separators come
	  /// from decimal.ToString().
	  /// </summary>
	  public XBFractionDigitsVioException(decimal value) : base("Number of fractiondigits in \"" + value.ToString() + "\" does not conform to fractionDigits constraint")
	  {
	  }
	}
}
