using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// Base type for the violations of a facet constraint (enumeration, length, digits, range).
	/// </summary>
	[Serializable]
	public class XBConsVioException : XBValidationException
	{
		public XBConsVioException(System.String message):base(message)
		{
		}
	}
}
