/*
 * Loads the object catalogue of one Oracle schema into in-memory collections that the comparison
 * engine works on. FillSchema connects, picks the data dictionary query set from the server
 * version, and then runs one query per object kind in a fixed order: tables, views, columns, index
 * columns, indexes, triggers, constraint columns, constraints. Later passes attach their rows to
 * objects that earlier passes placed in the collections created by OnCreated, so that order
 * matters. The private helpers turn raw reader or DataRow fields into ints, strings, booleans and
 * OracleDataTypes values, and fall back to defaults instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.Data.Oracle;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Enumerators;
using System.Data.Common;

namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// Oracle-specific Database that fills the inherited m_itreecoll* collections from the Oracle
    /// data dictionary; OnCreated must have run before FillSchema so that those collections exist.
    /// </summary>
    public class OracleDatabase : Database
    {
        #region Load Database

        // overridden from Database
        protected override void FillSchema(ICommandProgress plProgress, List<DatabaseObject> objectList)
        {
            // Reads the whole schema in eight passes, each with its own SQL, reader loop and
            // progress update. Tables and views must be loaded first because the column, index,
            // trigger and constraint passes find their owners by name in m_itreecollTables and
            // m_itreecollViews. Index and constraint column lists are collected into dictionaries
            // before the index and constraint rows are read, because those rows need the full
            // column list to link columns. A failing row is logged and skipped, while a failure
            // outside the row handlers ends the whole read.
            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(String.Format(">>> {0}.{1} <<<", Parent.NameQuoted, NameQuoted));

            // Any exception that escapes a per-row handler, such as a failed connect or query, is
            // logged as fatal below and rethrown, so callers see the load as failed.
            try
            {
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Connecting"));
                plProgress.CurrentStep = 0;
                Settings.LogInfo(Settings.Log__ReadingServerParameters);

                // The connection must be opened before OraVersion is read, and the version decides
                // which SQL variants OracleSQLQueries returns for every pass below.
                ServerVersion ver = new ServerVersion();
                OracleConnection oraConn = (OracleConnection)Connection;
                oraConn.Connect();
                ver.Value = oraConn.OraVersion;
                string owner = Name;
                OracleSQLQueries queries = new OracleSQLQueries(ver);

                // ReadTime is stamped after the connection succeeds and before the first object
                // query, so it records when the schema snapshot started.
                ReadTime = DateTime.Now;

                Settings.LogInfo(String.Format(ResStrHelper.GetResString("Log_Server_Version"), ver.Value));

                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Tables"));
                plProgress.CurrentStep = 10;
                Settings.LogInfo(Settings.Log__ReadingTables);

                // getPrefix chooses between the DBA_ and ALL_ dictionary views from the
                // connection's DBA flag, so every pass reads the same family of views.
                string sql = queries.GetSQLQuery(OracleDataTables.Tables, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "t.table_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    // The OWNER bind variable is this database's Name, which limits every query to
                    // objects owned by this schema; each pass rebinds it on its new command.
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Cancellation returns at once without logging completion, which
                            // leaves the collections partly filled with whatever rows were already
                            // read.
                            if (plProgress.IsCancellationRequested)
                                return;

                            // A bad row, for example a null name that fails the string cast, is
                            // logged as a warning and skipped so that the rest of the pass
                            // continues.
                            try
                            {
                                OracleTable entity = new OracleTable();
                                InitEntity(entity, (string)dr["table_name"]);

                                entity.Parent = this;
                                m_itreecollTables.Add(entity);
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }

                // CurrentIndex rises by 7, 5, 15, 15, 15, 3, 19 and 21 across the passes, which
                // adds up to 100 when the load finishes without cancellation.
                plProgress.CurrentIndex += 7;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Views"));
                plProgress.CurrentStep = 8;
                Settings.LogInfo(Settings.Log__ReadingViews);

                sql = queries.GetSQLQuery(OracleDataTables.Views, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "v.view_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            try
                            {
                                OracleView entity = new OracleView();
                                InitEntity(entity, (string)dr["view_name"]);

                                entity.Parent = this;
                                m_itreecollViews.Add(entity);
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }

                plProgress.CurrentIndex += 5;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Columns"));
                plProgress.CurrentStep = 29;
                Settings.LogInfo(Settings.Log__ReadingColumns);

                sql = queries.GetSQLQuery(OracleDataTables.Columns, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "c.table_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            try
                            {
                                // Columns are attached to an owner found later by table_name, so
                                // this pass needs the tables and views loaded above.
                                OracleColumn entity = new OracleColumn();
                                InitEntity(entity, (string)dr["column_name"]);
                                entity.Name = (string)dr["column_name"];

                                // The dictionary type text is normalised into an OracleDataTypes
                                // value, and an unrecognised type becomes Unknown rather than
                                // failing the row.
                                entity.DataType = GetTypeFromReaderField(dr, "data_type");
                                entity.Scale = GetInt32FromReaderField(dr, "data_scale");
                                entity.IsNullable = dr["nullable"].ToString() == "Y";
                                entity.DataDefault = GetStringFromReaderField(dr, "data_default");
                                entity.LengthInChars = dr["char_used"].ToString() == "C";
                                // RAW, UROWID and ROWID columns take their size from data_length,
                                // and every other type uses the precision field; a null or
                                // non-numeric field gives -1.
                                if (entity.DataType == OracleDataTypes.RAW || entity.DataType == OracleDataTypes.UROWID || entity.DataType == OracleDataTypes.ROWID)
                                    entity.Size = GetInt32FromReaderField(dr, "data_length");
                                else
                                    entity.Size = GetInt32FromReaderField(dr, "precision");

                                string tab_name = (string)dr["table_name"];
                                // A matching table is preferred over a view with the same name,
                                // and a column whose owner was not loaded is dropped silently.
                                OracleObjectWithColumns parent = m_itreecollTables[tab_name] != null
                                    ? (OracleObjectWithColumns)m_itreecollTables[tab_name]
                                    : (m_itreecollViews[tab_name] != null ? (OracleObjectWithColumns)m_itreecollViews[tab_name] : null);


                                if (parent != null)
                                {
                                    entity.Parent = parent;
                                    parent.Columns.Add(entity.Name, entity);
                                }
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }

                //Get index columns
                plProgress.CurrentIndex += 15;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;
                Settings.LogInfo(Settings.Log__ReadingIndexColumns);

                // Maps each index name to its column names in the order the reader returns them;
                // only the name is used as the key.
                Dictionary<string, List<string>> ind_columns = new Dictionary<string, List<string>>();

                sql = queries.GetSQLQuery(OracleDataTables.IndexColumns, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "ics.table_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            // No per-row try here, so a failure in this loop falls through to the
                            // outer handler and aborts the whole load.
                            string ind_name = dr["INDEX_NAME"].ToString();
                            List<string> cols;
                            if (ind_columns.ContainsKey(ind_name))
                                cols = ind_columns[ind_name];
                            else
                            {
                                cols = new List<string>();
                                ind_columns.Add(ind_name, cols);
                            }

                            cols.Add(dr["COLUMN_NAME"].ToString());
                        }
                    }
                }

                //Get indexes
                plProgress.CurrentIndex += 15;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Indexes"));
                plProgress.CurrentStep = 28;
                Settings.LogInfo(Settings.Log__ReadingIndexes);

                sql = queries.GetSQLQuery(OracleDataTables.Indexes, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "i.table_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            try
                            {
                                // Indexes are attached only to loaded tables, so an index whose
                                // table is not in m_itreecollTables, including any on a view, is
                                // skipped.
                                OracleTable tab = (OracleTable)m_itreecollTables[(string)dr["TABLE_NAME"]];
                                if (tab == null)
                                    continue;

                                OracleIndex entity = new OracleIndex();
                                string name = (string)dr["INDEX_NAME"];
                                InitEntity(entity, name);

                                entity.IsUnique = dr["UNIQUENESS"].ToString() == "U";

                                List<string> index_columns;
                                //Loop through columns
                                if (ind_columns.TryGetValue(name, out index_columns))
                                {
                                    // The index is added to the table only if at least one of its
                                    // listed columns exists on that table; an index with no column
                                    // list is never added.
                                    bool atleast_one = false;
                                    foreach (string col_name in index_columns)
                                    {
                                        OracleColumn col = (OracleColumn)tab.Columns[col_name];
                                        if (col != null)
                                        {
                                            // Every matched column is flagged as indexed, and a
                                            // unique index also marks it Unique, which the
                                            // constraint pass can set as well.
                                            col.HasIndex = true;
                                            if (entity.IsUnique)
                                                col.Unique = true;

                                            entity.Columns.Add(col);
                                            atleast_one = true;
                                        }
                                    }

                                    if (atleast_one)
                                    {
                                        entity.Parent = tab;
                                        tab.Indexes.Add(entity);
                                    }
                                }


                                // The type is set after the index may already have been added to
                                // the table, which still works because the table holds the same
                                // object.
                                string type = (string)dr["INDEX_TYPE"];
                                // A value such as "FUNCTION-BASED NORMAL" starts with 'F', so the
                                // first 15 characters "FUNCTION-BASED " are removed, leaving
                                // "NORMAL" for the switch; an empty type string throws here and
                                // the row is logged and skipped.
                                if (type[0] == 'F')
                                {
                                    entity.IsFunctionBased = true;
                                    type = type.Remove(0, 15);
                                }
                                // Any value not listed, including "NORMAL", maps to
                                // IndexType.Normal.
                                switch (type)
                                {
                                    case "BITMAP":
                                        entity.Type = IndexType.Bitmap; break;
                                    case "IOT - TOP":
                                        entity.Type = IndexType.IOT_Top; break;
                                    case "DOMAIN":
                                        entity.Type = IndexType.Domain; break;
                                    default:
                                        entity.Type = IndexType.Normal; break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }


                //Get triggers
                plProgress.CurrentIndex += 15;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Triggers"));
                plProgress.CurrentStep = 11;
                Settings.LogInfo(Settings.Log__ReadingTriggers);

                sql = queries.GetSQLQuery(OracleDataTables.Triggers, getPrefix());
                // Unlike the other passes, the filter column here is the unqualified table_name.
                sql = CombineQuery(sql, new string[] { "table_name" }, true);
                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            try
                            {
                                OracleTrigger entity = new OracleTrigger();
                                InitEntity(entity, (string)dr["TRIGGER_NAME"]);

                                entity.ActionType = GetStringFromReaderField(dr, "ACTION_TYPE");
                                entity.Description = GetStringFromReaderField(dr, "DESCRIPTION");
                                entity.Text = GetStringFromReaderField(dr, "TRIGGER_BODY");
                                // Only the exact STATUS text "ENABLED" makes the trigger enabled,
                                // and a null status gives an empty string and so counts as
                                // disabled.
                                entity.Enabled = GetStringFromReaderField(dr, "STATUS") == "ENABLED";
                                entity.ReferencingNames = GetStringFromReaderField(dr, "REFERENCING_NAMES");
                                entity.WhenClause = GetStringFromReaderField(dr, "WHEN_CLAUSE");

                                string tab_name = (string)dr["TABLE_NAME"];
                                string type = (string)dr["BASE_OBJECT_TYPE"];
                                // BASE_OBJECT_TYPE decides the owner: 'T' attaches the trigger to
                                // a loaded table, 'V' to a loaded view, and 'S' to this database
                                // itself; any other code, or an owner that was not loaded, drops
                                // the trigger.
                                if (type == "T" && m_itreecollTables[tab_name] != null)
                                {
                                    OracleTable parent = (OracleTable)m_itreecollTables[tab_name];
                                    if (parent != null)
                                    {
                                        entity.Parent = parent;
                                        parent.Triggers.Add(entity.Name, entity);
                                    }
                                }
                                else if (type == "V" && m_itreecollViews[tab_name] != null)
                                {
                                    OracleView parent = (OracleView)m_itreecollViews[tab_name];
                                    if (parent != null)
                                    {
                                        entity.Parent = parent;
                                        parent.Triggers.Add(entity.Name, entity);
                                    }
                                }
                                else if (type == "S")
                                {
                                    entity.Parent = this;
                                    m_itreecollTriggers.Add(entity.Name, entity);
                                }
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }


                //Get keys columns
                plProgress.CurrentIndex += 3;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Constraints"));
                plProgress.CurrentStep = 35;
                Settings.LogInfo(Settings.Log__ReadingConstaintColumns);

                sql = queries.GetSQLQuery(OracleDataTables.ConstrColumns, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "ccs.table_name" }, true);

                // Maps each constraint name to its column names in reader order; as with index
                // columns, the key is the name alone.
                Dictionary<string, List<string>> cons_columns = new Dictionary<string, List<string>>();

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            string cons_name = dr["CONSTRAINT_NAME"].ToString();
                            List<string> cols;
                            if(cons_columns.ContainsKey(cons_name))
                                cols = cons_columns[cons_name];
                            else
                            {
                                cols = new List<string>();
                                cons_columns.Add(cons_name, cols);
                            }
                            
                            cols.Add(dr["COLUMN_NAME"].ToString());
                        }
                    }
                }


                //Get constraints
                plProgress.CurrentIndex += 19;
                plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Reading_Constraints"));
                plProgress.CurrentStep = 35;
                Settings.LogInfo(Settings.Log__ReadingConstaints);

                sql = queries.GetSQLQuery(OracleDataTables.Constraints, getPrefix());

                // add object selection criteria
                sql = CombineQuery(sql, new string[] { "con.table_name" }, true);

                using (CurrentCommand = Connection.CreateDbCommand(sql))
                {
                    CurrentCommand.Parameters.Add(new OracleParameter("OWNER", owner));

                    using (IDataReader dr = CurrentCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if (plProgress.IsCancellationRequested)
                                return;

                            try
                            {
                                OracleConstraint entity = new OracleConstraint();

                                string tab_name = (string)dr["TABLE_NAME"];
                                string cons_name = (string)dr["CONSTRAINT_NAME"];

                                InitEntity(entity, cons_name);

                                // Only the first character of CONSTRAINT_TYPE is used: P, U, R or
                                // C. Any other code throws, and the per-row handler logs it and
                                // skips that constraint.
                                switch (((string)dr["CONSTRAINT_TYPE"])[0])
                                {
                                    case 'P':
                                        entity.SetItemType(SQLObject.PrimaryKey); break;
                                    case 'U':
                                        entity.SetItemType(SQLObject.UniqueKey); break;
                                    case 'R':
                                        entity.SetItemType(SQLObject.ForeignKey); break;
                                    case 'C':
                                        entity.SetItemType(SQLObject.Check); break;
                                    default:
                                        throw new ApplicationException("Can not define type for constraint.");
                                }

                                // The lookup here checks views before tables, the reverse of the
                                // column pass, so a view and a table with the same name resolve
                                // differently in the two passes.
                                OracleObjectWithColumns tab = m_itreecollViews[tab_name] != null
                                    ? (OracleObjectWithColumns)m_itreecollViews[tab_name]
                                    : (m_itreecollTables[tab_name] != null ? (OracleObjectWithColumns)m_itreecollTables[tab_name] : null);

                                List<string> cons_cols;
                                // A constraint is kept only when its owner is loaded, its name has
                                // a column list, and at least one listed column exists on the
                                // owner.
                                if (tab != null && cons_columns.TryGetValue(cons_name, out cons_cols))
                                {
                                    bool atleast_one = false;
                                    foreach (string cons_col in cons_cols) {
                                        OracleColumn col = (OracleColumn)tab.Columns[cons_col];
                                        if (col != null)
                                        {
                                            // Each matched column records its role: primary key,
                                            // foreign key or unique; a check constraint links
                                            // columns without flagging them.
                                            if (entity.ItemType == SQLObject.PrimaryKey) col.IsInPrimaryKey = true;
                                            else if (entity.ItemType == SQLObject.ForeignKey) col.IsInForeignKey = true;
                                            else if (entity.ItemType == SQLObject.UniqueKey) col.Unique = true;

                                            atleast_one = true;
                                            entity.Columns.Add(col);
                                        }
                                    }
                                    if (atleast_one)
                                    {
                                        // Enabled, deferrable and deferred states are read only
                                        // for non-primary-key constraints, so a primary key keeps
                                        // the default values of those properties.
                                        if (entity.ItemType != SQLObject.PrimaryKey)
                                        {
                                            // Each state is decided by one letter: STATUS
                                            // "ENABLED" starts with 'E', and DEFERRABLE and
                                            // DEFERRED both test for a leading 'D'. A null in any
                                            // of these fields fails the cast and skips the row.
                                            if (((string)dr["STATUS"])[0] == 'E') entity.IsEnabled = true;
                                            if (((string)dr["DEFERRABLE"])[0] == 'D') entity.IsDeferrable = true;
                                            if (((string)dr["DEFERRED"])[0] == 'D') entity.IsDeferred = true;
                                        }

                                        if (entity.ItemType == SQLObject.Check)
                                            entity.SearchCondition = (string)dr["SEARCH_CONDITION"];
                                        else if (entity.ItemType == SQLObject.ForeignKey)
                                        {
                                            // The referenced table is built from the referenced
                                            // owner and table name, each passed through the
                                            // server's Quote and joined with a dot, for example
                                            // owner SALES and table ORDERS give a quoted SALES
                                            // followed by a quoted ORDERS.
                                            entity.ReferencedTable = ((Server)Parent).Quote(GetStringFromReaderField(dr, "R_OWNER")) + "." + ((Server)Parent).Quote(GetStringFromReaderField(dr, "R_TABLE_NAME"));
                                            // Only 'N', 'C' and 'S' set a delete rule; any other
                                            // first letter leaves OnDeleteRef at its default.
                                            switch (((string)dr["DELETE_RULE"])[0])
                                            {
                                                case 'N': entity.OnDeleteRef = RefDeleteRule.NoAction; break;
                                                case 'C': entity.OnDeleteRef = RefDeleteRule.Cascade; break;
                                                case 'S': entity.OnDeleteRef = RefDeleteRule.SetNull; break;
                                            }
                                        }

                                        entity.Parent = tab;
                                        tab.Constraints.Add(entity.Name, entity);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Settings.LogWarning(Settings.Log__ExtractionError);
                                Settings.LogException(ex);
                            }
                        }
                    }
                }
                // The last increment brings CurrentIndex to the 100 total noted above.
                plProgress.CurrentIndex += 21;
            }
            catch (Exception ex)
            {
                // Progress is reset to step 1, the error is logged and the original exception is
                // rethrown, so the caller still receives it.
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(ex);
                throw;
            }
            // Reached only after a full read; the cancellation returns above skip this completion
            // message.
            Settings.LogInfo(Settings.Log__ReadingCompleted);
        }
        
        #endregion Load Database

        #region Properties

        #endregion Properties

        #region Public Methods
        #endregion

        #region Private Methods

        private string getPrefix()
        {
            // DBA accounts query the DBA_ dictionary views, which cover all owners, and other
            // accounts query ALL_ views, which show only objects the user can access.
            return ((OracleConnection)Connection).IsDBA ? "DBA_" : "ALL_";
        }
        /// <summary>
        /// Returns the field as an int, or -1 when the field is empty (a DBNull field converts to
        /// an empty string) or not an integer; parse errors are swallowed.
        /// </summary>
        private int GetInt32FromDataRowField(DataRow row, string fieldName)
        {
            int ret = -1;
            object obj = row[fieldName];
            if (obj != null)
            {
                string str = obj.ToString();
                if (str.Length > 0)
                {
                    try { ret = int.Parse(str); }
                    catch { }
                }
            }
            return ret;
        }
        /// <summary>
        /// Reader counterpart of GetInt32FromDataRowField with the same -1 fallback, used above for
        /// scale, precision and data_length.
        /// </summary>
        private int GetInt32FromReaderField(IDataReader reader, string fieldName)
        {
            int ret = -1;
            object obj = reader[fieldName];
            if (obj != null)
            {
                string str = obj.ToString();
                if (str.Length > 0)
                {
                    try { ret = int.Parse(str); }
                    catch { }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the field when it holds a boxed bool and false otherwise, including for DBNull,
        /// because the failed cast is swallowed.
        /// </summary>
        private bool GetBoolFromDataRowField(DataRow row, string fieldName)
        {
            bool ret = false;
            object obj = row[fieldName];
            if (obj != null)
            {
                try { ret = (bool)obj; }
                catch { }
            }
            return ret;
        }
        /// <summary>
        /// Returns the field's ToString result, so a DBNull field gives an empty string, and null
        /// comes back only if the indexer itself returns null.
        /// </summary>
        private string GetStringFromDataRowField(DataRow row, string fieldName)
        {
            string ret = null;
            object obj = row[fieldName];
            if (obj != null)
            {
                ret = obj.ToString();
            }
            return ret;
        }
        /// <summary>
        /// Reader counterpart of GetStringFromDataRowField; callers above compare its result with
        /// fixed texts, so an empty value never matches.
        /// </summary>
        private string GetStringFromReaderField(IDataReader reader, string fieldName)
        {
            string ret = null;
            object obj = reader[fieldName];
            if (obj != null)
            {
                ret = obj.ToString();
            }
            return ret;
        }
        

        /// <summary>
        /// Uppercases the type text, removes each parenthesised part, replaces spaces with
        /// underscores and parses the result as an OracleDataTypes name. For example, "timestamp(6)
        /// with time zone" becomes "TIMESTAMP WITH TIME ZONE" and then "TIMESTAMP_WITH_TIME_ZONE".
        /// If no enum member has that name, the result is Unknown.
        /// </summary>
        private OracleDataTypes GetTypeFromReaderField(IDataReader reader, string fieldName)
        {
            OracleDataTypes ret = OracleDataTypes.Unknown;
            object obj = reader[fieldName];
            if (obj != null)
            {
                string str = obj.ToString().ToUpperInvariant();
                // The loop keeps removing the first parenthesised segment until none is left after
                // the first character.
                while (str.IndexOf("(") > 0)
                {
                    int k = str.IndexOf("(");
                    int l = str.IndexOf(")");
                    str = str.Remove(k, l - k + 1);
                }
                str = str.Replace(" ", "_");
                try { ret = (OracleDataTypes)Enum.Parse(typeof(OracleDataTypes), str); }
                catch { }
            }
            return ret;
        }
        /// <summary>
        /// DataRow version of GetTypeFromReaderField with the same normalisation and the same
        /// Unknown fallback.
        /// </summary>
        private OracleDataTypes GetTypeFromDataRowField(DataRow row, string fieldName)
        {
            OracleDataTypes ret = OracleDataTypes.Unknown;
            object obj = row[fieldName];
            if (obj != null)
            {
                string str = obj.ToString().ToUpperInvariant();
                while (str.IndexOf("(") > 0)
                {
                    int k = str.IndexOf("(");
                    int l = str.IndexOf(")");
                    str = str.Remove(k, l - k + 1);
                }
                str = str.Replace(" ", "_");
                try { ret = (OracleDataTypes)Enum.Parse(typeof(OracleDataTypes), str); }
                catch { }
            }
            return ret;
        }


        #endregion Private Methods

        #region Standard Collections Loading

        /// <summary>
        /// Creates every object collection after the base initialisation. FillSchema adds tables,
        /// views and database-level triggers into these collections, so they must exist before any
        /// load runs.
        /// </summary>
        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollTables = new DictionaryList(SQLObject.Table, true);
            m_itreecollSchemas = new DictionaryList(SQLObject.Schema, true);
            m_itreecollFunctions = new DictionaryList(SQLObject.Function, true);
            m_itreecollProcedures = new DictionaryList(SQLObject.Procedure, true);
            m_itreecollViews = new DictionaryList(SQLObject.View, true);
            m_itreecollTriggers = new DictionaryList(SQLObject.Trigger, true);
            m_itreecollServerEngines = new DictionaryList(SQLObject.ServerEngines, true);
            m_itreecollServerCharsets = new DictionaryList(SQLObject.ServerCharsets, true);
            m_itreecollServerCollations = new DictionaryList(SQLObject.ServerCollations, true);
            m_itreecollServerVariables = new DictionaryList(SQLObject.ServerVariables, true);
            m_itreecollServerUsers = new DictionaryList(SQLObject.ServerUsers, true);
        }
        #endregion
    }
}
