/*
 * Tests which namespace checkWellFormedElementAndContent reports for a fragment's root, how it
 * resolves prefixes against the open elements, and what it accepts after the root.
 */
using System;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	/// <summary>
	/// checkWellFormedElementAndContent inside an element in urn:r with the prefix r.
	/// </summary>
	public class FragmentTests
	{
		/// <summary>
		/// Runs the check between encodeStartElement and encodeEndElement of the root, so the r
		/// binding is in scope.
		/// </summary>
		private static void insideRoot(Action<XBXmlEncoder> check)
		{
			Helpers.encode(e =>
			{
				e.encodeStartDocument();
				e.encodeStartElement("root", "urn:r", "r");
				check(e);
				e.encodeEndElement();
			});
		}

		[Fact]
		public void emptyFragmentRootIsAccepted()
		{
			// The result is the namespace URI of the fragment's root.
			insideRoot(e => Assert.Equal("urn:f", e.checkWellFormedElementAndContent("<f:a xmlns:f=\"urn:f\"/>")));
		}

		[Fact]
		public void defaultNamespaceDeclaredOnTheFragmentRootWins()
		{
			// The default namespace declared on the fragment root decides the result.
			insideRoot(e => Assert.Equal("urn:f", e.checkWellFormedElementAndContent("<a xmlns=\"urn:f\"><b>t</b><c/></a>")));
		}

		[Fact]
		public void prefixResolvesFromTheEncoderContextOrIsRefused()
		{
			insideRoot(e =>
			{
				// r is not declared in the fragment but resolves from the encoder's open root. The
				// unbound q throws.
				Assert.Equal("urn:r", e.checkWellFormedElementAndContent("<r:a><b/></r:a>"));
				Assert.Throws<XBException>(() => e.checkWellFormedElementAndContent("<q:a/>"));
			});
		}

		[Fact]
		public void onlyCommentsAndWhitespaceMayFollowTheRoot()
		{
			insideRoot(e =>
			{
				// A root in no namespace yields "". Whitespace and a comment may follow it, but a
				// second element may not.
				Assert.Equal("", e.checkWellFormedElementAndContent("<a>t</a> <!-- c -->"));
				Assert.Throws<XBException>(() => e.checkWellFormedElementAndContent("<a/><b/>"));
			});
		}
	}
}
