using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// An attribute with a plain text value.
	/// </summary>
	public class XBAttribute : XBAttributeBase
	{
		private String value;

		public XBAttribute(String name, String nsUri, String prefix, String value)
			: base(name, nsUri, prefix)
		{
			this.value = value;
		}

		public override String Value
		{
			get
			{
				return value;
			}
		}
	}
}
