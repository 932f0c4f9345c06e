/*
 * Stands in locally for a remote object named by an ObjId. The runtime routes every call on the
 * transparent proxy into Invoke, which tries three handlers in a fixed order. GetType, GetHashCode
 * and Dispose are answered locally. Event add/remove accessors update per-event handler lists, and
 * the client is told to register only on the first add and to unregister after the last remove.
 * Every other call is forwarded to client.RemotingCall. FireEvent delivers incoming events to the
 * stored handlers. Dispose marks the proxy disposed, clears the handlers and releases it from the
 * client, and any later call throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
namespace Torvavel.LocalNetV3.Shared.Remoting {
    public class RemotingProxy : RealProxy, IRemotingTypeInfo {
        private RemotingClient client;
        private ObjId objId;
        private Type type;
#pragma warning disable 414
        /// <summary>
        /// Set only by Dispose. ThrowIfDisposed checks it at the start of every Invoke.
        /// </summary>
        private bool disposed = false;
#pragma warning restore 414

        /// <summary>
        /// Holds one list per event of the proxied type, created in the constructor. The dictionary
        /// itself is the lock for all list access.
        /// </summary>
        private readonly IDictionary<string, List<RemotingEventHandler>> eventHandlers = new Dictionary<string, List<RemotingEventHandler>>();

        /// <summary>
        /// These MethodInfos are cached so CheckLocalCalls can compare them with mcm.MethodBase by
        /// reference.
        /// </summary>
        private static readonly MethodInfo getHashCodeMethod = typeof(object).GetMethod("GetHashCode");
        private static readonly MethodInfo getTypeMethod = typeof(object).GetMethod("GetType");
        private static readonly MethodInfo disposeMethod = typeof(IDisposable).GetMethod("Dispose");

        /// <summary>
        /// The base proxy type is MarshalByRefObject. The real remote type is kept in type, and
        /// CanCastTo checks casts against it.
        /// </summary>
        public RemotingProxy(RemotingClient client, Type type, ObjId objId)
            : base(typeof(MarshalByRefObject)) {
            Trace.WriteLine(string.Format("Creating RemotingProxy {0}", objId));
            this.type = type;
            this.objId = objId;
            this.client = client;
            InitializeEventHandlers(type);
        }

        public Type ObjType {
            get { return type; }
        }


        public ObjId ObjId {
            get { return objId; }
        }


        public void FireEvent(string eventName, object sender, EventArgs args) {
            List<RemotingEventHandler> eh;
            lock (eventHandlers) {
                // The handlers are copied under the lock and invoked outside it, so a handler may
                // subscribe or unsubscribe without changing the list being enumerated. An event
                // name with no key throws KeyNotFoundException.
                eh = new List<RemotingEventHandler>(eventHandlers[eventName]);
            }
            foreach (RemotingEventHandler handler in eh) {
                handler(sender, args);
            }
        }


        /// <summary>
        /// Local calls are checked first so that Dispose and GetHashCode never reach the client.
        /// Events are checked before forwarding so that accessors are not sent as remote method
        /// calls. CheckMethodCall never returns null.
        /// </summary>
        public override IMessage Invoke(IMessage msg) {
            ThrowIfDisposed();
            IMessage response;
            if (msg is IMethodCallMessage) {
                IMethodCallMessage mcm = (IMethodCallMessage)msg;
                response = CheckLocalCalls(mcm);
                if (response == null) {
                    response = CheckEvents(mcm);
                }
                if (response == null) {
                    response = CheckMethodCall(mcm);
                }
                // Sollte nie vorkommen.
                if (response == null) {
                    throw new NotImplementedException();
                }
            } else {
                throw new NotImplementedException();
            }
            return response;
        }


        // The type name of the actual remote type
        public string TypeName {
            get {
                return type.Name;
            }
            set {
                throw new NotImplementedException();
            }
        }


        // Determines whether the proxy instance can be cast to the specified type
        public bool CanCastTo(Type fromType, object o) {
            // True when the remote type is assignable to fromType, for example an interface it
            // implements.
            return fromType.IsAssignableFrom(type);
        }


        private void ThrowIfDisposed() {
            if (disposed) {
                throw new ObjectDisposedException(type.Name + "(" + objId.Id + ")");
            }
        }

        // methodInvocation:   GetType(), GetHashCode(), Dispose()
        private ReturnMessage CheckLocalCalls(IMethodCallMessage mcm) {
            ReturnMessage retMsg = null;
            if (mcm.MethodBase == getTypeMethod) {
                Type retType = GetProxiedType();
                retMsg = CreateReturnMessage(retType, mcm);
            } else if (mcm.MethodBase == getHashCodeMethod) {
                // The hash code comes from the ObjId, not from the proxy instance.
                int retValue = ObjId.GetHashCode();
                retMsg = CreateReturnMessage(retValue, mcm);
            } else if (mcm.MethodBase == disposeMethod) {
                Dispose();
                retMsg = CreateReturnMessage(null, mcm);
            }
            return retMsg;
        }


        private static ReturnMessage CreateReturnMessage(object returnValue, IMethodCallMessage mcm) {
            // The return message carries no out arguments and no call context.
            return new ReturnMessage(returnValue, null, 0, null, mcm);
        }


        private ReturnMessage CheckMethodCall(IMethodCallMessage mcm) {
            ReturnMessage retMsg;
            // Only the return value comes back. Out and ref arguments are not copied back to the
            // caller.
            object retValue = client.RemotingCall(objId, mcm.MethodBase, mcm.InArgs);
            retMsg = CreateReturnMessage(retValue, mcm);
            return retMsg;
        }


        private ReturnMessage CheckEvents(IMethodCallMessage mcm) {
            ReturnMessage retMsg = null;
            // Event accessors are special-name methods, but so are property accessors. A property
            // accessor finds no matching event, so this returns null and the call is forwarded.
            if (mcm.MethodBase.IsSpecialName) {
                EventInfo[] infos = type.GetEvents();
                foreach (EventInfo info in infos) {
                    MethodInfo add = info.GetAddMethod();
                    MethodInfo remove = info.GetRemoveMethod();
                    // Accessors are matched by name and parameter types, not by reference.
                    MethodInfo mbase = ((MethodInfo)mcm.MethodBase);
                    if (MethodEquals(add, mbase)) {
                        // The single argument must be a RemotingEventHandler, or the cast throws
                        // InvalidCastException.
                        retMsg = AddHandler(info, (RemotingEventHandler)mcm.InArgs[0], mcm);
                        break;
                    } else if (MethodEquals(remove, mbase)) {
                        retMsg = RemoveHandler(info, (RemotingEventHandler)mcm.InArgs[0], mcm);
                        break;
                    }
                }
            }
            return retMsg;
        }

        private ReturnMessage AddHandler(EventInfo eventInfo, RemotingEventHandler handler, IMethodCallMessage mcm) {
            ReturnMessage retMsg;
            string eventName = eventInfo.Name;
            bool register;
            List<RemotingEventHandler> handlerList;
            // ReSharper disable InconsistentlySynchronizedField
            lock (eventHandlers) {
                handlerList = eventHandlers[eventName];
                // Remote registration happens only when the count goes from 0 to 1. RegisterEvent
                // is then called outside the lock.
                register = handlerList.Count == 0;
                handlerList.Add(handler);
            }
            if (register) {
                client.RegisterEvent(objId, eventName, true);
            }
            retMsg = CreateReturnMessage(null, mcm);
            return retMsg;
        }

        private ReturnMessage RemoveHandler(EventInfo eventInfo, RemotingEventHandler handler, IMethodCallMessage mcm) {
            ReturnMessage retMsg;
            string eventName = eventInfo.Name;
            bool unregister;
            List<RemotingEventHandler> handlerList;
            // ReSharper disable InconsistentlySynchronizedField
            lock (eventHandlers) {
                handlerList = eventHandlers[eventName];
                // Removing a handler that was never added leaves the count as it was. If the list
                // is then empty, an unregister is sent again.
                handlerList.Remove(handler);
                unregister = handlerList.Count == 0;
            }
            if (unregister) {
                client.RegisterEvent(objId, eventName, false);
            }
            retMsg = CreateReturnMessage(null, mcm);
            return retMsg;
        }

        private void InitializeEventHandlers(Type type) {
            EventInfo[] infos = type.GetEvents();
            foreach (EventInfo info in infos) {
                eventHandlers[info.Name] = new List<RemotingEventHandler>();
            }
        }


        /// <summary>
        /// Compares the name, the parameter count and each parameter type in order. Return types
        /// and declaring types are ignored.
        /// </summary>
        private static bool MethodEquals(MethodInfo first, MethodInfo second) {
            bool equal = first.Name == second.Name;
            if (equal) {
                ParameterInfo[] firstParams = first.GetParameters();
                ParameterInfo[] secondParams = second.GetParameters();
                equal = firstParams.Length == secondParams.Length;
                if (equal) {
                    for (int i = 0; equal && i < firstParams.Length; i++) {
                        ParameterInfo firstParam = firstParams[i];
                        ParameterInfo secondParam = secondParams[i];
                        equal = firstParam.ParameterType == secondParam.ParameterType;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Reached only through the intercepted IDisposable.Dispose. After the handlers are
        /// cleared, FireEvent throws KeyNotFoundException for any event name.
        /// </summary>
        private void Dispose() {
            disposed = true;
            eventHandlers.Clear();
            client.ReleaseProxy(this);
        }
    }
}
