// Stand-in for Devart's OracleConnection and its connection string: only the members the provider
// calls, handing on to MySqlConnector and the stand-in server (stubs/oracle-server, MariaDB in Oracle mode).
// The stand-in server has one instance and no SYSDBA privilege: Sid and ConnectMode are carried, not checked.
// Direct = false: Server is a TNS alias, resolved to HOST and PORT through TNSNAMES.ORA of the Oracle home
// named Home, found in the registry as the provider finds homes.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using MySqlConnector;

namespace Devart.Data.Oracle
{
    public enum OracleConnectMode
    {
        Default, SysDba
    }

    public class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder()
        {
        }

        public OracleConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string UserId
        {
            get { return Get("User Id"); }
            set { this["User Id"] = value; }
        }

        public string Password
        {
            get { return Get("Password"); }
            set { this["Password"] = value; }
        }

        /// <summary>
        /// Host, or the TNS alias when not Direct.
        /// </summary>
        public string Server
        {
            get { return Get("Server"); }
            set { this["Server"] = value; }
        }

        public bool Direct
        {
            get { return Get("Direct") == bool.TrueString; }
            set { this["Direct"] = value; }
        }

        public string Sid
        {
            get { return Get("Sid"); }
            set { this["Sid"] = value; }
        }

        /// <summary>
        /// Name of the Oracle home whose TNSNAMES.ORA resolves the alias.
        /// </summary>
        public string Home
        {
            get { return Get("Home"); }
            set { this["Home"] = value; }
        }

        public int Port
        {
            get { return Get("Port") == "" ? 1521 : int.Parse(Get("Port")); }
            set { this["Port"] = value; }
        }

        public OracleConnectMode ConnectMode
        {
            get { return Get("Connect Mode") == "" ? OracleConnectMode.Default : (OracleConnectMode)Enum.Parse(typeof(OracleConnectMode), Get("Connect Mode")); }
            set { this["Connect Mode"] = value; }
        }

        public bool Pooling
        {
            get { return Get("Pooling") != bool.FalseString; }
            set { this["Pooling"] = value; }
        }

        public int ConnectionTimeout
        {
            get { return Get("Connection Timeout") == "" ? 15 : int.Parse(Get("Connection Timeout")); }
            set { this["Connection Timeout"] = value; }
        }

        public bool Unicode
        {
            get { return Get("Unicode") == bool.TrueString; }
            set { this["Unicode"] = value; }
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : "";
        }
    }

    public class OracleConnection : DbConnection
    {
        private MySqlConnection m_connection = new MySqlConnection();
        private string m_sConnectionString;
        private bool m_bAutoCommit = true;

        public OracleConnection(string connectionString)
        {
            m_sConnectionString = connectionString;
        }

        /// <summary>
        /// False: the session runs with autocommit off, changes wait for COMMIT.
        /// </summary>
        public bool AutoCommit
        {
            get { return m_bAutoCommit; }
            set { m_bAutoCommit = value; }
        }

        internal MySqlConnection Inner
        {
            get { return m_connection; }
        }

        public override string ConnectionString
        {
            get { return m_sConnectionString; }
            set { m_sConnectionString = value; }
        }

        public override string Database
        {
            get { return m_connection.Database; }
        }

        public override string DataSource
        {
            get { return new OracleConnectionStringBuilder(m_sConnectionString).Server; }
        }

        public override string ServerVersion
        {
            get { return m_connection.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return m_connection.State; }
        }

        public override void Open()
        {
            OracleConnectionStringBuilder oracle = new OracleConnectionStringBuilder(m_sConnectionString);
            MySqlConnectionStringBuilder mysql = new MySqlConnectionStringBuilder();
            mysql.Server = oracle.Server;
            mysql.Port = (uint)oracle.Port;
            if (!oracle.Direct)
                ResolveAlias(oracle.Home, oracle.Server, mysql);
            mysql.UserID = oracle.UserId;
            mysql.Password = oracle.Password;
            mysql.Pooling = oracle.Pooling;
            mysql.ConnectionTimeout = (uint)oracle.ConnectionTimeout;
            m_connection.ConnectionString = mysql.ConnectionString;
            OracleException.Run(() =>
            {
                m_connection.Open();
                if (!m_bAutoCommit)
                    new MySqlCommand("SET autocommit = 0", m_connection).ExecuteNonQuery();
                return 0;
            });
        }

        public override void Close()
        {
            m_connection.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_connection.Dispose();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transactions throw in this stub, while Devart's connection starts one. Here, setting
        /// AutoCommit to false before Open is the only way to hold changes back for a COMMIT.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws here, while Devart's connection returns a new OracleCommand bound to it. With
        /// this stub, commands must be built through the OracleCommand constructor that takes the
        /// connection.
        /// </summary>
        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets host and port from the alias's entry in TNSNAMES.ORA of the named Oracle home.
        /// </summary>
        private static void ResolveAlias(string homeName, string alias, MySqlConnectionStringBuilder mysql)
        {
            string home = null;
            using (RegistryKey oracle = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ORACLE"))
            {
                if (oracle != null)
                    foreach (string name in oracle.GetSubKeyNames())
                        using (RegistryKey key = oracle.OpenSubKey(name))
                            if (homeName == key.GetValue("ORACLE_HOME_NAME") as string)
                                home = key.GetValue("ORACLE_HOME") as string;
            }
            if (home == null)
                throw new OracleException("ORA-12154: TNS:could not resolve the connect identifier specified (no Oracle home " + homeName + ")", null);

            string text = Regex.Replace(System.IO.File.ReadAllText(home + "\\NETWORK\\ADMIN\\TNSNAMES.ORA"), "#[^\n]*", "");
            Match entry = Regex.Match(text, "^" + Regex.Escape(alias) + @"\s*=(.*?)(?=^[^\s()]|\z)", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!entry.Success)
                throw new OracleException("ORA-12154: TNS:could not resolve the connect identifier specified: " + alias, null);
            mysql.Server = Regex.Match(entry.Groups[1].Value, @"HOST\s*=\s*([^\s()]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            mysql.Port = uint.Parse(Regex.Match(entry.Groups[1].Value, @"PORT\s*=\s*(\d+)", RegexOptions.IgnoreCase).Groups[1].Value);
        }
    }
}
