/*
 * Validation error naming the element, written as {namespace}local when the namespace is
 * non-empty.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	public class XBUnexpectedElementException : XBValidationException
	{
		public XBUnexpectedElementException(System.String ns, System.String name):base(XBQualifiedName.toString(ns, name))
		{
		}
	}
}
