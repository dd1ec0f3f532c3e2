/*
 * Holds the catalog query texts used to read schema metadata from Oracle, keyed by
 * OracleDataTables. The constructor stores the server version before init fills the table, because
 * the column query depends on the major version. Each text has a {0} slot for a dictionary view
 * prefix and an :OWNER bind parameter for the schema. GetSQLQuery with a prefix fills the slot
 * through String.Format, e.g. prefix all_ turns sys.{0}tables into sys.all_tables.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLOracle
{
	/// <summary>
	/// Предоставляет запросы к данным в Oracle Server.
	/// </summary>
	public class OracleSQLQueries
	{
		/// <summary>
		/// init reads m_version, so the field must be assigned before it is called.
		/// </summary>
		public OracleSQLQueries(ServerVersion version)
		{
			m_version = version;
			init();
		}
		public String GetSQLQuery(OracleDataTables dataType)
		{
			// Returns null for a type with no registered query.
			if (!m_queries.ContainsKey(dataType))
				return null;
			return m_queries[dataType];
		}
		public String GetSQLQuery(OracleDataTables dataType, string prefix)
		{
			// Every {0} in the text is replaced by the prefix; a null lookup result passes through
			// as null.
			string s = GetSQLQuery(dataType);
			if (s != null)
				return String.Format(s, prefix);
			else
				return null;
		}

		private void init()
		{
			// Leaves out tables whose name patterns mark Oracle's internal snapshot, materialized
			// view log and recycle bin (BIN$) tables, and LOCAL_LEDGER. It also leaves out non-IOT
			// secondary segments, snapshot containers that are not prebuilt, update logs and
			// external tables.
			m_queries.Add(OracleDataTables.Tables, 
			@"
SELECT
    t.table_name
FROM sys.{0}tables t 

WHERE t.owner = :OWNER
and t.table_name not like 'SNAP$_%'
and t.table_name not like 'MVIEW$_%'
and t.table_name != 'LOCAL_LEDGER'
and t.table_name not like 'MLOG$_%'
and t.table_name not like 'RUPD$_%'
and t.table_name not like 'BIN$%'
and ((t.iot_type is null) or (t.iot_type = 'IOT'))
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = t.owner
                and ((ds.name = t.table_name and ds.prebuilt = 'NO') or ds.update_log = t.table_name))
and not exists (select 'x'
                from sys.{0}external_tables e
                where e.owner = t.owner
                and e.table_name = t.table_name) 
order by t.table_name
");

			m_queries.Add(OracleDataTables.Views, 
				@"
SELECT
  v.view_name
FROM SYS.{0}VIEWS v

WHERE v.owner = :OWNER
ORDER BY v.view_name
");

			// Before Oracle 9 the view lacks char_length and char_used, so this text uses
			// data_length as the precision fallback and the constants 'B' and 0. Both versions
			// return the same nine columns in the same order.
			if (m_version.Major < 9)
				m_queries.Add(OracleDataTables.Columns, 
					@"
SELECT
	c.table_name,
  c.column_name, 
  c.data_type,
	decode (c.data_precision, NULL, c.data_length, c.data_precision) as precision,
	c.data_scale, 
  c.nullable, 
  c.data_default, 
  'B' as char_used,
  0 as data_length

FROM sys.{0}tab_columns c
WHERE c.owner = :OWNER
and c.table_name not like 'SNAP$_%'
and c.table_name not like 'MVIEW$_%'
and c.table_name != 'LOCAL_LEDGER'
and c.table_name not like 'MLOG$_%'
and c.table_name not like 'RUPD$_%'
and c.table_name not like 'BIN$%'
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = c.owner
                and ((ds.name = c.table_name and ds.prebuilt = 'NO') or ds.update_log = c.table_name))
ORDER BY c.table_name, c.column_id
");
			else
				m_queries.Add(OracleDataTables.Columns, @"
SELECT 
    c.table_name, 
    c.column_name, 
    c.data_type, 
    CASE WHEN c.data_precision IS NULL THEN
       c.char_length
    ELSE
       c.data_precision
    END AS precision,
    c.data_scale, 
    c.nullable, 
    c.data_default, 
    c.char_used,
    c.data_length

FROM SYS.{0}tab_columns c
WHERE c.owner = :OWNER

AND c.table_name NOT LIKE 'SNAP$_%'
AND c.table_name NOT LIKE 'MVIEW$_%'
AND c.table_name != 'LOCAL_LEDGER'
AND c.table_name NOT LIKE 'MLOG$_%'
AND c.table_name NOT LIKE 'RUPD$_%'
AND c.table_name NOT LIKE 'BIN$%'
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = c.owner
                and ((ds.name = c.table_name and ds.prebuilt = 'NO') or ds.update_log = c.table_name))
ORDER BY c.table_name, c.column_id
");

			// SUBSTR(..., 0, 1) keeps the first letter because Oracle treats start 0 as 1, so
			// UNIQUE gives U and NONUNIQUE gives N; LOB indexes are excluded and rows are
			// unordered.
			m_queries.Add(OracleDataTables.Indexes, 
	@"
SELECT
	i.index_name,
	i.index_type,
	i.table_name,
	SUBSTR(i.uniqueness, 0, 1) AS uniqueness

FROM sys.{0}indexes i
WHERE i.table_owner = :OWNER

and i.INDEX_TYPE not in ('LOB')
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = i.table_owner
                and ((ds.name = i.table_name and ds.prebuilt = 'NO') or ds.update_log = i.table_name))
"
);

			// Rows list each index's columns in column_position order.
			m_queries.Add(OracleDataTables.IndexColumns,
	@"
SELECT 
		ics.column_name, 
    ics.index_name

FROM sys.{0}ind_columns ics
WHERE table_owner = :OWNER

and ics.table_name not like 'SNAP$_%'
and ics.table_name not like 'MVIEW$_%'
and ics.table_name != 'LOCAL_LEDGER'
and ics.table_name not like 'MLOG$_%'
and ics.table_name not like 'RUPD$_%'
and ics.table_name not like 'BIN$%'
ORDER BY ics.table_name, ics.index_name, ics.column_position
"
);

			// Only the first letter of base_object_type is returned, e.g. TABLE gives T.
			m_queries.Add(OracleDataTables.Triggers,
	@"
SELECT
	trigger_name,
	SUBSTR(base_object_type, 0, 1) AS base_object_type,
	table_name,
	referencing_names,
	when_clause,
	description,
	action_type,
	trigger_body,
  status

FROM sys.{0}triggers

WHERE owner = :OWNER
"
	);


			// Limited to primary, unique, foreign and check constraints; the subquery finds the
			// table of the referenced constraint, so r_table_name is null for every type but
			// foreign keys.
			m_queries.Add(OracleDataTables.Constraints,
	@"
SELECT 
	con.constraint_name,
	con.constraint_type,
	con.table_name,
	con.search_condition,
	SUBSTR(con.delete_rule,0,1) AS delete_rule,
	con.deferrable,
	con.deferred,
	con.status,
	con.r_owner,
	(SELECT rc.table_name FROM sys.{0}constraints rc WHERE rc.owner = con.r_owner AND rc.constraint_name = con.r_constraint_name) AS r_table_name

FROM sys.{0}constraints con
WHERE con.owner = :OWNER

AND con.constraint_type IN ('P', 'U', 'R', 'C')
and con.table_name not like 'SNAP$_%'
and con.table_name not like 'MVIEW$_%'
and con.table_name != 'LOCAL_LEDGER'
and con.table_name not like 'MLOG$_%'
and con.table_name not like 'RUPD$_%'
and con.table_name not like 'BIN$%'
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = con.owner
                and ((ds.name = con.table_name and ds.prebuilt = 'NO') or ds.update_log = con.table_name))
"
	);

			// Hidden system columns named SYS_NC% are excluded; rows follow each constraint's
			// column position.
			m_queries.Add(OracleDataTables.ConstrColumns,
@"
SELECT
    ccs.constraint_name, 
    ccs.column_name

FROM sys.{0}cons_columns ccs
WHERE ccs.owner = :OWNER
and ccs.column_name not like 'SYS_NC%'

and ccs.table_name not like 'SNAP$_%'
and ccs.table_name not like 'MVIEW$_%'
and ccs.table_name != 'LOCAL_LEDGER'
and ccs.table_name not like 'MLOG$_%'
and ccs.table_name not like 'RUPD$_%'
and ccs.table_name not like 'BIN$%'
and not exists (select 'x' from sys.{0}snapshots ds
                where ds.owner = ccs.owner
                and ((ds.name = ccs.table_name and ds.prebuilt = 'NO') or ds.update_log = ccs.table_name))
ORDER BY ccs.table_name, ccs.constraint_name, ccs.position
"
 );

		}

		/// <summary>
		/// Filled only by init, with one entry for each type.
		/// </summary>
		private Dictionary<OracleDataTables, string> m_queries = new Dictionary<OracleDataTables, string>();
		private ServerVersion m_version = null;
	}
}
