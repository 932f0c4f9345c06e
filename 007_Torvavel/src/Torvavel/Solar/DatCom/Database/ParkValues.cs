/*
 * Declares a read-write summed value together with the date it was logged.
 */
namespace Torvavel.Solar.DatCom.Database
{
	public interface ParkValues
	{
		double SumValue { get; set; }
		System.DateTime LogDate { get; set; }
	}
}
