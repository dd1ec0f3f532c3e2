/*
 * Describes one column of an Oracle index: the table column it uses, an optional expression, and
 * whether it sorts descending.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    public class OracleIndexColumn : DatabaseEntity
    {
        private bool m_bDescended;
        private OracleColumn m_TabColumn;
        private string m_sExpression;
        #region ' Properties

        public bool Descended
        {
            get { return m_bDescended; }
            set { m_bDescended = value; }
        }

        public OracleColumn TabColumn
        {
            get { return m_TabColumn; }
            set { m_TabColumn = value; }
        }

        /// <summary>
        /// Kept separately from TabColumn, and neither one has to be set.
        /// </summary>
        public string Expression
        {
            get { return m_sExpression; }
            set { m_sExpression = value; }
        }
        #endregion
    }
}
