/*
 * Constraint-violation exception that passes its string argument unchanged to its base.
 */
namespace com.garlabex.xbinder.runtime
{
	using System;
	
	[Serializable]
	public class XBEnumException : XBConsVioException
	{
	  public XBEnumException(string value) : base(value)
	  {
	  }
	}
}
