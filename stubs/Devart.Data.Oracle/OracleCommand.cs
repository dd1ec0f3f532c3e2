// Stand-in for Devart's command classes: only the members the provider calls, handing on to MySqlConnector.
// Oracle binds (:name, outside quoted literals) become MySqlConnector's @name; a column alias that MariaDB reserves
// and Oracle doesn't (AS PRECISION) is quoted; every server error is an OracleException.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Devart.Data.Oracle
{
    /// <summary>
    /// This stub's exception carries only a message and an inner exception, whereas Devart's
    /// OracleException also exposes the Oracle error code.
    /// </summary>
    public class OracleException : DbException
    {
        public OracleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (MySqlException e)
            {
                throw new OracleException(e.Message, e);
            }
        }
    }

    public class OracleCommand : DbCommand
    {
        private MySqlCommand m_command = new MySqlCommand();
        private OracleParameterCollection m_parameters;
        private string m_sCommandText;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            m_command.Connection = connection.Inner;
            m_parameters = new OracleParameterCollection(m_command.Parameters);
            CommandText = commandText;
        }

        internal MySqlCommand Inner
        {
            get { return m_command; }
        }

        public override string CommandText
        {
            get { return m_sCommandText; }
            set
            {
                m_sCommandText = value;
                m_command.CommandText = Regex.Replace(value, @"'[^']*'|""[^""]*""|:(\w+)|(?<=\bAS\s+)(PRECISION)\b",
                    m => m.Groups[1].Success ? "@" + m.Groups[1].Value : m.Groups[2].Success ? "\"" + m.Value + "\"" : m.Value, RegexOptions.IgnoreCase);
            }
        }

        public override int CommandTimeout
        {
            get { return m_command.CommandTimeout; }
            set { m_command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return m_command.CommandType; }
            set { m_command.CommandType = value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        public override void Cancel()
        {
            m_command.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return OracleException.Run(() => m_command.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            return OracleException.Run(() => m_command.ExecuteScalar());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return OracleException.Run(() => m_command.ExecuteReader(behavior));
        }

        /// <summary>
        /// Connection and Transaction throw in this stub, while Devart's command gets and sets
        /// them. Here the connection can only be given through the constructor.
        /// </summary>
        protected override DbConnection DbConnection
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        protected override DbTransaction DbTransaction
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override bool DesignTimeVisible
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Prepare()
        {
            throw new NotSupportedException();
        }
    }

    public class OracleParameter : DbParameter
    {
        private string m_sParameterName;
        private object m_oValue;

        public OracleParameter()
        {
        }

        public OracleParameter(string parameterName, object value)
        {
            m_sParameterName = parameterName;
            m_oValue = value;
        }

        public override string ParameterName
        {
            get { return m_sParameterName; }
            set { m_sParameterName = value; }
        }

        public override object Value
        {
            get { return m_oValue; }
            set { m_oValue = value; }
        }

        /// <summary>
        /// DbType, Direction, Size and the other typing members throw here, whereas Devart's
        /// parameter supports them. Only the name and value can be set on this stub's parameter.
        /// </summary>
        public override DbType DbType { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override ParameterDirection Direction { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override bool IsNullable { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Size { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override string SourceColumn { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override bool SourceColumnNullMapping { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void ResetDbType() { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The parameters of a command, added to its MySqlConnector command.
    /// </summary>
    public class OracleParameterCollection : DbParameterCollection
    {
        private MySqlParameterCollection m_parameters;

        internal OracleParameterCollection(MySqlParameterCollection parameters)
        {
            m_parameters = parameters;
        }

        public OracleParameter Add(string parameterName, object value)
        {
            OracleParameter parameter = new OracleParameter(parameterName, value);
            Add(parameter);
            return parameter;
        }

        public override int Add(object value)
        {
            OracleParameter parameter = (OracleParameter)value;
            // The name and value are copied into the MySqlConnector collection at the moment of
            // adding. Setting Value on the returned parameter afterwards therefore does not change
            // what the command sends, unlike Devart, whose collection holds the parameter object
            // itself.
            m_parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            return m_parameters.Count - 1;
        }

        public override int Count
        {
            get { return m_parameters.Count; }
        }

        /// <summary>
        /// Only Add and Count work in this stub. Lookup, removal, enumeration and indexing throw,
        /// although Devart's collection supports them.
        /// </summary>
        public override object SyncRoot { get { throw new NotSupportedException(); } }
        public override void AddRange(Array values) { throw new NotSupportedException(); }
        public override void Clear() { throw new NotSupportedException(); }
        public override bool Contains(object value) { throw new NotSupportedException(); }
        public override bool Contains(string value) { throw new NotSupportedException(); }
        public override void CopyTo(Array array, int index) { throw new NotSupportedException(); }
        public override IEnumerator GetEnumerator() { throw new NotSupportedException(); }
        public override int IndexOf(object value) { throw new NotSupportedException(); }
        public override int IndexOf(string parameterName) { throw new NotSupportedException(); }
        public override void Insert(int index, object value) { throw new NotSupportedException(); }
        public override void Remove(object value) { throw new NotSupportedException(); }
        public override void RemoveAt(int index) { throw new NotSupportedException(); }
        public override void RemoveAt(string parameterName) { throw new NotSupportedException(); }
        protected override DbParameter GetParameter(int index) { throw new NotSupportedException(); }
        protected override DbParameter GetParameter(string parameterName) { throw new NotSupportedException(); }
        protected override void SetParameter(int index, DbParameter value) { throw new NotSupportedException(); }
        protected override void SetParameter(string parameterName, DbParameter value) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// In this stub the adapter is not a DbDataAdapter, as Devart's adapter is, and only Fill on
    /// its select command works.
    /// </summary>
    public class OracleDataAdapter
    {
        private OracleCommand m_command;

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            m_command = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            return OracleException.Run(() => new MySqlDataAdapter(m_command.Inner).Fill(dataTable));
        }
    }

    /// <summary>
    /// A script: its statements end at ';' outside quoted text, or at a line holding only '/'.
    /// </summary>
    public class OracleScript
    {
        private string m_sScriptText;
        private OracleConnection m_connection;

        public OracleScript(string scriptText, OracleConnection connection)
        {
            m_sScriptText = scriptText;
            m_connection = connection;
        }

        public void Execute()
        {
            int start = 0;
            foreach (Match m in Regex.Matches(m_sScriptText, @"'[^']*'|""[^""]*""|;|^[ \t]*/[ \t]*$", RegexOptions.Multiline))
            {
                if (m.Value[0] == '\'' || m.Value[0] == '"')
                    continue;
                ExecuteStatement(m_sScriptText.Substring(start, m.Index - start));
                start = m.Index + m.Length;
            }
            ExecuteStatement(m_sScriptText.Substring(start));
        }

        private void ExecuteStatement(string statement)
        {
            if (statement.Trim().Length == 0)
                return;
            using (MySqlCommand command = new MySqlCommand(statement.Trim(), m_connection.Inner))
                OracleException.Run(() => command.ExecuteNonQuery());
        }
    }
}
