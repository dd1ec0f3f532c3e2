namespace Quest.DataCompare.PL
{
	using Quest.DataCompare.PL.Enumerators;

	/// <summary>
	/// A column of a table or view.
	/// </summary>
	public abstract class ObjectColumn : DatabaseEntity
	{
		#region Private members

		private bool m_bIsNullable;
		private bool m_bHasIndex;
		private bool m_bUnique;
		private bool m_bIsInPrimaryKey;
		private bool m_bIsInForeignKey;

		#endregion

		#region Public members

		public bool IsNullable
		{
			get { return m_bIsNullable; }
			set { m_bIsNullable = value; }
		}

		public bool HasIndex
		{
			get { return m_bHasIndex; }
			set { m_bHasIndex = value; }
		}

		public bool Unique
		{
			get { return m_bUnique; }
			set { m_bUnique = value; }
		}

		public bool IsInPrimaryKey
		{
			get { return m_bIsInPrimaryKey; }
			set { m_bIsInPrimaryKey = value; }
		}

		public bool IsInForeignKey
		{
			get { return m_bIsInForeignKey; }
			set { m_bIsInForeignKey = value; }
		}

		/// <summary>
		/// The kind of data the scripts write the column's values as; NotSupported leaves it out of them.
		/// </summary>
		public abstract CommonDatatype GetCompatibleType();

		#endregion
	}
}
