using System.Runtime.CompilerServices;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Called whenever a big data transfer has finished.
    /// </summary>
    public delegate void BigDataFinishedHandler(object sender, BigDataFinishedArgs args);
}
