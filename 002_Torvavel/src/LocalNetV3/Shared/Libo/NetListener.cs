/*
 * Watches a set of network URLs and reports the bus master's serial number with the URL whenever a
 * net is or becomes active. Listen and Close keep a reference count per URL. The first Listen
 * creates the client services, whose callback resolves each URL to an ILnNet when a server
 * appears, and the last Close disposes them. Reports are posted to the synchronization context
 * captured at construction, and lockObject guards nets and server.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Shared.Libo
{
    public class NetListener
    {
        public delegate void OnConnectionHandler(String serialNumber, String netUrl);
        private SynchronizationContext sync;

        /// <summary>
        /// Per-URL entry holding the resolved net, null while no server is known, and the number of
        /// open Listen calls.
        /// </summary>
        private class NetData
        {
            public NetData()
            {
                net = null;
            }
            private ILnNet net;
            public ILnNet Net
            {
                get { return net; }
                set { net = value; }
            }

            private int refCount = 0;
            public Int32 RefCount
            {
                get { return refCount; }
                set { refCount = value; }
            }            
        }

        private ILnServer server;
        private Dictionary<String, NetData> nets = new Dictionary<string,NetData>();
        private LnClientServices lnClientServices;
        private object lockObject = new object();

        public NetListener()
        {
            sync = SynchronizationContext.Current;
        }

        /// <summary>
        /// On a new server, each URL is resolved again, subscribed, and checked at once, so an
        /// already active net is reported without waiting for a status change. When the server is
        /// lost, entries stay so they can be resolved later, and only their nets are cleared.
        /// </summary>
        private void LocalNetServerChanged(ILnServer lnServer)
        {
            lock (lockObject)
            {
                server = lnServer;
                if (server != null)
                {
                    foreach (KeyValuePair<String, NetData> currentNet in nets)
                    {
                        KeyValuePair<String, NetData> net = currentNet;
                        net.Value.Net = server.GetNet(net.Key);
                        net.Value.Net.StatusChanged += Net_OnStatusChanged;

                        if (net.Value.Net.IsActive)
                        {
                            OnOnline(net.Value.Net);
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<String, NetData> currentNet in nets)
                    {
                        KeyValuePair<String, NetData> net = currentNet;
                        net.Value.Net = null;
                    }
                }

            }
        }

        private void Net_OnStatusChanged(object sender, EventArgs args)
        {
            ILnNet net = (ILnNet)sender;
            StatusChangedArgs statusChangedArgs = (StatusChangedArgs)args;

            if (statusChangedArgs.Active)
            {
                OnOnline(net);
            }
        }

        /// <summary>
        /// The version request is repeated until it succeeds or the net goes inactive. When called
        /// from Listen or LocalNetServerChanged, this runs while lockObject is held, so other
        /// Listen and Close calls wait.
        /// </summary>
        private void OnOnline(ILnNet net)
        {
            const Byte NT_BUSMASTER = 1;
            
            ReturnValue<DeviceVersion> dv = net.GetDeviceVersionRv(NT_BUSMASTER);
            while (dv.ReturnCode != ReturnCode.Ok && net.IsActive)
            {
                dv = net.GetDeviceVersionRv(NT_BUSMASTER);
            } 

            String number = GetSerialNumberFromName(dv.Value.Name);
            if (number != null)
            {
                RaiseOnConnection(number, net.NetUrl);
            }
        }

        public event OnConnectionHandler OnConnection;
        private void RaiseOnConnection(String number, String netUrl)
        {
            // Posting makes subscribers run on the captured context; the null check on
            // OnConnection happens at delivery.
            sync.Post(delegate
            {
                if(OnConnection != null)
                {
                    OnConnection(number, netUrl);
                }
            },
            null);
        }

        private static String GetSerialNumberFromName(String name)
        {
            // The greedy ".*" makes the last marker win, so "Master (No:12) (No:345)" gives "345";
            // a name without the marker returns null and raises no event.
            Match match = Regex.Match(name, @".*\(No:(?'SerialNumber'\d+)\)");
            if (match.Success)
            {
                return match.Groups["SerialNumber"].Value;        
            }
            return null;
        }

        public void Listen(String netUrl)
        {
            lock (lockObject)
            {
            if (nets.Count == 0)
            {
                lnClientServices = new LnClientServices(LocalNetServerChanged);
            }

            NetData net;
            // A repeated URL only raises its count; a new URL is resolved now if a server is
            // known, otherwise in LocalNetServerChanged.
            if (!nets.ContainsKey(netUrl))
            {
                net = new NetData();
                net.Net = server != null ? server.GetNet(netUrl) : null;
                if (net.Net != null)
                    net.Net.StatusChanged += Net_OnStatusChanged;
                nets[netUrl] = net;
                if (net.Net != null && net.Net.IsActive)
                {
                    OnOnline(net.Net);
                }
            }
            else
            {
                net = nets[netUrl];
            }

            ++net.RefCount;
            }
        }

        public void Close(String netUrl)
        {
            lock (lockObject)
            {
            // The dictionary indexer throws for a URL that was never listened to. Removing the
            // last URL disposes the client services, so the next Listen creates them again.
            NetData net = nets[netUrl];
            --net.RefCount;
            if (net.RefCount == 0)
            {
                if (net.Net != null)
                    net.Net.Dispose();
                nets.Remove(netUrl);
            }


            if (nets.Count == 0)
            {
                DisposeLnClient();
            }
            }
        }

        private void DisposeLnClient()
        {
            if (lnClientServices != null)
            {
                lnClientServices.Dispose();
                lnClientServices = null;
                server = null;
            }            
        }

        public void CloseAll()
        {
            lock (lockObject)
            {
            // Disposes every net and the client services regardless of how many Listen calls are
            // still open.
            foreach (KeyValuePair<String, NetData> net in nets)
            {
                --net.Value.RefCount;                
                if (net.Value.Net != null)
                { 
                    net.Value.Net.Dispose();
                }
            }
            nets.Clear();
            DisposeLnClient();
            }
        }
    }
}
