/*
 * Connects this process to a local LocalNetServer over remoting, first launching the server
 * executable when LnServer.IsProcessRunning is false. Status changes from the RemotingClient are
 * queued as jobs. On connect, the "LnServer" well-known object is fetched, any stored license
 * bindings are pushed to it, and subscribers are notified. On disconnect, server is cleared and
 * subscribers are notified with null. Each subscriber is called through the SynchronizationContext
 * captured when it subscribed, or through BeginInvoke when there was none.
 */
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared
{
    public class LnClientServices : IDisposable
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(LnClientServices));

        private RemotingClient remotingClient = null;
        private ILnServer server = null;
        /// <summary>
        /// A handler added twice keeps one entry holding the latest context, so it is notified once
        /// per change.
        /// </summary>
        private Dictionary<LocalNetServerChangedHandler, SynchronizationContext> handlers = new Dictionary<LocalNetServerChangedHandler, SynchronizationContext>();
        /// <summary>
        /// Kept after sending so onConnect can resend the bindings on every reconnect.
        /// </summary>
        private string[] licenseBindings = null;
        private readonly object lockObject = new object();

        private bool disposed = false;

        public LnClientServices()
        {
            start();
        }

        /// <summary>
        /// Registered before start so the first connect reaches it. Unlike the event's add
        /// accessor, it is not posted the current server at once.
        /// </summary>
        public LnClientServices(LocalNetServerChangedHandler handler)
        {
            handlers[handler] = SynchronizationContext.Current;
            start();
        }

        ~LnClientServices()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer, stop is skipped, since the RemotingClient may already
        /// have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!disposed)
            {
                if(disposing)
                {
                    stop();
                }
            }
            disposed = true;
        }

        public event LocalNetServerChangedHandler LocalNetServerChanged
        {
            add
            {
                if (value == null) throw new ArgumentNullException();
                // The new handler is handed the current server right away, possibly null, instead
                // of waiting for the next connection change.
                var context = SynchronizationContext.Current;
                handlers[value] = context;
                if (context != null)
                {
                    context.Post((o) => value(server), null);
                }
                else
                {
                    value.BeginInvoke(server, null, null);
                }
            }
            remove
            {
                handlers.Remove(value);
            }
        }

        static void startLocalNetServer()
        {
            var localNetServerProcess = new Process();

            // Yields CommonProgramFiles\Torvavel\LocalNetV3\LocalNetServer.exe. If that file is
            // missing, nothing is started and nothing is logged.
            var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            programFiles = Path.Combine(programFiles, "Torvavel");
            programFiles = Path.Combine(programFiles, "LocalNetV3");
            programFiles = Path.Combine(programFiles, "LocalNetServer.exe");

            localNetServerProcess.StartInfo.FileName = programFiles;
            localNetServerProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

            if (File.Exists(programFiles))
            {
                try
                {
                    localNetServerProcess.Start();
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            }
        }

        private void start()
        {
            // The server is launched before the client is created, so the client's Start targets a
            // server that is already starting.
            if(!LnServer.IsProcessRunning)
            {
                startLocalNetServer();
            }
            if(remotingClient == null)
            {
                createRemotingClient();
            }
        }

        private void stop()
        {
            logger.Debug("Stop");

            if(remotingClient != null)
            {
                logger.Debug("Disconnecting remotingClient");

                // Unsubscribed before disposal so no later status callback enqueues work against
                // the cleared field.
                remotingClient.StatusChanged -= remotingClient_StatusChanged;
                remotingClient.Dispose();
                remotingClient = null;
            }
        }

        private void createRemotingClient()
        {
            logger.Debug("Creating remotingClient");

            remotingClient = new RemotingClient();
            remotingClient.StatusChanged += remotingClient_StatusChanged;
            remotingClient.Start("localhost", LnServer.GetLnPort());
        }

        private void onConnect(Job job)
        {
            try
            {
                // If this fails, server keeps its previous value, and subscribers are still
                // notified.
                server = (ILnServer)remotingClient.GetWellKnownObject("LnServer");
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception while getting LnServer: " + e);
            }
            // Bindings go out before notification, so subscribers receive a server that already
            // has them.
            SendLicenceKeyBindings();
            RaiseLocalNetServerChanged();
        }

        public void SetLicenseBindings(string[] bindings)
        {
            lock(lockObject)
            {
                licenseBindings = bindings;
            }

            SendLicenceKeyBindings();
        }

        private void SendLicenceKeyBindings()
        {
            // Both fields are read under the lock but the remote call is made outside it. If
            // either is null nothing is sent; onConnect sends the bindings once a server exists.
            ILnServer server;
            string[] bindings;
            lock (lockObject)
            {
                server = this.server;
                bindings = this.licenseBindings;
            }

            if (server != null && bindings != null)
            {
                try
                {
                    server.SetLicenceKeyBindings(bindings);
                }
                catch(Exception ex)
                {
                    logger.Error(ex);
                }
            }
        }

        private void onDisconnect(Job job)
        {
            server = null;
            RaiseLocalNetServerChanged();
        }

        private void RaiseLocalNetServerChanged()
        {
            foreach(var kv in handlers)
            {
                var context = kv.Value;
                var handler = kv.Key;

                if (context != null)
                {
                    // The posted lambda reads the server field when it runs, not when it is
                    // posted, whereas BeginInvoke passes the value current at this moment.
                    context.Post((o) => handler(server), null);
                }
                else
                {
                    handler.BeginInvoke(server, null, null);
                }
            }
        }

        private void remotingClient_StatusChanged(RemotingClient client, bool connected)
        {
            try
            {
                if (connected)
                {
                    // Connect and disconnect work runs from the job queue rather than on the
                    // status callback. If enqueueing throws, the change is only traced and never
                    // handled.
                    remotingClient.JobQueuePool.Enqueue(remotingClient, onConnect);
                }
                else
                {
                    remotingClient.JobQueuePool.Enqueue(remotingClient, onDisconnect);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }


        /// <summary>
        /// remotingClient is only null once stop has run, so this throws after Dispose.
        /// </summary>
        public object GetWellKnownObject(string name)
        {
            if(remotingClient != null)
                return remotingClient.GetWellKnownObject(name);
            else
                throw new NullReferenceException("remotingClient is null !");
        }

    }
}
