/*
 * Maps a purchaseOrder document onto fields and back again. decodeDocument walks the root's child
 * elements in document order, keeps the customer text and hands each item element to decodeItem.
 * encodeDocument writes the same structure through an XBXmlEncoder, and print writes a readable
 * dump. The context field carries the root's schema-location attributes from decode to encode, so
 * decoding first keeps them in the output. Decoding again into the same object appends to items
 * and overwrites customer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using com.garlabex.xbinder.runtime;

namespace Example
{
	/// <summary>
	/// A purchase order in urn:example:po, written the way code generated from its schema calls
	/// the runtime: a customer name, then items with a partNum attribute, a quantity and a price.
	/// </summary>
	public class PurchaseOrder : XBDocumentCodec, XBPrintable
	{
		/// <summary>
		/// Every element that is matched or written uses this namespace, while the partNum
		/// attribute is read and written in no namespace.
		/// </summary>
		private const String NS = "urn:example:po";

		/// <summary>
		/// When an item has no partNum attribute, GetAttribute leaves partNum null. A missing
		/// quantity or price child stays 0, because decodeItem sets each one only when it sees that
		/// child.
		/// </summary>
		public class Item : XBPrintable
		{
			public String partNum;
			public int quantity;
			public decimal price;

			public void print(TextWriter _out, String _varName, int _level)
			{
				XBUtil.indent(_out, _level);
				_out.WriteLine(_varName + " partNum = " + partNum + ", quantity = " + quantity
					+ ", price = " + XBSimpleType.formatDecimal(price));
			}
		}

		/// <summary>
		/// Filled by decodeDocument and read back by encodeDocument.
		/// </summary>
		private XBContext context = new XBContext();
		/// <summary>
		/// Stays null until a customer element is decoded. A repeated customer element keeps the
		/// last value.
		/// </summary>
		public String customer;
		public List<Item> items = new List<Item>();

		private static bool isElement(XmlTextReader reader, String name)
		{
			// Both the namespace and the local name must match, so a customer element in another
			// namespace reaches the unexpected-element branch.
			return reader.NamespaceURI == NS && reader.LocalName == name;
		}

		/// <summary>
		/// Reads the text of a simple element and leaves the reader on its end tag.
		/// </summary>
		private static String readText(XmlTextReader reader)
		{
			if (XMLStreamHelper.checkEmptyElement(reader))
			{
				return String.Empty;
			}
			// For <quantity>5</quantity>, Read moves onto the text node and ReadContentAsString
			// returns "5", stopping on </quantity>.
			reader.Read();
			return reader.ReadContentAsString();
		}

		public void decodeDocument(XmlTextReader reader)
		{
			XMLStreamHelper.beginDocumentDecode(reader);
			XMLStreamHelper.assertStartElement(reader, NS, "purchaseOrder");
			// Runs while the reader is still on the root start tag, the only place where its
			// attributes can be read.
			context.decodeSchemaLocationAttrs(reader);
			while (XMLStreamHelper.moveToContentElement(reader))
			{
				if (isElement(reader, "customer"))
				{
					customer = readText(reader);
				}
				else if (isElement(reader, "item"))
				{
					items.Add(decodeItem(reader));
				}
				else
				{
					throw new XBUnexpectedElementException(reader.NamespaceURI, reader.LocalName);
				}
			}
			// An empty <customer/> passes this check, because readText returns an empty string
			// rather than null.
			if (customer == null)
			{
				throw new XBOccurrencesException(0, "customer");
			}
		}

		private static Item decodeItem(XmlTextReader reader)
		{
			Item item = new Item();
			// Read before checkEmptyElement, while the reader is still on the item start tag.
			item.partNum = reader.GetAttribute("partNum");
			bool empty = XMLStreamHelper.checkEmptyElement(reader);
			// For <item partNum="A"/> the loop is skipped, and the item keeps only its partNum.
			while (!empty && XMLStreamHelper.moveToContentElement(reader))
			{
				if (isElement(reader, "quantity"))
				{
					item.quantity = XBSimpleType.parseInt32(readText(reader));
				}
				else if (isElement(reader, "price"))
				{
					item.price = XBSimpleType.parseDecimal(readText(reader));
				}
				else
				{
					throw new XBUnexpectedElementException(reader.NamespaceURI, reader.LocalName);
				}
			}
			return item;
		}

		private static void encodeText(XBXmlEncoder buffer, String name, String text)
		{
			buffer.encodeStartElement(name, NS, "po");
			buffer.encodeChars(text);
			buffer.encodeEndElement();
		}

		public void encodeDocument(XBXmlEncoder buffer)
		{
			buffer.encodeStartDocument();
			buffer.encodeStartElement("purchaseOrder", NS, "po");
			// Written directly after the root start tag, while that tag is still open for
			// attributes.
			context.encodeSchemaLocationAttrs(buffer);
			encodeText(buffer, "customer", customer);
			foreach (Item item in items)
			{
				buffer.encodeStartElement("item", NS, "po");
				buffer.encodeAttr("partNum", "", "", item.partNum);
				// The invariant culture keeps the text independent of the current culture.
				encodeText(buffer, "quantity", item.quantity.ToString(CultureInfo.InvariantCulture));
				encodeText(buffer, "price", XBSimpleType.formatDecimal(item.price));
				buffer.encodeEndElement();
			}
			// No trailing newline or flush is written here; Main does both.
			buffer.encodeEndElement();
		}

		public void print(TextWriter _out, String _varName, int _level)
		{
			XBUtil.indent(_out, _level);
			_out.WriteLine(_varName + " {");
			XBUtil.indent(_out, _level + 1);
			_out.WriteLine("customer = " + customer);
			for (int i = 0; i < items.Count; i++)
			{
				items[i].print(_out, "item[" + i + "]", _level + 1);
			}
			XBUtil.indent(_out, _level);
			_out.WriteLine("}");
		}
	}
}
