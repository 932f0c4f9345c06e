namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// Event that is fired when an refresh operation finishes.
    /// </summary>
    [System.Serializable]
    public class RefreshFinishedArgs:System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only, so the outcome cannot change after
        /// the event is raised.
        /// </summary>
        private bool successfull;
        /// <summary>
        /// Constructor for refress finished event.
        /// </summary>
        /// <param name="successfull">true if refresh was successfull</param>
        public RefreshFinishedArgs(bool successfull)
        {
            this.successfull = successfull;
        }
        /// <summary>
        /// true if refresh was successfull.
        /// </summary>
        public bool Successfull
        {
            get { return this.successfull; }
        }
    }
}
