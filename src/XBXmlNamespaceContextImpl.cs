/*
 * Tracks scoped namespace bindings. Each prefix maps to a stack whose top is its current URI, and
 * each URI maps to a sorted list of the named prefixes currently bound to it. pushPrefix and
 * popPrefix must be called in pairs, one pop of the same prefix for each push when its scope ends.
 * Both keep the reverse map in step through updateUriMappings. The default prefix starts bound to
 * the empty URI, and that base binding cannot be popped. Lookups by prefix return the empty string
 * for unknown prefixes, while getExistingPrefix returns null for a URI with no prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace com.garlabex.xbinder.runtime
{

    /// <summary>
    /// Class to represent namespace binding information.
    /// </summary>

    public class XBXmlNamespaceContextImpl
    {
        /// <summary>
        /// Prefix to a stack of URIs. The top is the binding in force, and the entries below it
        /// belong to outer scopes that a pop restores.
        /// </summary>
        private IDictionary<String, XBStack<String>> prefixToUri = new Dictionary<String, XBStack<String>>();
        /// <summary>
        /// Reverse map from URI to prefixes. updateUriMappings never enters the default prefix
        /// here, so lookups through this map only find named prefixes.
        /// </summary>
        private IDictionary<String, List<String>> uriToPrefixes = new Dictionary<String, List<String>>();

        public XBXmlNamespaceContextImpl()
        {
            // Base binding of the default prefix to the empty URI, which popPrefix refuses to
            // remove.
            pushPrefix(string.Empty, string.Empty);
        }

        public virtual void popPrefix(String prefix)
        {
            XBStack<String> stack;
            prefixToUri.TryGetValue(prefix, out stack);
            // An unknown prefix, an emptied stack, or a pop that would remove the base default
            // binding all mean pushes and pops are out of balance.
            if (stack == null || (prefix.Length == 0 && stack.size() == 1) || stack.Empty)
            {
                throw new XBException("Unbalanced pop of namespace context.");
            }
            String oldUri = stack.removeFirst();
            // The URI below the popped one becomes current again and takes the prefix back in the
            // reverse map.
            String newUri = stack.peekFirst();
            updateUriMappings(oldUri, newUri, prefix);
        }

        public virtual void pushPrefix(String namespaceURI, String prefix)
        {
            if (prefix == null)
            {
                throw new System.NullReferenceException("namespace prefix may not be null");
            }
            if (namespaceURI == null)
            {
                throw new System.NullReferenceException("namespace URI may not be null");
            }
            // Only the default prefix may map to the empty URI, which undeclares the default
            // namespace.
            if (!string.Empty.Equals(prefix) && namespaceURI.Equals(string.Empty))
            {
                throw new XBException("namespace URI must not be empty when mapping non-default namespace prefix");
            }
            XBStack<String> stack;
            prefixToUri.TryGetValue(prefix, out stack);
            String oldUri = null;
            if (stack == null)
            {
                stack = new XBStack<String>();
                prefixToUri[prefix] = stack;
            }
            else
            {
                // Kept so the prefix can be moved in the reverse map from the shadowed URI to the
                // new one.
                oldUri = stack.peekFirst();
            }
            stack.addFirst(namespaceURI);
            updateUriMappings(oldUri, namespaceURI, prefix);
        }


        public virtual String pushUniquePrefix(String namespaceURI, String preferredPrefix)
        {
            if (preferredPrefix == null || preferredPrefix.Length == 0)
            {
                preferredPrefix = XBConst.DEFAULT_NS_PREFIX_NAME;
            }
            // The preferred prefix is used if it was never bound or all its bindings have been
            // popped.
            if (!prefixToUri.ContainsKey(preferredPrefix) || prefixToUri[preferredPrefix].Empty)
            {
                pushPrefix(namespaceURI, preferredPrefix);
                return preferredPrefix;
            }
            // Candidates are the default name and then that name with 2, 3, ... appended, so for a
            // default name N the order is N, N2, N3. A candidate counts as free only if it was
            // never a key in prefixToUri.
            StringBuilder prefix = new StringBuilder(XBConst.DEFAULT_NS_PREFIX_NAME);
            for (int i = 1; i < int.MaxValue; i++)
            {
                if (prefix.Length > XBConst.DEFAULT_NS_PREFIX_NAME.Length)
                {
                    prefix.Remove(XBConst.DEFAULT_NS_PREFIX_NAME.Length, prefix.Length - XBConst.DEFAULT_NS_PREFIX_NAME.Length);
                }
                if (i > 1)
                {
                    prefix.Append(i);
                }
                String tryThis = prefix.ToString();
                if (!prefixToUri.ContainsKey(tryThis))
                {
                    pushPrefix(namespaceURI, tryThis);
                    return tryThis;
                }
            }
            // Reached only if every candidate up to int.MaxValue is taken.
            return null;
        }

        private void updateUriMappings(String uri1, String uri2, String prefix)
        {
            // The default prefix is not tracked in the reverse map, and an unchanged URI leaves
            // nothing to move.
            if ((prefix.Length == 0) || ((uri1 != null) && uri1.Equals(uri2)))
            {
                return;
            }
            List<String> prefixes;
            if (uri1 != null)
            {
                prefixes = uriToPrefixes[uri1];
                bool success;
                // Removes every occurrence of the prefix, not just the first.
                do
                {
                    success = prefixes.Remove(prefix);
                } while (success);
            }
            if (uri2 != null)
            {
                bool hasUri2 = uriToPrefixes.ContainsKey(uri2);
                if (!hasUri2)
                {
                    prefixes = new List<String>();
                    uriToPrefixes[uri2] = prefixes;
                }
                else
                {
                    prefixes = uriToPrefixes[uri2];
                }
                prefixes.Add(prefix);
                // Kept sorted so the first entry is the lowest prefix.
                prefixes.Sort();
            }
        }

        public virtual String getDefaultNamespaceURI()
        {
            return getNamespaceURI(string.Empty);
        }

        public virtual String getExistingPrefix(String namespaceURI)
        {
            List<String> prefixes;
            if (uriToPrefixes.ContainsKey(namespaceURI))
            {
                prefixes = uriToPrefixes[namespaceURI];
                // Returning the first entry after sorting makes a URI with several prefixes give
                // the same one each time.
                prefixes.Sort();
            }
            else
            {
                prefixes = null;
            }
            if (prefixes == null || prefixes.Count == 0)
            {
                return null;
            }
            return prefixes[0];
        }

        public virtual String getNamespaceURI(String prefix)
        {
            XBStack<String> stack;
            prefixToUri.TryGetValue(prefix, out stack);
            if (stack == null)
            {
                // new prefix
                return string.Empty;
            }
            String uri = stack.peekFirst();
            if (uri != null)
            {
                return uri;
            }
            return string.Empty;
        }

        public virtual String getPrefix(String namespaceURI)
        {
            List<String> prefixes;
            uriToPrefixes.TryGetValue(namespaceURI, out prefixes);
            if (prefixes == null || prefixes.Count == 0)
            {
                // Unlike getExistingPrefix, this binds a new prefix when none exists, and that
                // binding stays on its stack until popped.
                return pushUniquePrefix(namespaceURI, null);
            }
            prefixes.Sort();
            return prefixes[0];
        }

        public virtual bool isDefaultNamespaceURI(String namespaceURI)
        {
            String uri = getNamespaceURI(string.Empty);
            return (uri == namespaceURI);
        }
    }
}
