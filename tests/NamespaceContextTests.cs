using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class NamespaceContextTests
	{
		[Fact]
		public void popOfAPrefixNeverPushedIsUnbalanced()
		{
			XBXmlNamespaceContextImpl context = new XBXmlNamespaceContextImpl();
			XBException e = Assert.Throws<XBException>(() => context.popPrefix("zz"));
			Assert.Equal("Unbalanced pop of namespace context.", e.Message);
		}
	}
}
