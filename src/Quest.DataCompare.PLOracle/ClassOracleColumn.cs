/*
 * Describes an Oracle column for the comparison and the scripts. The loader stores the parsed
 * type, size, scale, default and length semantics on an OracleColumn, and two switches over that
 * type answer what the scripting needs. GetCompatibleType picks the server-independent
 * CommonDatatype a value is written as, and IsTypeBlob marks the large-object types, which can't
 * be compared in a WHERE clause. Only Unknown, or a value outside the enum, falls to NotSupported,
 * which leaves the column out of the scripts.
 */
namespace Quest.DataCompare.PLOracle
{
    using Quest.DataCompare.PL;
    using Quest.DataCompare.PL.Enumerators;

    /// <summary>
    /// Oracle built-in types, as the loader parses them: "(n)" removed, spaces as "_".
    /// </summary>
    public enum OracleDataTypes
    {
        /// <summary>
        /// A type string is matched by name after its "(n)" is removed and spaces become
        /// underscores, so "TIMESTAMP(6) WITH TIME ZONE" becomes TIMESTAMP_WITH_TIME_ZONE; Unknown
        /// comes first, so it is the value of a column whose type was never set.
        /// </summary>
        Unknown, VARCHAR2, NVARCHAR2, CHAR, NCHAR, NUMBER, FLOAT, BINARY_FLOAT, BINARY_DOUBLE, LONG, LONG_RAW, RAW,
        DATE, TIMESTAMP, TIMESTAMP_WITH_TIME_ZONE, TIMESTAMP_WITH_LOCAL_TIME_ZONE, INTERVAL_YEAR_TO_MONTH,
        INTERVAL_DAY_TO_SECOND, CLOB, NCLOB, BLOB, BFILE, ROWID, UROWID, XMLTYPE, BOOLEAN
    }

    public class OracleColumn : ObjectColumn
    {
        /// <summary>
        /// Stays Unknown until the loader sets it, and GetCompatibleType then returns NotSupported
        /// for the column.
        /// </summary>
        private OracleDataTypes m_DataType;
        private int m_nSize;
        private int m_nScale;
        private string m_sDataDefault;
        /// <summary>
        /// Tells whether Size counts characters or bytes for a character column.
        /// </summary>
        private bool m_bLengthInChars;

        #region ' Properties

        public OracleDataTypes DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        /// <summary>
        /// Precision, length in characters, or length in bytes (RAW, ROWID).
        /// </summary>
        public int Size
        {
            get { return m_nSize; }
            set { m_nSize = value; }
        }

        /// <summary>
        /// Digits after the decimal point; a NUMBER(8,2) column has Size 8 and Scale 2, as the load
        /// tests expect.
        /// </summary>
        public int Scale
        {
            get { return m_nScale; }
            set { m_nScale = value; }
        }

        /// <summary>
        /// Default expression as text, quotes included; a default of 'x' is stored as "'x'".
        /// </summary>
        public string DataDefault
        {
            get { return m_sDataDefault; }
            set { m_sDataDefault = value; }
        }

        public bool LengthInChars
        {
            get { return m_bLengthInChars; }
            set { m_bLengthInChars = value; }
        }
        #endregion

        #region ' Methods

        /// <summary>
        /// The kind of data the scripts write the column's values as.
        /// </summary>
        public override CommonDatatype GetCompatibleType()
        {
            // Each type appears in at most one group of cases, so the result depends on m_DataType
            // alone, never on Size or Scale.
            switch (m_DataType)
            {
                case OracleDataTypes.NUMBER:
                    return CommonDatatype.NumberInteger;
                case OracleDataTypes.FLOAT:
                case OracleDataTypes.BINARY_FLOAT:
                case OracleDataTypes.BINARY_DOUBLE:
                    return CommonDatatype.NumberFloat;
                case OracleDataTypes.VARCHAR2:
                case OracleDataTypes.NVARCHAR2:
                case OracleDataTypes.CHAR:
                case OracleDataTypes.NCHAR:
                case OracleDataTypes.LONG:
                case OracleDataTypes.CLOB:
                case OracleDataTypes.NCLOB:
                // ROWID and UROWID are written as text, like the character and character-LOB
                // types.
                case OracleDataTypes.ROWID:
                case OracleDataTypes.UROWID:
                    return CommonDatatype.StringVariableLength;
                case OracleDataTypes.DATE:
                case OracleDataTypes.TIMESTAMP:
                    return CommonDatatype.Datetime;
                case OracleDataTypes.TIMESTAMP_WITH_TIME_ZONE:
                case OracleDataTypes.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                    return CommonDatatype.DatetimeTZ;
                case OracleDataTypes.INTERVAL_DAY_TO_SECOND:
                    return CommonDatatype.Timespan;
                case OracleDataTypes.INTERVAL_YEAR_TO_MONTH:
                    return CommonDatatype.Bit;
                case OracleDataTypes.BOOLEAN:
                    return CommonDatatype.Boolean;
                case OracleDataTypes.XMLTYPE:
                    return CommonDatatype.XML;
                case OracleDataTypes.BLOB:
                case OracleDataTypes.RAW:
                case OracleDataTypes.LONG_RAW:
                // BFILE counts as binary here and as a large object in IsTypeBlob.
                case OracleDataTypes.BFILE:
                    return CommonDatatype.Binary;
                default:
                    return CommonDatatype.NotSupported;
            }
        }

        /// <summary>
        /// Whether the column holds large objects, which can't be compared in a WHERE clause.
        /// </summary>
        public bool IsTypeBlob()
        {
            // LONG and LONG_RAW count with the LOB types here, although GetCompatibleType writes
            // LONG as text and LONG_RAW as binary; RAW, whose size is bounded, is not one.
            switch (m_DataType)
            {
                case OracleDataTypes.BLOB:
                case OracleDataTypes.CLOB:
                case OracleDataTypes.NCLOB:
                case OracleDataTypes.BFILE:
                case OracleDataTypes.LONG:
                case OracleDataTypes.LONG_RAW:
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
