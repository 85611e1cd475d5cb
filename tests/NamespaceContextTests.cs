/*
 * Tests for both namespace-context classes. The plain class hands out generated prefixes and
 * rebinds them. The stacked class restores outer bindings when a pushed prefix is popped.
 */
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
			// Popping a prefix throws even on a fresh context that never pushed anything.
			Assert.Equal("Unbalanced pop of namespace context.", e.Message);
		}

		[Fact]
		public void plainContextGeneratesAndRebindsPrefixes()
		{
			XBXmlNamespaceContext context = new XBXmlNamespaceContext();
			// Generated prefixes count up as ns, then ns2, and asking again for urn:a returns its
			// first prefix.
			Assert.Equal("ns", context.getPrefix("urn:a"));
			Assert.Equal("ns2", context.getPrefix("urn:b"));
			Assert.Equal("ns", context.getPrefix("urn:a"));
			// addNamespace returns the namespace the prefix was previously bound to, empty when
			// unbound; rebinding p to urn:y leaves urn:x with no prefix.
			Assert.Equal("", context.addNamespace("urn:x", "p"));
			Assert.Equal("urn:x", context.addNamespace("urn:y", "p"));
			Assert.Null(context.getExistingPrefix("urn:x"));
			Assert.Throws<XBException>(() => context.addNamespace("", "q"));
		}

		[Fact]
		public void stackedContextRestoresOuterBindings()
		{
			XBXmlNamespaceContextImpl context = new XBXmlNamespaceContextImpl();
			context.pushPrefix("urn:1", "p");
			context.pushPrefix("urn:2", "p");
			Assert.Equal("urn:2", context.getNamespaceURI("p"));
			context.popPrefix("p");
			Assert.Equal("urn:1", context.getNamespaceURI("p"));
			Assert.Equal("p", context.getExistingPrefix("urn:1"));
			Assert.Null(context.getExistingPrefix("urn:2"));

			// p is still bound to urn:1 here, so the unique push falls back to the generated
			// prefix ns.
			Assert.Equal("ns", context.pushUniquePrefix("urn:3", "p"));
			Assert.Throws<XBException>(() => context.popPrefix(""));
		}
	}
}
