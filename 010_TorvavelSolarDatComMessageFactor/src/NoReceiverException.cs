/*
 * Five exception types that add nothing to Exception beyond a message-only constructor, so callers
 * can catch each one by its type rather than by its message text.
 */
using System;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public class NoReceiverException : Exception
    {
        public NoReceiverException(String message)
            : base(message)
        {

        }
    }

    public class NoSenderException : Exception
    {
        public NoSenderException(String message)
            : base(message)
        {

        }
    }

    public class NoSMSException : Exception
    {
        public NoSMSException(String message)
            : base(message)
        {

        }
    }

    public class NoFAXException : Exception
    {
        public NoFAXException(String message)
            : base(message)
        {

        }
    }

    public class NoEmailException : Exception
    {
        public NoEmailException(String message)
            : base(message)
        {

        }
    }
}
