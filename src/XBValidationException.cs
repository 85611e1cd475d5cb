/*
 * Parent of the pattern, number-format and occurrence errors above. Its parameterless constructor
 * is protected internal, so only subclasses or code in this assembly can call it.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	[Serializable]
	public class XBValidationException : XBException
	{
		public XBValidationException(System.String message):base(message)
		{
		}
		
		public XBValidationException(System.String message, System.Exception cause):base(message, cause)
		{
		}
		
		public XBValidationException(System.Exception cause):base(cause)
		{
		}
		
		protected internal XBValidationException():base()
		{
		}
	}
}
