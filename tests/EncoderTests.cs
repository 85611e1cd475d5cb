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
		public void emptyFragmentRootIsAccepted()
		{
			Helpers.encode(e =>
			{
				e.encodeStartDocument();
				e.encodeStartElement("r", "urn:r", "");
				Assert.Equal("urn:f", e.checkWellFormedElementAndContent("<f:a xmlns:f=\"urn:f\"/>"));
				e.encodeEndElement();
			});
		}

		[Fact]
		public void globalPrefixRenamedOnTheRootIsDeclaredAsBound()
		{
			String xml = Helpers.encode(e =>
			{
				e.Namespaces = new[] { new XBXmlNamespace("x", "urn:b") };
				e.encodeStartDocument();
				e.encodeStartElement("r", "urn:a", "");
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
			Assert.EndsWith("?><ns:g xmlns:ns=\"urn:gen\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"ns:T\"/>", xml);
		}
	}
}
