/*
 * Models an Oracle table. It adds an index collection to the column, trigger and constraint
 * handling it inherits, and scripts statements that switch its primary key and foreign keys off
 * and back on. Each statement names the container's schema and ends with a semicolon and a
 * newline.
 */
namespace Quest.DataCompare.PLOracle
{
    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;
    using System;
    using System.Collections.Generic;

    public class OracleTable : OracleObjectWithColumns
    {
        private DictionaryList m_itreecollIndexes;

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            // Indexes is created before the base hook, which then creates the triggers and
            // constraints; it is null until this hook runs.
            m_itreecollIndexes = new DictionaryList(SQLObject.Index, true);
            base.OnCreated();
        }

        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            List<string> statements = new List<string>();
            // DISABLE PRIMARY KEY CASCADE also disables the foreign keys that depend on the
            // primary key. The ENABLE PRIMARY KEY statement below does not re-enable those
            // dependent keys.
            statements.Add("ALTER TABLE " + this.Container.NameQuoted + '.' + this.NameQuoted + " DISABLE PRIMARY KEY CASCADE;" + Environment.NewLine);
            return statements;
        }
        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            List<string> statements = new List<string>();
            statements.Add("ALTER TABLE " + this.Container.NameQuoted + '.' + this.NameQuoted + " ENABLE PRIMARY KEY;" + Environment.NewLine);
            return statements;
        }
        public override List<string> ScriptDisableForeignKeys()
        {
            List<String> statements = new List<String>();

            // Only foreign key constraints are scripted, and the table name comes from each
            // constraint's Parent rather than from this object.
            foreach (OracleConstraint item in m_itreecollConstraints)
            {
                if (item.ItemType == SQLObject.ForeignKey)
                {
                    statements.Add("ALTER TABLE " + this.Container.NameQuoted + '.' + item.Parent.NameQuoted + " DISABLE CONSTRAINT " + item.NameQuoted + ";" + System.Environment.NewLine);
                }
            }
            return statements;
        }
        public override List<string> ScriptEnableForeignKeys()
        {
            List<String> statements = new List<String>();
            foreach (OracleConstraint item in m_itreecollConstraints)
            {
                if (item.ItemType == SQLObject.ForeignKey)
                {
                    statements.Add("ALTER TABLE " + this.Container.NameQuoted + '.' + item.Parent.NameQuoted + " ENABLE CONSTRAINT " + item.NameQuoted + ";" + System.Environment.NewLine);
                }
            }
            return statements;
        }
    }
}
