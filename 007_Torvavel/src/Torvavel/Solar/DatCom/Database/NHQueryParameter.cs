namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Parameter Typs for Querying Objects in Database
	/// </summary>
	public enum QueryParameterType
	{
		/// <summary>
		/// Comparison used when a query filters on a field.
		/// </summary>
		Like,
		Greater,
		Lower,
		Equal,
		// Other names the callers use for Equal
		Int = Equal,
		Integer = Equal,
		Equals = Equal
	}

	/// <summary>
	/// Sorting-Order for Query Objects from Database
	/// </summary>
	public enum OrderBy
	{
		/// <summary>
		/// Sort direction for queried objects.
		/// </summary>
		ASC,
		DESC,
		// Other name the callers use for ASC
		Ascending = ASC
	}
}
