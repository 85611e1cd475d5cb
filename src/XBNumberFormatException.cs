/*
 * Exception for text that cannot be read as a number; each of its four constructors only forwards
 * a message or cause to XBValidationException.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable] public class XBNumberFormatException : XBValidationException
	{
		public XBNumberFormatException(System.String message):base(message)
		{
		}
		
		public XBNumberFormatException(System.String message, System.Exception cause):base(message, cause)
		{
		}
		
		public XBNumberFormatException(System.Exception cause):base(cause)
		{
		}

		public XBNumberFormatException():base()
		{
		}
	}
}
