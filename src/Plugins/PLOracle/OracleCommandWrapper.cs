/*
 * Adapts a Devart OracleCommand to the ADO.NET DbCommand base class, so generic data code can run
 * Oracle queries through it. The constructor builds the inner command from the text and
 * connection. Text, timeout, command type, Cancel, parameters and ExecuteScalar forward to that
 * command, and reads go through an OracleDataReaderWrapper built around it. Connection,
 * transaction, design-time visibility, ExecuteNonQuery, Prepare and UpdatedRowSource throw
 * NotSupportedException.
 */
using System;
using System.Data;
using System.Data.Common;
using Devart.Data.Oracle;

namespace Quest.DataCompare.PLOracle
{
    public class OracleCommandWrapper : System.Data.Common.DbCommand
    {
        /// <summary>
        /// Inner command that receives all forwarded calls; it is created once in the constructor
        /// and never replaced.
        /// </summary>
        private OracleCommand m_command;
        private Devart.Data.Oracle.OracleConnection m_connection;

        /// <summary>
        /// The connection is bound to the inner command here, because the DbConnection property
        /// cannot be set later.
        /// </summary>
        public OracleCommandWrapper(string commandText, Devart.Data.Oracle.OracleConnection connection)
        {
            m_connection = connection;
            m_command = new OracleCommand(commandText, connection);

        }
        /// <summary>
        /// Backs the public ExecuteReader overloads. The behavior argument is not passed on, so
        /// flags such as CloseConnection or SingleRow have no effect.
        /// </summary>
        protected override System.Data.Common.DbDataReader ExecuteDbDataReader(System.Data.CommandBehavior behavior)
        {
            return new OracleDataReaderWrapper(m_command);
        }

        public override string CommandText
        {
            get
            {
                return m_command.CommandText;
            }
            set
            {
                m_command.CommandText = value;
            }
        }

        public override int CommandTimeout
        {
            get
            {
                return m_command.CommandTimeout;
            }
            set
            {
                m_command.CommandTimeout = value;
            }
        }

        public override void Cancel()
        {
            m_command.Cancel();
        }

        public override CommandType CommandType
        {
            get
            {
                return m_command.CommandType;
            }
            set
            {
                m_command.CommandType = value;
            }
        }

 

        /// <summary>
        /// Backs the public CreateParameter by asking the inner command for a parameter.
        /// </summary>
        protected override DbParameter CreateDbParameter()
        {
            return m_command.CreateParameter();
        }

        /// <summary>
        /// Reading Connection through the base class also throws, so callers must keep their own
        /// reference to the connection.
        /// </summary>
        protected override DbConnection DbConnection
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_command.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }           
        }

        public override bool DesignTimeVisible
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int ExecuteNonQuery()
        {
            throw new NotSupportedException();
        }

        public override object ExecuteScalar()
        {
            return m_command.ExecuteScalar();
        }

        public override void Prepare()
        {
            throw new NotSupportedException();
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
