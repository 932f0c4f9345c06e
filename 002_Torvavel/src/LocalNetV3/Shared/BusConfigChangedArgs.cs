/*
 * Event arguments that carry the node list from a bus configuration change; they are marked
 * serializable.
 */
using System;

namespace Torvavel.LocalNetV3.Shared {
    [Serializable]
    public class BusConfigChangedArgs : EventArgs {
        public LnNodeInfo[] Nodes;

        public BusConfigChangedArgs(LnNodeInfo[] nodes) {
            Nodes = nodes;
        }
    }
}
