/*
 * Checks connecting by a TNS alias instead of a data source. It covers the list of Oracle homes,
 * the aliases read from the default home, and the TestConnection results for a known and an
 * unknown alias.
 */
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    [Collection("Oracle")]
    public class TnsTests
    {
        /// <summary>
        /// Clears DataSource and turns on ConnectByDBAlias, with the alias placed in CurrentSchema.
        /// The other parameters come from Oracle.Server.
        /// </summary>
        private static ServerOracle ByAlias(string alias)
        {
            ServerOracle server = Oracle.Server();
            server.Connection.Parameters.DataSource = "";
            server.Connection.Parameters.ConnectByDBAlias = true;
            server.Connection.Parameters.CurrentSchema = alias;
            return server;
        }

        [Fact]
        public void GetTNSListListsTheAliasesOfTheDefaultHome()
        {
            Assert.Equal(new[] { "DCHome" }, OracleConnection.OraHomes);
            Assert.Equal(new[] { "DCSERVER", "DCSID" }, Oracle.Server().Connection.GetTNSList().Keys);
        }

        [Fact]
        public void ConnectionByAliasPassesTestConnection()
        {
            ServerOracle server = ByAlias("DCSERVER");
            string message;
            // The message is passed to Assert.True so that a failed connection reports its reason.
            // The connection type follows the ConnectByDBAlias flag.
            Assert.True(server.Connection.TestConnection(out message), message);
            Assert.Equal(OracleConnectionTypes.ByDBAlias, ((OracleConnection)server.Connection).ConnectionType);
        }

        [Fact]
        public void UnknownAliasFailsWithMessage()
        {
            string message;
            Assert.False(ByAlias("NO_SUCH_ALIAS").Connection.TestConnection(out message));
            // An alias missing from the TNS list fails with the resolve error, and the alias name
            // is appended to its text.
            Assert.Equal("ORA-12154: TNS:could not resolve the connect identifier specified: NO_SUCH_ALIAS", message);
        }
    }
}
