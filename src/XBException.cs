using System;

namespace com.garlabex.xbinder.runtime
{
    [Serializable]
    public class XBException : SystemException
    {
        public XBException(String message) : base(message)
        {

        }

        public XBException(String message, Exception cause) : base(message, cause)
        {
        }

        /// <summary>
        /// The cause is not passed to the base, so it is lost and the message is the default one.
        /// </summary>
        public XBException(Exception cause)
        {
        }

        protected internal XBException() : base()
        {
        }
    }
}
