using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// Argument type of DeleteSystem.DeleteProgressEvent. DeleteSystem declares the event but
    /// never raises it, so the type carries nothing.
    /// </summary>
    public class DeleteSystemProgressEventArgs : EventArgs
    {
    }
}
