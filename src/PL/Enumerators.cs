namespace Quest.DataCompare.PL.Enumerators
{
	/// <summary>
	/// Kinds of schema objects.
	/// </summary>
	public enum SQLObject
	{
		Column, Index, Table, View, Trigger, OracleTrigger, Constraint, PrimaryKey, UniqueKey, ForeignKey, Check,
		Schema, Function, Procedure, ServerEngines, ServerCharsets, ServerCollations, ServerVariables, ServerUsers
	}

	/// <summary>
	/// Server-independent kinds of column data, as the scripts write them.
	/// </summary>
	public enum CommonDatatype
	{
		NotSupported, Bit, StringVariableLength, NumberFloat, NumberInteger, Timespan, Date, Datetime, DatetimeTZ,
		Boolean, XML, Binary
	}

	/// <summary>
	/// Kinds of servers.
	/// </summary>
	public enum ServerType
	{
		Oracle
	}

	/// <summary>
	/// What a foreign key does when the referenced row is deleted.
	/// </summary>
	public enum RefDeleteRule
	{
		NoAction, Cascade, SetNull
	}

	/// <summary>
	/// Kinds of indexes.
	/// </summary>
	public enum IndexType
	{
		Normal, Bitmap, IOT_Top, Domain
	}
}
