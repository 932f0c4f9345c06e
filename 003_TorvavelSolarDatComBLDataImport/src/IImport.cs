/*
 * Contract for import sources that expose a header, values, the typed log dataset and the PV
 * system.
 */
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.BLDataImport
{
	/// <summary>
	/// Summary description for IImport.
	/// </summary>
	public interface IImport
	{
		object Header { get; set; }

        object Values { get; set; }

        LogFileDataset ValuesDS { get; set; }
        
        DBPVSystem PVSystem { get; set; }
    }
}
