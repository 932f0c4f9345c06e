/*
 * Fetches the config module's resource data for one language with one request, while listening on
 * two channels at once: indexed datagrams with id 100 and a big-data transfer with id 101. The
 * calling thread blocks on resourceLock until either channel's finished handler reports success or
 * both report failure. Each handler sets its own state and pulses the lock. The indexed result is
 * parsed if it succeeded, otherwise the big-data result; if both fail the result is null.
 */
using System.Text;
using Torvavel.LocalNetV3.Shared;
using System.Diagnostics;using System;namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    public class ConfigModuleResourcesReader
    {
        private enum State
        {
            Ready,
            Ok,
            Error
        }
        //----------------------------------------------
        // 100 - port 1 is used, Config Module resource
        // 101 - port 2 is used, Config Module resource extended
        // All datagrams have 2 parameters - Sender and Receiver
        //----------------------------------------------
        private const byte LN_CM_RESOURCE = 100;
        private const byte LN_CM_RESOURCE_XL = 101;
        //----------------------------------------------
        // 100 - port 1 is used to request the resourcestrings
        //----------------------------------------------
        private const byte LN_CM_RESOURCE_REQUEST = 100;

        /// <summary>
        /// Holds the module, the peer node type and the LCID for a single request; the static
        /// ReadResources builds one instance per call.
        /// </summary>
        public ConfigModuleResourcesReader(ConfigModule cm, byte nodeType, ushort lcid)
        {
            this.cm = cm;
            this.nodeType = nodeType;
            this.lcid = lcid;
        }
        /// <summary>
        /// reads ConfigModuleResources from ConfigModule
        /// </summary>
        /// <param name="cm">ConfigModule to read from</param>
        /// <param name="nodeType">Nodetype of service</param>
        /// <param name="lcid">Language code id</param>
        /// <returns></returns>
        public static ConfigModuleResources ReadResources(ConfigModule cm, byte nodeType, ushort lcid)
        {
            ConfigModuleResourcesReader reader = new ConfigModuleResourcesReader(cm, nodeType, lcid);
            return reader.ReadResources();
        }
        /// <summary>
        /// Blocks the caller until the exchange ends, and returns null when neither channel
        /// delivers data.
        /// </summary>
        private ConfigModuleResources ReadResources()
        {
            //----------------------------------------------
            // 101 - port 2 is used, Config Module Extended resource
            // All datagrams have 2 parameters - Sender and Receiver
            //----------------------------------------------
            BigDataReceiverAsync xlReceiver = new BigDataReceiverAsync(this.cm, "ResourceXL", nodeType, this.cm.NodeType, LN_CM_RESOURCE_XL);
            xlReceiver.BigDataProgress += new BigDataProgressHandler(xl_BigDataProgress);
            xlReceiver.BigDataFinished += new BigDataFinishedHandler(xl_BigDataFinished);
            //----------------------------------------------
            // 100 - port 1 is used, Config Module resource
            // All datagrams have 2 parameters - Sender and Receiver
            //----------------------------------------------
            IndexedDataReceiver receiver100 = new IndexedDataReceiver(this.cm, nodeType, this.cm.NodeType, LN_CM_RESOURCE);
            receiver100.ProgressChanged+=new IndexedDataReceiver.ProgressHandler(dr_ProgressChanged);
            receiver100.Finished+=new IndexedDataReceiver.FinishedHandler(dr_Finished);
            //----------------------------------------------
            // 100 - port 1 is used, Request Config Module resource
            // Parameter 1: Sender
            // Parameter 2: Receiver
            // Parameter 3: LCID
            //----------------------------------------------
             resourceState = xlResourceState = State.Ready;
            // Both receivers start before the request goes out, so a reply that arrives at once is
            // not missed.
            xlReceiver.Start();
            receiver100.Start();
            // The request reuses id 100 but travels from this node to nodeType, the reverse of
            // what receiver100 filters on, so it is not taken as a reply. The LCID is sent as two
            // bytes in the machine's byte order.
            this.cm.SendMessage(new LnMessage(this.cm.NodeType, nodeType, LN_CM_RESOURCE_REQUEST, BitConverter.GetBytes(lcid)));
            ConfigModuleResources resources = null;
            lock (this.resourceLock)
            {
                // The loop ends once either channel is Ok, or once both are Error; a single Error
                // keeps it waiting for the other channel. The states are checked before each Wait
                // and changed only under the same lock, so a Pulse that comes before the Wait is
                // not lost.
                while (this.resourceState != State.Ok && this.xlResourceState != State.Ok && (this.resourceState != State.Error || this.xlResourceState != State.Error))
                    System.Threading.Monitor.Wait(this.resourceLock);
                // When both channels succeed, the indexed data from id 100 is used.
                if (this.resourceState == State.Ok)
                    ConfigModuleResources.FromBytes(receiver100.Data, 0, out resources);
                else if (this.xlResourceState == State.Ok)
                    ConfigModuleResources.FromBytes(xlReceiver.Data, 0, out resources);
            }
            // Both receivers are disposed even after the other one won; for the indexed receiver,
            // Dispose stops a transfer that is still busy with Aborted.
            xlReceiver.Dispose();
            receiver100.Dispose();
            return resources;
        }
        private static void xl_BigDataProgress(object sender, BigDataProgressArgs args)
        {
            Trace.WriteLine("XL Progress: " + args.Progress + "/" + args.MaxProgress);
        }
        /// <summary>
        /// Runs when the big-data transfer ends, on whatever thread raises the event; it changes
        /// state only while holding the lock the reader waits on.
        /// </summary>
        private void xl_BigDataFinished(object sender, BigDataFinishedArgs args)
        {
            lock (this.resourceLock)
            {
                this.xlResourceState = args.Ok ? State.Ok : State.Error;
                System.Threading.Monitor.Pulse(this.resourceLock);
            }
            Trace.WriteLine("XL Finished.");
        }
        private static void dr_ProgressChanged(IndexedDataReceiver receiver, int msgIndex)
        {
            Trace.WriteLine("Progress: "+msgIndex);
        }
        /// <summary>
        /// Same handshake as the big-data handler, for the indexed channel.
        /// </summary>
        private void dr_Finished(IndexedDataReceiver receiver, IndexedDataReceiver.FinishedArgs args)
        {
            lock (this.resourceLock)
            {
                this.resourceState = args.Ok ? State.Ok : State.Error;
                System.Threading.Monitor.Pulse(this.resourceLock);
            }
            Trace.WriteLine("Finished: " + args.Ok);
        }
        /// <summary>
        /// Guards both state fields and serves as the monitor for Wait and Pulse.
        /// </summary>
        private object resourceLock = new object();
        private State resourceState;
        private State xlResourceState;
        private readonly ConfigModule cm;
        private byte nodeType;
        private readonly ushort lcid;
    }
}
