/*
 * Constraint-violation exception whose message reports that the given length breaks the length
 * constraint.
 */
namespace com.garlabex.xbinder.runtime
{
	using System;
	
	using String = System.String;
	
	[Serializable]
	public class XBLengthVioException : XBConsVioException
	{
	  public XBLengthVioException(int length) : base("Length: " + length.ToString() + " does not conform to length constraint")
	  {
	  }
	}
}
