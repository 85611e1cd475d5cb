/*
 * Unit tests for the static helpers of XBQualifiedName and XBUtil. They cover name matching with a
 * null namespace, lookup by namespace plus local name, the braced string form, and the hex, log2
 * and indent utilities.
 */
using System;
using System.IO;
using Xunit;

namespace com.garlabex.xbinder.runtime.tests
{
	public class NameTests
	{
		[Fact]
		public void namesMatchTakesNullAsTheEmptyNamespace()
		{
			// A null namespace matches a name whose namespace is the empty string, but not a name
			// whose namespace is urn:x.
			Assert.True(XBQualifiedName.namesMatch(new XBQualifiedName("", "a"), null, "a"));
			Assert.False(XBQualifiedName.namesMatch(new XBQualifiedName("urn:x", "a"), null, "a"));
		}

		[Fact]
		public void searchArrayFindsTheMatchingName()
		{
			XBQualifiedName[] names = { new XBQualifiedName("urn:x", "a"), new XBQualifiedName("urn:y", "a") };
			// Both entries have local name a, so only the namespace decides the index; when
			// nothing matches, the result is -1.
			Assert.Equal(1, XBQualifiedName.searchArray(names, "urn:y", "a"));
			Assert.Equal(-1, XBQualifiedName.searchArray(names, "urn:z", "a"));
		}

		[Fact]
		public void toStringBracesOnlyANamespace()
		{
			Assert.Equal("{urn:x}a", XBQualifiedName.toString("urn:x", "a"));
			Assert.Equal("a", XBQualifiedName.toString(null, "a"));
		}

		[Fact]
		public void utilHelpers()
		{
			// Each byte prints as two lowercase hex digits and a space, so -1 shows as ff and -128
			// as 80, their unsigned bit patterns.
			Assert.Equal("ff 80 0a ", XBUtil.toHexString(new sbyte[] { -1, -128, 10 }, 0, 3));
			Assert.Equal(3.0, XBUtil.log2(8), 10);
			StringWriter writer = new StringWriter();
			XBUtil.indent(writer, 2);
			// Two indent levels yield six spaces, three per level.
			Assert.Equal("      ", writer.ToString());
		}
	}
}
