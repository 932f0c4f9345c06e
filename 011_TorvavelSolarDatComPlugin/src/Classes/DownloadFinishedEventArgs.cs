/*
 * Carries the result of a finished download to event handlers: the reported size, a success flag
 * and the received bytes, all fixed at construction and exposed read-only.
 */
using System;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
	/// <summary>
	/// Es handelt sich im einen EventArgs, der übergeben wird, wenn der Download fertig ist
	/// </summary>
	[Serializable()]
    public class DownloadFinishedEventArgs : EventArgs
    {
        #region Deklarationen

        private ulong _datasize;
        private bool _success;
        private byte[] _data;

        #endregion

        #region Properties

        public ulong DataSize
        {
            get { return _datasize; }
        }

        public bool Success
        {
            get { return _success; }
        }

        public byte[] Data
        {
            get { return _data; }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// The array is stored as given and Data returns that same array, so changes one handler
        /// makes to it are visible to every other handler.
        /// </summary>
        public DownloadFinishedEventArgs(ulong datasize, bool success, byte[] data)
        {
            _datasize = datasize;
            _success = success;
            _data = data;
        }

        #endregion
    }
}
