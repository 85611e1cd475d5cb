using System;
using System.IO;
using System.Xml;

namespace com.garlabex.xbinder.runtime.tests
{
	/// <summary>
	/// Runs an encoder over a memory stream and reads readers from text, as a caller does.
	/// </summary>
	internal static class Helpers
	{
		public static String encode(Action<XBXmlEncoder> write)
		{
			MemoryStream stream = new MemoryStream();
			XBXmlEncoder encoder = new XBXmlEncoder(stream);
			write(encoder);
			encoder.Flush();
			return new StreamReader(new MemoryStream(stream.ToArray())).ReadToEnd();
		}

		public static XmlTextReader reader(String xml)
		{
			return new XmlTextReader(new StringReader(xml));
		}
	}
}
