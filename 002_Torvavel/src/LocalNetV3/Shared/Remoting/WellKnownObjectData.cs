using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
   /// <summary>
   /// Asks the peer for the object it registered under Name with
   /// RemotingEnvironment.RegisterWellKnownObject; the answer is a ReturnData holding it.
   /// </summary>
   [Serializable]
   public class WellKnownObjectData : RemotingMessageData
   {
      public String Name;

      public WellKnownObjectData(String name)
      {
         this.Name = name;
      }
   }
}
