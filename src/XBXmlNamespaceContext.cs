using System;
using System.Collections.Generic;
using System.Text;

namespace com.garlabex.xbinder.runtime
{


	/// <summary>
	/// Class to represent namespace binding information.
	/// </summary>

	public class XBXmlNamespaceContext
	{
		private IDictionary<String, String> prefixToUri = new Dictionary<String, String>();
		private IDictionary<String, List<String>> uriToPrefixes = new Dictionary<String, List<String>>();

		public XBXmlNamespaceContext()
		{
			// The empty prefix starts bound to the empty URI, so a default namespace lookup always
			// succeeds.
			prefixToUri[string.Empty] = string.Empty;
		}

		/// <summary>
		/// Replaces the current binding without keeping a history, and returns the previous URI or
		/// empty. Binding a non-empty prefix to an empty URI throws.
		/// </summary>
		public virtual String addNamespace(String namespaceURI, String prefix)
		{
			if (prefix != string.Empty)
			{
				/* Add mapping from URI -> prefix */
				if (namespaceURI == string.Empty)
				{
					throw new XBException("Attempting to bind a prefix to an empty URI");
				}
				List<String> prefixes;
				uriToPrefixes.TryGetValue(namespaceURI, out prefixes);
				if (prefixes == null)
				{
					prefixes = new List<String>();
					uriToPrefixes[namespaceURI] = prefixes;
				}
				prefixes.Add(prefix);
			}

			/* Remove mapping from old prefix -> URI */
			String oldURI;
			prefixToUri.TryGetValue(prefix, out oldURI);
			prefixToUri[prefix] = namespaceURI;
			if (oldURI == null)
			{
				return string.Empty;
			}
			if (prefix != string.Empty)
			{
				// The old URI keeps its list entry, now without this prefix. Old and new lists are
				// only touched for non-default prefixes.
				List<String> prefixes = uriToPrefixes[oldURI];
				prefixes.Remove(prefix);
			}
			return oldURI;
		}

		/// <summary>
		/// Binds the default prefix name to the namespace URI unless it is taken.  In such a case
		/// the name followed by 2, 3, 4,... is tried </summary>
		/// <param name="namespaceURI">
		///          - The namespace URI to bind the prefix to. </param>
		/// 
		/// <returns> Returns the bound prefix. </returns>
		public virtual String addUniquePrefix(String namespaceURI)
		{
			if (!prefixToUri.ContainsKey(XBConst.DEFAULT_NS_PREFIX_NAME))
			{
				addNamespace(namespaceURI, XBConst.DEFAULT_NS_PREFIX_NAME);
				return XBConst.DEFAULT_NS_PREFIX_NAME;
			}
			StringBuilder prefix = new StringBuilder(XBConst.DEFAULT_NS_PREFIX_NAME);
			// Tries the base name followed by 2, 3, and so on. For example, if the base name and
			// its "2" form are taken, the base name followed by "3" is returned.
			for (uint i = 2; i <= int.MaxValue; i++)
			{
				prefix.Remove(XBConst.DEFAULT_NS_PREFIX_NAME.Length, prefix.Length - XBConst.DEFAULT_NS_PREFIX_NAME.Length);
				prefix.Append(i);
				String tryThis = prefix.ToString();
				if (!prefixToUri.ContainsKey(tryThis))
				{
					addNamespace(namespaceURI, tryThis);
					return tryThis;
				}
			}
			/* should never happen */
			return null;
		}

		public virtual String getDefaultNamespaceURI()
		{
			return getNamespaceURI(string.Empty);
		}

		public virtual String getExistingPrefix(String namespaceURI)
		{
			List<String> prefixes;
			uriToPrefixes.TryGetValue(namespaceURI, out prefixes);
			if (prefixes == null || prefixes.Count == 0)
			{
				return null;
			}
			// Sorted ordinal-style each time, so the lexicographically smallest prefix wins
			// whatever order they were bound in.
			prefixes.Sort();
			return prefixes[0];
		}

		public virtual String getNamespaceURI(String prefix)
		{
			String uri;
			prefixToUri.TryGetValue(prefix, out uri);
			if (uri == null)
			{
				return string.Empty;
			}
			return uri;
		}

		/// <summary>
		/// Unlike getExistingPrefix, this binds a generated prefix when none exists, so a lookup
		/// can change the context.
		/// </summary>
		public virtual String getPrefix(String namespaceURI)
		{
			List<String> prefixes;
			uriToPrefixes.TryGetValue(namespaceURI, out prefixes);
			if (prefixes == null || prefixes.Count == 0)
			{
				return addUniquePrefix(namespaceURI);
			}
			prefixes.Sort();
			return prefixes[0];
		}

		public virtual bool isDefaultNamespaceURI(String namespaceURI)
		{
			// Safe to index, because the constructor always binds the empty prefix.
			String uri = prefixToUri[string.Empty];
			return uri == namespaceURI;
		}

		public virtual ICollection<string> prefixes()
		{
			return prefixToUri.Keys;
		}

	}

}
