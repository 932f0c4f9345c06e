/*
 * Signature of completion events that carry EventArguments, such as EventThreadEnde.
 */
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    public delegate void ThreadHandler(object sender, EventArguments e);
}
