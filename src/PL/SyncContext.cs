namespace Quest.DataCompare.PL
{
	using System.Collections.Generic;

	/// <summary>
	/// One row of one table to script: its fields.
	/// </summary>
	public class SyncContext
	{
		private List<SyncField> m_listFields = new List<SyncField>();

		public List<SyncField> Fields
		{
			get { return m_listFields; }
		}

		/// <summary>
		/// A value and the column it goes to.
		/// </summary>
		public class SyncField
		{
			private ObjectColumn m_TargetColumn;
			private object m_oValue;

			public ObjectColumn TargetColumn
			{
				get { return m_TargetColumn; }
				set { m_TargetColumn = value; }
			}

			public object Value
			{
				get { return m_oValue; }
				set { m_oValue = value; }
			}
		}
	}
}
