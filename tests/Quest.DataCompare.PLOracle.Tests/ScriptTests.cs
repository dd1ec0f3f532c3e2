/*
 * Checks the SQL text that OracleTable emits for inserting and updating single rows. This covers
 * literal formats for numbers, dates, timestamps, intervals, raw, boolean and XML values, the
 * chunked PL/SQL blocks that fill CLOB and BLOB columns, the handling of unsupported column types,
 * and the error when no column can form a WHERE clause. Rows come either from the seeded tables
 * through Oracle.Row or from Fields, which pairs columns with values by hand. Scripts gather in a
 * ScriptKeeper, whose text is compared in full, by its ending or by a fragment.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Quest.DataCompare.PL;
using Xunit;

namespace Quest.DataCompare.PLOracle.Tests
{
    [Collection("Oracle")]
    public class ScriptTests
    {
        /// <summary>
        /// Closing lines that end every LOB-filling block in the expected scripts.
        /// </summary>
        private const string LobEnd = "dbms_lob.close (lobcol);\nEND;\n";

        /// <summary>
        /// Fails the test if ScriptInsert flags an error, so callers only get the script text back.
        /// The second argument is always passed as null.
        /// </summary>
        private static string Insert(OracleObjectWithColumns table, SyncContext row)
        {
            ScriptKeeper sk = new ScriptKeeper();
            bool hasErrors = false;
            table.ScriptInsert(row, null, sk, ref hasErrors, new StringBuilder());
            Assert.False(hasErrors);
            return sk.ToString();
        }

        /// <summary>
        /// Reads the array as column/value pairs. A string is looked up in table.Columns, while an
        /// ObjectColumn is used as given, which lets tests script columns the table does not have.
        /// For example, ("NAME", DBNull.Value, "PRICE", 1234.5m) yields two fields. An odd-length
        /// array throws IndexOutOfRangeException when the loop reads the missing last value.
        /// </summary>
        private static SyncContext Fields(OracleTable table, params object[] columnsAndValues)
        {
            SyncContext context = new SyncContext();
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                ObjectColumn column = columnsAndValues[i] as ObjectColumn ?? table.Columns[(string)columnsAndValues[i]] as ObjectColumn;
                context.Fields.Add(new SyncContext.SyncField { TargetColumn = column, Value = columnsAndValues[i + 1] });
            }
            return context;
        }

        /// <summary>
        /// Builds a nullable column whose Parent is the table, but it is not added to the table's
        /// column list.
        /// </summary>
        private static OracleColumn Column(OracleTable table, string name, OracleDataTypes type)
        {
            return new OracleColumn { Name = name, DataType = type, Parent = table, IsNullable = true };
        }

        private static OracleColumn NotNull(OracleTable table, string name, OracleDataTypes type, string dataDefault)
        {
            // IsNullable keeps its false default, and DataDefault is the text that the script
            // writes when the field's value is null.
            return new OracleColumn { Name = name, DataType = type, Parent = table, DataDefault = dataDefault };
        }

        [Fact]
        public void InsertScriptOfARow()
        {
            OracleTable parent = Oracle.Table("PARENT");
            var row = parent.Connection.ExecuteQuery("SELECT * FROM DCTEST.PARENT WHERE ID = 1").Rows[0];
            // PARENT has only supported column types, so no header text comes before its inserts,
            // unlike ODD below.
            Assert.Equal("", parent.ScriptBeforeInserts(null, null));

            // Dates are written month first, with a trailing space inside the literal, and PRICE
            // keeps the two decimals read from NUMBER(8,2). The interval gets a sign and six
            // fractional digits, and RAW becomes hex text. LOB columns are inserted as
            // empty_clob() and empty_blob(), then filled by one PL/SQL block each that finds the
            // row by ID = 1. The write length counts characters for the CLOB, 4 for 'text', and
            // bytes for the BLOB, 2 for four hex digits.
            Assert.Equal("INSERT INTO \"DCTEST\".\"PARENT\" (\"ID\", \"NAME\", \"PRICE\", \"RATE\", \"BORN\", \"STAMP\", \"LOCAL_STAMP\", \"SPAN\", \"TAG\", \"NOTE\", \"DATA\")"
                + " VALUES (1, 'it''s', 1234.50, 0.25, TO_DATE('01.31.2024 13:45:10 ', 'MM/DD/YYYY HH24:MI:SS'),"
                + " TO_TIMESTAMP('02.01.2024 08:30:00.1234560 ', 'MM/DD/YYYY HH24:MI:SS.FF'), NULL, '+01 02:03:04.500000', '0AFF', empty_clob(), empty_blob());\n"
                + "\nDECLARE\n   lobcol CLOB ;\n   line varchar2(4000);\nBEGIN\nUPDATE \"DCTEST\".\"PARENT\" SET \"NOTE\" = empty_clob() WHERE \"ID\" = 1"
                + " returning \"NOTE\" into lobcol;\ndbms_lob.open (lobcol, dbms_lob.lob_readwrite);\nline := 'text';\n"
                + "dbms_lob.write (lobcol, 4, 1, line);\n" + LobEnd + "\n"
                + "/\nDECLARE\n   lobcol blob ;\n   line raw(4000);\nBEGIN\nUPDATE \"DCTEST\".\"PARENT\" SET \"DATA\" = empty_blob() WHERE \"ID\" = 1"
                + " returning \"DATA\" into lobcol;\ndbms_lob.open (lobcol, dbms_lob.lob_readwrite);\nline := 'CAFE';\n"
                + "dbms_lob.write (lobcol, 2, 1, line);\n" + LobEnd + "\n",
                Insert(parent, Oracle.Row(parent, row)));
        }

        [Fact]
        public void UpdateScriptOfARow()
        {
            OracleTable child = Oracle.Table("CHILD");
            var row = child.Connection.ExecuteQuery("SELECT * FROM DCTEST.CHILD WHERE ID = 10").Rows[0];
            ScriptKeeper sk = new ScriptKeeper();
            bool hasErrors = false;
            Assert.Equal("", child.ScriptBeforeUpdates(null, null, null));
            // The update sets every non-key column and finds the row by the primary key ID, so ID
            // does not appear in SET.
            child.ScriptUpdate(Oracle.Row(child, row), null, sk, ref hasErrors, new StringBuilder());
            Assert.False(hasErrors);
            Assert.Equal("UPDATE \"DCTEST\".\"CHILD\" SET \"PID\" = 1, \"QTY\" = 3 WHERE \"ID\" = 10;\n", sk.ToString());
        }

        [Fact]
        public void ValuesAreScriptedAsOracleReadsThem()
        {
            OracleTable parent = Oracle.Table("PARENT");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator, and the expected 1234.5 and 0.5 show that
            // numbers are written with a dot whatever the thread culture. The decimal 1234.5m
            // prints as 1234.5, not 1234.50, so the literal follows the value's own scale. The
            // finally block restores the culture for later tests on the thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.EndsWith("VALUES (NULL, 1234.5, 0.5);\n", Insert(parent, Fields(parent, "NAME", DBNull.Value, "PRICE", 1234.5m, "RATE", 0.5)));
                // A NOT NULL column's default stands for a missing value: numbers as Oracle reads them, other text as it is.
                Assert.EndsWith("VALUES (1.5, 2.5, SEQ.NEXTVAL, INTERVAL '1' DAY, SYSTIMESTAMP, SYSDATE);\n", Insert(parent, Fields(parent,
                    NotNull(parent, "N", OracleDataTypes.NUMBER, "1.5"), null, NotNull(parent, "D", OracleDataTypes.BINARY_DOUBLE, "2.5"), null,
                    NotNull(parent, "S", OracleDataTypes.NUMBER, "SEQ.NEXTVAL"), null, NotNull(parent, "I", OracleDataTypes.INTERVAL_DAY_TO_SECOND, "INTERVAL '1' DAY"), null,
                    NotNull(parent, "T", OracleDataTypes.TIMESTAMP_WITH_TIME_ZONE, "SYSTIMESTAMP"), null, NotNull(parent, "B", OracleDataTypes.DATE, "SYSDATE"), null)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // A DateTimeOffset keeps its +02:00 offset in TO_TIMESTAMP_TZ, with seven fractional
            // digits in the seconds.
            Assert.EndsWith("VALUES (TO_TIMESTAMP_TZ('01.02.2024 03:04:05.0000000 +02:00', 'MM/DD/YYYY HH24:MI:SS.FF TZH:TZM'));\n",
                Insert(parent, Fields(parent, "LOCAL_STAMP", new DateTimeOffset(2024, 1, 2, 3, 4, 5, TimeSpan.FromHours(2)))));
            // A plain DateTime for LOCAL_STAMP is also written as TO_TIMESTAMP_TZ, with 678 ms
            // shown as .6780000. Only the text up to the fraction is asserted.
            Assert.Contains("TO_TIMESTAMP_TZ('01.02.2024 03:04:05.6780000 ", Insert(parent, Fields(parent, "LOCAL_STAMP", new DateTime(2024, 1, 2, 3, 4, 5, 678))));
            // Boolean 1 becomes TRUE, and the INTERVAL YEAR TO MONTH value 14 becomes
            // NUMTOYMINTERVAL('14', 'MONTH'). XML text is wrapped in CREATEXML with its quotes
            // doubled. The BFILE field is left out of both the column list and the values.
            Assert.Equal("INSERT INTO \"DCTEST\".\"PARENT\" (\"B\", \"YM\", \"X\") VALUES (TRUE, NUMTOYMINTERVAL('14', 'MONTH'), SYS.XMLTYPE.CREATEXML('<a b=''c''/>'));\n",
                Insert(parent, Fields(parent, Column(parent, "B", OracleDataTypes.BOOLEAN), 1, Column(parent, "YM", OracleDataTypes.INTERVAL_YEAR_TO_MONTH), 14,
                    Column(parent, "X", OracleDataTypes.XMLTYPE), "<a b='c'/>", Column(parent, "F", OracleDataTypes.BFILE), "file")));

            // No primary key among the fields: every field but LOB and XMLTYPE ones finds the row.
            ScriptKeeper sk = new ScriptKeeper();
            bool hasErrors = false;
            parent.ScriptUpdate(Fields(parent, "NAME", "a", "TAG", null, "NOTE", "", Column(parent, "X", OracleDataTypes.XMLTYPE), "<a/>"), null, sk, ref hasErrors, new StringBuilder());
            // SET lists all four fields, writing empty CLOB text as empty_clob() and null RAW as
            // NULL. WHERE uses only NAME and TAG, and the null TAG turns into IS NULL rather than
            // = NULL.
            Assert.Equal("UPDATE \"DCTEST\".\"PARENT\" SET \"NAME\" = 'a', \"TAG\" = NULL, \"NOTE\" = empty_clob(), \"X\" = SYS.XMLTYPE.CREATEXML('<a/>')"
                + " WHERE \"NAME\" = 'a' AND \"TAG\" IS NULL;\n\n\n", sk.ToString());
        }

        [Fact]
        public void LongLobValuesAreWrittenInChunks()
        {
            OracleTable parent = Oracle.Table("PARENT");
            // The 2500 bytes have only the last one set, so the BLOB is written in 2000-byte
            // chunks of 4000 hex characters. dbms_lob.write at offset 1 writes the first chunk,
            // and writeappend writes the remaining 500 bytes, whose hex ends in AB.
            byte[] data = new byte[2500];
            data[2499] = 0xAB;
            string script = Insert(parent, Fields(parent, "ID", 5m, "DATA", data, "NOTE", new string('n', 1499) + "'"));

            Assert.Contains("line := '" + new string('0', 4000) + "';\ndbms_lob.write (lobcol, 2000, 1, line);\n"
                + "line := '" + new string('0', 998) + "AB';\ndbms_lob.writeappend (lobcol, 500, line);\n" + LobEnd, script);
            // The CLOB value is 1499 'n' plus a quote, 1500 characters, split into 1000 and 500.
            // The quote is doubled inside the literal, yet it still counts as one character in the
            // length passed to writeappend.
            Assert.Contains("line := '" + new string('n', 1000) + "';\ndbms_lob.write (lobcol, 1000, 1, line);\n"
                + "line := '" + new string('n', 499) + "''';\ndbms_lob.writeappend (lobcol, 500, line);\n" + LobEnd, script);
        }

        [Fact]
        public void UnsupportedColumnTypeGivesWarning()
        {
            OracleTable odd = Oracle.Table("ODD");
            // The loader maps the BIT(8) column FLAGS to OracleDataTypes.Unknown.
            Assert.Equal(OracleDataTypes.Unknown, ((OracleColumn)odd.Columns["FLAGS"]).DataType);
            Assert.Equal("-- Warning: columns of types that are not supported are left out of the script.\n", odd.ScriptBeforeInserts(null, null));
            // Updates get the same warning header as inserts.
            Assert.Equal(odd.ScriptBeforeInserts(null, null), odd.ScriptBeforeUpdates(null, null, null));

            // As the warning says, the scripts leave the unsupported column out.
            var row = odd.Connection.ExecuteQuery("SELECT * FROM DCTEST.ODD WHERE ID = 1").Rows[0];
            // ID is kept and FLAGS is left out, even though the fetched row holds a value for it.
            Assert.Equal("INSERT INTO \"DCTEST\".\"ODD\" (\"ID\") VALUES (1);\n", Insert(odd, Oracle.Row(odd, row)));
            ScriptKeeper sk = new ScriptKeeper();
            bool hasErrors = false;
            // The context has no key field, so NAME, a column built by hand, serves as both the
            // SET value and the WHERE condition. The unsupported FLAGS appears in neither.
            odd.ScriptUpdate(Fields(odd, Column(odd, "NAME", OracleDataTypes.VARCHAR2), "a", "FLAGS", row["FLAGS"]), null, sk, ref hasErrors, new StringBuilder());
            Assert.False(hasErrors);
            Assert.Equal("UPDATE \"DCTEST\".\"ODD\" SET \"NAME\" = 'a' WHERE \"NAME\" = 'a';\n", sk.ToString());
        }

        [Fact]
        public void RowWithoutUsableWhereColumnIsAnError()
        {
            OracleTable parent = Oracle.Table("PARENT");
            ScriptKeeper sk = new ScriptKeeper();
            StringBuilder errors = new StringBuilder();
            bool hasErrors = false;
            // The only field is the CLOB NOTE, which cannot go in a WHERE clause. ScriptUpdate
            // therefore sets hasErrors and appends a newline-led message to the errors builder,
            // without throwing.
            parent.ScriptUpdate(Fields(parent, "NOTE", null), null, sk, ref hasErrors, errors);
            Assert.True(hasErrors);
            Assert.Equal("\nNo column of \"PARENT\" can identify the row in a WHERE clause.", errors.ToString());
        }
    }
}
