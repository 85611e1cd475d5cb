using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// An attribute with a plain text value.
	/// </summary>
	public class XBAttribute : XBAttributeBase
	{
		private String value_Renamed;

		public XBAttribute(String name, String nsUri, String prefix, String value_Renamed)
			: base(name, nsUri, prefix)
		{
			this.value_Renamed = value_Renamed;
		}

		public override String Value
		{
			get
			{
				return value_Renamed;
			}
		}
	}
}
