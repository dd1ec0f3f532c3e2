/*
 * Oracle flavour of the comparison server: it pairs with an OracleConnection, quotes identifiers
 * with double quotes and switches schema with ALTER SESSION. SQLTransaction ends transactions by
 * sending COMMIT or ROLLBACK as statements over the server's connection.
 */
using System;
using System.Data.Common;
using System.Data;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
	#region Объявление класса ServerOracle

	/// <summary>
	/// Стандартная реализация механизма сравнения для Oracle Server.
	/// </summary>
	public class ServerOracle : Server
	{
		public ServerOracle()
			: base()
		{
			m_ioConnection = new OracleConnection();
		}

		public override string ScriptUseDatabase()
		{
			// The schema is quoted, so it matches case-sensitively: HR gives ALTER SESSION SET
			// CURRENT_SCHEMA = "HR";
			return "ALTER SESSION SET CURRENT_SCHEMA = " + Quote(Connection.Parameters.CurrentDB) + ";";
		}

		public override string BeginTranStatement
		{
			// Empty because Oracle starts a transaction with the first change; only the end is
			// scripted.
			get { return string.Empty; }
		}
		public override string CommitStatement
		{
			get { return "COMMIT;"; }
		}

		public override IDbTransaction BeginTransaction()
		{
			return new SQLTransaction(this);
		}

		/// <summary>
		/// Выделяет имя с помощью кавычек.
		/// </summary>
		/// <param name="name">Интересующее имя.</param>
		/// <returns>Выделенное кавычками имя.</returns>
		public override string Quote(string name)
		{
			if (name == null)
				return string.Empty;

			// Embedded quotes are doubled, so a"b becomes "a""b"; null gives an empty string.
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		public override ServerType ServerType
		{
			get { return ServerType.Oracle; }
		}
		public override bool HasDatabaseConcept
		{
			get { return false; }
		}

		protected override Database newDbObject()
		{
			return new OracleDatabase();
		}

		public override bool IsSpecificSqlException(Exception e)
		{
			return e is Devart.Data.Oracle.OracleException;
		}

		#region SQLTransaction для ServerOracle

		/// <summary>
		/// Commit and Rollback run on whatever connection the server holds when they are called.
		/// </summary>
		private class SQLTransaction : System.Data.Common.DbTransaction
		{
			private ServerOracle m_server;

			public SQLTransaction(ServerOracle server)
			{
				m_server = server;
			}

			/// <summary>
			/// Зафиксировать транзакцию.
			/// </summary>
			public override void Commit()
			{
				m_server.Connection.ExecuteNonQuery(m_server.CommitStatement);
			}

			/// <summary>
			/// Отменить транзакцию.
			/// </summary>
			public override void Rollback()
			{
				m_server.Connection.ExecuteNonQuery("ROLLBACK;");
			}

			protected override DbConnection DbConnection
			{
				get { return (DbConnection)m_server.Connection.Connection; }
			}

			public override IsolationLevel IsolationLevel
			{
				// This class sets no isolation level, so it reports Unspecified.
				get { return IsolationLevel.Unspecified; }
			}
		}
		#endregion
	}

	#endregion
}
