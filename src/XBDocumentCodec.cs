using System.Xml;
using System.Xml.Schema;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// A generated class implements the <code>XBDocumentCodec</code> interface.<p>
	/// The <code>decodeDocument</code> method reads an XML document.
	/// The  reader is positioned at the start of the document when the method
	/// is invoked and is positined at the end of the document when the method
	/// returns.<p>
	/// The <code>encodeDocument</code> method writes an XML document.
	/// The encoder is positioned at the start of the document when the method
	/// is invoked and is positioned at the end of the document when the method
	/// returns.
	/// </summary>
	public interface XBDocumentCodec
	{
		/// <summary>
		/// Decodes an entire document.
		/// </summary>
		/// <param name="reader">The parser from which to read in the document.</param>
		void decodeDocument(XmlTextReader reader);

		/// <summary>
		/// Encodes an XML document.
		/// </summary>
		/// <param name="buffer">The buffer to which to write the document.</param>
		void encodeDocument(XBXmlEncoder buffer);
	}
}
