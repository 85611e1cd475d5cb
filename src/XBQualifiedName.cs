/*
 * Extends XmlQualifiedName with a settable prefix and adds static helpers. These compare a name
 * with a namespace and local name, find a name in an array, and render a name as {namespace}local.
 * The prefix is kept apart from the base namespace and name and plays no part in comparisons.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	public class XBQualifiedName : System.Xml.XmlQualifiedName
	{
		public string NamespaceURI
		{
			get
			{
				return base.Namespace;
			}
			
			set
			{
			}

		}
		public string LocalName
		{
			get
			{
				return base.Name;
			}
			
			set
			{
			}

		}
		public string Prefix
		{
			get
			{
				return prefix;
			}
			
			set
			{
				prefix = value;
			}

		}

        private string prefix;

		public XBQualifiedName():base()
		{
		}

		public XBQualifiedName(System.String localName):base(localName){}

		/// <summary>
		/// The base constructor takes the local name first, so the two arguments are swapped here.
		/// </summary>
		public XBQualifiedName(System.String URI, System.String localName):base(localName, URI){}

		public XBQualifiedName(System.String URI, System.String localName, System.String prefix):base(localName, URI)
		{
			this.prefix = prefix;
		}
		
		/// <summary>
		/// The local name is compared first. A null URI is treated as the empty string, so it
		/// matches only a name without a namespace, since XmlQualifiedName stores a missing
		/// namespace as empty.
		/// </summary>
		public static bool namesMatch(XBQualifiedName qName, System.String URI, System.String localName)
		{
			if (!localName.Equals(qName.Name))
				return false;
			return qName.NamespaceURI.Equals((URI == null)?System.String.Empty:URI);
		}
		
		public  bool equals(XBQualifiedName qName)
		{
			return namesMatch(this, qName.NamespaceURI, qName.Name);
		}
		
		/// <summary>
		/// Returns the index of the first match, or -1 when nothing matches or the array is empty.
		/// </summary>
		public static int searchArray(XBQualifiedName[] names, System.String namespaceURI, System.String localName)
		{
			for (int i = 0; i < names.Length; i++)
			{
				if (XBQualifiedName.namesMatch(names[i], namespaceURI, localName))
					return i;
			}
			return - 1;
		}
		
		/// <summary>
		/// A null or empty namespace gives the bare local name; otherwise, for example, "urn:a" and
		/// "x" give "{urn:a}x".
		/// </summary>
		public static System.String toString(System.String namespaceURI, System.String localName)
		{
			if (namespaceURI == null || namespaceURI.Length == 0)
				return localName;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append('{');
			sb.Append(namespaceURI);
			sb.Append('}');
			sb.Append(localName);
			return sb.ToString();
		}
	}
}
