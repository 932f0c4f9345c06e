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

        /// <summary>
        ///   With the text of what failed, e.g. an exception thrown on the remote side.
        /// </summary>
        public RemotingException1(string message) : base(message)
        {
        }
    }
}
