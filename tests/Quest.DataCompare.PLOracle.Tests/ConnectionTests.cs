/*
 * Integration tests of the Oracle connection against a live server reached through the Oracle
 * helper. Each test builds a ServerOracle, drives its Connection and checks results, messages and
 * exceptions. Some tests change server state, such as the version view, test schemas and a table,
 * and either restore it or make it idempotent. The Oracle collection attribute keeps them from
 * running in parallel with the load tests.
 */
using System;
using System.Collections;
using Devart.Data.Oracle;
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    [Collection("Oracle")]
    public class ConnectionTests
    {
        [Theory]
        [InlineData("Default")]
        [InlineData("SYSDBA")]
        public void TestConnectionPassesForGoodLogin(string security)
        {
            ServerOracle server = Oracle.Server();
            // The role is set on the shared ConnectionOptions before testing, and IsDBA is
            // expected to be true only for "SYSDBA".
            server.Connection.Parameters.Security = security;
            string message;
            Assert.True(server.Connection.TestConnection(out message), message);
            // A passing test leaves the message empty, not null.
            Assert.Equal("", message);
            Assert.Equal(security == "SYSDBA", ((OracleConnection)server.Connection).IsDBA);
        }

        [Fact]
        public void TestConnectionPassesWithoutACoreVersionBanner()
        {
            ServerOracle server = Oracle.Server();
            try
            {
                // Each banner replaces the version view in turn, first a full edition line and
                // then a bare CORE line; TestConnection, run through a fresh server, must pass for
                // both.
                foreach (string banner in new[] { "'Oracle Database 19c Enterprise Edition Release 19.0.0.0.0 - Production'", "'CORE 19.0.0.0.0 Production'" })
                {
                    server.Connection.ExecuteNonQuery("CREATE OR REPLACE SQL SECURITY INVOKER VIEW sys.V_$VERSION AS SELECT " + banner + " AS BANNER FROM DUAL");
                    string message;
                    Assert.True(Oracle.Server().Connection.TestConnection(out message), message);
                }
            }
            finally
            {
                // Restores the view in finally, so a failing assert doesn't leave a fake banner
                // for later tests.
                server.Connection.ExecuteNonQuery("CREATE OR REPLACE SQL SECURITY INVOKER VIEW sys.V_$VERSION AS SELECT 'CORE' || CHR(9) || VERSION() || CHR(9) || 'Production' AS BANNER FROM DUAL");
            }
        }

        [Fact]
        public void TestConnectionFailsWithServerMessageForWrongPassword()
        {
            string message;
            // A failed login returns false and puts the server's own message in the out parameter.
            Assert.False(Oracle.Server(password: "wrong").Connection.TestConnection(out message));
            Assert.Contains("Access denied for user 'SYSTEM'", message);
        }

        [Fact]
        public void TestConnectionFailsForUnknownSchema()
        {
            string message;
            // The helper's first argument names the schema; an unknown one fails with this exact
            // message.
            Assert.False(Oracle.Server("NO_SUCH_SCHEMA").Connection.TestConnection(out message));
            Assert.Equal("Unknown schema NO_SUCH_SCHEMA", message);
        }

        [Fact]
        public void GetDBsListHoldsTheSchemasInOrder()
        {
            ServerOracle server = Oracle.Server();
            // DCLIST_B is created before DCLIST_A, so finding A directly before B shows the list
            // is sorted rather than in creation order.
            server.Connection.ExecuteNonQuery("CREATE SCHEMA IF NOT EXISTS DCLIST_B; CREATE SCHEMA IF NOT EXISTS DCLIST_A");
            string[] schemas = server.Connection.GetDBsList();
            Assert.True(Array.IndexOf(schemas, "DCLIST_A") >= 0 && Array.IndexOf(schemas, "DCLIST_A") + 1 == Array.IndexOf(schemas, "DCLIST_B"));
            Assert.Contains("DCTEST", schemas);
        }

        [Fact]
        public void ExecuteQueryBindsParameters()
        {
            SortedList parameters = new SortedList { { "PID", 1 } };
            // The quoted ':PID' inside the string literal must stay text, so only the real
            // placeholder is bound; PID 1 matches two rows, and the first ID in order comes back
            // as the decimal 10.
            var rows = Oracle.Server().Connection.ExecuteQuery("SELECT ID FROM DCTEST.CHILD WHERE PID = :PID AND ':PID' = ':PID' ORDER BY ID", parameters);
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(10m, rows.Rows[0]["ID"]);
        }

        [Fact]
        public void TransactionRollsBackAndCommits()
        {
            ServerOracle server = Oracle.Server();
            server.Connection.SupportTransactions = true;
            // Sets up an empty table with a script of several statements, separated by ';' and a
            // '/' line and ending with COMMIT.
            server.Connection.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS DCTEST.TX (ID NUMBER(10));\nDELETE FROM DCTEST.TX;\n/\nCOMMIT");

            server.Connection.ExecuteNonQuery("INSERT INTO DCTEST.TX VALUES (1)");
            // With transactions on, the insert waits for a commit, so rolling back discards it and
            // the count stays 0.
            server.BeginTransaction().Rollback();
            Assert.Equal(0, server.Connection.ExecuteQuery("SELECT * FROM DCTEST.TX").Rows.Count);

            server.Connection.ExecuteNonQuery("INSERT INTO DCTEST.TX VALUES (2)");
            server.BeginTransaction().Commit();
            // Counted through a new server, so the row is seen only if it was committed.
            Assert.Equal(1, Oracle.Server().Connection.ExecuteQuery("SELECT * FROM DCTEST.TX").Rows.Count);
        }

        [Fact]
        public void ServerErrorIsOracleException()
        {
            ServerOracle server = Oracle.Server();
            // Record.Exception captures the throw instead of failing the test, so its type can be
            // checked.
            Exception e = Record.Exception(() => server.Connection.ExecuteNonQuery("SELECT NO_SUCH_COLUMN FROM DUAL"));
            Assert.IsType<OracleException>(e);
            Assert.True(server.IsSpecificSqlException(e));
            // IsSpecificSqlException must tell a server error from any other exception.
            Assert.False(server.IsSpecificSqlException(new InvalidOperationException()));
        }

        [Fact]
        public void QuoteAndUseDatabase()
        {
            ServerOracle server = Oracle.Server("MY\"SCHEMA");
            // Quoting wraps the name in double quotes and doubles each inner one: A"B becomes
            // "A""B".
            Assert.Equal("\"A\"\"B\"", server.Quote("A\"B"));
            // ScriptUseDatabase quotes the current schema the same way.
            Assert.Equal("ALTER SESSION SET CURRENT_SCHEMA = \"MY\"\"SCHEMA\";", server.ScriptUseDatabase());
        }
    }
}
