using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// An attribute whose value is a qualified name, such as xsi:type. The value's prefix is
	/// bound along with the attribute's own.
	/// </summary>
	public class XBAttributeQName : XBAttributeBase
	{
		private XBQualifiedName qname;
		/// <summary>
		/// Empty until assignNamespacePrefixes binds the namespace of the value.
		/// </summary>
		private String valuePrefix = string.Empty;

		public XBAttributeQName(String name, String nsUri, String prefix, XBQualifiedName qname)
			: base(name, nsUri, prefix)
		{
			this.qname = qname;
		}

		/// <summary>
		/// The name as prefix:local, or just local when the prefix is empty.
		/// </summary>
		public override String Value
		{
			get
			{
				if (valuePrefix.Length == 0)
				{
					return qname.LocalName;
				}
				return valuePrefix + ":" + qname.LocalName;
			}
		}

		/// <summary>
		/// Unlike the attribute's own name, the value may use the default namespace.
		/// </summary>
		public override void assignNamespacePrefixes(XBNamespaceResolver resolver)
		{
			base.assignNamespacePrefixes(resolver);
			valuePrefix = resolver.getPrefix(qname.NamespaceURI, qname.Prefix, true);
		}
	}
}
