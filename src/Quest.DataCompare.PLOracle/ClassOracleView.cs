/*
 * Models an Oracle view. It reuses the column-based scripting of its base class and replaces the
 * foreign key scripts with view versions. Disabling drops each foreign key constraint, and
 * enabling adds it back. The view name comes from each constraint's Parent and is not
 * schema-qualified.
 */
namespace Quest.DataCompare.PLOracle
{
    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;
    using System;
    using System.Collections.Generic;

    public class OracleView : OracleObjectWithColumns
    {
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }

        public override List<string> ScriptDisableForeignKeys()
        {
            List<String> statements = new List<String>();

            foreach (OracleConstraint item in m_itreecollConstraints)
            {
                if (item.ItemType == SQLObject.ForeignKey)
                {
                    statements.Add("ALTER VIEW " + item.Parent.NameQuoted + " DROP CONSTRAINT " + item.NameQuoted + ";" + System.Environment.NewLine);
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
                    // Builds ADD CONSTRAINT with the first entry of item.Columns as the key column
                    // and the referenced table, in the DISABLE NOVALIDATE state that Oracle
                    // requires for view constraints.
                    statements.Add(
                        "ALTER VIEW " +
                        item.Parent.NameQuoted +
                        " ADD CONSTRAINT " +
                        item.NameQuoted +
                        " FOREIGN KEY(" +
                        item.Columns[0] +
                        ") REFERENCES " +
                        item.ReferencedTable +
                        " DISABLE NOVALIDATE;" +
                        System.Environment.NewLine);
                }
            }
            return statements;
        }
    }
}
