/*
 * Holds the metadata of one Oracle constraint: its kind, its enabled and deferral state, its
 * search condition, its foreign-key delete rule and referenced table, and its columns. The kind is
 * set after construction through SetItemType and is reported as ItemType. The column list exists
 * only after OnCreated runs, so Columns is null before then.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    public class OracleConstraint : DatabaseEntity
    {
        #region ' Fields

        /// <summary>
        /// Stays at the enum's default value until SetItemType is called.
        /// </summary>
        private SQLObject m_Type;
        private bool m_bIsEnabled;
        private string m_sSearchCondition;
        private RefDeleteRule m_indOnDeleteRef;
        private string m_sReferencedTable;
        protected DictionaryList m_itreecollColumns;

        private bool m_bIsDeferrable;
        private bool m_bIsDeferred;
        #endregion

        #region ' Properties

        public DictionaryList Columns
        {
            get { return m_itreecollColumns; }
        }

        public bool IsEnabled
        {
            get { return m_bIsEnabled; }
            set { m_bIsEnabled = value; }
        }

        public override SQLObject ItemType
        {
            get { return m_Type; }
        }

        public RefDeleteRule OnDeleteRef
        {
            get { return m_indOnDeleteRef; }
            set { m_indOnDeleteRef = value; }
        }

        public string SearchCondition
        {
            get { return m_sSearchCondition; }
            set { m_sSearchCondition = value; }
        }

        /// <summary>
        /// The table a foreign key references, quoted with its owner.
        /// </summary>
        public string ReferencedTable
        {
            get { return m_sReferencedTable; }
            set { m_sReferencedTable = value; }
        }
        #endregion

        #region ' Methods

        public void SetItemType(SQLObject indType)
        {
            m_Type = indType;
        }

        public override void OnCreated()
        {
            // Calling OnCreated again replaces the list and discards any columns already added.
            m_itreecollColumns = new DictionaryList(SQLObject.Column);
        }

        public bool IsDeferrable
        {
            get { return m_bIsDeferrable; }
            set { m_bIsDeferrable = value; }
        }

        public bool IsDeferred
        {
            get { return m_bIsDeferred; }
            set { m_bIsDeferred = value; }
        }
        #endregion

        public Database Container
        {
            get
            {
                // Throws InvalidCastException if Parent is not a Database, and returns null when
                // Parent is null.
                return (Database)this.Parent;
            }
        }
    }
}
