namespace com.garlabex.xbinder.runtime
{
	using System;
	
	// DESCRIPTION:
	// This class provides runtime support for parsing a timeduration type.
	
	public class XBDurationHelper
	{
	  public XBDurationHelper()  
	  {
	  }
	  
	  /// <summary>  Creates a new Duration instance using the value of text as the Duration input.
	  /// Equivalent with calling the XBDuration(string) constructor, except that
	  /// parse errors are reported as an XBValidationException.</summary>
	  /// <returns> Duration object with value of text.
	  /// </returns>
	  public static XBDuration parseXML(string text)  
	  {
		try
		{
		  // Any failure, including null or malformed text, reaches the caller as an
		  // XBValidationException wrapping the original.
		  return new XBDuration(text);
		}
		catch (System.Exception e)
		{
		  throw new XBValidationException(e);
		}
	  }
	}
}
