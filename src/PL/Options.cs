namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Options of a comparison.
	/// </summary>
	public class DataCompareOptions
	{
		/// <summary>
		/// Options of a synchronization; passed to the scripting as it is.
		/// </summary>
		public class SynchOptions
		{
		}
	}

	/// <summary>
	/// Name of an object with its schema.
	/// </summary>
	public class NameWithSchema
	{
	}

	/// <summary>
	/// Version of a server.
	/// </summary>
	public class ServerVersion
	{
		private string m_sValue = string.Empty;

		/// <summary>
		/// Version string.
		/// </summary>
		public string Value
		{
			get { return m_sValue; }
			set { m_sValue = value; }
		}

		/// <summary>
		/// Leading number of the version.
		/// </summary>
		public int Major
		{
			get
			{
				int major = 0;
				foreach (char c in m_sValue)
				{
					if (!char.IsDigit(c))
						break;
					major = major * 10 + (c - '0');
				}
				return major;
			}
		}
	}
}
