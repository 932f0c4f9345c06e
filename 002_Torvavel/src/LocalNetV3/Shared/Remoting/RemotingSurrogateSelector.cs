using System;
using System.Runtime.Serialization;
using System.Runtime.Remoting;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
    /// <summary>
    ///   SurrogateSelector used by the Remoting Framework.
    /// </summary>
    public class RemotingSurrogateSelector : ISurrogateSelector
    {
        /// <summary>
        ///   Next ISurrogateSelector.
        /// </summary>
        private ISurrogateSelector next = null;

        #region ISurrogateSelector Members

        /// <summary>
        ///   Adds a ISurrogateSelector to the internal chain.
        /// </summary>
        /// <param name="selector">ISurrogateSelector to add.</param>
        public void ChainSelector(ISurrogateSelector selector)
        { next = selector; }

        /// <summary>
        ///   Returns an ISerializationSurrogate for the given type.
        /// </summary>
        /// <param name="type">Type for which a ISerializationSurrogate is to be returned.</param>
        /// <param name="context">Current StreamingContext.</param>
        /// <param name="selector">ISurrogateSelector to handle serialization.</param>
        /// <returns>A ISerializationSurrogate or null.</returns>
        public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            ISerializationSurrogate surrogate = null;
            selector = null;
            // Only remoting contexts get a surrogate. Types with MarshalByRefAttribute, including
            // inherited ones, or MarshalByRefObject types go by reference.
            if ((context.State & StreamingContextStates.Remoting) != 0)
            {
                // By default we will return no surrogate.
                if ((type.GetCustomAttributes(typeof(MarshalByRefAttribute), true).Length > 0) || type.IsMarshalByRef)
                {
                    selector = this;
                    surrogate = new MarshalByRefSurrogate();
                }
            }
            return surrogate;
        }

        /// <summary>
        ///   Returns the next ISurrogateSelector in the chain.
        /// </summary>
        /// <returns>The next ISurrogateSelector or null.</returns>
        public ISurrogateSelector GetNextSelector()
        { return next; }

        #endregion
    }

    /// <summary>
    ///   Defines a SerializationSurrogate for MarshalByRef objects.
    /// </summary>
    public class MarshalByRefSurrogate : ISerializationSurrogate
    {
        #region ISerializationSurrogate Members

        /// <summary>
        ///   Serializes the given objet and puts into the given SerializationInfos.
        /// </summary>
        /// <param name="obj">Object to be serialized.</param>
        /// <param name="info">SerializationInfos holding serialization data.</param>
        /// <param name="context">StreamingContext in which we serialize.</param>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            // context.Context must be the RemotingClient; anything else throws
            // InvalidCastException.
            RemotingClient client = (RemotingClient)context.Context;
            RemotingEnvironment env = client.Environment;

            // An existing proxy is passed on with its ObjId and the real object type, so no new
            // stub is made for it.
            if (RemotingServices.IsTransparentProxy(obj))
            {
                RemotingProxy proxy = (RemotingProxy)RemotingServices.GetRealProxy(obj);

                info.AddValue("ObjId", proxy.ObjId,  typeof(ObjId));
                info.SetType(proxy.ObjType);
            }
            else
            {
                // A local object is registered as a stub of this environment. Only its ObjId is
                // written, none of its state.
                RemotingStub stub = env.Marshal(client, obj);

                info.AddValue("ObjId", stub.ObjId, typeof(ObjId));
            }
        }

        /// <summary>
        ///   Deserializes the given object.
        /// </summary>
        /// <param name="obj">Object to be deserialized.</param>
        /// <param name="info">SerializationInfos holding the serialized data.</param>
        /// <param name="context">StreamingContext holding the Client.</param>
        /// <param name="selector">Selector to be used for deserialization (we cannot define one).</param>
        /// <returns>Returns the deserialized object.</returns>
        public object SetObjectData(object obj, SerializationInfo info,
          StreamingContext context, ISurrogateSelector selector)
        {
            object res = null;

            // Since we will definitly NOT create the new object but use an old
            // one, we remove the new one again from the finalisation queue.
            GC.SuppressFinalize(obj);
            ObjId objId = (ObjId)info.GetValue("ObjId", typeof(ObjId));
            RemotingClient client = context.Context as RemotingClient;
            // Same environment: the id names one of this side's stubs, so the original object is
            // returned, or null for an unknown id.
            if ((objId.EnvId == client.Environment.EnvId))
            {
                RemotingStub stub = client.Environment.GetStubById(objId.Id);
                if (stub != null)
                    res = stub.Object;
            }
            else
            {
                // Proxies are reused per ObjId, so one remote object maps to one proxy. obj's type
                // is the one set through SetType.
                RemotingProxy proxy = client.GetProxy(objId);
                if (proxy == null)
                    proxy = client.CreateProxy(obj.GetType(), objId);

                res = proxy.GetTransparentProxy();
            }
            // The returned object replaces obj in the deserialized graph.
            return res;
        }

        #endregion
    }
}
