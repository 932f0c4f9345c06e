/*
 * Defines the serializable payloads exchanged for remoting: a method call naming the target ObjId,
 * the MethodBase and its input arguments, a return value, an exception carried as text, an event
 * notification and a proxy release. All of them derive from the empty RemotingMessageData, so a
 * receiver can accept one base type and branch on the concrete class.
 */
using System;
using System.Reflection;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
   #region Messages

   [Serializable]
   public class RemotingMessageData
   {
      public RemotingMessageData()
      {
      }
   }

   /// <summary>
   /// The arguments are stored as the array passed in, and InArgs hands back that same array.
   /// </summary>
   [Serializable]
   public class MethodCallData : RemotingMessageData
   {
      private ObjId objId; 
      private MethodBase methodBase;
      private Object[] inArgs;

      public MethodCallData(ObjId objId, MethodBase methodBase, Object[] inArgs)
      {
         this.objId = objId;
         this.methodBase = methodBase;
         this.inArgs = inArgs;
      }

      public ObjId ObjId { get { return objId; } }
      public MethodBase MethodBase { get { return methodBase; } }
      public Object[] InArgs { get { return inArgs; } }

     
      /// <summary>
      /// Reads methodBase.Name, so a MethodCallData built with a null methodBase throws here.
      /// </summary>
      public override string ToString()
      {
         return "RemotingMethodCall: " + methodBase.Name;
      }
   }

   [Serializable]
   public class ReturnData : RemotingMessageData
   {
      private object returnValue;

      public ReturnData(object returnValue)
      {
         this.returnValue = returnValue;
      }

      public object ReturnValue
      {
         get { return returnValue; }
      }
   }

   [Serializable]
   public class ExceptionData : RemotingMessageData
   {
      /// <summary>
      /// Only the text of the exception travels, so the receiver gets a message string and not a
      /// typed exception object.
      /// </summary>
      private string exception;
	   
      public ExceptionData(string e)
      {
         this.exception = e;
      }

      public string Exception
      {
         get { return exception; }
      }
   }

   [Serializable]
   public class RemotingEventMessage : RemotingMessageData
   {
      public ObjId ObjId;
      public String EventName;
      public Object Sender;
      public EventArgs Args;

      public RemotingEventMessage(ObjId objId, String eventName, Object sender, EventArgs args)
      {
         this.ObjId = objId;
         this.EventName = eventName;
         this.Sender = sender;
         this.Args = args;
      }

      /// <summary>
      /// Joins the ObjId's ToString text and the event name with a slash. For example, an ObjId
      /// printing as "7" and event "Changed" give "7/Changed".
      /// </summary>
      public String EventGuid
      {
         get { return this.ObjId.ToString() + "/" + this.EventName; }
      }
   }

   [Serializable]
   public class ReleaseProxyData : RemotingMessageData
   {
      /// <summary>
      /// Names the object whose proxy is being released.
      /// </summary>
      public ObjId ObjId;

      public ReleaseProxyData(ObjId objId)
      {
         this.ObjId = objId;
      }
   }
   #endregion
}
