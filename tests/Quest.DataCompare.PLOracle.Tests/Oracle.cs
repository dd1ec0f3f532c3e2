/*
 * Shared setup for the Oracle test classes. The fixture rebuilds the DCTEST schema once for the
 * collection, with tables, a view, an index, a trigger and seed rows. The static helpers build a
 * server connection and load named objects of that schema. They also turn a fetched DataRow into
 * the SyncContext that the scripting methods take. Table calls Server and then Load with an empty
 * name list, so each call starts from a new ServerOracle. Progress records every caption it
 * receives and reports cancellation once a set number has arrived.
 */
using System.Data;
using System.Linq;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PLOracle;
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    /// <summary>
    /// The schema the tests work on, made in the stand-in server as SYSTEM.
    /// </summary>
    public class SchemaFixture
    {
        public const string Schema = "DCTEST";

        /// <summary>
        /// Runs once before the first test of the "Oracle" collection, and the DROP lets a rerun
        /// start from the same rows. The seed data covers a quote inside NAME, a NULL NAME next to
        /// the UNIQUE constraint, a NULL QTY that the trigger turns into 1, and a BIT(8) column in
        /// ODD. The script and switch tests assert against these cases.
        /// </summary>
        public SchemaFixture()
        {
            Oracle.Server().Connection.ExecuteNonQuery(@"
DROP SCHEMA IF EXISTS DCTEST;
CREATE SCHEMA DCTEST;
CREATE TABLE DCTEST.PARENT (ID NUMBER(10) NOT NULL PRIMARY KEY, NAME VARCHAR2(50) DEFAULT 'x', PRICE NUMBER(8,2),
  RATE DOUBLE, BORN DATE, STAMP DATETIME(6), LOCAL_STAMP TIMESTAMP(6) NULL, SPAN TIME(6), TAG RAW(4), NOTE CLOB, DATA BLOB,
  CONSTRAINT UQ_PARENT_NAME UNIQUE (NAME));
CREATE TABLE DCTEST.CHILD (ID NUMBER(10) PRIMARY KEY, PID NUMBER(10), QTY NUMBER(5),
  CONSTRAINT CK_CHILD_QTY CHECK (QTY > 0),
  CONSTRAINT FK_CHILD_PARENT FOREIGN KEY (PID) REFERENCES DCTEST.PARENT (ID) ON DELETE CASCADE);
CREATE INDEX IX_CHILD_QTY ON DCTEST.CHILD (QTY);
CREATE TABLE DCTEST.ODD (ID NUMBER(10) PRIMARY KEY, FLAGS BIT(8));
CREATE VIEW DCTEST.V_CHILD AS SELECT ID, QTY FROM DCTEST.CHILD;
CREATE TRIGGER DCTEST.TRG_CHILD BEFORE INSERT ON DCTEST.CHILD FOR EACH ROW SET NEW.QTY = COALESCE(NEW.QTY, 1);
INSERT INTO DCTEST.PARENT VALUES (1, 'it''s', 1234.5, 0.25, '2024-01-31 13:45:10', '2024-02-01 08:30:00.123456',
  NULL, '1 02:03:04.5', X'0AFF', 'text', X'CAFE');
INSERT INTO DCTEST.PARENT (ID, NAME) VALUES (2, NULL);
INSERT INTO DCTEST.CHILD VALUES (10, 1, 3);
INSERT INTO DCTEST.CHILD VALUES (11, 1, NULL);
INSERT INTO DCTEST.ODD VALUES (1, b'101');
");
        }
    }

    /// <summary>
    /// Classes marked [Collection("Oracle")] share one SchemaFixture instance and, under xUnit's
    /// collection rules, do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Oracle")]
    public class OracleCollection : ICollectionFixture<SchemaFixture>
    {
    }

    /// <summary>
    /// Servers and loads as a host makes them.
    /// </summary>
    public static class Oracle
    {
        /// <summary>
        /// Each call creates a fresh ServerOracle and fills its connection parameters. Tests that
        /// need other settings, such as the alias connection, change them on the returned object
        /// before using the connection.
        /// </summary>
        public static ServerOracle Server(string schema = SchemaFixture.Schema, string password = "manager")
        {
            ServerOracle server = new ServerOracle();
            ConnectionOptions options = server.Connection.Parameters;
            options.DataSource = "127.0.0.1";
            options.Login = "SYSTEM";
            options.Password = password;
            options.CurrentSchema = "XE";
            options.CurrentDB = schema;
            return server;
        }

        /// <summary>
        /// Wraps each name in a DatabaseObject and passes the list together with a new Progress
        /// that never cancels. The Database returned is the one that server.GetDatabase gave for
        /// DCTEST, after Load has run on it.
        /// </summary>
        public static Database Load(ServerOracle server, params string[] objects)
        {
            Database db = server.GetDatabase(SchemaFixture.Schema);
            db.Load(new Progress(), System.Array.ConvertAll(objects, name => new DatabaseObject { Name = name }).ToList());
            return db;
        }

        public static OracleTable Table(string name)
        {
            // The cast throws InvalidCastException if the entry found under that name is not an
            // OracleTable.
            return (OracleTable)Load(Server()).Tables[name];
        }

        /// <summary>
        /// A row as the host hands it to the scripts: each column of the table with the row's value.
        /// </summary>
        public static SyncContext Row(ObjectWithColumns table, DataRow row)
        {
            // Values are read from the DataRow by column name, so a table column missing from the
            // row makes the indexer throw. The fields keep the order of table.Columns, which is
            // the column order the insert script lists.
            SyncContext context = new SyncContext();
            foreach (ObjectColumn column in table.Columns)
                context.Fields.Add(new SyncContext.SyncField { TargetColumn = column, Value = row[column.Name] });
            return context;
        }
    }

    public class Progress : ICommandProgress
    {
        public System.Collections.Generic.List<string> Captions = new System.Collections.Generic.List<string>();
        /// <summary>
        /// int.MaxValue keeps cancellation off in practice. Setting it to n makes
        /// IsCancellationRequested true once n captions have been added.
        /// </summary>
        public int CancelAfterCaptions = int.MaxValue;

        public void SetCaption(string caption)
        {
            Captions.Add(caption);
        }

        public int CurrentStep { get; set; }
        public int CurrentIndex { get; set; }

        public bool IsCancellationRequested
        {
            get { return Captions.Count >= CancelAfterCaptions; }
        }
    }
}
