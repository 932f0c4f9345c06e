using System.Threading;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.LocalNetServer
{
    /// <summary>
    /// The LocalNet server process: creates the LnServer, which loads the plugins, and starts it,
    /// so that clients reach it by remoting on LnServer.GetLnPort(). Runs until it is killed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            if (!LnServer.CanStart)
            {
                return;
            }
            LnServer server = new LnServer();
            server.Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
