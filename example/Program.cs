using System;
using System.Xml;
using com.garlabex.xbinder.runtime;

namespace Example
{
	/// <summary>
	/// Reads the purchase order named on the command line, prints it, and writes it back to
	/// standard output.
	/// </summary>
	public class Program
	{
		public static int Main(String[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: dotnet run --project example -- <order.xml>");
				return 1;
			}
			PurchaseOrder order = new PurchaseOrder();
			try
			{
				using (XmlTextReader reader = new XmlTextReader(args[0]))
				{
					order.decodeDocument(reader);
				}
			}
			catch (Exception e) when (e is XBException || e is XmlException)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			order.print(Console.Out, "purchaseOrder", 0);

			XBXmlEncoder encoder = new XBXmlEncoder(Console.OpenStandardOutput());
			order.encodeDocument(encoder);
			encoder.Write(XBConst.NEW_LINE);
			encoder.Flush();
			return 0;
		}
	}
}
