using System;

namespace com.garlabex.xbinder.runtime
{
    /// <summary>
    ///  Used internally by generated code.
    /// </summary>
    public interface XBNamespaceResolver
    {
	    /// <summary>
	    /// Returns the prefix to use for nsUri. suggestedPrefix is a preference, and the flag tells
	    /// whether the unprefixed default namespace may be used.
	    /// </summary>
	    String getPrefix(System.String nsUri, System.String suggestedPrefix, bool defaultNsIsApplicable);
    }
}
