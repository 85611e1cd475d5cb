using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// An attribute buffered by XBXmlEncoder until its start tag is written. Prefix holds the
	/// preferred prefix until assignNamespacePrefixes replaces it with the one bound in the
	/// document.
	/// </summary>
	public abstract class XBAttributeBase
	{
		private String name;
		private String nsUri;
		private String prefix;

		protected XBAttributeBase(String name, String nsUri, String prefix)
		{
			this.name = name;
			this.nsUri = nsUri;
			this.prefix = prefix;
		}

		public virtual String Name
		{
			get
			{
				return name;
			}
		}

		public virtual String NsUri
		{
			get
			{
				return nsUri;
			}
		}

		public virtual String Prefix
		{
			get
			{
				return prefix;
			}
		}

		public abstract String Value
		{
			get;
		}

		/// <summary>
		/// The default namespace never applies to an attribute, and an attribute in no namespace
		/// gets no prefix.
		/// </summary>
		public virtual void assignNamespacePrefixes(XBNamespaceResolver resolver)
		{
			prefix = resolver.getPrefix(nsUri, prefix, false);
		}
	}
}
