/*
 * Holds one remoting message as a kind byte, a transaction id and a payload. The factory methods
 * fill these in: one-way messages carry TransIdNone, requests get a fresh nonzero id, and
 * responses take whatever id the caller passes, such as the TransId of the request being answered.
 */
using System;
using Torvavel.LocalNetV3.Shared.Misc;

namespace Torvavel.LocalNetV3.Shared.Remoting
{

    /// <summary>
    /// Encapsulates messages exchanged between server proxy and the client proxy
    /// </summary>
    [Serializable]
    public class RemotingMessage
    {
        /// <summary>
        /// Zero marks a message with no transaction, and generateRequestId never returns it.
        /// </summary>
        public const UInt64 TransIdNone = 0;
        public const byte OneWayMsg = 1;
        public const byte Request = 2;
        public const byte Response = 3;

        byte msgType;
        UInt64 transId;
        byte[] data;

        public RemotingMessage(byte msgType, UInt64 transId, byte[] data)
        {
            this.msgType = msgType;
            this.transId = transId;
            this.data = data;
        }

        public static RemotingMessage CreateOneWayMessage(byte[] data)
        {
            return new RemotingMessage(OneWayMsg, TransIdNone, data);
        }

        public static RemotingMessage CreateRequest(byte[] data)
        {
            return new RemotingMessage(Request, generateRequestId(), data);
        }

        public static RemotingMessage CreateResponse(UInt64 reqId, byte[] data)
        {
            return new RemotingMessage(Response, reqId, data);
        }

        private static UInt64 generateRequestId()
        {
            UInt64 requestId = IDGenerator.GetNextID();
            // If IDGenerator hands out zero, it is skipped so that a request is never mistaken for
            // a one-way message.
            while (requestId == RemotingMessage.TransIdNone)
                requestId = IDGenerator.GetNextID();
            return requestId;
        }

        public UInt64 TransId
        {
            get
            {
                return transId;
            }
        }
        public byte[] Data
        {
            get
            {
                return data;
            }
        }
        public byte MsgType
        {
            get
            {
                return msgType;
            }
        }

    }
}
