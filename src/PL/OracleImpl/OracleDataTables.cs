namespace Quest.DataCompare.PLOracle
{
	/// <summary>
	/// Kinds of data dictionary queries (OracleSQLQueries).
	/// </summary>
	public enum OracleDataTables
	{
		Tables, Views, Columns, Indexes, IndexColumns, Triggers, Constraints, ConstrColumns
	}

	/// <summary>
	/// Ways to connect to Oracle: straight to host and port, or through a TNS alias of the Oracle client.
	/// </summary>
	public enum OracleConnectionTypes
	{
		Direct, ByDBAlias
	}
}
