using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// XML encoder class that provides methods for encoding XML fragments
	/// complete with appropriate namespace declarations.
	/// </summary>

	public class XBXmlEncoder : StreamWriter
	{
		/// <summary>
		/// Default indent value.
		/// </summary>
		public const int XMLINDENT = 3;

		/// <summary>
		/// State values are bit flags, but the encoder always assigns exactly one and compares with
		/// ==, so each check tests a single state. The initial value 1 marks "no document started
		/// yet".
		/// </summary>
		private static class STATE
		{
			public const int FLAG_DOC_START = 2;
			public const int FLAG_START_ELEMENT = 4;
			public const int FLAG_CONTENT = 8;
			public const int FLAG_END_ELEMENT = 16;
		}

		/// <summary>
		/// One entry per open element, pushed once its start tag is written with content. It holds
		/// the qualified name for the end tag and the prefixes to pop when the element closes.
		/// </summary>
		private class StartElementState
		{
			public String name;
			/// <summary>
			/// Every prefix pushed onto the namespace context for this element must be recorded
			/// here; otherwise it stays bound after the element closes and leaks into siblings.
			/// </summary>
			public IList<String> prefixList = new List<String>();
		}

		/// <summary>
		/// Namespace resolver that calls back into the encoder
		/// instance to get the prefix (because the default prefix 
		/// resolution rules differ slightly when encoding the name
		/// of an element).
		/// </summary>
		private class XBXMLNamespaceResolver : XBNamespaceResolver
		{
			private XBXmlEncoder serializer;

			public XBXMLNamespaceResolver(XBXmlEncoder serializer)
			{
				this.Serializer = serializer;
			}

			private XBXmlEncoder Serializer
			{
				get
				{
					return serializer;
				}
				set
				{
					serializer = value;
				}
			}

			/// <summary>
			/// Forwards to the encoder so that attribute prefixes land in the current element's
			/// prefix list and its pending xmlns declarations.
			/// </summary>
			public string getPrefix(string namespaceURI, string prefix, bool defaultNsIsApplicable)
			{
				return Serializer.AssignNamespacePrefix(namespaceURI,
					prefix, defaultNsIsApplicable);
			}
		}

		/// <summary>
		/// Comparer to sort attributes by namespace URI and name.
		/// </summary>
		private class XBAttributesSortComparer : IComparer<XBAttributeBase>
		{
			public int Compare(XBAttributeBase xmlAttributeBase1, XBAttributeBase xmlAttributeBase2)
			{
				// Ordinal ordering by URI and then local name gives canonical output a
				// deterministic attribute order.
				int result = String.CompareOrdinal(xmlAttributeBase1.NsUri, xmlAttributeBase2.NsUri);
				if (result != 0)
				{
					return result;
				}
				return String.CompareOrdinal(xmlAttributeBase1.Name, xmlAttributeBase2.Name);
			}
		}

		/// <summary>
		/// Comparator used for sorting
		/// the namespace.
		/// </summary>
		private class XBNamespacesSortComparer : IComparer<XBXmlNamespace>
		{
			public int Compare(XBXmlNamespace namespace1, XBXmlNamespace namespace2)
			{
				// Sorts by prefix in code-point order, so the default declaration (empty prefix)
				// always comes first in canonical output.
				return String.CompareOrdinal(namespace1.Prefix, namespace2.Prefix);
			}
		}

		private XBStack<StartElementState> Stack = new XBStack<StartElementState>();
		private List<XBAttributeBase> AttributeList = new List<XBAttributeBase>();
		private List<XBXmlNamespace> NamespaceList = new List<XBXmlNamespace>();
		private bool TargetNSEqualsDefaultNS;
		private bool UniqueAttrsEnabled;
		private bool CanonicalXML;
		private String ElementPrefix;
		private String ElementNamespaceUri;
		private String ElementName;
		private IList<String> AttrNames = new List< String>();
		private XBXmlNamespace[] DeclaredNamespaces;

		private XBXmlNamespaceContextImpl _XmlNamespaceContext = new XBXmlNamespaceContextImpl();
		private String CharsetName;
		private int Depth;
		private int IndentSize = XMLINDENT;
		private String CanonNL;
		private StartElementState ElementState;
		/// <summary>
		/// Must stay in step with STATE. Every public encode method checks this value before
		/// writing.
		/// </summary>
		private int State = 1; /* 1 = XMLDecl or init, 2 = StartDoc, 4 = StartElem, 8 = Content, 16 = EndElem */
		private XBNamespaceResolver nsResolver;


		/// <summary>
		/// Comparator used for sorting 
		/// </summary>
		private XBAttributesSortComparer attributesSortComparer = new XBAttributesSortComparer();

		private XBNamespacesSortComparer namespacesSortComparer = new XBNamespacesSortComparer();

		public XBXmlEncoder(Stream ostream) : this(ostream, XBConst.DEFAULT_CHARSET_NAME)
		{
		}

		/// <summary>
		/// Encoding.GetEncoding throws for an unknown charset name. The same name is later written
		/// into the XML declaration, so the two always agree.
		/// </summary>
		public XBXmlEncoder(Stream ostream, String charsetName)
			: base(ostream, Encoding.GetEncoding(charsetName))
		{
			this.init();
			CharsetName = charsetName;
			CanonNL = XBConst.NEW_LINE;
		}

		private void init()
		{
			nsResolver = new XBXMLNamespaceResolver(this);
		}

		/// <summary>
		/// Property to set the indent level used for pretty-printing 
		/// </summary>
		public virtual int Indent
		{
			set
			{
				this.IndentSize = value;
			}
		}

		/// <summary>
		/// Property to set the list of namespaces used to encode the XML 
		/// </summary>
		public virtual XBXmlNamespace[] Namespaces
		{
			set
			{
				this.DeclaredNamespaces = value;
			}
		}

		/// <summary>
		/// Set the list of namespaces used to encode the XML
		/// </summary>
		public virtual void setNamespaces(XBXmlNamespace[] nsArray)
		{
			Namespaces = nsArray;
		}

		/// <summary>
		/// Encodes an XML attribute. Verifies that an attribute for the XML element under consideration 
		/// has not been encoded previously.
		/// </summary>
		private void encodeAttr(XBAttributeBase b)
		{
			// Only active after enableUniqueAttrChecking. Names are compared as
			// namespace-qualified strings, so the same local name in two namespaces is not a
			// duplicate.
			if (UniqueAttrsEnabled)
			{
				String attributeName = XBQualifiedName.toString(b.NsUri, b.Name);

				bool alreadyExists = AttrNames.Contains(attributeName);
				if (alreadyExists)
				{
					throw new XBException("Duplicate attribute " + attributeName);
				}
				AttrNames.Add(attributeName);
			}
			AttributeList.Add(b);
		}

		/// <summary>
		/// Verifies that XML fragment represents one well-formed element with content.
		/// Element should not contain DTD declarations. This method is designed to be applicable for the 
		/// material from "anyElement" and "anyContent" tags. Such parts are not validated and may contain arbitrary
		/// element, text or document-related sections (for example, comments or processing instructions). 
		/// Extra spaces around root element must be ignored from analysis.
		/// <para>
		/// Method calculates namespace for the element by checking of xmlns:prefix, xmlns=default or globally declared namespace
		/// </para>
		/// <para>
		/// Throws exception if the fragment has no root element or contains extra data
		/// other than whitespace, comments or processing instructions after it.
		/// </para>
		/// </summary>
		/// <param name="xmlFragment">String xml fragment to check.
		/// </param>
		/// <returns> Namespace associated with the element
		/// </returns>
		public virtual String checkWellFormedElementAndContent(String xmlFragment)
		{
			try
			{
				// Fragment content closes any pending start tag first, so the fragment lands
				// inside it. The state is set to Content before parsing, so a parse failure still
				// leaves the tag closed.
				if (State == STATE.FLAG_START_ELEMENT)
				{
					writeStartElementTag(true);
				}
				State = STATE.FLAG_CONTENT;

				String nsUri;
				StringReader sr = new StringReader(xmlFragment);
				XmlTextReader reader = new XmlTextReader(sr);
				// Namespace processing is off, so xmlns attributes arrive as plain attributes and
				// prefixes are resolved by hand below. A null XmlResolver stops external entities
				// from being fetched.
				reader.Namespaces = false;
				reader.XmlResolver = null;

				// Single root element is a mandatory as a part of XML infoset
				reader.Read();
				if (!reader.IsStartElement())
				{
					throw new XBException("Root element with content is required. ");
				}

				// Prefix for root element
				String elementName = reader.Name;
				// An unprefixed root takes the default namespace from an xmlns attribute on the
				// fragment itself, or else from the encoder's current context.
				String prefix = getPrefix(elementName);
				// Documents that use the default namespace do not need a prefix
				if (prefix.Length == 0)
				{
					nsUri = reader.GetAttribute("xmlns", string.Empty);
					if (nsUri == null)
					{
						nsUri = _XmlNamespaceContext.getDefaultNamespaceURI();
					}
				}
				else
				{
					// Look for the correct namespace URI using the appropriate prefix
					String maybeNsUri = reader.GetAttribute("xmlns:" + prefix, string.Empty);
					// A prefix declared on the root itself wins. Otherwise it must already be
					// bound in the encoder's context, where an unbound prefix reads as empty.
					if (maybeNsUri == null)
					{
						nsUri = _XmlNamespaceContext.getNamespaceURI(prefix);
						if (nsUri == string.Empty)
						{
							throw new XBException("Unknown namespace prefix " + prefix);
						}
					}
					else
					{
						nsUri = maybeNsUri;
					}
				}

				// Consume root element and content, no matter how it looks
				XMLStreamHelper.skipToEndElement(reader);
				reader.Read();

				// There should be no other content
				if (!reader.EOF)
				{
					// Trailing whitespace, comments and processing instructions are allowed after
					// the root. Any other node, such as text or a second root, is rejected.
					XmlNodeType nodeType = reader.NodeType;
					// ignore these nodes
					while (nodeType == XmlNodeType.Whitespace || nodeType == XmlNodeType.ProcessingInstruction || nodeType == XmlNodeType.Comment)
					{
						reader.Read();
						nodeType = reader.NodeType;
					}

					if (!reader.EOF)
					{
						throw new XBException("Extra data inside root element (and this data is not a comment or a processing instruction) " + reader.Depth);
					}
				}
				return nsUri;
			}
			catch (XmlException xmlException)
			{
				throw new XBException(xmlException);
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// Returns the prefix bound to the namespace, declaring a new one if needed.
		/// </summary>
		private String AssignNamespacePrefix(String namespaceUri, String preferredPrefix, bool defaultNsIsApplicable)
		{
			// Documents that use the default namespace do not need a prefix
			if (namespaceUri.Length == 0)
			{
				return string.Empty;
			}

			// Favor default namespace if it matches the namespace on
			// the element and only if we're not making this a prefixed 
			// attribute.
			if (defaultNsIsApplicable && _XmlNamespaceContext.getDefaultNamespaceURI() == namespaceUri)
			{
				return string.Empty;
			}

			String prefix = _XmlNamespaceContext.getExistingPrefix(namespaceUri);
			if (prefix == null)
			{
				// A newly bound prefix is registered on the current element, to be popped at its
				// end, and queued as an xmlns declaration. This relies on ElementState being set
				// by encodeStartElement.
				prefix = _XmlNamespaceContext.pushUniquePrefix(namespaceUri, preferredPrefix);
				ElementState.prefixList.Add(prefix);
				NamespaceList.Add(new XBXmlNamespace(prefix, namespaceUri));
			}
			return prefix;
		}

		/// <summary>
		/// Enable unique attribute checking.  Call this method
		/// prior to writing the start element and disable
		/// it after writing the end element.
		/// </summary>
		public void enableUniqueAttrChecking()
		{
			UniqueAttrsEnabled = true;
			// Clears the names of the previous element. encodeStartElement turns checking off
			// again, so it must be called after each start element that needs it.
			AttrNames.Clear();
		}

		/// <summary>
		/// Encode a single XML attribute. 
		/// </summary>
		/// <param name="name">
		///          The nonqualified name of the attribute. 
		/// </param>
		/// <param name="nsUri">
		///          The namespace URI of the attribute. 
		/// </param>
		/// <param name="prefix">
		///          The preferred prefix that will be used to qualify the
		///          attribute name.  If there are conflicts this prefix
		///          may be dropped in favor of a more unique name. 
		/// </param>
		/// <param name="value">
		///          The value of the attribute. </param>
		public virtual void encodeAttr(String name, String nsUri, String prefix, String value)
		{
			if (State != STATE.FLAG_START_ELEMENT)
			{
				throw new System.SystemException("startElement() call required");
			}
			// Attributes are only buffered here. Prefix assignment and writing wait until the
			// start tag is flushed, so namespaces added later still apply.
			encodeAttr(new XBAttribute(name, nsUri, prefix, value));
		}

		/// <summary>
		/// Encode a list of XML attributes. The list should contain only XBAttributeBase
		/// objects. </summary>
		/// <param name="attrs">
		///          The list of attributes to encode. </param>
		public virtual void encodeAttrs(IList<XBAttributeBase> attrs)
		{
			if (State != STATE.FLAG_START_ELEMENT)
			{
				throw new System.SystemException("startElement() call required");
			}
			foreach (XBAttributeBase xmlAttribute in attrs)
			{
				encodeAttr(xmlAttribute);
			}
		}

		/// <summary>
		/// Encode a string as XML content. Any markup will be properly escaped. </summary>
		/// <param name="data">
		///          The string to encode. </param>
		/// <exception cref="XBException">
		/// For all i/o relates issues </exception>
		public virtual void encodeChars(String data)
		{
			try
			{
				// The first content closes the pending start tag with '>'. Without content,
				// encodeEndElement writes a self-closing tag instead.
				if (State == STATE.FLAG_START_ELEMENT)
				{
					writeStartElementTag(true);
				}

				writeChars(data);
				State = STATE.FLAG_CONTENT;
			}
			catch (IOException ioe)
			{
				throw new XBException(ioe);
			}
		}

		/// <summary>
		/// Encode a string as XML content without escaping any markup. </summary>
		/// <param name="data">
		///          The string to encode. </param>
		/// <exception cref="XBException">
		/// For all i/o relates issues </exception>
		public virtual void encodeCharsNoEscaping(String data)
		{
			try
			{
				if (State == STATE.FLAG_START_ELEMENT)
				{
					writeStartElementTag(true);
				}

				// Written verbatim. The caller must supply well-formed markup, because nothing
				// here escapes or checks it.
				Write(data);
				State = STATE.FLAG_CONTENT;
			}
			catch (IOException ioe)
			{
				throw new XBException(ioe);
			}
		}

		/// <summary>
		/// Encode an XML namespace declaration. </summary>
		/// <param name="xmlNamespace">
		///          The namespace to encode. </param>
		public virtual void encodeNamespace(XBXmlNamespace xmlNamespace)
		{
			// Queued for the next start tag flush. It is declared there, and a repeated prefix on
			// the same element throws.
			NamespaceList.Add(xmlNamespace);
		}

		/// <summary>
		/// Encode an XML element start tag. </summary>
		/// <param name="elemName">
		///          The nonqualified element name. </param>
		/// <param name="nsUri">
		///          The namespace URI of the element. </param>
		/// <param name="nsPrefix">
		///          The preferred prefix of the element.  If there are
		///          conflicts the prefix may be changed. </param>
		/// <exception cref="XBException">
		/// For all i/o relates issues </exception>
		public virtual void encodeStartElement(String elemName, String nsUri, String nsPrefix)
		{
			try
			{
				if (elemName == null || elemName.Length == 0)
				{
					throw new XBException("Invalid element name: ");
				}
				// A nested start element first flushes the parent's pending tag as open with
				// content.
				if (State == STATE.FLAG_START_ELEMENT)
				{
					writeStartElementTag(true);
				}
				// At depth 0, only a fresh encodeStartDocument allows a new root. A second root
				// after the first closes fails here, because State is then EndElement.
				if (Depth == 0 && State != STATE.FLAG_DOC_START)
				{
					throw new System.SystemException("startDocument() call required");
				}

				trace("startElement: ", elemName);
				ElementName = elemName;
				ElementNamespaceUri = nsUri;
				ElementPrefix = nsPrefix;
				// An element with no namespace forces the default namespace to be unbound (see
				// declarePrefixes), or it would be parsed into an inherited default.
				TargetNSEqualsDefaultNS = (nsUri.Length == 0);
				ElementState = new StartElementState();
				// Uniqueness checking is reset per element, so enableUniqueAttrChecking must
				// follow this call.
				UniqueAttrsEnabled = false;
				State = STATE.FLAG_START_ELEMENT;
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// Encode an XML element end tag. </summary>
		/// <exception cref="XBException">
		/// For all i/o relates issues </exception>
		public virtual void encodeEndElement()
		{
			try
			{
				// A start tag still pending means the element is empty. It is written self-closed,
				// and nothing is pushed on the stack, so nothing is popped.
				if (State == STATE.FLAG_START_ELEMENT)
				{
					/*
					* Start tag was never closed. Write it out with
					* no content to avoid having to keep the child
					* elements in memory.
					*/
					writeStartElementTag(false);
				}
				else
				{
					if (Stack.Empty)
					{
						throw new System.SystemException("endElement() called without startElement()");
					}

					decDepth();

					// Only an end tag that directly follows another end tag goes on a new indented
					// line. After text content it stays inline, so mixed content is not changed.
					if (State == STATE.FLAG_END_ELEMENT)
					{
						indent();
					}

					Write("</");
					// Popping also unbinds the prefixes declared on this element, so later
					// siblings see the parent's bindings.
					StartElementState p = popState();
					Write(p.name);
					Write('>');
				}
				State = STATE.FLAG_END_ELEMENT;
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// Add an xsi:type attribute to the current element. </summary>
		/// <param name="typeQName">
		///          The typename to add. </param>
		public virtual void encodeXsiType(XBQualifiedName typeQName)
		{
			if (State != STATE.FLAG_START_ELEMENT)
			{
				throw new XBException("startElement() call required");
			}
            XBAttributeQName x = new XBAttributeQName(XBConst.XSI_TYPE, XBConst.XML_SCHEMA_NS_URI, XBConst.XML_SCHEMA_NS_PREFIX, typeQName);
			AttributeList.Add(x);
			// An xsi:type naming a type with no namespace also needs the default namespace
			// unbound, so the type QName resolves correctly.
			TargetNSEqualsDefaultNS = TargetNSEqualsDefaultNS || typeQName.NamespaceURI == string.Empty;
		}

		/// <summary>
		/// Removes the innermost element state and frees its namespace prefixes. </summary>
		private StartElementState popState()
		{
			StartElementState topElement = Stack.removeFirst();
			freeNamespacePrefixes(topElement);
			return topElement;
		}

		private void freeNamespacePrefixes(StartElementState state)
		{
			if (state.prefixList.Count == 0)
			{
				return;
			}
			// Pops in declaration order. Each prefix has its own stack, so order across different
			// prefixes does not matter.
			foreach (string element in state.prefixList)
			{
				_XmlNamespaceContext.popPrefix(element);
			}
		}

		private void incDepth()
		{
			Depth++;
		}

		private void decDepth()
		{
			Depth--;
		}

		/// <summary>
		/// Encode the start of an XML document. </summary>
		/// <exception cref="XBException">
		/// For all i/o relates issues </exception>
		public virtual void encodeStartDocument()
		{
			try
			{
				// Canonical output never carries an XML declaration.
				if (!CanonicalXML)
				{
					Write(XBConst.XML_DECL_PREFIX);
					Write(CharsetName);
					Write(XBConst.XML_DECL_SUFFIX);
				}
				State = STATE.FLAG_DOC_START;
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		private void indent()
		{
			if (CanonicalXML)
			{
				return;
			}
			try
			{
				// An Indent of 0 or less turns off both the newline and the spaces. For example,
				// at depth 2 with indent 3, a newline is followed by 6 spaces.
				if (IndentSize > 0)
				{
					Write(CanonNL);
					int n = Depth * IndentSize;
					for (int i=0; i<n; i++)
					{
						Write(' ');
					}
				}
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// Order matters. Explicit declarations bind first, global ones only at the root, then the
		/// default is unbound, and only then are element and attribute prefixes resolved against
		/// the result.
		/// </summary>
		private void declarePrefixes()
		{
			String newNsUri, newPrefix;

			if (NamespaceList.Count > 0)
			{
				foreach (XBXmlNamespace nsObj in NamespaceList)
				{
					newPrefix = nsObj.Prefix;
					newNsUri = nsObj.URI;

					// An explicit non-empty default namespace conflicts with an element (or
					// xsi:type) that must be in no namespace.
					if (newPrefix.Length == 0 && newNsUri.Length != 0 && TargetNSEqualsDefaultNS)
					{
						throw new XBException("Can't set a default namespace different " + "from target namespace on a global element");
					}
					// Checked before the prefix is added, so the same prefix declared twice on one
					// element throws instead of pushing it twice.
					if (ElementState.prefixList.Contains(newPrefix))
					{
						if (newPrefix.Length == 0)
						{
							throw new XBException("Redundant xmlns for empty namespace");
						}
						throw new XBException("Redundant xmlns:" + newPrefix);
					}
					ElementState.prefixList.Add(newPrefix);
					_XmlNamespaceContext.pushPrefix(newNsUri, newPrefix);
				}
			}

			// Global namespaces are declared once on the root. An explicit default declaration on
			// the root takes precedence over a global default.
			if (Depth == 0 && DeclaredNamespaces != null)
			{
				foreach (XBXmlNamespace nsObj in DeclaredNamespaces)
				{
					newPrefix = nsObj.Prefix;
					newNsUri = nsObj.URI;
					if (newPrefix.Length == 0)
					{
						if (!TargetNSEqualsDefaultNS)
						{
							if (!ElementState.prefixList.Contains(string.Empty))
							{
								_XmlNamespaceContext.pushPrefix(newNsUri, newPrefix);
								ElementState.prefixList.Add(newPrefix);
								NamespaceList.Add(nsObj);
							}
						}
					}
					else
					{
						// A global prefix is declared only if its URI has no prefix yet, and it
						// may be renamed if taken. The declaration carries the prefix that was
						// bound.
						if (_XmlNamespaceContext.getExistingPrefix(newNsUri) == null)
						{
							newPrefix = _XmlNamespaceContext.pushUniquePrefix(newNsUri, newPrefix);
							ElementState.prefixList.Add(newPrefix);
							NamespaceList.Add(new XBXmlNamespace(newPrefix, newNsUri));
						}
					}
				}
			}

			// if the NS is target NS, bind the default ns to ""
			if (TargetNSEqualsDefaultNS)
			{
				// xmlns="" is emitted only when an inherited non-empty default would otherwise
				// apply.
				if (_XmlNamespaceContext.getDefaultNamespaceURI() != string.Empty)
				{
					NamespaceList.Add(new XBXmlNamespace(string.Empty, string.Empty));
					ElementState.prefixList.Add(string.Empty);
					_XmlNamespaceContext.pushPrefix(string.Empty, string.Empty);
				}
			}

			//
			// Use the gathered information to compute the element prefix.
			//
			ElementPrefix = AssignNamespacePrefix(ElementNamespaceUri, ElementPrefix, true);


			if (AttributeList.Count > 0)
			{
				foreach (XBAttributeBase xmlAttribute in AttributeList)
				{
					xmlAttribute.assignNamespacePrefixes(nsResolver);
				}
			}
		}

		private static String getPrefix(String qname)
		{
			// Splits at the first ':'. A name without one, including the empty string, has no
			// prefix.
			int k = qname.IndexOf(':');
			if (k < 0)
			{
				return string.Empty;
			}
			return qname.Substring(0, k);
		}

		private void trace(String prompt, String content)
		{
			var d = Diag.instance();
			d.print(prompt);
			d.println(content);
		}

		public void setCanonicalXML(bool value)
		{
			CanonicalXML = value;
		}

		private void writeAttribute(String prefix, String Name, String value)
		{
			if (State != STATE.FLAG_START_ELEMENT)
			{
				throw new System.SystemException("startElement() call required");
			}
			try
			{
				Write(' ');
				if (prefix.Length != 0)
				{
					Write(prefix);
					Write(':');
				}
				Write(Name);
				Write("=\"");
				writeAttrChars(value);
				Write('\"');
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// '&gt;' is escaped as well so "]]&gt;" can never appear in text. '\r' becomes a character
		/// reference, because a parser would otherwise turn it into '\n'.
		/// </summary>
		private void writeChars(String s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				switch (ch)
				{
					case '&':
						Write(XBConst.AMP_PREDEF_ENTITY_SYMBOL);
						break;
					case '<':
						Write(XBConst.LT_PREDEF_ENTITY_SYMBOL);
						break;
					case '>':
						Write(XBConst.GT_PREDEF_ENTITY_SYMBOL);
						break;
					case '\r':
						Write(XBConst.CARRIAGE_RETURN_CHAR_ENTITY);
						break;
					default:
						Write(ch);
						break;
				}
			}
		}

		/// <summary>
		/// Tab, newline and carriage return become character references, because attribute-value
		/// normalization would otherwise turn them into spaces. '&gt;' is legal in attributes and
		/// left as is.
		/// </summary>
		private void writeAttrChars(String s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				switch (ch)
				{
					case '&':
						Write(XBConst.AMP_PREDEF_ENTITY_SYMBOL);
						break;
					case '<':
						Write(XBConst.LT_PREDEF_ENTITY_SYMBOL);
						break;
					case '"':
						Write(XBConst.QUOT_PREDEF_ENTITY_SYMBOL);
						break;
					case '\n':
						Write(XBConst.LINE_FEED_CHAR_ENTITY);
						break;
					case '\r':
						Write(XBConst.CARRIAGE_RETURN_CHAR_ENTITY);
						break;
					case '\t':
						Write(XBConst.TAB_CHAR_ENTITY);
						break;
					default:
						Write(ch);
						break;
				}
			}
		}

		/// <summary>
		/// Writes the pending namespace declarations of the start tag.
		/// In canonical mode they are sorted by prefix.
		/// </summary>
		private void writeDeclarations()
		{
			try
			{
				bool firstDeclaration = true;
				if (NamespaceList.Count == 0)
				{
					return;
				}
				if (CanonicalXML) //sort namespaces in the start tag
				{
					NamespaceList.Sort(namespacesSortComparer);
				}
				foreach (XBXmlNamespace nsObj in NamespaceList)
				{
					String prefix = nsObj.Prefix;
					String uri = nsObj.URI;
					// The xml prefix and its URI are bound by definition and are never declared.
					// Binding either one to anything else throws.
					if (prefix == XBConst.XML_URI_PREFIX)
					{
						if (uri != XBConst.XML_URI)
						{
							throw new XBException("Prefix \"xml\" is bound to URI");
						}
						continue;
					}

					if (uri == XBConst.XML_URI)
					{
						if (prefix != XBConst.XML_URI_PREFIX)
						{
							throw new XBException("URI " + XBConst.XML_URI + " is bound to prefix");
						}
						continue;
					}

					// Only the first declaration follows the name on the same line. Later ones are
					// written on indented lines unless output is canonical or not indented, where
					// one space separates them.
					if (firstDeclaration || CanonicalXML || IndentSize <= 0)
					{
						Write(' ');
						firstDeclaration = false;
					}
					else
					{
						indent();
					}


					if (prefix == string.Empty)
					{
						// DEFAULT_NS_PREFIX is written just before the URI, and only the closing
						// quote follows it.
						Write(XBConst.DEFAULT_NS_PREFIX);
						Write(uri);
						Write('"');
					}
					else
					{
						Write("xmlns:");
						Write(prefix);
						Write('=');
						Write('"');
						Write(uri);
						Write('"');
					}
				}
			}
			catch (IOException ioException)
			{
				throw new XBException(ioException);
			}
		}

		/// <summary>
		/// content=true leaves the tag open and pushes its state. false writes an empty element and
		/// unbinds its prefixes at once, since no end tag will pop them.
		/// </summary>
		private void writeStartElementTag(bool content)
		{
			if (State != STATE.FLAG_START_ELEMENT)
			{
				throw new XBException("startElement() call required");
			}

			declarePrefixes();
			// Indent before '<' is computed at the parent's depth. Depth is only raised after the
			// name is written.
			indent();
			Write('<');

			int len = ElementPrefix.Length;
			if (len != 0)
			{
				StringBuilder sb = new StringBuilder(len + ElementName.Length + 1);
				sb.Append(ElementPrefix);
				sb.Append(':');
				sb.Append(ElementName);
				ElementState.name = sb.ToString();
			}
			else
			{
				ElementState.name = ElementName;
			}

			Write(ElementState.name);

			incDepth();

			// Declarations must be written before the attributes, because declarePrefixes may have
			// queued prefixes that the attributes use.
			writeDeclarations();

			if (AttributeList.Count > 0)
			{
				if (CanonicalXML)
				{
					AttributeList.Sort(attributesSortComparer);
				}
				foreach (XBAttributeBase xmlAttribute in AttributeList)
				{
					writeAttribute(xmlAttribute.Prefix, xmlAttribute.Name, xmlAttribute.Value);
				}
			}

			// These buffers belong to the current start tag only and must be empty before the next
			// element starts collecting.
			NamespaceList.Clear();
			AttributeList.Clear();

			if (content)
			{
				Stack.addFirst(ElementState);
				Write('>');
				return;
			}
			else
			{
				freeNamespacePrefixes(ElementState);
				decDepth();
				// Canonical form never uses self-closing tags, so an empty element is written as a
				// start tag directly followed by its end tag.
				if (!CanonicalXML)
				{
					Write("/>");
					return;
				}
				Write('>');
				Write("</");
				Write(ElementState.name);
				Write('>');
			}
		}

	}

}
