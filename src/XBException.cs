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
        /// Takes the cause's message, and keeps the cause as the inner exception.
        /// </summary>
        public XBException(Exception cause) : base(cause.Message, cause)
        {
        }

        protected internal XBException() : base()
        {
        }
    }
}
