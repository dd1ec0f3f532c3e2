/*
 * Generates Oracle SQL and PL/SQL text for synchronising the rows of a table or view. It decides
 * which columns go into INSERT, UPDATE and WHERE clauses, turns each value into an Oracle literal,
 * and scripts LOB contents as separate anonymous blocks. The LOB flag is reset before inserts or
 * updates, and each column inclusion check then ORs in whether that column is a BLOB, CLOB or
 * NCLOB. In the main statement, LOB columns receive empty_blob() or empty_clob(), and ScriptLOBS
 * later fills them chunk by chunk through dbms_lob. The trigger and constraint collections are
 * created in OnCreated before the base hook runs.
 */
namespace Quest.DataCompare.PLOracle
{
    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;
    using Quest.DataCompare.PL.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class OracleObjectWithColumns : ObjectWithColumns
    {
        protected DictionaryList m_itreecollTriggers;
        protected DictionaryList m_itreecollConstraints;
        /// <summary>
        /// Per-instance copy of the invariant number format with "." as the decimal separator and
        /// no group separator, so numbers are parsed and written the same way whatever the current
        /// culture.
        /// </summary>
        private System.Globalization.NumberFormatInfo numFormatInfo;

        public OracleObjectWithColumns() 
        {
            // The copy is needed because InvariantInfo is read-only, and setting its separators
            // directly would throw.
            numFormatInfo = (System.Globalization.NumberFormatInfo) System.Globalization.NumberFormatInfo.InvariantInfo.Clone();
            numFormatInfo.NumberDecimalSeparator = ".";
            numFormatInfo.NumberGroupSeparator = "";
        }

        public DictionaryList Triggers
        {
            get { return m_itreecollTriggers; }
        }
        public DictionaryList Constraints
        {
            get { return m_itreecollConstraints; }
        }

        /// <summary>
        /// Returns the resource warning plus a newline when at least one column maps to
        /// NotSupported, and an empty string otherwise. The loop stops at the first such column, so
        /// the warning appears only once.
        /// </summary>
        private string checkForUnsupportedTypeColumn()
        {
            string response = string.Empty;
            bool unsupportedColumnFound = false;
            foreach (OracleColumn column in this.m_itreecollColumns)
            {
                if (column.GetCompatibleType() == Quest.DataCompare.PL.Enumerators.CommonDatatype.NotSupported)
                {
                    unsupportedColumnFound = true;
                    break;
                }
            }
            if (unsupportedColumnFound)
                response = response + Quest.DataCompare.PL.Helpers.ResStrHelper.GetResString("Oracle_Script_UnsupportedTypeWarning") + Environment.NewLine;
            return response;
        }

        public override string ScriptBeforeInserts(SyncContext context, Quest.DataCompare.PL.DataCompareOptions.SynchOptions syncOptions)
        {
            // Clears the flag that ShouldIncludeColumnIntoInsert accumulates, so a LOB seen for an
            // earlier statement does not carry over.
            this.m_blobPresent = false;
            return checkForUnsupportedTypeColumn();
        }
        public override string ScriptBeforeUpdates(SyncContext context, Quest.DataCompare.PL.DataCompareOptions.SynchOptions syncOptions, List<string> columnList)
        {
            this.m_blobPresent = false;
            return checkForUnsupportedTypeColumn();
        }
        /// <summary>
        /// Besides deciding inclusion, this records in m_blobPresent whether any checked column is
        /// a LOB. BFILE is the only type left out.
        /// </summary>
        protected override bool ShouldIncludeColumnIntoInsert(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            OracleColumn col = (OracleColumn)targetCol;
            this.m_blobPresent |= scriptAsLOB(col);

            return (col.DataType != OracleDataTypes.BFILE);
        }
        protected override bool ShouldIncludeColumnIntoUpdate(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            // Updates use exactly the insert rule, so they also set the LOB flag and skip BFILE
            // columns.
            return this.ShouldIncludeColumnIntoInsert(syncOptions, targetCol);
        }
        /// <summary>
        /// Statement delimiter used while scripting.
        /// </summary>
        protected override string StatementDelimiter
        {
            get { return ";"; }
        }
        /// <summary>
        /// Leaves out the columns for which IsTypeBlob is true; XMLTYPE columns are excluded as
        /// well.
        /// </summary>
        protected override bool ShouldIncludeColumnIntoWhere(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            OracleColumn col = (OracleColumn) targetCol;
            //BLOBs can't be part of a WHERE clause
            return (!col.IsTypeBlob() && col.DataType != OracleDataTypes.XMLTYPE);
        }

        /// <summary>
        /// Writes one PL/SQL block per LOB field of the current row, with a "/" line between blocks
        /// so that each one runs separately; the first block has no leading "/". A field whose
        /// target column is null is also passed to generateBlob.
        /// </summary>
        protected override void ScriptLOBS(SyncContext context, DataCompareOptions.SynchOptions syncOptions, ScriptKeeper sk, ref bool hasErrors, System.Text.StringBuilder errors)
        {
           bool firstLobColumn = true;
            foreach (SyncContext.SyncField field in context.Fields)
            {
                OracleColumn col = (OracleColumn)field.TargetColumn;
                if (null == col || scriptAsLOB(col))
                {
                    if (!firstLobColumn)
                        sk.Write("/");
                    sk.Write(Environment.NewLine);
                    object val = GetValue(field.Value);
                    generateBlob(context, val, syncOptions, col, sk, ref hasErrors, errors);
                    sk.Write(Environment.NewLine);
                    firstLobColumn = false;
                }
            }
        }
        #region Blob Generation Functions

        /// <summary>
        /// Writes an UPDATE that sets the LOB column to an empty locator, returns that locator into
        /// lobcol and opens it. It then writes the data in chunks, using dbms_lob.write for the
        /// first chunk and writeappend for the rest. A null value, an empty array or an empty
        /// string produces no output. Any value that is neither byte[] nor string is recorded in
        /// errors and sets hasErrors.
        /// </summary>
        private void generateBlob(SyncContext context, object value, DataCompareOptions.SynchOptions syncOptions, OracleColumn column, ScriptKeeper sk, ref bool hasErrors, System.Text.StringBuilder errors)
        {
            if (value == null)
            {
                return;
            }

            if (value is byte[])
            {
                byte[] data = value as byte[];
                if (data.Length > 0)
                {
                    sk.WriteFormat(blobHeadUpdateStart, this.Container.NameQuoted, this.NameQuoted, column, "empty_blob()");
                    base.ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, false);
                    sk.WriteFormat(blobHeadUpdateEnd, column);
                    // Chunks are 2000 bytes, which is half the raw(4000) size of the line variable
                    // declared in the header.
                    int bufferSize = 2000;
                    int ndxStart = 0;
                    int rowsWritten = 0;
                    bool moreData = true;
                    while (moreData)
                    {
                        // The loop ends on the pass where ndxStart has reached the end of the
                        // data; on that pass bufferSize becomes 0, so nothing more is written.
                        // Example: 4500 bytes give chunks of 2000, 2000 and 500 at offsets 0, 2000
                        // and 4000, followed by one empty final pass.
                        if (ndxStart >= data.Length)
                            moreData = false;
                        int left = data.Length - ndxStart;
                        if (left < bufferSize)
                            bufferSize = left;
                        if (bufferSize > 0)
                        {
                            sk.Write(blobLineStart);
                            sk.Write(data, ndxStart, bufferSize);
                            sk.Write(blobLineEnd);
                            // Only the chunk at offset 0 uses dbms_lob.write; every later chunk
                            // appends, including the chunks that come after a block restart.
                            if (ndxStart == 0)
                            {
                                sk.WriteFormat(blobWrite, bufferSize);
                                sk.Write(Environment.NewLine);
                            }
                            else
                            {
                                sk.WriteFormat(blobAppend, bufferSize);
                                sk.Write(Environment.NewLine);
                            }
                            rowsWritten++;
                            // After 14 chunks the current block is closed and a new one is opened,
                            // so each anonymous block writes at most 14 chunks, which is 28000
                            // bytes for a BLOB.
                            if (rowsWritten == 14)
                            {
                                //write out the end of the current block
                                sk.Write(blobFooter);
                                sk.Write("/" + Environment.NewLine);
                                //write out the start's of the next stmt
                                sk.WriteFormat(blobHeadUpdateStart, this.Container.NameQuoted, this.NameQuoted, column, column);
                                base.ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, false);
                                sk.WriteFormat(blobHeadUpdateEnd, column);
                                rowsWritten = 0;
                            }
                        }
                        ndxStart += bufferSize;
                    }
                    // Closes the last open block. The "/" separators between blocks are written by
                    // ScriptLOBS, not here.
                    sk.Write(blobFooter);
                    return;
                }
            }
            else if (value is string)
            {
                string text = value as string;
                if (text.Length > 0)
                {
                    // The CLOB header declares lobcol with the column's own datatype name, so CLOB
                    // and NCLOB columns each get a locator of the matching type.
                    sk.WriteFormat(clobHeadUpdateStart, column.DataType.ToString(), this.Container.NameQuoted, this.NameQuoted, column.NameQuoted, "empty_clob()");
                    base.ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, false);
                    sk.WriteFormat(blobHeadUpdateEnd, column);
                    // Chunks are 1000 characters. The length passed to dbms_lob is that of the
                    // unescaped part, which is what the line variable holds once the doubled
                    // quotes are read.
                    int bufferSize = 1000;

                    int rowsWritten = 0;

                    List<string> parts = new List<string>();
                    // Splits the text into 1000-character parts: 2500 characters give parts of
                    // 1000, 1000 and 500. The remainder is always added, so a text of exactly 1000
                    // characters gives a single part.
                    while (text.Length > bufferSize)
                    {
                        parts.Add(text.Substring(0, bufferSize));
                        text = text.Substring(bufferSize);
                    }
                    parts.Add(text);

                    for (int ndxPart = 0; ndxPart < parts.Count; ndxPart++)
                    {
                        string part = parts[ndxPart];
                        sk.Write(blobLineStart);
                        // Single quotes are doubled so that the chunk remains a valid string
                        // literal.
                        sk.Write(part.Replace("'", "''"));
                        sk.Write(blobLineEnd);
                        if (ndxPart == 0)
                        {
                            sk.WriteFormat(blobWrite, part.Length);
                            sk.Write(Environment.NewLine);
                        }
                        else
                        {
                            sk.WriteFormat(blobAppend, part.Length);
                            sk.Write(Environment.NewLine);
                        }
                        rowsWritten++;
                        if (rowsWritten == 14)
                        {
                            //write out the end of the current block
                            sk.Write(blobFooter);
                            sk.Write("/" + Environment.NewLine);
                            //write out the start's of the next stmt
                            sk.WriteFormat(clobHeadUpdateStart, column.DataType.ToString(), this.Container.NameQuoted, this.NameQuoted, column.NameQuoted, column.NameQuoted);
                            base.ScriptWhere(context, syncOptions, sk, ref hasErrors, errors, false);
                            sk.WriteFormat(blobHeadUpdateEnd, column);
                            rowsWritten = 0;
                        }
                    }
                    sk.Write(blobFooter);
                    return;
                }
            }
            else
            {
                // An unexpected value type does not throw; the message is added to errors and
                // ScriptLOBS goes on to the remaining fields.
                errors.Append(Environment.NewLine);
                errors.Append("Non binary value found while scripting BLOBS.");
                hasErrors = true;
            }
        }

        #endregion

        /// <summary>
        /// Builds a schema-qualified COUNT(*) query. A null or empty whereClause gives an
        /// unfiltered count; otherwise the text is appended unchanged after WHERE.
        /// </summary>
        public override string GetQueryForRecordCount(string whereClause)
        {
            string statement = @"SELECT COUNT(*) FROM " + this.Container.NameQuoted + '.' + this.NameQuoted;
            if (!string.IsNullOrEmpty(whereClause))
                statement += " WHERE " + whereClause;
            return statement;
        }

        /// <summary>
        /// Checks a user filter by running it against this object limited to one row. An exception
        /// from the query is turned into false with its message, and an empty filter is accepted
        /// without running a query.
        /// </summary>
        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (filterText == string.Empty)
                return true;
            // build select statement
            string statement = "select * from " + this.Container.NameQuoted + '.' + this.NameQuoted + " WHERE ROWNUM <= 1 AND " + filterText;
            try
            {
                this.Connection.ExecuteNonQuery(statement);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set by the inclusion checks and cleared by ScriptBeforeInserts and ScriptBeforeUpdates;
        /// true means at least one LOB column has been seen since the last reset.
        /// </summary>
        bool m_blobPresent = false;
        /// <summary>
        /// Writes one value of the target column as an Oracle literal, choosing the form from the
        /// column's common datatype. A null column writes data.ToString(), and an unsupported type
        /// writes nothing. Null data becomes NULL for a nullable column; otherwise the column
        /// default is used and goes through the same conversion as real data.
        /// </summary>
        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
            OracleColumn col = (OracleColumn)targetColumn;
            if (null == col)//not normal, but possible
            {
                sk.Write(data.ToString());
                return;
            }
            // if column type not supported
            if (col.GetCompatibleType() == CommonDatatype.NotSupported)
            {
                sk.Write(string.Empty);
                return;
            }
            if (data == null)
            {
                if (col.IsNullable)
                {
                    sk.Write("NULL");
                    return;
                }
                else if (!string.IsNullOrEmpty(col.DataDefault))
                {
                    // Example: for a non-nullable NumberInteger column with default "5", null data
                    // is converted as the string "5" and written as 5.
                    data = col.DataDefault; //works for either num or char values, since we'll pass it thru appropriate conversions below
                }
                else
                {
                    //not all info captured in db?
                    sk.Write("NULL");
                    return;
                }
            }
            switch (col.GetCompatibleType())
            {
                case CommonDatatype.Bit:
                    {
                        string value;
                        // An INTERVAL_YEAR_TO_MONTH column in this group is treated as a month
                        // count, so 14 becomes NUMTOYMINTERVAL('14', 'MONTH'); any other column is
                        // written as data.ToString().
                        if (col.DataType == OracleDataTypes.INTERVAL_YEAR_TO_MONTH)
                            value = "NUMTOYMINTERVAL('" + data + "', 'MONTH')";
                        else
                            value = data.ToString();
                        sk.Write(value);
                        break;
                    }
                case CommonDatatype.StringVariableLength:
                    {
                        // CLOB and NCLOB columns get an empty locator here, and ScriptLOBS fills
                        // in the text afterwards in PL/SQL blocks.
                        if (col.DataType == OracleDataTypes.NCLOB ||
                            col.DataType == OracleDataTypes.CLOB)
                        {
                            sk.Write("empty_clob()");  //we'll set it later. can't pass as a string            
                            return;
                        }
                        // Other string types are quoted with their embedded quotes doubled, so
                        // O'Neil becomes 'O''Neil'.
                        sk.Write("'");
                        sk.Write(data.ToString().Replace("'", "''"));
                        sk.Write("'");
                        break;
                    }
                case CommonDatatype.NumberFloat:
                    {
                        string value;
                        try
                        {
                            // Parsing and formatting both use the invariant-based format, so
                            // 1234.5 is written as 1234.5 in any culture. A value that does not
                            // convert falls back to NULL, the column default, or 0.
                            value = Convert.ToDouble(data, numFormatInfo).ToString(numFormatInfo);
                        }
                        catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                        {
                            value = checkForNullDataNumberDataTypes(col);
                        }
                        sk.Write(value);
                        break;
                    }
                case CommonDatatype.NumberInteger:
                    {
                        string value;
                        try
                        {
                            // Integers go through decimal rather than double, so they keep all of
                            // their digits.
                            value = Convert.ToDecimal(data, numFormatInfo).ToString(numFormatInfo);
                        }
                        catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                        {
                            value = checkForNullDataNumberDataTypes(col);
                        }
                        sk.Write(value);
                        break;
                    }
                case CommonDatatype.Timespan:
                    {
                        #region Timespan
                        try
                        {
                            string resultString = string.Empty;
                            // Only INTERVAL_DAY_TO_SECOND is converted; any other Timespan column
                            // is written as an empty quoted string.
                            if (col.DataType == OracleDataTypes.INTERVAL_DAY_TO_SECOND)
                            {
                                // String data is parsed with TimeSpan.Parse, so "1.02:03:04" means
                                // 1 day, 2 hours, 3 minutes and 4 seconds. The result is then
                                // formatted by the provider's day-to-second interval type.
                                if (!(data is TimeSpan))
                                    data = TimeSpan.Parse(data.ToString());
                                Devart.Data.Oracle.OracleIntervalDS val = new Devart.Data.Oracle.OracleIntervalDS((TimeSpan)data);
                                resultString = val.ToString();

                            }
                            sk.Write("\'" + resultString + "\'");
                        }
                        catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                        {
                            // On a conversion failure, a nullable column gets NULL; otherwise the
                            // raw default text is written unquoted.
                            sk.Write(col.IsNullable ? "NULL" : col.DataDefault);
                        }
                    }
                    #endregion Timespan
                    break;
                case CommonDatatype.Date:
                    {
                        #region DATE
                        try
                        {
                            if (!(data is DateTime))
                                data = Convert.ToDateTime(data);
                            Devart.Data.Oracle.OracleDate val = new Devart.Data.Oracle.OracleDate((DateTime)data);
                            // Date-type columns are scripted through TO_DATE with a month/day/year
                            // mask, so no time-of-day part is included.
                            sk.Write("TO_DATE('" + val.ToString("MM.DD.YYYY") + "', 'MM/DD/YYYY')");
                        }
                        catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                        {
                            sk.Write(col.IsNullable ? "NULL" : col.DataDefault);
                        }
                    }
                    #endregion DATE
                    break;
                case CommonDatatype.Datetime:
                    #region DateTime/Timestamp
                    try
                    {
                        if (!(data is DateTime))
                            data = Convert.ToDateTime(data);
                        DateTime dt = (DateTime)data;
                        // A DATE column keeps whole seconds only, while other columns get
                        // TO_TIMESTAMP with seven fractional digits. The backslashes make the
                        // colons literal instead of the culture's time separator.
                        if (col.DataType == OracleDataTypes.DATE)
                            sk.Write("TO_DATE('" + dt.ToString(@"MM.dd.yyyy HH\:mm\:ss ") + "', 'MM/DD/YYYY HH24:MI:SS')");
                        else
                            sk.Write("TO_TIMESTAMP('" + dt.ToString(@"MM.dd.yyyy HH\:mm\:ss.fffffff ") + "', 'MM/DD/YYYY HH24:MI:SS.FF')");
                    }
                    catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                    {
                        sk.Write(col.IsNullable ? "NULL" : col.DataDefault);
                    }
                    #endregion DateTime/Timestamp
                    break;
                case CommonDatatype.DatetimeTZ:
                    #region DateTime/Timestamp
                    try
                    {
                        if (!(data is DateTimeOffset))
                            data = data is DateTime ? new DateTimeOffset((DateTime)data) : DateTimeOffset.Parse(data.ToString());
                        DateTimeOffset dt = (DateTimeOffset)data;
                        sk.Write("TO_TIMESTAMP_TZ('" + dt.ToString(@"MM.dd.yyyy HH\:mm\:ss.fffffff zzz") + "', 'MM/DD/YYYY HH24:MI:SS.FF TZH:TZM')");
                    }
                    catch (Exception exc) when (exc is InvalidCastException || exc is FormatException)
                    {
                        sk.Write(col.IsNullable ? "NULL" : col.DataDefault);
                    }
                    #endregion DateTime/Timestamp
                    break;
                case CommonDatatype.Boolean:
                    {
                        // A real true, or after a failed cast the text "true" in any letter case
                        // or "1", gives TRUE; anything else gives FALSE. This catch takes every
                        // exception, unlike the filtered catches above.
                        bool value = false;
                        try
                        {
                            value = (bool)data;
                        }
                        catch
                        {
                            if (data.ToString().ToUpperInvariant() == "TRUE" || data.ToString() == "1")
                                value = true;
                        }
                        sk.Write(value ? "TRUE" : "FALSE");
                        break;
                    }
                case CommonDatatype.XML:
                    {
                        //XMLTYPE: w/o a Create statement, we get an exception we need to wrap in Runtime
                        //"object is not instance of declared class"
                        sk.Write("SYS.XMLTYPE.CREATEXML('");
                        // The XML text is embedded as a quoted literal with its quotes doubled.
                        sk.Write(data.ToString().Replace("'", "''"));
                        sk.Write("')");
                        break;
                    }
                case CommonDatatype.Binary:
                    {
                        // A BLOB column gets an empty locator that ScriptLOBS fills later; other
                        // binary types are written inside quotes, with byte arrays going through
                        // the keeper's byte[] overload.
                        if (col.DataType == OracleDataTypes.BLOB)
                        {
                            sk.Write("empty_blob()");  //we'll set it later. can't pass as a string            
                            return;
                        }
                        sk.Write("'");
                        if (data is byte[])
                        {
                            sk.Write((byte[])data);
                        }
                        else
                        {
                            sk.Write(data.ToString());
                        }
                        sk.Write("'");
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Fallback for numbers that fail to convert: NULL when the column is nullable, otherwise
        /// the default text unchanged, or 0 when the default is null or empty.
        /// </summary>
        private static string checkForNullDataNumberDataTypes(OracleColumn column)
        {
            string value;
            //means it was a null, and the real default was out of bounds (i.e. max+1 or min-1) or not a number
            if (column.IsNullable)
                value = "NULL";
            else
                value = string.IsNullOrEmpty(column.DataDefault) ? "0" : column.DataDefault;
            return value;
        }
        /// <summary>
        /// Returns one DISABLE statement per trigger currently marked enabled and leaves
        /// already-disabled triggers alone. ScriptEnableTriggers uses the same test, so only those
        /// triggers are switched back on.
        /// </summary>
        public override List<string> ScriptDisableTriggers()
        {
            List<string> SQLStatements = new List<string>();
            foreach (OracleTrigger trigger in m_itreecollTriggers)
            {
                if (trigger.Enabled)
                    SQLStatements.Add("ALTER TRIGGER " + trigger.NameQuoted + " DISABLE;" + Environment.NewLine);
            }
            return SQLStatements;
        }
        public override List<string> ScriptEnableTriggers()
        {
            List<string> SQLStatements = new List<string>();
            foreach (OracleTrigger trigger in m_itreecollTriggers)
            {
                if (trigger.Enabled)
                    SQLStatements.Add("ALTER TRIGGER " + trigger.NameQuoted + " ENABLE;" + Environment.NewLine);
            }
            return SQLStatements;
        }

        #region ICreate_IServerObject Members

        /// <summary>
        /// Triggers and Constraints are null until this hook runs; both are created before the base
        /// hook is called.
        /// </summary>
        public override void OnCreated()
        {
            m_itreecollTriggers = new DictionaryList(SQLObject.Trigger, true);
            m_itreecollConstraints = new DictionaryList(SQLObject.Constraint, true);
            base.OnCreated();
        }

        #endregion

        /// <summary>
        /// BLOB, CLOB and NCLOB are the only types written through dbms_lob blocks; BFILE and every
        /// other type are handled elsewhere.
        /// </summary>
        private static bool scriptAsLOB(OracleColumn column)
        {
            switch (column.DataType)
            {
                case OracleDataTypes.BLOB:
                case OracleDataTypes.CLOB:
                case OracleDataTypes.NCLOB:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Placeholders: {0} schema, {1} object, {2} column, {3} new value. The value is
        /// empty_blob() for the first block and the column itself for each continuation block.
        /// </summary>
        private const string blobHeadUpdateStart =
                            @"DECLARE
   lobcol blob ;
   line raw(4000);
BEGIN
UPDATE {0}.{1} SET {2} = {3}";

        /// <summary>
        /// {0} is the LOB type name used to declare lobcol; schema, object, column and value follow
        /// as {1} to {4}.
        /// </summary>
        private const string clobHeadUpdateStart =
                            @"DECLARE
   lobcol {0} ;
   line varchar2(4000);
BEGIN
UPDATE {1}.{2} SET {3} = {4}";

        /// <summary>
        /// Returns the locator of the updated row into lobcol and opens it for read/write before
        /// the chunk writes.
        /// </summary>
        private const string blobHeadUpdateEnd =
                @" returning {0} into lobcol;
dbms_lob.open (lobcol, dbms_lob.lob_readwrite);
";
        private const string blobLineStart = @"line := '";
        private const string blobLineEnd = @"';
";

        private const string blobFooter = @"dbms_lob.close (lobcol);
END;
";
        /// <summary>
        /// dbms_lob.write places the chunk at offset 1 with the chunk length as the amount, and
        /// writeappend adds each later chunk after the current end.
        /// </summary>
        private const string blobWrite =
                @"dbms_lob.write (lobcol, {0}, 1, line);";
        private const string blobAppend =
                @"dbms_lob.writeappend (lobcol, {0}, line);";
    }
}
