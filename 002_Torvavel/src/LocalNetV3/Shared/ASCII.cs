namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    ///   Defines protocol constatns.
    /// </summary>
    internal class ASCII
    {
        /// <summary>
        ///   Character start big message.
        /// </summary>
        internal const byte BS = 0x31;
        /// <summary>
        ///   Character end big message.
        /// </summary>
        internal const byte BE = 0x32;
        /// <summary>
        ///   Character escape.
        /// </summary>
        internal const byte ESC = 0x1b;
        /// <summary>
        ///   Character escape + start big message.
        /// </summary>
        internal const byte ESCBS = 0x1c;
        /// <summary>
        ///   Character escape + end big message.
        /// </summary>
        internal const byte ESCBE = 0x1d;
    }
}
