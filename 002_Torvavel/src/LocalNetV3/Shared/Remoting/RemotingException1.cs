using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
    /// <summary>
    ///   Thrown by the Remoting Framework.
    /// </summary>
    [Serializable]
    public class RemotingException1 : Exception
    {
        /// <summary>
        ///   Default constructor.
        /// </summary>
        public RemotingException1()
        {
        }
    }
}
