/*
 * Integration tests of loading a schema's structure. Each builds a Database with
 * Server.GetDatabase and Load, then checks the tables, views, columns, indexes, triggers and
 * constraints read from the DCTEST schema, how an object list narrows the load, and how
 * cancellation stops it. The last test checks OracleIndex.IsIndPropEquals alone, without a server.
 * They share the Oracle collection with the connection tests, so the two classes never run at the
 * same time.
 */
using System.Linq;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    [Collection("Oracle")]
    public class LoadTests
    {
        /// <summary>
        /// Names come in the collection's own order: the order added, or name order for a sorted
        /// DictionaryList.
        /// </summary>
        private static string[] Names(DictionaryList list)
        {
            return list.Cast<DatabaseEntity>().Select(e => e.Name).ToArray();
        }

        [Fact]
        public void LoadReadsTheSchemaStructure()
        {
            Progress progress = new Progress();
            Database db = Oracle.Server().GetDatabase("DCTEST");
            // An empty list loads every object, because CombineQuery leaves each query unchanged
            // when the list is empty.
            db.Load(progress, new System.Collections.Generic.List<DatabaseObject>());

            // Superset lets other tables exist in the schema, such as the TX table the connection
            // tests create.
            Assert.Superset(new[] { "CHILD", "ODD", "PARENT" }.ToHashSet(), Names(db.Tables).ToHashSet());
            // Views, unlike tables, must be exactly V_CHILD.
            Assert.Equal(new[] { "V_CHILD" }, Names(db.Views));
            Assert.Contains("Reading constraints...", progress.Captions);

            OracleTable parent = (OracleTable)db.Tables["PARENT"];
            // Columns are expected in table order, not in name order.
            Assert.Equal(new[] { "ID", "NAME", "PRICE", "RATE", "BORN", "STAMP", "LOCAL_STAMP", "SPAN", "TAG", "NOTE", "DATA" }, Names(parent.Columns));
            Assert.Equal(new[] { OracleDataTypes.NUMBER, OracleDataTypes.VARCHAR2, OracleDataTypes.NUMBER, OracleDataTypes.BINARY_DOUBLE,
                OracleDataTypes.DATE, OracleDataTypes.TIMESTAMP, OracleDataTypes.TIMESTAMP_WITH_LOCAL_TIME_ZONE, OracleDataTypes.INTERVAL_DAY_TO_SECOND,
                OracleDataTypes.RAW, OracleDataTypes.CLOB, OracleDataTypes.BLOB }, parent.Columns.Cast<OracleColumn>().Select(c => c.DataType).ToArray());
            OracleColumn id = (OracleColumn)parent.Columns["ID"], name = (OracleColumn)parent.Columns["NAME"], price = (OracleColumn)parent.Columns["PRICE"];
            // The primary key column is expected to be not nullable, with precision 10 and an
            // index.
            Assert.True(id.IsInPrimaryKey && !id.IsNullable && id.Size == 10 && id.HasIndex);
            Assert.True(name.IsNullable && name.Size == 50 && name.LengthInChars && name.DataDefault == "'x'" && name.Unique);
            Assert.True(price.Size == 8 && price.Scale == 2);
            // A RAW size counts bytes, so TAG reports 4.
            Assert.Equal(4, ((OracleColumn)parent.Columns["TAG"]).Size);
            Assert.Equal(SQLObject.UniqueKey, parent.Constraints["UQ_PARENT_NAME"].ItemType);

            OracleTable child = (OracleTable)db.Tables["CHILD"];
            OracleIndex index = (OracleIndex)child.Indexes["IX_CHILD_QTY"];
            // == compares references here, so the index's column must be the same object as the
            // table's column.
            Assert.True(!index.IsUnique && index.Type == IndexType.Normal && index.Columns["QTY"] == child.Columns["QTY"]);
            Assert.True(((OracleIndex)child.Indexes["PK_CHILD"]).IsUnique);
            Assert.True(((OracleColumn)child.Columns["QTY"]).HasIndex);

            OracleTrigger trigger = (OracleTrigger)child.Triggers["TRG_CHILD"];
            Assert.True(trigger.Enabled);
            Assert.Equal("SET NEW.QTY = COALESCE(NEW.QTY, 1)", trigger.Text);

            OracleConstraint fk = (OracleConstraint)child.Constraints["FK_CHILD_PARENT"];
            Assert.True(fk.ItemType == SQLObject.ForeignKey && fk.OnDeleteRef == RefDeleteRule.Cascade && fk.IsEnabled && !fk.IsDeferrable);
            Assert.True(((OracleColumn)child.Columns["PID"]).IsInForeignKey);
            OracleConstraint check = (OracleConstraint)child.Constraints["CK_CHILD_QTY"];
            Assert.Equal(SQLObject.Check, check.ItemType);
            // SearchCondition keeps the double quotes around the column name.
            Assert.Equal("\"QTY\" > 0", check.SearchCondition);
            Assert.Equal(new[] { "QTY" }, Names(check.Columns));
            Assert.Equal(SQLObject.PrimaryKey, child.Constraints["PK_CHILD"].ItemType);

            Assert.Equal(new[] { "ID", "QTY" }, Names(((OracleView)db.Views["V_CHILD"]).Columns));
        }

        [Fact]
        public void LoadWithObjectListLoadsOnlyThoseAsSysdba()
        {
            ServerOracle server = Oracle.Server();
            server.Connection.Parameters.Security = "SYSDBA";
            // Loads only CHILD and V_CHILD, with the SYSDBA role set on the connection first.
            Database db = Oracle.Load(server, "CHILD", "V_CHILD");

            Assert.Equal(new[] { "CHILD" }, Names(db.Tables));
            Assert.Equal(new[] { "V_CHILD" }, Names(db.Views));
            OracleTable child = (OracleTable)db.Tables["CHILD"];
            // CHILD's constraints are expected in name order, and its columns count 3.
            Assert.Equal(new[] { "CK_CHILD_QTY", "FK_CHILD_PARENT", "PK_CHILD" }, Names(child.Constraints));
            Assert.Equal(3, child.Columns.Count);
        }

        [Fact]
        public void CancellationStopsTheLoad()
        {
            // With CancelAfterCaptions at 2, loading is expected to stop after the second caption
            // with no table added.
            Progress progress = new Progress { CancelAfterCaptions = 2 };
            Database db = Oracle.Server().GetDatabase("DCTEST");
            // A null list is treated like an empty one by CombineQuery, so only cancellation keeps
            // objects out.
            db.Load(progress, null);

            Assert.Equal(0, db.Tables.Count);
            Assert.Equal(new[] { "Connecting...", "Reading tables..." }, progress.Captions);
        }

        [Fact]
        public void IsIndPropEqualsComparesIndexProperties()
        {
            // Each false case changes one thing from a, whether logging, degree or the unusable
            // flag; null also compares unequal.
            OracleIndex a = new OracleIndex { IsLogging = true, Degree = 2, PrefixLength = 1 };
            Assert.True(a.IsIndPropEquals(new OracleIndex { IsLogging = true, Degree = 2, PrefixLength = 1 }));
            Assert.False(a.IsIndPropEquals(new OracleIndex { IsLogging = false, Degree = 2, PrefixLength = 1 }));
            Assert.False(a.IsIndPropEquals(new OracleIndex { IsLogging = true, Degree = 3, PrefixLength = 1 }));
            Assert.False(a.IsIndPropEquals(new OracleIndex { IsLogging = true, Degree = 2, PrefixLength = 1, IsUnusable = true }));
            Assert.False(a.IsIndPropEquals(null));
        }
    }
}
