using System;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// Names and markup shared by the encoder and the namespace contexts.
	/// </summary>
	public class XBConst
	{
		/// <summary>
		/// Base of generated prefixes: ns, then ns2, ns3 and so on.
		/// </summary>
		public const String DEFAULT_NS_PREFIX_NAME = "ns";
		public const String DEFAULT_CHARSET_NAME = "UTF-8";
		public const String NEW_LINE = "\n";

		/// <summary>
		/// Local name, namespace and prefix of the xsi:type attribute.
		/// </summary>
		public const String XSI_TYPE = "type";
		public const String XML_SCHEMA_NS_URI = "http://www.w3.org/2001/XMLSchema-instance";
		public const String XML_SCHEMA_NS_PREFIX = "xsi";

		/// <summary>
		/// The XML declaration is written as the prefix, the charset name and the suffix.
		/// </summary>
		public const String XML_DECL_PREFIX = "<?xml version=\"1.0\" encoding=\"";
		public const String XML_DECL_SUFFIX = "\"?>";

		public const String AMP_PREDEF_ENTITY_SYMBOL = "&amp;";
		public const String LT_PREDEF_ENTITY_SYMBOL = "&lt;";
		public const String GT_PREDEF_ENTITY_SYMBOL = "&gt;";
		public const String QUOT_PREDEF_ENTITY_SYMBOL = "&quot;";
		public const String CARRIAGE_RETURN_CHAR_ENTITY = "&#xD;";
		public const String LINE_FEED_CHAR_ENTITY = "&#xA;";
		public const String TAB_CHAR_ENTITY = "&#x9;";

		/// <summary>
		/// The xml prefix and its URI, bound by definition.
		/// </summary>
		public const String XML_URI_PREFIX = "xml";
		public const String XML_URI = "http://www.w3.org/XML/1998/namespace";

		/// <summary>
		/// Start of a default namespace declaration; the URI and the closing quote follow.
		/// </summary>
		public const String DEFAULT_NS_PREFIX = "xmlns=\"";
	}
}
