namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Common interface of logged database entries
    /// </summary>
    public interface IDBLogEntry
    {
        /// <summary>
        /// Returns the ID of the entry
        /// </summary>
        /// <returns></returns>
        object getID();
    }
}
