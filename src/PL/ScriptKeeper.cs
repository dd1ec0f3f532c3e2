namespace Quest.DataCompare.PL
{
	using System.Globalization;
	using System.Text;

	/// <summary>
	/// Collects a script.
	/// </summary>
	public class ScriptKeeper
	{
		private StringBuilder m_sbScript = new StringBuilder();

		public void Write(string text)
		{
			m_sbScript.Append(text);
		}

		/// <summary>
		/// Writes bytes as upper-case hex.
		/// </summary>
		public void Write(byte[] data)
		{
			Write(data, 0, data.Length);
		}

		public void Write(byte[] data, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
				m_sbScript.Append(data[i].ToString("X2"));
		}

		public void WriteFormat(string format, params object[] args)
		{
			m_sbScript.AppendFormat(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>
		/// The script so far.
		/// </summary>
		public override string ToString()
		{
			return m_sbScript.ToString();
		}
	}
}
