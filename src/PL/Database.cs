namespace Quest.DataCompare.PL
{
	using System;
	using System.Collections.Generic;
	using System.Data.Common;
	using System.Text;
	using Quest.DataCompare.PL.Progress;

	/// <summary>
	/// A database (an Oracle schema) and the objects loaded from it.
	/// </summary>
	public abstract class Database : DatabaseEntity
	{
		#region Collections

		protected DictionaryList m_itreecollTables;
		protected DictionaryList m_itreecollViews;
		protected DictionaryList m_itreecollTriggers;
		protected DictionaryList m_itreecollSchemas;
		protected DictionaryList m_itreecollFunctions;
		protected DictionaryList m_itreecollProcedures;
		protected DictionaryList m_itreecollServerEngines;
		protected DictionaryList m_itreecollServerCharsets;
		protected DictionaryList m_itreecollServerCollations;
		protected DictionaryList m_itreecollServerVariables;
		protected DictionaryList m_itreecollServerUsers;

		#endregion

		#region Private members

		private DateTime m_dtReadTime;
		private DbCommand m_CurrentCommand;
		private List<DatabaseObject> m_listObjects;

		#endregion

		#region Public members

		public DictionaryList Tables
		{
			get { return m_itreecollTables; }
		}

		public DictionaryList Views
		{
			get { return m_itreecollViews; }
		}

		/// <summary>
		/// Schema-level triggers.
		/// </summary>
		public DictionaryList Triggers
		{
			get { return m_itreecollTriggers; }
		}

		/// <summary>
		/// When the structure was read.
		/// </summary>
		public DateTime ReadTime
		{
			get { return m_dtReadTime; }
			set { m_dtReadTime = value; }
		}

		/// <summary>
		/// The command running now, so that a caller can cancel it.
		/// </summary>
		public DbCommand CurrentCommand
		{
			get { return m_CurrentCommand; }
			set { m_CurrentCommand = value; }
		}

		/// <summary>
		/// Loads the structure: all objects, or only those of the list when it holds any.
		/// </summary>
		public void Load(ICommandProgress progress, List<DatabaseObject> objects)
		{
			OnCreated();
			m_listObjects = objects;
			FillSchema(progress, objects);
		}

		#endregion

		#region Protected members

		protected abstract void FillSchema(ICommandProgress progress, List<DatabaseObject> objects);

		/// <summary>
		/// Names an object and creates its collections.
		/// </summary>
		protected void InitEntity(DatabaseEntity entity, string name)
		{
			entity.Name = name;
			entity.OnCreated();
		}

		/// <summary>
		/// Restricts a query to the objects selected for loading: "AND field IN (...)" for each field,
		/// before the query's final ORDER BY.
		/// </summary>
		protected string CombineQuery(string sql, string[] fields, bool hasWhere)
		{
			if (m_listObjects == null || m_listObjects.Count == 0)
				return sql;

			StringBuilder names = new StringBuilder();
			foreach (DatabaseObject obj in m_listObjects)
			{
				if (names.Length > 0)
					names.Append(",");
				names.Append("'" + obj.Name.Replace("'", "''") + "'");
			}

			StringBuilder criteria = new StringBuilder();
			foreach (string field in fields)
			{
				criteria.Append(hasWhere ? " AND " : " WHERE ");
				criteria.Append(field + " IN (" + names + ")" + Environment.NewLine);
				hasWhere = true;
			}

			int pos = sql.LastIndexOf("ORDER BY", StringComparison.OrdinalIgnoreCase);
			return pos < 0 ? sql + criteria : sql.Insert(pos, criteria.ToString());
		}

		#endregion
	}

	/// <summary>
	/// One object selected for loading.
	/// </summary>
	public class DatabaseObject
	{
		private string m_sName;

		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}
	}
}
