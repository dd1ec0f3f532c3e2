/*
 * Holds the settings of one Oracle index as an entity in the compared database model. Plain
 * get/set properties carry its type, uniqueness, storage, parallelism and partitioning values. The
 * column and partition lists are exposed read-only, and callers fill them through the returned
 * collections. The keyed column collection is created only in OnCreated, so Columns is null until
 * that hook runs, while the ArrayLists exist from construction. IsIndPropEquals compares a subset
 * of the physical properties of two indexes, and Container reaches the owning database through
 * Parent.
 */
namespace Quest.DataCompare.PLOracle
{
    using Quest.DataCompare.PL;
    using System;
    using System.Collections;
    using Quest.DataCompare.PL.Enumerators;

    public class OracleIndex : DatabaseEntity
    {
        /// <summary>
        /// Ordered list of indexed columns returned by IndexedColumns; unlike the keyed collection
        /// below, it exists as soon as the object is constructed.
        /// </summary>
        private ArrayList m_alColumns = new ArrayList();
        /// <summary>
        /// Created only in OnCreated, so Columns returns null before that hook has run.
        /// </summary>
        protected DictionaryList m_itreecollColumns;
        private IndexType m_Type;
        private bool m_bIsUnique;
        private bool m_bIsFunctionBased;
        private string m_sTablespace;
        private int m_nPCTTHRESHOLD;
        private bool m_bIsLogging;
        private string m_sIncludedColumn;
        private bool m_bIsUnusable;
        private bool m_bIsFuncIdxDisable;
        private int m_nPrefixLength;
        /// <summary>
        /// Starts as an empty name, so TargetTable is never null unless a caller assigns null.
        /// </summary>
        private NameWithSchema m_TargetTable = new NameWithSchema();
        private bool m_bIsPartitioned = false;
        private int m_nDegree;
        private int m_nInstances;
        private OracleConstraint m_UsedByKey;

        /// <summary>
        /// Partition key and subpartition key column lists. PartKeyCount and SubPartKeyCount are
        /// set separately, and nothing in this class keeps them in step with the list lengths.
        /// </summary>
        protected ArrayList m_alPartKeyColumns = new ArrayList();
        protected int m_nPartCount = 0;
        protected int m_nPartKeyCount = 0;
        protected int m_nSubPartKeyCount = 0;
        protected ArrayList m_alSubPartKeyColumns = new ArrayList();
        protected string m_sLocality;
        protected ArrayList m_alPartitions = new ArrayList();
        protected ArrayList m_alPairPartitions = new ArrayList();

        public DictionaryList Columns
        {
            get { return m_itreecollColumns; }
        }

        public ArrayList IndexedColumns
        {
            get { return m_alColumns; }
        }

        public IndexType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public bool IsFunctionBased
        {
            get { return m_bIsFunctionBased; }
            set { m_bIsFunctionBased = value; }
        }

        public bool IsUnique
        {
            get { return m_bIsUnique; }
            set { m_bIsUnique = value; }
        }

        public string Tablespace
        {
            get { return m_sTablespace; }
            set { m_sTablespace = value; }
        }

        public int PCTTHRESHOLD
        {
            get { return m_nPCTTHRESHOLD; }
            set { m_nPCTTHRESHOLD = value; }
        }

        public bool IsLogging
        {
            get { return m_bIsLogging; }
            set { m_bIsLogging = value; }
        }

        public string IncludedColumn
        {
            get { return m_sIncludedColumn; }
            set { m_sIncludedColumn = value; }
        }

        public bool IsUnusable
        {
            get { return m_bIsUnusable; }
            set { m_bIsUnusable = value; }
        }

        public bool IsFuncIdxDisable
        {
            get { return m_bIsFuncIdxDisable; }
            set { m_bIsFuncIdxDisable = value; }
        }

        public bool IsPartitioned
        {
            get { return m_bIsPartitioned; }
            set { m_bIsPartitioned = value; }
        }

        public bool HasCompressedPart
        {
            get { return m_bHasCompressedPart; }
            set { m_bHasCompressedPart = value; }
        }


        public int Degree
        {
            get { return m_nDegree; }
            set { m_nDegree = value; }
        }

        public int Instances
        {
            get { return m_nInstances; }
            set { m_nInstances = value; }
        }

        public int PrefixLength
        {
            get { return m_nPrefixLength; }
            set { m_nPrefixLength = value; }
        }

        public OracleConstraint UsedByKey
        {
            get { return m_UsedByKey; }
            set { m_UsedByKey = value; }
        }

        public NameWithSchema TargetTable
        {
            get { return m_TargetTable; }
            set { m_TargetTable = value; }
        }

        /// <summary>
        /// Compares logging, degree, prefix length, unusable state and function-index disable state
        /// in that order; once one differs, the remaining flags are not compared. Uniqueness,
        /// tablespace, columns and partitioning play no part. A null target always gives false.
        /// </summary>
        public bool IsIndPropEquals(OracleIndex oTarget)
        {
            if (null == oTarget)
                return false;
            bool bIsSame;
            // Logging is mapped to its LOGGING/NOLOGGING keyword on both sides before the
            // comparison, which gives the same result as comparing the two bools directly.
            bIsSame = (this.IsLogging ? "LOGGING" : "NOLOGGING") == (oTarget.IsLogging ? "LOGGING" : "NOLOGGING");
            if (bIsSame)
                bIsSame = this.Degree == oTarget.Degree;
            if (bIsSame)
                bIsSame = this.PrefixLength == oTarget.PrefixLength;
            if (bIsSame)
                bIsSame = this.IsUnusable == oTarget.IsUnusable;
            if (bIsSame)
                bIsSame = this.IsFuncIdxDisable == oTarget.IsFuncIdxDisable;
            return bIsSame;
        }

        public int PartCount
        {
            get { return m_nPartCount; }
            set { m_nPartCount = value; }
        }

        public int PartKeyCount
        {
            get { return m_nPartKeyCount; }
            set { m_nPartKeyCount = value; }
        }

        public int SubPartKeyCount
        {
            get { return m_nSubPartKeyCount; }
            set { m_nSubPartKeyCount = value; }
        }

        public string Locality
        {
            get { return m_sLocality; }
            set { m_sLocality = value; }
        }

        public ArrayList PartKeyColumns
        {
            get { return m_alPartKeyColumns; }
        }

        public ArrayList SubPartKeyColumns
        {
            get { return m_alSubPartKeyColumns; }
        }

        public ArrayList Partitions
        {
            get { return m_alPartitions; }
        }

        public ArrayList PairPartitions
        {
            get { return m_alPairPartitions; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Index; }
        }

        /// <summary>
        /// Runs the base hook first and then builds the column collection for column items; any
        /// code that reads Columns before this point sees null.
        /// </summary>
        public override void OnCreated()
        {
            base.OnCreated();
            m_itreecollColumns = new DictionaryList(SQLObject.Column);
        }

        /// <summary>
        /// Backing field for HasCompressedPart, declared apart from the other fields; it defaults
        /// to false.
        /// </summary>
        private bool m_bHasCompressedPart=false;
        /// <summary>
        /// Casts Parent to Database. It returns null when Parent is null and throws
        /// InvalidCastException when the parent is another kind of entity.
        /// </summary>
        public Database Container
        {
            get { return (Quest.DataCompare.PL.Database)this.Parent; }
        }
    }
}
