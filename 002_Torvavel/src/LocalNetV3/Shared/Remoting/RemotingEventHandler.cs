/*
 * Declares the sender-and-EventArgs signature used by the network, node and router events.
 */
using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public delegate void RemotingEventHandler(object sender,EventArgs args);
}
