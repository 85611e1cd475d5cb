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
	}
}
