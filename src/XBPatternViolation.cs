/*
 * Exception raised by XBPatternValidator when text matches none of its patterns; its constructors
 * only forward a message or cause to XBValidationException.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable]
    public class XBPatternViolation : XBValidationException
	{
		public XBPatternViolation(System.String message):base(message)
		{
		}
		
		public XBPatternViolation(System.String message, System.Exception cause):base(message, cause)
		{
		}
		
		public XBPatternViolation(System.Exception cause):base(cause)
		{
		}

		public XBPatternViolation():base()
		{
		}
	}
}
