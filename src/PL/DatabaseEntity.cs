namespace Quest.DataCompare.PL
{
	using Quest.DataCompare.PL.Enumerators;

	/// <summary>
	/// A named object of a server's tree: the server, its databases and their objects.
	/// </summary>
	public class DatabaseEntity
	{
		#region Private members

		private string m_sName;
		private DatabaseEntity m_Parent;

		#endregion

		#region Public members

		/// <summary>
		/// Name.
		/// </summary>
		public virtual string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		/// <summary>
		/// The object that holds this one.
		/// </summary>
		public DatabaseEntity Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}

		/// <summary>
		/// Kind of the object.
		/// </summary>
		public virtual SQLObject ItemType
		{
			get { return default(SQLObject); }
		}

		/// <summary>
		/// Name quoted by the server that holds the object.
		/// </summary>
		public string NameQuoted
		{
			get
			{
				Server server = FindServer();
				return server == null ? Name : server.Quote(Name);
			}
		}

		/// <summary>
		/// Connection of the server that holds the object.
		/// </summary>
		public BaseConnection Connection
		{
			get
			{
				Server server = FindServer();
				return server == null ? null : server.m_ioConnection;
			}
		}

		/// <summary>
		/// Creates the object's collections.
		/// </summary>
		public virtual void OnCreated()
		{
		}

		public override string ToString()
		{
			return NameQuoted;
		}

		#endregion

		private Server FindServer()
		{
			for (DatabaseEntity entity = this; entity != null; entity = entity.Parent)
				if (entity is Server)
					return (Server)entity;
			return null;
		}
	}
}
