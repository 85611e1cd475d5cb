namespace com.garlabex.xbinder.runtime
{
	using System;
	
	using String = System.String;
	
	//
	// DESCRIPTION:
	//	Runtime class thrown to indicate that a validation error has occured
	//	during an operation by the runtime library.  The operation may not
	//	have be finished by the time this exception is thrown.  To get a
	//	textual description regarding the exception the Message property
	//	should be used.
	
	[Serializable]
	public class XBInvalidLengthException : XBValidationException
	{
		/// <summary>
		/// The only constructor uses a fixed message with no field name or length.
		/// </summary>
		public XBInvalidLengthException() : base("Invalid Length in Field")
		{
		}
	}
}
