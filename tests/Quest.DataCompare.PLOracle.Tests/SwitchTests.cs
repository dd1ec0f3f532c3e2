/*
 * Checks the statements that switch triggers, foreign keys and primary keys off and on for objects
 * loaded from the DCTEST schema. It also checks the record count query and the server-side check
 * of a custom filter. Each switch method returns one statement per affected object, and the
 * collection is empty when nothing applies.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    [Collection("Oracle")]
    public class SwitchTests
    {
        [Fact]
        public void TriggersAreSwitchedWhenEnabled()
        {
            OracleTable child = Oracle.Table("CHILD");
            Assert.Equal(new[] { "ALTER TRIGGER \"TRG_CHILD\" DISABLE;\n" }, child.ScriptDisableTriggers());
            Assert.Equal(new[] { "ALTER TRIGGER \"TRG_CHILD\" ENABLE;\n" }, child.ScriptEnableTriggers());

            ((OracleTrigger)child.Triggers["TRG_CHILD"]).Enabled = false;
            // A trigger marked disabled is left out of both lists, so enabling does not turn on a
            // trigger that was already off.
            Assert.Empty(child.ScriptDisableTriggers());
            Assert.Empty(child.ScriptEnableTriggers());
        }

        [Fact]
        public void ForeignKeysAreSwitchedOnTablesAndViews()
        {
            // The table and the view come from one loaded Database. This lets the hand-built
            // constraint below point at the same referenced table object as CHILD's key.
            Database db = Oracle.Load(Oracle.Server());
            OracleTable child = (OracleTable)db.Tables["CHILD"];
            Assert.Equal(new[] { "ALTER TABLE \"DCTEST\".\"CHILD\" DISABLE CONSTRAINT \"FK_CHILD_PARENT\";\n" }, child.ScriptDisableForeignKeys());
            Assert.Equal(new[] { "ALTER TABLE \"DCTEST\".\"CHILD\" ENABLE CONSTRAINT \"FK_CHILD_PARENT\";\n" }, child.ScriptEnableForeignKeys());

            OracleView view = (OracleView)db.Views["V_CHILD"];
            // The view carries no foreign key from the schema, so one is assembled here. It gets
            // the type ForeignKey, the view's ID column and the referenced table of CHILD's key.
            OracleConstraint fk = new OracleConstraint { Name = "FK_V_CHILD", Parent = view };
            fk.OnCreated();
            fk.SetItemType(SQLObject.ForeignKey);
            fk.Columns.Add(view.Columns["ID"]);
            fk.ReferencedTable = ((OracleConstraint)child.Constraints["FK_CHILD_PARENT"]).ReferencedTable;
            view.Constraints.Add(fk);
            // On a view, disabling drops the constraint and enabling adds it back as DISABLE
            // NOVALIDATE, with its column and referenced table written out. A table only toggles
            // its constraint by name.
            Assert.Equal(new[] { "ALTER VIEW \"V_CHILD\" DROP CONSTRAINT \"FK_V_CHILD\";\n" }, view.ScriptDisableForeignKeys());
            Assert.Equal(new[] { "ALTER VIEW \"V_CHILD\" ADD CONSTRAINT \"FK_V_CHILD\" FOREIGN KEY(\"ID\") REFERENCES \"DCTEST\".\"PARENT\" DISABLE NOVALIDATE;\n" }, view.ScriptEnableForeignKeys());
        }

        [Fact]
        public void PrimaryKeysAreSwitchedOnTablesOnly()
        {
            Database db = Oracle.Load(Oracle.Server());
            OracleTable child = (OracleTable)db.Tables["CHILD"];
            // The table's primary key is disabled with CASCADE, which in Oracle also disables the
            // foreign keys that depend on it. Views get no statements at all.
            Assert.Equal(new[] { "ALTER TABLE \"DCTEST\".\"CHILD\" DISABLE PRIMARY KEY CASCADE;\n" }, child.ScriptDropPrimaryKeyIndexes());
            Assert.Equal(new[] { "ALTER TABLE \"DCTEST\".\"CHILD\" ENABLE PRIMARY KEY;\n" }, child.ScriptCreatePrimaryKeyIndexes());
            Assert.Empty(((OracleView)db.Views["V_CHILD"]).ScriptDropPrimaryKeyIndexes());
            Assert.Empty(((OracleView)db.Views["V_CHILD"]).ScriptCreatePrimaryKeyIndexes());
        }

        [Fact]
        public void RecordCountQueryCountsRows()
        {
            OracleTable child = Oracle.Table("CHILD");
            // An empty or null filter gives the bare COUNT(*). The seeded QTY values are 3 and 1,
            // the 1 coming from the trigger replacing NULL, so the counts are 2 in all and 1 for
            // QTY > 2. The count comes back as a long.
            Assert.Equal("SELECT COUNT(*) FROM \"DCTEST\".\"CHILD\"", child.GetQueryForRecordCount(""));
            Assert.Equal(2L, child.Connection.ExecuteQuery(child.GetQueryForRecordCount(null)).Rows[0][0]);
            Assert.Equal(1L, child.Connection.ExecuteQuery(child.GetQueryForRecordCount("QTY > 2")).Rows[0][0]);
        }

        [Fact]
        public void CustomFilterIsCheckedOnTheServer()
        {
            OracleTable child = Oracle.Table("CHILD");
            string message;
            // A valid filter returns true with an empty message. An unknown column returns false,
            // with the server's error text in message.
            Assert.True(child.CheckCustomFilter("QTY > 0 AND PID = 1", out message));
            Assert.Equal("", message);
            Assert.False(child.CheckCustomFilter("NO_SUCH_COLUMN > 0", out message));
            Assert.Contains("Unknown column 'NO_SUCH_COLUMN'", message);
        }
    }
}
