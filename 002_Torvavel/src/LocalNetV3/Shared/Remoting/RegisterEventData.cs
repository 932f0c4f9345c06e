using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
   /// <summary>
   /// Tells the peer to send (Register true) or to stop sending (false) the event EventName of
   /// the object named by ObjId; the answer is a ReturnData holding whether the event was found.
   /// </summary>
   [Serializable]
   public class RegisterEventData : RemotingMessageData
   {
      public ObjId ObjId;
      public String EventName;
      public bool Register;

      public RegisterEventData(ObjId objId, String eventName, bool register)
      {
         this.ObjId = objId;
         this.EventName = eventName;
         this.Register = register;
      }
   }
}
