namespace Quest.DataCompare.PL
{
	using System;
	using System.Data;
	using Quest.DataCompare.PL.Enumerators;

	/// <summary>
	/// A server: the root of the tree, named by its connection's data source.
	/// </summary>
	public abstract class Server : DatabaseEntity
	{
		/// <summary>
		/// Connection of the server.
		/// </summary>
		protected internal BaseConnection m_ioConnection;

		#region Public members

		public override string Name
		{
			get { return m_ioConnection.DataSource; }
		}

		public abstract string ScriptUseDatabase();
		public abstract string BeginTranStatement { get; }
		public abstract string CommitStatement { get; }
		public abstract IDbTransaction BeginTransaction();

		/// <summary>
		/// Quotes a name.
		/// </summary>
		public abstract string Quote(string name);
		public abstract ServerType ServerType { get; }
		public abstract bool HasDatabaseConcept { get; }
		public abstract bool IsSpecificSqlException(Exception e);

		/// <summary>
		/// Creates the object of a database (schema) of this server; Database.Load reads it.
		/// </summary>
		public Database GetDatabase(string name)
		{
			Database db = newDbObject();
			db.Name = name;
			db.Parent = this;
			db.OnCreated();
			return db;
		}

		#endregion

		protected abstract Database newDbObject();
	}
}
