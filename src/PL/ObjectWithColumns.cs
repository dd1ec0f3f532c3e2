/*
 * Base for tables and views that turns one row, given as a SyncContext, into INSERT or UPDATE
 * statements written to a ScriptKeeper. It picks the fields and writes the statement skeleton and
 * the WHERE clause. Value formatting, the statement delimiter, column selection and LOB output are
 * left to subclasses. Problems are reported by appending to errors and setting hasErrors, not by
 * throwing. OnCreated must run before Columns is used.
 */
namespace Quest.DataCompare.PL
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Quest.DataCompare.PL.Enumerators;

	/// <summary>
	/// A table or view: its columns, the scripting of its rows and of the switches around a sync.
	/// </summary>
	public abstract class ObjectWithColumns : DatabaseEntity
	{
		protected DictionaryList m_itreecollColumns;

		#region Public members

		public DictionaryList Columns
		{
			get { return m_itreecollColumns; }
		}

		/// <summary>
		/// The database that holds the object.
		/// </summary>
		public Database Container
		{
			// Null when no Parent is set. The scripting methods need a Database parent, whose
			// quoted name prefixes the table's.
			get { return (Database)Parent; }
		}

		public override void OnCreated()
		{
			// Replaces the collection with a new empty one, so calling OnCreated again drops any
			// columns already added.
			m_itreecollColumns = new DictionaryList(SQLObject.Column);
		}

		public abstract string ScriptBeforeInserts(SyncContext context, DataCompareOptions.SynchOptions syncOptions);
		public abstract string ScriptBeforeUpdates(SyncContext context, DataCompareOptions.SynchOptions syncOptions, List<string> columnList);
		public abstract string GetQueryForRecordCount(string whereClause);
		public abstract bool CheckCustomFilter(string filterText, out string errorMessage);
		public abstract List<string> ScriptDisableTriggers();
		public abstract List<string> ScriptEnableTriggers();

		/// <summary>
		/// These defaults return empty lists so callers can concatenate results without null
		/// checks; subclasses may override them.
		/// </summary>
		public virtual List<string> ScriptDropPrimaryKeyIndexes()
		{
			return new List<string>();
		}

		public virtual List<string> ScriptCreatePrimaryKeyIndexes()
		{
			return new List<string>();
		}

		public virtual List<string> ScriptDisableForeignKeys()
		{
			return new List<string>();
		}

		public virtual List<string> ScriptEnableForeignKeys()
		{
			return new List<string>();
		}

		/// <summary>
		/// Scripts the INSERT of a row, then its LOB values.
		/// </summary>
		public void ScriptInsert(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
		{
			// One filtered list drives both the column list and the value list, so each value
			// stays at its column's position. NotSupported columns and columns the subclass
			// excludes are left out.
			List<SyncContext.SyncField> fields = new List<SyncContext.SyncField>();
			foreach (SyncContext.SyncField field in context.Fields)
				if (field.TargetColumn.GetCompatibleType() != CommonDatatype.NotSupported && ShouldIncludeColumnIntoInsert(syncOptions, field.TargetColumn))
					fields.Add(field);

			sk.Write("INSERT INTO " + Container.NameQuoted + "." + NameQuoted + " (");
			// A comma precedes every item except the first: fields A and B give (A, B) VALUES (a,
			// b).
			for (int i = 0; i < fields.Count; i++)
				sk.Write((i > 0 ? ", " : "") + fields[i].TargetColumn.NameQuoted);
			sk.Write(") VALUES (");
			for (int i = 0; i < fields.Count; i++)
			{
				if (i > 0)
					sk.Write(", ");
				ConvertDataToSQLString(GetValue(fields[i].Value), fields[i].TargetColumn, sk);
			}
			sk.Write(")" + StatementDelimiter + Environment.NewLine);
			// The subclass scripts LOB values after the statement and its delimiter.
			ScriptLOBS(context, syncOptions, sk, ref hasErrors, errors);
		}

		/// <summary>
		/// Scripts the UPDATE of a row's non-key fields, then its LOB values.
		/// </summary>
		public void ScriptUpdate(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors)
		{
			sk.Write("UPDATE " + Container.NameQuoted + "." + NameQuoted + " SET ");
			bool first = true;
			foreach (SyncContext.SyncField field in context.Fields)
			{
				// Primary key columns stay out of SET because they identify the row in the WHERE
				// clause.
				if (field.TargetColumn.IsInPrimaryKey || field.TargetColumn.GetCompatibleType() == CommonDatatype.NotSupported || !ShouldIncludeColumnIntoUpdate(syncOptions, field.TargetColumn))
					continue;
				sk.Write((first ? "" : ", ") + field.TargetColumn.NameQuoted + " = ");
				ConvertDataToSQLString(GetValue(field.Value), field.TargetColumn, sk);
				first = false;
			}
			// Passing endStatement as true makes ScriptWhere write the delimiter, so the UPDATE
			// ends before any LOB script.
			ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, true);
			ScriptLOBS(context, syncOptions, sk, ref hasErrors, errors);
		}

		#endregion

		#region Protected members

		protected abstract string StatementDelimiter { get; }
		protected abstract bool ShouldIncludeColumnIntoInsert(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol);
		protected abstract bool ShouldIncludeColumnIntoUpdate(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol);
		protected abstract bool ShouldIncludeColumnIntoWhere(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol);
		protected abstract void ScriptLOBS(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors);
		protected abstract void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk);

		/// <summary>
		/// Scripts the WHERE clause that finds a row: its primary key fields, or all its fields when it has none.
		/// </summary>
		protected void ScriptWhere(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, StringBuilder errors, bool endStatement)
		{
			// When any field belongs to the primary key, only key fields are used; otherwise every
			// supported, included field is used. With ID (key) and a null NAME, the result is
			// WHERE ID = ... with a key, and WHERE ID = ... AND NAME IS NULL without one.
			bool hasKey = context.Fields.Exists(f => f.TargetColumn.IsInPrimaryKey);
			bool first = true;
			foreach (SyncContext.SyncField field in context.Fields)
			{
				if ((hasKey && !field.TargetColumn.IsInPrimaryKey) || field.TargetColumn.GetCompatibleType() == CommonDatatype.NotSupported || !ShouldIncludeColumnIntoWhere(syncOptions, field.TargetColumn))
					continue;
				sk.Write((first ? " WHERE " : " AND ") + field.TargetColumn.NameQuoted);
				object value = GetValue(field.Value);
				// A null value is written as IS NULL because = NULL matches no row in SQL.
				if (value == null)
					sk.Write(" IS NULL");
				else
				{
					sk.Write(" = ");
					ConvertDataToSQLString(value, field.TargetColumn, sk);
				}
				first = false;
			}
			// No field was written, so the error is recorded; the delimiter is still written below
			// when endStatement is set.
			if (first)
			{
				errors.Append(Environment.NewLine);
				errors.Append("No column of " + NameQuoted + " can identify the row in a WHERE clause.");
				hasErrors = true;
			}
			if (endStatement)
				sk.Write(StatementDelimiter + Environment.NewLine);
		}

		/// <summary>
		/// The value, with DBNull as null.
		/// </summary>
		protected object GetValue(object value)
		{
			return value is DBNull ? null : value;
		}

		#endregion
	}
}
