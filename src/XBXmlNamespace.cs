using System;

namespace com.garlabex.xbinder.runtime
{


	/// <summary>
	/// Class used to group XBAttribute objects
	/// </summary>

	public class XBXmlNamespace
	{
		internal String prefix;
		internal String uri;

		public XBXmlNamespace(String prefix, String uri)
		{
			// Null is stored as the empty string, so Prefix and URI are never null and the encoder
			// can call Length on them directly.
			this.prefix = prefix == null ? string.Empty : prefix;
			this.uri = uri == null ? string.Empty : uri;
		}

		/// <summary>
		/// Returns the namespace prefix.
		/// 
		/// </summary>
		public virtual String Prefix
		{
			get
			{
				return prefix;
			}
		}

		/// <summary>
		/// Returns the namespace URI.
		/// 
		/// </summary>
		public virtual String URI
		{
			get
			{
				return uri;
			}
		}

		/// <summary>
		/// Ordinal comparison; a null argument returns false.
		/// </summary>
		public virtual bool isPrefixEqual(String prefix)
		{
			return this.prefix.Equals(prefix);
		}

		public virtual bool isURIEqual(String uri)
		{
			return this.uri.Equals(uri);
		}

	}
}
