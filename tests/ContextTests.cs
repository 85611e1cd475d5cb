/*
 * Checks that xsi schema-location attributes decoded from one root are written back on a new root.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class ContextTests
	{
		private const String XSI = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";

		/// <summary>
		/// Decodes the attributes of the given root, then encodes an empty r element with no
		/// indent, carrying the same context.
		/// </summary>
		private static String roundTrip(String root)
		{
			XBContext context = new XBContext();
			System.Xml.XmlTextReader reader = Helpers.reader(root);
			XMLStreamHelper.beginDocumentDecode(reader);
			context.decodeSchemaLocationAttrs(reader);
			return Helpers.encode(e =>
			{
				e.Indent = 0;
				e.encodeStartDocument();
				e.encodeStartElement("r", "", "");
				context.encodeSchemaLocationAttrs(e);
				e.encodeEndElement();
			});
		}

		[Fact]
		public void schemaLocationsAreDecodedAndEncodedBack()
		{
			String xml = roundTrip("<r " + XSI + " xsi:schemaLocation=\" urn:a a.xsd\n urn:b  b.xsd \" xsi:noNamespaceSchemaLocation=\"n.xsd\"/>");
			// The extra whitespace collapses to single spaces. noNamespaceSchemaLocation comes
			// before schemaLocation, and xsi is declared first.
			Assert.EndsWith("<r " + XSI + " xsi:noNamespaceSchemaLocation=\"n.xsd\" xsi:schemaLocation=\"urn:a a.xsd urn:b b.xsd\"/>", xml);
		}

		[Fact]
		public void emptyNoNamespaceSchemaLocationIsNotWritten()
		{
			// Nothing is written, not even the xsi declaration.
			Assert.EndsWith("?><r/>", roundTrip("<r " + XSI + " xsi:noNamespaceSchemaLocation=\"\"/>"));
		}
	}
}
