/*
 * Connects to an Oracle server using command-line arguments, loads one schema's structure and
 * prints its tables, views and schema triggers. For the first table it then prints the record
 * count, the trigger, foreign key and primary key index scripts, and INSERT and UPDATE scripts
 * built from the table's rows. Parameters must be set before TestConnection, and GetDatabase must
 * run before Load. The exit code is 2 for too few arguments, 1 for a failed connection and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PLOracle;

namespace Quest.DataCompare.Example
{
    /// <summary>
    /// The host's part: shows the progress of a load.
    /// </summary>
    class ConsoleProgress : ICommandProgress
    {
        public void SetCaption(string caption)
        {
            Console.WriteLine("  " + caption);
        }

        public int CurrentStep { get; set; }
        public int CurrentIndex { get; set; }

        public bool IsCancellationRequested
        {
            // Always false, so the host never asks Load to cancel.
            get { return false; }
        }
    }

    /// <summary>
    /// Does what a data-compare host does with the Oracle provider, on one schema.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.Error.WriteLine("Usage: Quest.DataCompare.Example.exe HOST PORT SID LOGIN PASSWORD SCHEMA [ROW_FILTER]");
                return 2;
            }
            ServerOracle server = new ServerOracle();
            // Parameters returns the connection's own options object, so these assignments
            // configure the connection directly.
            ConnectionOptions options = server.Connection.Parameters;
            options.DataSource = args[0];
            options.Port = args[1];
            // SID goes into CurrentSchema and SCHEMA into CurrentDB, matching what those options
            // mean.
            options.CurrentSchema = args[2];
            options.Login = args[3];
            options.Password = args[4];
            options.CurrentDB = args[5];
            // A missing ROW_FILTER becomes an empty string, which skips the filter check at the
            // end.
            string filter = args.Length > 6 ? args[6] : "";

            string message;
            if (!server.Connection.TestConnection(out message))
            {
                Console.Error.WriteLine("Connection failed: " + message);
                return 1;
            }
            Console.WriteLine("Connected to " + server.Name);
            Console.WriteLine("Schemas: " + string.Join(", ", server.Connection.GetDBsList()));
            Console.WriteLine("TNS aliases: " + string.Join(", ", server.Connection.GetTNSList().Keys));

            Console.WriteLine("Loading " + options.CurrentDB + ":");
            Database db = server.GetDatabase(options.CurrentDB);
            // With an empty object list, Load reads every object of the schema, because
            // CombineQuery leaves its queries unrestricted when the list is empty.
            db.Load(new ConsoleProgress(), new List<DatabaseObject>());

            foreach (OracleTable table in db.Tables)
            {
                Print("Table", table);
                foreach (OracleIndex index in table.Indexes)
                    Console.WriteLine("  index " + index.NameQuoted + (index.IsUnique ? " unique " : " ") + index.Type + " (" + Names(index.Columns) + ")");
            }
            foreach (OracleView view in db.Views)
                Print("View", view);
            foreach (OracleTrigger trigger in db.Triggers)
                Console.WriteLine("Schema trigger " + trigger.NameQuoted);

            if (db.Tables.Count == 0)
                return 0;
            OracleTable first = (OracleTable)db.Tables[0];
            Console.WriteLine();
            // The where clause passed is empty, and the count is the first cell of the query's
            // first row.
            Console.WriteLine("Records in " + first.NameQuoted + ": " + server.Connection.ExecuteQuery(first.GetQueryForRecordCount("")).Rows[0][0]);
            // The disabling scripts print in one order and the enabling ones in reverse order, so
            // each switch is undone in mirror order. string.Concat joins each list's statements
            // with no separator.
            Console.Write(string.Concat(first.ScriptDisableTriggers()) + string.Concat(first.ScriptDisableForeignKeys()) + string.Concat(first.ScriptDropPrimaryKeyIndexes()));
            Console.Write(string.Concat(first.ScriptCreatePrimaryKeyIndexes()) + string.Concat(first.ScriptEnableForeignKeys()) + string.Concat(first.ScriptEnableTriggers()));

            DataTable rows = server.Connection.ExecuteQuery("SELECT * FROM " + first.Container.NameQuoted + "." + first.NameQuoted);
            ScriptKeeper sk = new ScriptKeeper();
            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;
            // The before-inserts script is written once, then one INSERT per row goes into the
            // same ScriptKeeper. hasErrors and errors accumulate across all rows.
            sk.Write(first.ScriptBeforeInserts(null, null));
            foreach (DataRow row in rows.Rows)
                first.ScriptInsert(Row(first, row), null, sk, ref hasErrors, errors);
            // The UPDATE is scripted only for the first row, and only when the table has at least
            // one row.
            if (rows.Rows.Count > 0)
            {
                sk.Write(first.ScriptBeforeUpdates(null, null, null));
                first.ScriptUpdate(Row(first, rows.Rows[0]), null, sk, ref hasErrors, errors);
            }
            Console.Write(sk.ToString());
            if (hasErrors)
                Console.WriteLine("Errors:" + errors);

            if (filter != "")
                Console.WriteLine("Row filter \"" + filter + "\": " + (first.CheckCustomFilter(filter, out message) ? "valid" : "invalid: " + message));
            return 0;
        }

        static void Print(string kind, OracleObjectWithColumns obj)
        {
            Console.WriteLine(kind + " " + obj.NameQuoted);
            foreach (OracleColumn column in obj.Columns)
                Console.WriteLine("  column " + column.NameQuoted + " " + column.DataType + "(" + column.Size + (column.Scale > 0 ? "," + column.Scale : "") + ")" + (column.IsNullable ? "" : " NOT NULL"));
            foreach (OracleConstraint constraint in obj.Constraints)
                Console.WriteLine("  constraint " + constraint.NameQuoted + " " + constraint.ItemType + " (" + Names(constraint.Columns) + ")" + (constraint.SearchCondition != null ? " " + constraint.SearchCondition : ""));
            foreach (OracleTrigger trigger in obj.Triggers)
                Console.WriteLine("  trigger " + trigger.NameQuoted + (trigger.Enabled ? " enabled" : " disabled"));
        }

        static string Names(DictionaryList list)
        {
            List<string> names = new List<string>();
            foreach (DatabaseEntity entity in list)
                names.Add(entity.NameQuoted);
            return string.Join(", ", names);
        }

        /// <summary>
        /// A row as the host hands it to the scripts.
        /// </summary>
        static SyncContext Row(OracleTable table, DataRow row)
        {
            SyncContext context = new SyncContext();
            foreach (ObjectColumn column in table.Columns)
                context.Fields.Add(new SyncContext.SyncField { TargetColumn = column, Value = row[column.Name] });
            return context;
        }
    }
}
