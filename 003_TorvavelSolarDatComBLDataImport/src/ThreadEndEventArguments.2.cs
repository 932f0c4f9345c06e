using System;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Handler for ThreadEndEventArguments, which carries no data.
    /// </summary>
    public delegate void ThreadEndEventHandler(object sender, ThreadEndEventArguments e);

    public class ThreadEndEventArguments : System.EventArgs
    {
        public ThreadEndEventArguments() 
        {
        }
    }
}
