/*
 * Exception for a failed local-net transfer that carries the transfer's ReturnCode next to the
 * message. The code survives serialization: GetObjectData stores it under the key "ReturnCode"
 * after the base data, and the serialization constructor reads it back by the same key.
 */
using System;
using System.Runtime.Serialization;

namespace Torvavel.LocalNetV3.Shared
{
    [Serializable()]
    public class LnTransferException : System.Exception, System.Runtime.Serialization.ISerializable
    {
        public ReturnCode ReturnCode;

        public LnTransferException(ReturnCode returnCode, string message) : base(message)
        {
            this.ReturnCode = returnCode;
        }

        public LnTransferException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ReturnCode = (ReturnCode)info.GetValue("ReturnCode", typeof(ReturnCode));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ReturnCode", ReturnCode, typeof(ReturnCode));
        }
    }
}
