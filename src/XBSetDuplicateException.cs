/*
 * Validation error whose message is just the given name.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	public class XBSetDuplicateException : XBValidationException
	{
		public XBSetDuplicateException(System.String name):base(name)
		{
		}
	}
}
