namespace Quest.DataCompare.PL
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	/// <summary>
	/// Parameters of a connection, as the user gives them.
	/// </summary>
	public class ConnectionOptions
	{
		#region Private members

		private string m_sDataSource = string.Empty;
		private string m_sPort = string.Empty;
		private string m_sLogin = string.Empty;
		private string m_sPassword = string.Empty;
		private string m_sCurrentSchema = string.Empty;
		private string m_sCurrentDB = string.Empty;
		private string m_sOracleHome = string.Empty;
		private string m_sSecurity = "Default";
		private bool m_bConnectByDBAlias;

		#endregion

		#region Public members

		/// <summary>
		/// Host of the server.
		/// </summary>
		public string DataSource
		{
			get { return m_sDataSource; }
			set { m_sDataSource = value; }
		}

		/// <summary>
		/// Port of the server; empty for the default one.
		/// </summary>
		public string Port
		{
			get { return m_sPort; }
			set { m_sPort = value; }
		}

		public string Login
		{
			get { return m_sLogin; }
			set { m_sLogin = value; }
		}

		public string Password
		{
			get { return m_sPassword; }
			set { m_sPassword = value; }
		}

		/// <summary>
		/// The SID, or the TNS alias when connecting by alias.
		/// </summary>
		public string CurrentSchema
		{
			get { return m_sCurrentSchema; }
			set { m_sCurrentSchema = value; }
		}

		/// <summary>
		/// The schema to work on.
		/// </summary>
		public string CurrentDB
		{
			get { return m_sCurrentDB; }
			set { m_sCurrentDB = value; }
		}

		/// <summary>
		/// Name of the Oracle home; empty for the default one.
		/// </summary>
		public string OracleHome
		{
			get { return m_sOracleHome; }
			set { m_sOracleHome = value; }
		}

		/// <summary>
		/// "Default" or "SYSDBA".
		/// </summary>
		public string Security
		{
			get { return m_sSecurity; }
			set { m_sSecurity = value; }
		}

		public bool ConnectByDBAlias
		{
			get { return m_bConnectByDBAlias; }
			set { m_bConnectByDBAlias = value; }
		}

		#endregion
	}

	/// <summary>
	/// Connection to a server.
	/// </summary>
	public abstract class BaseConnection
	{
		protected IDbConnection m_idbConnection;
		protected ConnectionOptions m_ConnectionOptions = new ConnectionOptions();

		#region Private members

		private int m_nTimeout = 15;
		private int m_nCommandTimeout = 30;
		private bool m_bSupportTransactions;

		#endregion

		#region Public members

		/// <summary>
		/// The open connection.
		/// </summary>
		public IDbConnection Connection
		{
			get { return m_idbConnection; }
		}

		public ConnectionOptions Parameters
		{
			get { return m_ConnectionOptions; }
		}

		public string DataSource
		{
			get { return m_ConnectionOptions.DataSource; }
		}

		public string Port
		{
			get { return m_ConnectionOptions.Port; }
		}

		public string Login
		{
			get { return m_ConnectionOptions.Login; }
		}

		public string Password
		{
			get { return m_ConnectionOptions.Password; }
		}

		public string CurrentSchema
		{
			get { return m_ConnectionOptions.CurrentSchema; }
		}

		public string CurrentDB
		{
			get { return m_ConnectionOptions.CurrentDB; }
		}

		/// <summary>
		/// Connection timeout, in seconds.
		/// </summary>
		public int Timeout
		{
			get { return m_nTimeout; }
			set { m_nTimeout = value; }
		}

		/// <summary>
		/// Command timeout, in seconds.
		/// </summary>
		public int CommandTimeout
		{
			get { return m_nCommandTimeout; }
			set { m_nCommandTimeout = value; }
		}

		/// <summary>
		/// Whether changes wait for a COMMIT (no autocommit).
		/// </summary>
		public bool SupportTransactions
		{
			get { return m_bSupportTransactions; }
			set { m_bSupportTransactions = value; }
		}

		public abstract string[] GetDBsList();
		public abstract void ExecuteNonQuery(string sCommand, IDbTransaction tran);
		public abstract DataTable ExecuteQuery(string sQuery, SortedList slParameters);
		public abstract bool TestConnection(out string Message);
		public abstract void Connect();
		public abstract void Disconnect();
		public abstract DbCommand CreateDbCommand(string query, ObjectWithColumns obj);
		public abstract SortedList<string, string> GetTNSList();

		public void ExecuteNonQuery(string sCommand)
		{
			ExecuteNonQuery(sCommand, null);
		}

		public DataTable ExecuteQuery(string sQuery)
		{
			return ExecuteQuery(sQuery, null);
		}

		public DbCommand CreateDbCommand(string query)
		{
			return CreateDbCommand(query, null);
		}

		#endregion
	}
}
