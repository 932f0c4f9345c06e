/*
 * Wraps one server-side object so remote clients can call it and subscribe to its events. The
 * constructor builds an ObjRef from the id, the type name and the interfaces, and creates event
 * stubs once from the object's public events. OnMethodCallMessage checks each requested method and
 * invokes it by reflection, turning the outcome into reply data. Client references are counted per
 * distinct client, and RemoveRef signals when the last one leaves. Disposing the stub also
 * disposes the wrapped object if it is IDisposable.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Collections;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
    public class RemotingStub : IDisposable
    {
        private object obj;
        private ObjRef objRef;

        /// <summary>
        /// Holds each client with a reference at most once, guarded by its SyncRoot for
        /// check-then-modify steps.
        /// </summary>
        private ArrayList references = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// Filled only in the constructor, with one stub per qualifying event, so later lookups
        /// just search it.
        /// </summary>
        private ArrayList events     = ArrayList.Synchronized(new ArrayList());

        private bool disposed = false;

        public RemotingStub(ObjId objId, object obj)
        {
            this.obj = obj;
            Type objType = obj.GetType();
            this.objRef = new ObjRef(objId, objType.Name, objType.GetInterfaces());
            InitEventStubs();
        }

        private void InitEventStubs()
        {
            Type type = obj.GetType();
            foreach(EventInfo eventInfo in type.GetEvents()) {
                // Only events whose delegate type is exactly RemotingEventHandler get a stub, so
                // subscribing to any other event returns false.
                if(eventInfo.EventHandlerType==typeof(RemotingEventHandler))
                    events.Add(new RemotingEventHandlerStub(eventInfo, obj));
            }
        }

        public ObjId ObjId
        {
            get
            {
                return this.objRef.ObjId;
            }
        }

        public object Object
        {
            get
            {
                return this.obj;
            }
        }

        /// <summary>
        /// Every failure, whether a rejected method, bad arguments or an exception thrown by the
        /// target (wrapped by Invoke), becomes ExceptionData holding the exception text, so this
        /// method does not throw.
        /// </summary>
        public RemotingMessageData OnMethodCallMessage(RemotingClient client, MethodCallData mcm)
        {
            RemotingMessageData result;
            try
            {
                MethodBase method = mcm.MethodBase;
                if (!IsCallableMethod(method))
                    throw new MemberAccessException("The requested method is not available on this object.");
                result = new ReturnData(method.Invoke(obj, mcm.InArgs));
            }
            catch (Exception ex)
            {
                result = new ExceptionData(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Allows public instance methods, not constructors, declared by the object's type, a base
        /// type or an interface it implements; a method from an unrelated type fails the
        /// IsAssignableFrom test.
        /// </summary>
        private bool IsCallableMethod(MethodBase method)
        {
            return method is MethodInfo
                && !method.IsStatic
                && method.IsPublic
                && method.DeclaringType != null
                && method.DeclaringType.IsAssignableFrom(obj.GetType());
        }

        /// <summary>
        /// Returns true only when this client held a reference and was the last one; an unknown
        /// client gives false even if no references remain.
        /// </summary>
        public virtual bool RemoveRef(RemotingClient client)
        {
            bool result = false;

            lock (this.references.SyncRoot)
            {
                if(references.Contains(client))
                {
                    references.Remove(client);
                    result = references.Count == 0;
                }
            }

            return result;
        }

        public void AddRef(RemotingClient client)
        {
            lock (this.references.SyncRoot)
            {
                // Duplicates are ignored, so a single RemoveRef undoes any number of AddRef calls
                // from the same client.
                if(!references.Contains(client)) 
                {
                    references.Add(client);
                }
            }
        }

        public bool HasReference(RemotingClient client)
        {
            // Reads without taking SyncRoot; the synchronized wrapper still guards this single
            // call.
            return references.Contains(client);
        }

        ~RemotingStub()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// The disposed flag keeps a second call from disposing obj twice; the finalizer path skips
        /// obj, as other managed objects may already be finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!this.disposed)
            {
                if(disposing)
                {
                    // Release the managed ressources
                    IDisposable disposableObject = obj as IDisposable;
                    if(disposableObject!=null)
                        disposableObject.Dispose();
                }
            }
            this.disposed = true;         
        }

        public bool AddEventHandler(RemotingClient client, string eventName)
        {
            bool result = false;

            lock(this.events.SyncRoot)
            {
                // GetEvent matches public events by name, and both an unknown name and an event
                // without a stub leave the result false.
                EventInfo eventInfo = obj.GetType().GetEvent(eventName);
                if(eventInfo!=null)
                {
                    RemotingEventHandlerStub eventStub = this.getEventStub(eventInfo);
                    if(eventStub!=null)
                    {
                        eventStub.AddClient(client);
                        result = true;
                    }
                }
            }

            return result;
        }

        public bool RemoveEventHandler(RemotingClient client, string eventName)
        {
            bool result = false;

            lock(this.events.SyncRoot)
            {
                EventInfo eventInfo = obj.GetType().GetEvent(eventName);
                if(eventInfo!=null)
                {
                    RemotingEventHandlerStub eventStub = this.getEventStub(eventInfo);
                    if(eventStub!=null)
                    {
                        eventStub.RemoveClient(client);
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Searches the stubs built in InitEventStubs in order and returns null when the event was
        /// given none.
        /// </summary>
        private RemotingEventHandlerStub getEventStub(EventInfo eventInfo)
        {
            RemotingEventHandlerStub result = null;

            foreach(RemotingEventHandlerStub eventStub in this.events)
            {
                if(eventStub.EventInfo==eventInfo)
                {
                    result = eventStub;
                    break;
                }
            }

            return result;
        }
    }
}
