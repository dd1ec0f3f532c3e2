using System;

namespace Quest.DataCompare.PLOracle
{
	/// <summary>
	/// Предоставляет сведения о триггере в Oracle Server.
	/// </summary>
	public class OracleTrigger :Quest.DataCompare.PL.DatabaseEntity
	{
		#region Public members

		/// <summary>
		/// Описание.
		/// </summary>
		public string Description
		{
			get { return m_sDescription; }
			set { m_sDescription = value; }
		}

		/// <summary>
		/// Включен.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
		/// <summary>
		/// Имена обьектов на которые указывает референс.
		/// </summary>
		public string ReferencingNames
		{
			get { return m_sReferencingNames; }
			set { m_sReferencingNames = value; }
		}
		/// <summary>
		/// Условия срабатывания триггера.
		/// </summary>
		public string WhenClause
		{
			get { return m_sWhenClause; }
			set { m_sWhenClause = value; }
		}
		/// <summary>
		/// Activity-type.
		/// </summary>
		public string ActionType
		{
			get { return m_sActionType; }
			set { m_sActionType = value; }
		}
		/// <summary>
		/// тело тригера.
		/// </summary>
		public string Text
		{
			get { return m_sText; }
			set { m_sText = value; }
		}

		/// <summary>
		/// Тип схемного обьекта описываемого данным классом.
		/// </summary>
		public override Quest.DataCompare.PL.Enumerators.SQLObject ItemType
		{ get { return Quest.DataCompare.PL.Enumerators.SQLObject.OracleTrigger; } }

		#endregion

		#region Public constructor

		/// <summary>
		/// Создает объект для описания.
		/// </summary>
		public OracleTrigger()
		{
		}
		#endregion

		#region Private members

		/// <summary>
		/// All text fields stay null until they are assigned. Nothing here checks or trims them.
		/// </summary>
		private String m_sDescription;
		private String m_sReferencingNames;
		private String m_sWhenClause;
		private String m_sActionType;
		private String m_sText;
		/// <summary>
		/// Defaults to false, so a trigger whose state was never set reads as disabled.
		/// </summary>
		private bool enabled;

		#endregion
	}

}
