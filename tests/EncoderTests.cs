/*
 * Tests XBXmlEncoder output: namespace declaration and prefix choice, global namespaces on the
 * root, indentation and escaping, canonical ordering, refusal of out-of-order calls, and duplicate
 * checks.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class EncoderTests
	{
		[Fact]
		public void xsiTypeAndPrefixedAttributeDeclareTheirNamespaces()
		{
			String xml = Helpers.encode(e =>
			{
				e.encodeStartDocument();
				e.encodeStartElement("item", "urn:po", "po");
				// The xsi:type value takes the po prefix already bound for urn:po, and xsi is
				// declared automatically.
				e.encodeXsiType(new XBQualifiedName("urn:po", "ItemType"));
				e.encodeAttr("code", "urn:a", "a", "7");
				e.encodeEndElement();
			});
			Assert.Contains("<po:item", xml);
			Assert.Contains("xmlns:po=\"urn:po\"", xml);
			Assert.Contains("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", xml);
			Assert.Contains("xmlns:a=\"urn:a\"", xml);
			Assert.Contains("xsi:type=\"po:ItemType\"", xml);
			Assert.Contains("a:code=\"7\"", xml);
		}

		[Fact]
		public void globalPrefixRenamedOnTheRootIsDeclaredAsBound()
		{
			String xml = Helpers.encode(e =>
			{
				// Global namespaces are set before encodeStartDocument.
				e.Namespaces = new[] { new XBXmlNamespace("x", "urn:b") };
				e.encodeStartDocument();
				e.encodeStartElement("r", "urn:a", "");
				// The root rebinds x to urn:a, so urn:b can no longer use its global prefix x and
				// gets the generated prefix ns.
				e.encodeNamespace(new XBXmlNamespace("x", "urn:a"));
				e.encodeStartElement("c", "urn:b", "");
				e.encodeEndElement();
				e.encodeEndElement();
			});
			Assert.Contains("<x:r xmlns:x=\"urn:a\"", xml);
			Assert.Contains("xmlns:ns=\"urn:b\">", xml);
			Assert.DoesNotContain("xmlns:x=\"urn:b\"", xml);
			Assert.Contains("<ns:c/>", xml);
		}

		[Fact]
		public void declarationsWithoutIndentAreSeparatedBySpaces()
		{
			String xml = Helpers.encode(e =>
			{
				e.Indent = 0;
				e.encodeStartDocument();
				e.encodeStartElement("g", "urn:gen", "");
				e.encodeXsiType(new XBQualifiedName("urn:gen", "T"));
				e.encodeEndElement();
			});
			// With no indent, the declarations are separated by single spaces. urn:gen, which has
			// no preferred prefix, gets ns.
			Assert.EndsWith("?><ns:g xmlns:ns=\"urn:gen\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"ns:T\"/>", xml);
		}

		[Fact]
		public void documentIsIndentedAndEscaped()
		{
			String xml = Helpers.encode(e =>
			{
				e.encodeStartDocument();
				e.encodeStartElement("order", "", "");
				// In the attribute, &, <, the quote and the tab become entities.
				e.encodeAttr("note", "", "", "a&b<c\"d\te");
				e.encodeStartElement("line", "", "");
				e.encodeStartElement("item", "", "");
				// In text, > and the carriage return are escaped as well.
				e.encodeChars("x&y<z>w\r");
				e.encodeEndElement();
				e.encodeStartElement("empty", "", "");
				e.encodeEndElement();
				e.encodeEndElement();
				e.encodeEndElement();
			});
			// The default indent is three spaces per level, the declaration is followed by a
			// newline, and an empty element closes itself.
			Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
				+ "<order note=\"a&amp;b&lt;c&quot;d&#x9;e\">\n"
				+ "   <line>\n"
				+ "      <item>x&amp;y&lt;z&gt;w&#xD;</item>\n"
				+ "      <empty/>\n"
				+ "   </line>\n"
				+ "</order>", xml);
		}

		[Fact]
		public void globalNamespacesGoOnTheRootAndNoNamespaceUnbindsTheDefault()
		{
			String xml = Helpers.encode(e =>
			{
				// The default namespace and p are both declared on the root; the second
				// declaration goes on a new indented line.
				e.Namespaces = new[] { new XBXmlNamespace("", "urn:d"), new XBXmlNamespace("p", "urn:p") };
				e.encodeStartDocument();
				e.encodeStartElement("root", "urn:d", "");
				// An element in no namespace under a default namespace gets xmlns="" to unbind it.
				e.encodeStartElement("local", "", "");
				e.encodeEndElement();
				e.encodeStartElement("gen", "urn:gen", "");
				e.encodeEndElement();
				e.encodeEndElement();
			});
			Assert.EndsWith("<root xmlns=\"urn:d\"\n   xmlns:p=\"urn:p\">\n"
				+ "   <local xmlns=\"\"/>\n"
				+ "   <ns:gen xmlns:ns=\"urn:gen\"/>\n"
				+ "</root>", xml);
		}

		[Fact]
		public void prefixDeclaredOnAnElementIsOutOfScopeForItsSibling()
		{
			String xml = Helpers.encode(e =>
			{
				e.Indent = 0;
				e.encodeStartDocument();
				e.encodeStartElement("r", "", "");
				e.encodeStartElement("a", "", "");
				// q is declared only on a, so the sibling b must declare it again.
				e.encodeNamespace(new XBXmlNamespace("q", "urn:q"));
				e.encodeEndElement();
				e.encodeStartElement("b", "urn:q", "q");
				e.encodeEndElement();
				e.encodeEndElement();
			});
			Assert.EndsWith("<r><a xmlns:q=\"urn:q\"/><q:b xmlns:q=\"urn:q\"/></r>", xml);
		}

		[Fact]
		public void canonicalOutputSortsAndNeverSelfCloses()
		{
			String xml = Helpers.encode(e =>
			{
				// Namespaces are ordered by prefix with C before a; unprefixed attributes come
				// before namespaced ones; an empty element gets an end tag.
				e.setCanonicalXML(true);
				e.encodeStartDocument();
				e.encodeStartElement("r", "urn:z", "z");
				e.encodeNamespace(new XBXmlNamespace("b", "urn:b"));
				e.encodeNamespace(new XBXmlNamespace("a", "urn:a"));
				e.encodeNamespace(new XBXmlNamespace("C", "urn:c"));
				e.encodeAttr("y", "", "", "1");
				e.encodeAttr("x", "urn:b", "b", "2");
				e.encodeAttr("x", "", "", "3");
				e.encodeAttr("Y", "", "", "4");
				e.encodeStartElement("e", "urn:z", "z");
				e.encodeEndElement();
				e.encodeEndElement();
			});
			Assert.Equal("<z:r xmlns:C=\"urn:c\" xmlns:a=\"urn:a\" xmlns:b=\"urn:b\" xmlns:z=\"urn:z\" Y=\"4\" x=\"3\" y=\"1\" b:x=\"2\"><z:e></z:e></z:r>", xml);
		}

		[Fact]
		public void noIndentWritesNoLineBreaks()
		{
			String xml = Helpers.encode(e =>
			{
				// An indent of 0 also drops the newline after the declaration.
				e.Indent = 0;
				e.encodeStartDocument();
				e.encodeStartElement("a", "", "");
				e.encodeStartElement("b", "", "");
				e.encodeChars("t");
				e.encodeEndElement();
				e.encodeEndElement();
			});
			Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><a><b>t</b></a>", xml);
		}

		[Fact]
		public void callsOutOfOrderAreRefused()
		{
			Helpers.encode(e =>
			{
				// Refused cases are a start tag before the document starts, an attribute after
				// text, and a second root after the first has closed.
				Assert.Throws<SystemException>(() => e.encodeStartElement("a", "", ""));
				e.encodeStartDocument();
				e.encodeStartElement("a", "", "");
				e.encodeChars("t");
				Assert.Throws<SystemException>(() => e.encodeAttr("x", "", "", "1"));
				e.encodeEndElement();
				Assert.Throws<SystemException>(() => e.encodeStartElement("b", "", ""));
			});
		}

		[Fact]
		public void repeatedAttributeAndPrefixAreRefused()
		{
			Helpers.encode(e =>
			{
				e.encodeStartDocument();
				e.encodeStartElement("a", "", "");
				e.enableUniqueAttrChecking();
				e.encodeAttr("x", "urn:x", "p", "1");
				e.encodeAttr("x", "", "", "2");
				// x in urn:x and x in no namespace are distinct, but a second x in urn:x is
				// refused even with another prefix.
				Assert.Throws<XBException>(() => e.encodeAttr("x", "urn:x", "q", "3"));
				e.encodeStartElement("b", "", "");
				e.encodeNamespace(new XBXmlNamespace("p", "urn:1"));
				e.encodeNamespace(new XBXmlNamespace("p", "urn:2"));
				// Two bindings of p on the same element are refused when the element ends.
				Assert.Throws<XBException>(() => e.encodeEndElement());
			});
		}
	}
}
