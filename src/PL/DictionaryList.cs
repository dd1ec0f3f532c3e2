namespace Quest.DataCompare.PL
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Quest.DataCompare.PL.Enumerators;

	/// <summary>
	/// Named collection of schema objects; a sorted one enumerates in name order, others in the order added.
	/// </summary>
	public class DictionaryList : IEnumerable
	{
		#region Private members

		private SQLObject m_Type;
		private bool m_bSorted;
		private List<DatabaseEntity> m_listItems = new List<DatabaseEntity>();
		private List<string> m_listNames = new List<string>();
		private Dictionary<string, DatabaseEntity> m_dictItems = new Dictionary<string, DatabaseEntity>();

		#endregion

		#region Public members

		public DictionaryList(SQLObject type)
			: this(type, false)
		{
		}

		public DictionaryList(SQLObject type, bool sorted)
		{
			m_Type = type;
			m_bSorted = sorted;
		}

		/// <summary>
		/// Kind of the objects held.
		/// </summary>
		public SQLObject ItemType
		{
			get { return m_Type; }
		}

		public int Count
		{
			get { return m_listItems.Count; }
		}

		/// <summary>
		/// The object of that name, or null.
		/// </summary>
		public DatabaseEntity this[string name]
		{
			get
			{
				DatabaseEntity entity;
				return m_dictItems.TryGetValue(name, out entity) ? entity : null;
			}
		}

		public DatabaseEntity this[int index]
		{
			get { return m_listItems[index]; }
		}

		/// <summary>
		/// Adds an object under its name.
		/// </summary>
		public void Add(DatabaseEntity entity)
		{
			Add(entity.Name, entity);
		}

		public void Add(string name, DatabaseEntity entity)
		{
			m_dictItems.Add(name, entity);
			int index = m_listItems.Count;
			if (m_bSorted)
			{
				index = m_listNames.BinarySearch(name, StringComparer.Ordinal);
				if (index < 0)
					index = ~index;
			}
			m_listNames.Insert(index, name);
			m_listItems.Insert(index, entity);
		}

		public IEnumerator GetEnumerator()
		{
			return m_listItems.GetEnumerator();
		}

		#endregion
	}
}
