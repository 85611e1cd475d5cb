using System;
using System.IO;

namespace com.garlabex.xbinder.runtime
{
    /// <summary>
    /// The <code>XBPrintable</code> interface provides a single method for printing
    ///  the contents of an object.

    /// This interface is implemented by all generated user element classes.
    /// </summary>
    public interface XBPrintable 
    {
        /// <summary>
        /// Writes this object to _out under the name _varName, with _level giving the indentation
        /// depth.
        /// </summary>
        void print(TextWriter _out, String _varName, int _level);
    }
}
