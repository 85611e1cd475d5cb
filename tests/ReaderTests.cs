/*
 * Tests for XMLStreamHelper reading through an XmlTextReader. They cover xsi:nil and xsi:type,
 * typed element text, copying elements back to strings, and moving the cursor between tags. Each
 * case starts from onRoot, with the reader on the root element's start tag.
 */
using System;
using System.Xml;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class ReaderTests
	{
		private const String XSI = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";

		/// <summary>
		/// Builds a reader from the text, then lets beginDocumentDecode advance it past any
		/// declaration and comments to the root start tag, where the helper calls below begin.
		/// </summary>
		private static XmlTextReader onRoot(String xml)
		{
			XmlTextReader reader = Helpers.reader(xml);
			XMLStreamHelper.beginDocumentDecode(reader);
			return reader;
		}

		[Fact]
		public void xsiNilAndXsiTypeAreReadFromTheSchemaInstanceNamespace()
		{
			Assert.True(XMLStreamHelper.isElementNilled(onRoot("<a " + XSI + " xsi:nil=\"true\"/>")));
			Assert.False(XMLStreamHelper.isElementNilled(onRoot("<a/>")));

			XBQualifiedName type = XMLStreamHelper.readXsiType(onRoot("<a " + XSI + " xmlns:po=\"urn:po\" xsi:type=\"po:ItemType\"/>"));
			Assert.Equal("urn:po", type.NamespaceURI);
			Assert.Equal("ItemType", type.LocalName);
			Assert.Equal("po", type.Prefix);
			Assert.Null(XMLStreamHelper.readXsiType(onRoot("<a/>")));
			// An xsi:type whose prefix q has no namespace binding is a validation error rather
			// than a null result.
			Assert.Throws<XBValidationException>(() => XMLStreamHelper.readXsiType(onRoot("<a " + XSI + " xsi:type=\"q:T\"/>")));
		}

		[Fact]
		public void elementLongReadsDigitsAndRefusesOtherText()
		{
			XmlTextReader reader = onRoot("<a>12</a>");
			// The reader is advanced once past the root start tag before the text is read as a
			// long.
			reader.Read();
			Assert.Equal(12L, XMLStreamHelper.getElementLong(reader));

			reader = onRoot("<a>x1</a>");
			reader.Read();
			XBException e = Assert.Throws<XBException>(() => XMLStreamHelper.getElementLong(reader));
			Assert.Equal("Element named 'a' must be of type xsd:long, but found value 'x1'", e.Message);
		}

		[Fact]
		public void prefixedAttributesAreCopiedAsRead()
		{
			const String xml = "<p:a xmlns:p=\"urn:p\" p:x=\"1\"><p:b p:y=\"2\"/>t</p:a>";
			String element = XMLStreamHelper.readElementAndContent(onRoot(xml));
			// The copied start tag keeps prefix p and writes the attribute before the namespace
			// declaration. An empty child comes back with a space before the closing slash.
			Assert.StartsWith("<p:a p:x=\"1\" xmlns:p=\"urn:p\">", element);
			Assert.EndsWith("<p:b p:y=\"2\" />t</p:a>", element);
			// readContent returns only the inner markup and text, without the root's own tags.
			Assert.Equal("<p:b p:y=\"2\" />t", XMLStreamHelper.readContent(onRoot(xml)));
		}

		[Fact]
		public void documentDecodeStartsOnTheRootAndChecksItsName()
		{
			XmlTextReader reader = onRoot("<?xml version=\"1.0\"?>\n<!-- c -->\n<p:a xmlns:p=\"urn:p\"/>");
			XMLStreamHelper.assertStartElement(reader, "urn:p", "a");
			Assert.Throws<XBException>(() => XMLStreamHelper.assertStartElement(reader, "urn:q", "a"));
		}

		[Fact]
		public void contentElementsAreFoundUntilTheParentEnds()
		{
			XmlTextReader reader = onRoot("<a> <!-- c --> <b/> </a>");
			Assert.True(XMLStreamHelper.moveToContentElement(reader));
			Assert.Equal("b", reader.Name);
			// Only whitespace and a comment follow b, so the second call returns false and leaves
			// the reader on a's end tag.
			Assert.False(XMLStreamHelper.moveToContentElement(reader));
			Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
			// Text directly inside a makes nextTagOrEndDocument throw an XmlException.
			Assert.Throws<XmlException>(() => XMLStreamHelper.nextTagOrEndDocument(onRoot("<a>t</a>")));
		}

		[Fact]
		public void emptyElementMayHoldWhitespaceOnly()
		{
			XMLStreamHelper.assertEmptyElement(onRoot("<a>  </a>"));
			Assert.Throws<XBException>(() => XMLStreamHelper.assertEmptyElement(onRoot("<a>t</a>")));
		}

		[Fact]
		public void skipToEndElementStopsOnTheTagsOwnEndTag()
		{
			XmlTextReader reader = onRoot("<a><b><c/>t</b><d/></a>");
			reader.Read();
			// Starting on b's start tag, the call skips c and the text and stops on b's end tag,
			// not c's.
			XMLStreamHelper.skipToEndElement(reader);
			Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
			Assert.Equal("b", reader.Name);

			reader.Read();
			// The empty element d has no separate end tag, so the reader stays on d.
			XMLStreamHelper.skipToEndElement(reader);
			Assert.True(reader.IsEmptyElement);
			Assert.Equal("d", reader.Name);

			reader = onRoot("<a><b><c/>t</b><d/></a>");
			// Called on the root, it skips the whole tree to a's end tag.
			XMLStreamHelper.skipToEndElement(reader);
			Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
			Assert.Equal("a", reader.Name);
		}
	}
}
