/*
 * Reports download progress to event handlers as a current count against a maximum, both read-only
 * and set once in the constructor; computing a ratio is left to the handler.
 */
using System;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
	/// <summary>
	/// So wird der Event DownloadProgress definiert
	/// </summary>
	[Serializable()]
    public class DownloadProgressEventArgs : EventArgs
    {
        #region Deklarationen

        private readonly ulong _maxProgress;
        private readonly ulong _progress;

        #endregion

        #region Properties

        public ulong MaxProgress
        {
            get { return _maxProgress; }
        }

        public ulong Progress
        {
            get { return _progress; }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Parameter order is maximum first, then current progress, the reverse of the order of the
        /// field assignments below.
        /// </summary>
        public DownloadProgressEventArgs(ulong maxprogress, ulong progress)
        {
            _progress = progress;
            _maxProgress = maxprogress;
        }

        #endregion
    }
}
