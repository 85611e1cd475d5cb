/*
 * Static helpers that walk an XmlTextReader while documents are decoded. They position the reader
 * on tags, check what it is on, read typed values and the xsi:nil and xsi:type attributes, and
 * copy raw markup back out as strings. Each helper moves the same reader that the caller passed
 * in, so callers rely on where each one leaves it. Both markup-copying methods push nodes through
 * the shared start-tag and content writers into an XmlTextWriter with namespace processing
 * switched off. Several methods wrap parser XmlExceptions in XBException, and failed checks throw
 * XBException.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace com.garlabex.xbinder.runtime
{
    /// <summary>
    /// Used internally by the <code>com.garlabex.xbinder.runtime</code> package.
    /// </summary>
    public class XMLStreamHelper
    {
        /// <summary>
        /// Succeeds for a self-closing tag or for a start tag followed only by whitespace and then
        /// its end tag. In the second case the reader is left on that end tag. Text, comments or
        /// child elements before the end tag throw.
        /// </summary>
        static public void assertEmptyElement
        (
            XmlTextReader reader
        )
        {
            // Returns the reader to the element if it sits on one of its attributes, because
            // IsEmptyElement is false while the reader is positioned on an attribute.
            reader.MoveToElement();

            if (reader.IsEmptyElement)
            {// The reader recognized it as an empty element tag
                return;
            }
            else
            {
                try
                {// Skip whitespace
                    // If input runs out before an end tag is found, the loop ends without an
                    // error.
                    while (!reader.EOF)
                    {
                        reader.Read();

                        if (reader.NodeType != XmlNodeType.Whitespace)
                        {
                            if (reader.NodeType == XmlNodeType.EndElement)
                            {// OK
                                break;
                            }
                            else
                            {
                                throw new XBException("Element expected to be empty, but found "
                                    + nameForEvent(reader.NodeType) + " '" + reader.Name
                                    + "' with value '" + reader.Value + "'");
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    throw new XBException(e);
                }
            }
        }


        static public void assertEvent
        (
            XmlTextReader reader,
            XmlNodeType assumedEvent
        )
        {
            // Compares only the node type. For example, a reader on text checked against Element
            // throws with the message "Expected 'START_ELEMENT' but found 'CHARACTERS'".
            XmlNodeType nodeType = reader.NodeType;
            if (nodeType != assumedEvent)
            {
                throw new XBException("Expected '" + nameForEvent(assumedEvent)
                    + "' but found '" + nameForEvent(nodeType) + "'");
            }
        }


        static public void assertStartElement
        (
            XmlTextReader reader,
            String elemNamespaceURI,
            String elemName
        )
        {
            assertEvent(reader, XmlNodeType.Element);

            // The expected name is compared by XBQualifiedName.namesMatch, using the namespace URI
            // and local name of the current start tag.
            XBQualifiedName name = new XBQualifiedName (reader.NamespaceURI,
                reader.LocalName, reader.Prefix);
            if (!XBQualifiedName.namesMatch (name, elemNamespaceURI, elemName))
            {
                throw new XBException("Expected element, found " + 
                    XBQualifiedName.toString (elemNamespaceURI, elemName) +
                     "’ in source document but found " +
                    XBQualifiedName.toString (name.NamespaceURI, name.Name));
            }
        }


        /// <summary>
        /// Leaves the reader on the root start element. IsStartElement first moves to content,
        /// which skips the declaration, DOCTYPE, comments, processing instructions and whitespace.
        /// </summary>
        public static void beginDocumentDecode(XmlTextReader reader)
        {
            try
            {
                do
                {
                    reader.Read();
                }
                while (!reader.IsStartElement());
            }
            catch (XmlException e)
            {
                throw new XBException(e);
            }
        }

        /// <summary>
        /// Builds readable names for error messages. Node types not listed here, such as
        /// SignificantWhitespace, None or XmlDeclaration, come back as "UNKNOWN".
        /// </summary>
        static public String nameForEvent(XmlNodeType nodeType)
        {
            switch (nodeType)
            {
                case XmlNodeType.Attribute: 
                    return "ATTRIBUTE";

                case XmlNodeType.CDATA: 
                    return "CDATA";

                case XmlNodeType.Text: 
                    return "CHARACTERS";

                case XmlNodeType.Comment: 
                    return "COMMENT";

                case XmlNodeType.DocumentType: 
                    return "DTD";

                case XmlNodeType.EndElement: 
                    return "END_ELEMENT";

                case XmlNodeType.Entity: 
                    return "ENTITY_DECLARATION";

                case XmlNodeType.EntityReference: 
                    return "ENTITY_REFERENCE";

                case XmlNodeType.Notation: 
                    return "NOTATION_DECLARATION";

                case XmlNodeType.ProcessingInstruction: 
                    return "PROCESSING_INSTRUCTION";

                case XmlNodeType.Whitespace: 
                    return "SPACE";

                case XmlNodeType.Document: 
                    return "START_DOCUMENT";

                case XmlNodeType.Element: 
                    return "START_ELEMENT";

                default: 
                    return "UNKNOWN";
            }
        }


        /// <summary>
        /// When the content does not parse as a long, the error message names the text that was
        /// kept before reading it.
        /// </summary>
        public static long getElementLong(XmlTextReader reader)
        {
            // ReadContentAsLong consumes the text and moves the reader on, so the raw text has to
            // be captured before the call. After a failure, LocalName is read from wherever the
            // reader then stands.
            string actualValue = reader.Value;
            try
            {
                return reader.ReadContentAsLong();
            }
            catch (System.InvalidCastException)
            {
                string localName = reader.LocalName;
                throw new XBException("Element named '" + localName
                     + "' must be of type xsd:long, but found value '" + actualValue + "'");
            }
            catch (XmlException)
            {
                string localName = reader.LocalName;
                throw new XBException("Element named '" + localName
                     + "' must be of type xsd:long, but found value '" + actualValue + "'");
            }
        }

        /// <summary>
        /// Uses the invariant rules of Convert.ToInt64: "42" gives 42, a null string gives 0, and
        /// text that is not an integer or is out of range throws FormatException or
        /// OverflowException rather than XBException.
        /// </summary>
        public static long getValueAsLong(string value)
        {
            return Convert.ToInt64(value);
        }

        /// <summary>
        /// An element without xsi:nil counts as not nilled. When the attribute is present, its text
        /// is interpreted by XBSimpleType.parseBoolean.
        /// </summary>
        static public bool isElementNilled(XmlTextReader reader)
        {
            string value = reader.GetAttribute("nil",
                    "http://www.w3.org/2001/XMLSchema-instance");
            if (value == null)
            {
                return false;
            }
            return XBSimpleType.parseBoolean(value);
        }

        /// <summary>
        /// True while the reader is on an end tag or past the end of input. Decoders use it to tell
        /// that a content loop has finished.
        /// </summary>
        static public bool isEndContent(XmlTextReader reader)
        {
            return (reader.NodeType == XmlNodeType.EndElement || reader.EOF);
        }

        /// <summary>
        /// Returns true only when the next significant node is a start tag. It returns false on an
        /// end tag or at end of input, and in both cases the reader has already moved there.
        /// </summary>
        static public bool moveToContentElement(XmlTextReader reader)
        {
            XmlNodeType nodeType = nextTagOrEndDocument(reader);

            if (nodeType == XmlNodeType.Element)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads at least once, so a caller on a start tag moves into its content. Whitespace,
        /// comments and processing instructions are skipped.
        /// </summary>
        static public XmlNodeType nextTagOrEndDocument(XmlTextReader reader)
        {
            reader.Read();
            XmlNodeType nodeType = reader.NodeType;
            while (nodeType == XmlNodeType.Whitespace
                || nodeType == XmlNodeType.ProcessingInstruction
                || nodeType == XmlNodeType.Comment)
            {//WS, COMMENT, PI
                reader.Read();

                nodeType = reader.NodeType;
            }

            switch (nodeType) {
                case XmlNodeType.Element: 
                case XmlNodeType.EndElement: 
                {
                    break;
                }
                default: 
                {
                    // Any other node, such as non-whitespace text or CDATA, is an error unless the
                    // input has ended; at end of input the node type returned is None.
                    if (!reader.EOF)
                    {
                        throw new XmlException("Encountered unexpected event type");
                    }
                    break;
                }
            }
            return nodeType;
        }

        /// <summary>
        /// Returns the inner markup of the current element as text. For
        /// &lt;a&gt;x&lt;b/&gt;y&lt;/a&gt; the result is "x&lt;b /&gt;y". The reader must be on the
        /// start tag and is left on the element's own end tag.
        /// </summary>
        static public String readContent(XmlTextReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return String.Empty;
            }
            StringBuilder value = new StringBuilder();
            XmlTextWriter writer
                = new XmlTextWriter(new StringWriter(value));
            // Namespace processing is turned off so that prefixed names and xmlns attributes are
            // written exactly as strings, without the writer checking or adding declarations.
            writer.Namespaces = false;

            reader.Read();

            writeElementContent (reader, writer);

            writer.Flush();
            return value.ToString();
        }

        /// <summary>
        /// nestLevel starts at 1 for the enclosing element, whose end tag stops the copy without
        /// being written. Nested end tags are written and lower the count. Cases that call
        /// ReadContentAsString already move the reader forward, so they clear readNextEvent to
        /// avoid skipping a node.
        /// </summary>
        private static void writeElementContent (XmlTextReader reader, XmlTextWriter writer)
        {
            int nestLevel = 1;
            XmlNodeType nodeType = reader.NodeType;
            bool processingComplete = false;
            bool readNextEvent = false;
            while (true)
            {
                switch (nodeType)
                {
                    case XmlNodeType.CDATA: 
                    {
                        writer.WriteCData(reader.ReadContentAsString());
                        readNextEvent = false;
                        break;
                    }

                    case XmlNodeType.Text: 
                    case XmlNodeType.Whitespace: 
                    {
                        String s = reader.ReadContentAsString();
                        writer.WriteString(s);

                        writer.Flush();
                        readNextEvent = false;
                        break;
                    }

                    case XmlNodeType.Comment: 
                    {
                        writer.WriteComment(reader.Value);
                        readNextEvent = true;
                        break;
                    }

                    case XmlNodeType.EndElement: 
                    {
                        if (nestLevel == 1)
                        {
                            processingComplete = true;
                        }
                        else
                        {
                            --nestLevel;
                            writer.WriteEndElement();
                        }
                        readNextEvent = true;
                        break;
                    }

                    case XmlNodeType.EntityReference: 
                    {
                        writer.WriteEntityRef(reader.ReadContentAsString());
                        readNextEvent = false;
                        break;
                    }

                    case XmlNodeType.ProcessingInstruction: 
                    {
                        String target = reader.Name;
                        String text = reader.Value;
                        writer.WriteProcessingInstruction(target, text);
                        readNextEvent = true;
                        break;
                    }

                    // Tracing <b/> inside <a>: nestLevel goes from 1 to 2, the empty start tag is
                    // written and closed at once, and the level returns to 1. The next end tag
                    // therefore still matches <a>.
                    case XmlNodeType.Element: 
                    {
                        ++nestLevel;

                        // Captured before writeStartElement runs, because that method moves the
                        // reader onto attributes, where IsEmptyElement reads false.
                        bool isEmpty = reader.IsEmptyElement;

                        writeStartElement(reader, writer);

                        if (isEmpty)
                        {
                            --nestLevel;
                            writer.WriteEndElement();
                        }

                        readNextEvent = true;
                        break;
                    }
                }

                // The enclosing element's end tag is not read past, so the reader is left on it.
                if (processingComplete || reader.EOF)
                {
                    break;
                }

                if (readNextEvent)
                {
                    reader.Read();
                }

                nodeType = reader.NodeType;
            }
            if (nestLevel <= 0)
            {
                throw new XBException("Unmatched end-element event found " +
                        "(element start and end tags do not match)");
            }
        }

        /// <summary>
        /// Returns the current element with its tags and content as one string. For &lt;a
        /// k="1"&gt;&lt;b/&gt;&lt;/a&gt; the result is "&lt;a k=\"1\"&gt;&lt;b /&gt;&lt;/a&gt;". An
        /// empty element produces just its start tag, closed by the final WriteEndElement.
        /// </summary>
        public static String readElementAndContent(XmlTextReader reader)
        {
            StringBuilder value = new StringBuilder();
            XmlTextWriter writer
                = new XmlTextWriter(new StringWriter(value));
            writer.Namespaces = false;

            if (reader.NodeType != XmlNodeType.Element )
            {
                throw new XmlException("Parser is not positioned on a start element");
            }

            // Must be read before writeStartElement, which leaves the reader on the element's last
            // attribute. Read() from that position still advances to the first child node.
            bool isEmpty = reader.IsEmptyElement;
            writeStartElement(reader, writer);
            writer.Flush();
            if (!isEmpty)
            {
                if (!reader.EOF)
                {
                    reader.Read();
                }

                writeElementContent(reader, writer);

                writer.Flush();
            }
            writer.WriteEndElement();
            writer.Flush();
            writer.Close();
            return value.ToString();
        }

        /// <summary>
        /// Copies the tag name and its attributes as they appear in the source. Namespace
        /// declarations are left out of the attribute pass and written afterwards from the
        /// element's own local scope, so they follow the other attributes even if the source had
        /// them first.
        /// </summary>
        private static void writeStartElement(XmlTextReader reader, XmlTextWriter writer)
        {
            writer.WriteStartElement(reader.Name);

            // Write out attributes

            String namespaceURI;
            for (int i = 0, n = reader.AttributeCount; i < n; ++i)
            {
                reader.MoveToAttribute(i);
                namespaceURI = reader.NamespaceURI;
                if (namespaceURI == null)
                {
                    namespaceURI = "";
                }

                // Attributes in the xmlns namespace are namespace declarations. Skipping them here
                // keeps them from being written twice, since the scope loop below writes them.
                if (namespaceURI != "http://www.w3.org/2000/xmlns/")
                {
                    // The writer's namespace support is off, so the name is written as read.
                    writer.WriteAttributeString(reader.Name, reader.Value);
                }
            }

            IDictionary<string, string> nsScope = reader.GetNamespacesInScope
                (XmlNamespaceScope.Local);

            // Write out namespaces

            foreach (KeyValuePair<string, string> pair in nsScope)
            {
                // The default namespace has an empty prefix key and is written as a plain xmlns
                // attribute. Any other prefix p is written as xmlns:p.
                if (pair.Key.Length > 0)
                {
                    writer.WriteAttributeString("xmlns:" + pair.Key,
                        pair.Value);
                }
                else
                {
                    writer.WriteAttributeString("xmlns", pair.Value);
                }
            }
        }

        /// <summary>
        /// Returns null when xsi:type is absent. Otherwise the value is split at its first colon
        /// and the prefix is resolved in the reader's current scope. For example, "xs:int" with xs
        /// in scope gives local name "int", prefix "xs" and the URI bound to xs.
        /// </summary>
        public static XBQualifiedName readXsiType(XmlTextReader reader)
        {
            String value = reader.GetAttribute("type",
                "http://www.w3.org/2001/XMLSchema-instance");
            if (value == null)
            {
                return null;
            }

            String uri = String.Empty;
            String localPart = value;
            String prefix = String.Empty;
            int colon = value.IndexOf(':');
            if (colon >= 0)
            {
                prefix = value.Substring(0, colon);
                localPart = value.Substring(colon+1);
                uri = reader.LookupNamespace(prefix);
                if (uri == null)
                {
                    throw new XBValidationException("Attribute xsi:type specifies unknown namespace prefix '" +
                         prefix + "'");
                }
            }
            else
            {
                // An unprefixed type name takes the default namespace. If no default namespace is
                // declared, the URI is whatever LookupNamespace returns.
                uri = reader.LookupNamespace(String.Empty);
            }

            return new XBQualifiedName (uri, localPart, prefix);
        }

        /// <summary>
        /// Reads forward until the end tag that matches the depth at the call, counting nested
        /// start tags so inner end tags are passed over. Called on a start tag, the loop starts in
        /// its content, so it stops on the tag's own end tag; an empty element has none, and the
        /// reader stays on it. The reader is left on the end tag and does not read past it.
        /// </summary>
        static public void skipToEndElement(XmlReader reader)
        {
            // Counts nested elements that are still open, so that only an end tag at depth zero
            // ends the skip.
            int ignoreDepth = 0;

            try
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                    reader.Read();
                }
                while (true)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        if (ignoreDepth == 0)
                        {
                            break;
                        }
                        else
                        {
                            --ignoreDepth;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.Element)
                    {
                        // An empty child adds one and then subtracts one here, so it leaves the
                        // depth unchanged and no end tag is waited for.
                        ++ignoreDepth;

                        // If the element is empty, and hence has no end tag,
                        //   decrement the ignore level.
                        if (reader.IsEmptyElement)
                        {
                            --ignoreDepth;
                        }
                    }
                    // The end of input ends the loop too, as no end tag can follow it.
                    if (!reader.Read())
                    {
                        break;
                    }
                }
            }
            catch (XmlException e)
            {
                throw new XBException(e);
            }
        }
        /// <summary>
        /// True only for a self-closing tag such as &lt;a/&gt;. An element written as
        /// &lt;a&gt;&lt;/a&gt; reports false even though it has no content.
        /// </summary>
        public static bool checkEmptyElement(XmlTextReader reader)
        {
            return reader.IsEmptyElement;
        }
    }
}
