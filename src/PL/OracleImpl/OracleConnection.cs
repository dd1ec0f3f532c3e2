/*
 * Opens and drives a Devart Oracle connection for the comparison layer. CreateConnection builds a
 * connection string from the login, the options and the port, and Connect releases any previous
 * connection, opens the new one, probes it with a test query and reads the server version once.
 * Queries and scripts reconnect on demand before they run. Separately, a background thread started
 * by the static constructor reads Oracle homes from the registry and picks the first home whose
 * folder appears on PATH with oci.dll. It parses that home's TNSNAMES.ORA into a shared per-home
 * alias table, and OraHomes and GetTNSList wait up to ten seconds for that thread before reading
 * the results.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using Devart.Data.Oracle;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLOracle
{
	#region OracleConnection

	/// <summary>
	/// Предоставляет подключение к Oracle.
	/// </summary>
	public class OracleConnection: BaseConnection
	{
		#region create

		public OracleConnection()
		{
		}

		#endregion

		#region public members

		/// <summary>
		/// Set from the connection options in CreateConnection; true selects SysDba connect mode.
		/// </summary>
		private Boolean m_isdba;
		/// <summary>
		/// Makes getVersion run its query only once per instance, even across reconnects.
		/// </summary>
		private Boolean m_versionget;
		/// <summary>
		/// Rebuilt on every CreateConnection; setOraclePort writes into it, so it must exist before
		/// that call.
		/// </summary>
		private OracleConnectionStringBuilder m_oraConnStringBuilder;
		private OracleConnectionTypes m_connectType;
		private String m_sid = String.Empty;
		private String m_servicename = String.Empty;
		private String m_orahome = String.Empty;
		private String m_oraVersion = String.Empty;
		/// <summary>
		/// Alias table shared by all instances, mapping Oracle home name to (alias name to alias
		/// text); filled by the extraction thread and read through AliasesLocked.
		/// </summary>
		private static SortedList<String, SortedList<String, String>> s_slAliases = new SortedList<string, SortedList<string, string>>();
		/// <summary>
		/// Receives at most one home name, the one ExtractTNSNames picks from PATH; getDefaultHome
		/// uses its first entry.
		/// </summary>
		private static IList<String> s_ilistOraHomes = new List<String>();
		/// <summary>
		/// Null until StartTNSNamesInfoExtraction runs; once set it is not replaced, so extraction
		/// starts at most once.
		/// </summary>
		private static System.Threading.Thread m_threadExtractAliases;

		public OracleConnectionTypes ConnectionType
		{
			get { return m_connectType; }
			set { m_connectType = value; }
		}
		public Boolean IsDBA
		{
			get { return m_isdba; }
			set { m_isdba = value; }
		}
		public string SID
		{
			get { return m_sid; }
			set { m_sid = value; }
		}
		public string OraHome
		{
			get { return m_orahome; }
			set { m_orahome = value; }
		}
		public string ServiceName
		{
			get { return m_servicename; }
			set { m_servicename = value; }
		}
		public string OraVersion
		{
			get { return m_oraVersion; }
		}

			/// <summary>
		/// Возвращает список имеющихся в источнике данных баз данных.
		/// </summary>
		/// <returns>Массив баз данных.</returns>
		public override string[] GetDBsList()
		{
			// Schemas stand in for databases: the list is every user name in sys.all_users, in
			// name order, and TestConnection checks CurrentDB against it.
			string sql = "SELECT * FROM sys.all_users ORDER BY username";
			DataTable t = ExecuteQuery(sql, null);
			string[] users = new string[t.Rows.Count];
			for (int i = 0; i < t.Rows.Count; i++)
			{
				users[i] = t.Rows[i]["USERNAME"].ToString();
			}
			return users;
		}

		public override void ExecuteNonQuery(string sCommand, IDbTransaction tran)
		{
			// Reconnects when there is no open connection; Connect throws if opening fails, and
			// the check after it throws if the connection still is not open.
			if ((m_idbConnection==null) || (m_idbConnection.State != ConnectionState.Open))
			{
				Connect();
				if ((m_idbConnection != null) && (m_idbConnection.State != ConnectionState.Open))
					throw new ApplicationException("Not Connected");
			}

			// Windows line endings become LF before the text goes to OracleScript, which runs it
			// as a script and so may hold several statements.
			sCommand = sCommand.Replace("\r\n", "\n");
			Devart.Data.Oracle.OracleScript scpt = new Devart.Data.Oracle.OracleScript(sCommand, (Devart.Data.Oracle.OracleConnection)m_idbConnection);
			scpt.Execute();
		}
		public override DataTable ExecuteQuery(string sQuery, SortedList slParameters)
		{
      int i;
			if ((m_idbConnection==null) || (m_idbConnection.State != ConnectionState.Open))
			{
				Connect();
				if ((m_idbConnection != null) && (m_idbConnection.State != ConnectionState.Open))
					throw new ApplicationException("Not Connected");
			}

			// The command uses CommandTimeout, while opening the connection uses Timeout, set in
			// CreateConnection.
			Devart.Data.Oracle.OracleCommand cmd = new Devart.Data.Oracle.OracleCommand(sQuery, (Devart.Data.Oracle.OracleConnection)m_idbConnection);
			cmd.CommandTimeout = CommandTimeout;


			// Each entry becomes a bind parameter whose name is its key and whose value is its
			// value, e.g. the owner for the :OWNER placeholder in the OracleSQLQueries texts;
			// entries with a null key are skipped.
			if (slParameters != null)
				for (i = 0; i < slParameters.Count; i++)
				{
					if (slParameters.GetKey(i) != null)
						cmd.Parameters.Add((String)slParameters.GetKey(i), slParameters.GetByIndex(i));
				}

			// The adapter fills a fresh DataTable whose column names come from the query, e.g.
			// USERNAME and BANNER, read by GetDBsList and getVersion.
			var mda = new Devart.Data.Oracle.OracleDataAdapter(cmd);
			DataTable dt = new DataTable();
			mda.Fill(dt);
			return dt;
		}

		/// <summary>
		/// Проверяет возможность подключения с текущтми параметрами.
		/// </summary>
		/// <param name="Message">Сообщение - результат проверки.</param>
		/// <returns>Возможность подключения.</returns>
		public override bool TestConnection(out String Message)
		{
			Message = String.Empty;

			try
			{
				// Connect throws on failure; the catch below turns any exception into false with
				// the exception's message.
				Connect();

				// When a schema is set it must equal a user name exactly and case-sensitively, so
				// 'hr' against HR returns false with "Unknown schema hr".
				if (!string.IsNullOrEmpty(CurrentDB))
				{
					bool exists = false;
					string[] dbs = GetDBsList();
					foreach (string sdb in dbs)
						if (CurrentDB == sdb)
						{
							exists = true;
							break;
						}

					if (!exists)
					{
						Message = "Unknown schema " + CurrentDB;
						return false;
					}
				}

				return true;
			}
			catch (Exception e)
			{
				Message = e.Message;
				return false;
			}
		}
		public override void Disconnect()
		{
			// Closes and disposes the current Devart connection but leaves the field set; Connect
			// assigns a new one right after calling this.
			if (m_idbConnection != null)
			{
				((Devart.Data.Oracle.OracleConnection)m_idbConnection).Close();
				((Devart.Data.Oracle.OracleConnection)m_idbConnection).Dispose();
			}
		}
		/// <summary>
		/// Builds but does not open the connection. Direct mode targets DataSource with
		/// CurrentSchema as the SID; alias mode uses CurrentSchema as a TNS alias resolved through
		/// Parameters.OracleHome or, when that is empty, the first discovered home.
		/// </summary>
		internal Devart.Data.Oracle.OracleConnection CreateConnection()
		{
			m_oraConnStringBuilder = new OracleConnectionStringBuilder();
			m_oraConnStringBuilder.UserId = Login;
			m_oraConnStringBuilder.Password = Password;

			// Compared case-insensitively, so 'sysdba' also gives SysDba mode; any other value
			// gives Default mode.
			IsDBA = m_ConnectionOptions.Security.ToUpperInvariant() == "SYSDBA";

			m_connectType = m_ConnectionOptions.ConnectByDBAlias ? OracleConnectionTypes.ByDBAlias : OracleConnectionTypes.Direct;

			if (m_connectType == OracleConnectionTypes.Direct)
			{
				// тип подключения - прямой
				// задаем сервер
				m_oraConnStringBuilder.Server = DataSource;
				// прямой тип подключения
				m_oraConnStringBuilder.Direct = true;
				m_oraConnStringBuilder.Sid = CurrentSchema;
				setOraclePort();
			}

			if (m_connectType == OracleConnectionTypes.ByDBAlias)
			{
				// тип подключения - ByDBAlias
				// задаем сервер и раздел hkey_local_machine
				m_oraConnStringBuilder.Server = CurrentSchema;
				m_oraConnStringBuilder.Home = string.IsNullOrEmpty(Parameters.OracleHome) ? getDefaultHome() : Parameters.OracleHome;
				// включаем режим Bequeath
				m_oraConnStringBuilder.Direct = false;
				setOraclePort();
			}

			m_oraConnStringBuilder.ConnectMode = IsDBA ? OracleConnectMode.SysDba : OracleConnectMode.Default;
      // With pooling off, Disconnect ends the session and each Connect opens a new one.
      m_oraConnStringBuilder.Pooling = false;
      m_oraConnStringBuilder.ConnectionTimeout = Timeout;
			m_oraConnStringBuilder.Unicode = true;

			Devart.Data.Oracle.OracleConnection orc = new Devart.Data.Oracle.OracleConnection(m_oraConnStringBuilder.ToString());
			// When transactions are supported, auto-commit is off, so changes wait for the COMMIT
			// or ROLLBACK statements that ServerOracle's transaction sends.
			orc.AutoCommit = !SupportTransactions;
			return orc;
		}
		/// <summary>
		/// Устанавливает порт в строку подключения.
		/// </summary>
		private void setOraclePort()
		{
			// The Port text wins only when it parses as an integer: '1522' gives 1522, while an
			// empty string or 'abc' keeps the default 1521.
			int newPort = 1521;
			int parsedPort;
			if (Port.Length > 0)
				if (Int32.TryParse(Port, out parsedPort))
					newPort = parsedPort;
			m_oraConnStringBuilder.Port = newPort;
		}
		/// <summary>
		/// Подключается.
		/// </summary>
		public override void Connect()
		{
			// Order matters: the old connection is released, the new one is opened,
			// CheckConnection probes it, and only then does getVersion query the version view.
			Disconnect();
			m_idbConnection = CreateConnection();
			m_idbConnection.Open();
			CheckConnection();
			getVersion();
		}

		/// <summary>
		/// Создает специальный объект для выполнения запросов к БД с поддержкой больших данных.
		/// </summary>
		/// <param name="query">Запрос.</param>
		/// <param name="obj">Объект, для информации о котором требуется выполнить запрос.</param>
		/// <returns>Объект запроса.</returns>
		public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
		{
			// The wrapper is bound to the current connection and gets the same CommandTimeout as
			// ExecuteQuery.
			OracleCommandWrapper cmd = new OracleCommandWrapper(query, (Devart.Data.Oracle.OracleConnection)Connection);
			cmd.CommandTimeout = CommandTimeout;
			return cmd;
		}
		public override SortedList<String, String> GetTNSList()
		{
			// Aliases of the default home; the list is empty when no home was found.
			return GetTNSList(getDefaultHome());
		}
		/// <summary>
		/// Получает информацию о версии SQL сервера.
		/// </summary>
		private void getVersion()
		{
			if (m_versionget)
				return;

			string sql = @"select * from sys.V_$VERSION where banner like '%CORE%'";
			DataTable versionTable = ExecuteQuery(sql);

			// Only the first matching row is used; with no row the banner is empty.
			string banner = versionTable.Rows.Count > 0 ? versionTable.Rows[0]["BANNER"].ToString() : String.Empty;
			// The banner is split on tabs and the second piece kept, so
			// 'CORE<tab>X<tab>Production' gives 'X', and a banner without tabs gives an empty
			// version.
			string[] fragments = banner.Split(new Char[] { '\t' });
			m_oraVersion = fragments.Length > 1 ? fragments[1] : String.Empty;
			
			// Set even when no version was parsed, so the query is not repeated.
			m_versionget = true;
		}
		/// <summary>
		/// Проверяет подключение, тестовым запросом "SELECT TO_CHAR(CURRENT_DATE) FROM dual", выполняемым 10 раз.
		/// </summary>
		private void CheckConnection()
		{
			OracleCommand cmd = new OracleCommand("SELECT TO_CHAR(CURRENT_DATE) FROM dual", (Devart.Data.Oracle.OracleConnection)m_idbConnection);
			cmd.CommandTimeout = CommandTimeout;

			if (m_idbConnection != null)
			{
				bool isSuccess;
				// Up to ten tries of the probe query: after each failure it waits one second, it
				// returns on the first success, and after ten failures it returns without
				// throwing.
				for (int i = 0; i < 10; ++i)
				{
					isSuccess = true;
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch
					{
						isSuccess = false;
						System.Threading.Thread.Sleep(1000);
					}
					if (isSuccess)
						return;
				}
			}
		}
		private string getDefaultHome()
		{
			try
			{
				// OraHomes may block for up to ten seconds on the extraction thread; any exception
				// yields an empty home.
				return (OraHomes != null && OraHomes.Count > 0) ? OraHomes[0] : String.Empty;
			}
			catch
			{
				return String.Empty;
			}
		}

		static OracleConnection()
		{
			// Runs once, before the class is first used, and starts the background alias
			// extraction.
			StartTNSNamesInfoExtraction();
		}

		/// <summary>
		/// Calling this empty method still forces the static constructor to run, so callers can
		/// start extraction early.
		/// </summary>
		public static void InitializeStaticConstructor()
		{
		}

		#endregion

		#region static code

		public static void StartTNSNamesInfoExtraction()
		{
			// The null check makes repeated calls do nothing; the alias table is reset before the
			// thread starts, and a failed Start is ignored, leaving both lists empty.
			if (m_threadExtractAliases == null)
			{
				AliasesLocked = new SortedList<String, SortedList<String, String>>();
				m_threadExtractAliases = new System.Threading.Thread(ExtractTNSNames);
				m_threadExtractAliases.Name = "Oracle tns names extraction.";
				try
				{
					m_threadExtractAliases.Start();
				}
				catch
				{
				}
			}
		}

		private static SortedList<String, SortedList<String, String>> AliasesLocked
		{
			get
			{
				// The lock covers only fetching or swapping the reference; callers use the
				// returned list afterwards.
				lock (s_slAliases)
				{
					return s_slAliases;
				}
			}
			set
			{
				lock (s_slAliases)
				{
					s_slAliases = value;
				}
			}
		}
		public static IList<String> OraHomes
		{
			get
			{
				// Waits at most ten seconds for a running extraction thread, then returns the
				// shared list as it stands, which may still be empty.
				if (m_threadExtractAliases != null)
					if (m_threadExtractAliases.IsAlive)
						m_threadExtractAliases.Join(new TimeSpan(0, 0, 10));
				return s_ilistOraHomes;
			}
		}
		public static SortedList<String, String> GetTNSList(String sOraHome)
		{
			// A null or empty home gives an empty list. Otherwise it waits like OraHomes and
			// returns a copy of that home's aliases, so callers cannot change the shared table; an
			// unknown home gives an empty list.
			if (String.IsNullOrEmpty(sOraHome))
				return new SortedList<String, String>();
			try
			{
				if (m_threadExtractAliases != null)
					if (m_threadExtractAliases.IsAlive)
						m_threadExtractAliases.Join(new TimeSpan(0, 0, 10));
			}
			catch
			{
				return new SortedList<String, String>();
			}

			SortedList<String, String> slist;

			if (AliasesLocked != null && AliasesLocked.ContainsKey(sOraHome))
				slist = new SortedList<String, String>(AliasesLocked[sOraHome]);
			else
				slist = new SortedList<String, String>();
			return slist;
		}

		/// <summary>
		/// Возвращает список имеющихся псевдонимов.
		/// </summary>
		private static void ExtractTNSNames()
		{
			// get oracle homes

			Dictionary<String, String> dictOraHomes = new Dictionary<String, String>();
			// Each subkey of HKLM\SOFTWARE\ORACLE with string values ORACLE_HOME_NAME and
			// ORACLE_HOME becomes a candidate home; without the ORACLE key both static lists stay
			// empty.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ORACLE");
			if (key == null)
				return;
			try
			{
				foreach (String sKey in key.GetSubKeyNames())
				{
					Object oHomeName = key.OpenSubKey(sKey).GetValue("ORACLE_HOME_NAME");
					Object oHome = key.OpenSubKey(sKey).GetValue("ORACLE_HOME");
					if (oHomeName != null && oHomeName is String && oHome != null && oHome is String)
					{
						try
						{
							// Add throws for a home name already seen; the catch then decides
							// whether this later path replaces the stored one.
							dictOraHomes.Add((String)oHomeName, (String)oHome);
						}
						catch
						{
							if ((String)oHome == String.Empty)
								continue;
							String spath = System.Environment.GetEnvironmentVariable("PATH");
							KeyValuePair<String, String> oks = new KeyValuePair<String, String>();
							try
							{
								// Walks PATH entry by entry, split at ';' and trimmed; the later
								// path replaces the earlier one only if a PATH entry matches it
								// and oci.dll exists there.
								while (spath != "" && oks.Key == null)
								{
									int nix = spath.IndexOf(";");
									string toks;
									if (nix > 0)
									{
										toks = spath.Substring(0, nix).Trim();
										spath = spath.Substring(nix + 1, spath.Length - nix - 1);
									}
									else
									{
										toks = spath.Trim();
										spath = "";
									}

									if (toks == "")
										continue;
									// An entry matches when it equals the home or its bin folder,
									// with or without a trailing backslash and ignoring case, and
									// oci.dll is in that folder. For example, home C:\ora matches
									// entry c:\ora\BIN\ if C:\ora\bin\oci.dll exists; the forms
									// without a backslash cover homes stored with one at the end.
									if (((String.Compare(toks, (String)oHome + "\\bin", true) == 0 ||
										String.Compare(toks, (String)oHome + "\\bin\\", true) == 0) &&
										System.IO.File.Exists((String)oHome + "\\bin\\oci.dll")) ||
										((String.Compare(toks, (String)oHome, true) == 0 ||
										  String.Compare(toks, (String)oHome + "\\", true) == 0) &&
										  System.IO.File.Exists((String)oHome + "\\oci.dll")) ||
										((String.Compare(toks, (String)oHome + "bin", true) == 0 ||
										  String.Compare(toks, (String)oHome + "bin\\", true) == 0) &&
										  System.IO.File.Exists((String)oHome + "bin\\oci.dll")) ||
										((String.Compare(toks, (String)oHome, true) == 0 ||
										  String.Compare(toks, (String)oHome + "\\", true) == 0) &&
												System.IO.File.Exists((String)oHome + "oci.dll")))
									{
										dictOraHomes.Remove((String)oHomeName);
										try
										{
											dictOraHomes.Add((String)oHomeName, (String)oHome);
										}
										catch
										{
										}
									}
								}
							}
							catch
							{
							}
						}
					}
				}
			}
			finally
			{
				key.Close();
			}



			// Second pass: the first PATH entry, in PATH order, that matches any candidate home
			// under the same rules selects that home, and the scan stops.
			String path = System.Environment.GetEnvironmentVariable("PATH");
			KeyValuePair<String, String> ok = new KeyValuePair<String, String>();
			try
			{
				while (path != "" && ok.Key == null)
				{
					int ix = path.IndexOf(";");
					string tok;
					if (ix > 0)
					{
						tok = path.Substring(0, ix).Trim();
						path = path.Substring(ix + 1, path.Length - ix - 1);
					}
					else
					{
						tok = path.Trim();
						path = "";
					}

					if (tok == "")
						continue;
					// When several homes match the same entry, the first one enumerated wins.
					foreach (KeyValuePair<String, String> oh in dictOraHomes)
					{
						if (((String.Compare(tok, oh.Value + "\\bin", true) == 0 ||
								String.Compare(tok, oh.Value + "\\bin\\", true) == 0) &&
								System.IO.File.Exists(oh.Value + "\\bin\\oci.dll")) ||
								((String.Compare(tok, oh.Value, true) == 0 ||
									String.Compare(tok, oh.Value + "\\", true) == 0) &&
									System.IO.File.Exists(oh.Value + "\\oci.dll")) ||
								((String.Compare(tok, oh.Value + "bin", true) == 0 ||
									String.Compare(tok, oh.Value + "bin\\", true) == 0) &&
									System.IO.File.Exists(oh.Value + "bin\\oci.dll")) ||
								((String.Compare(tok, oh.Value, true) == 0 ||
									String.Compare(tok, oh.Value + "\\", true) == 0) &&
									System.IO.File.Exists(oh.Value + "oci.dll")))
						{
							ok = oh;
							break;
						}
					}
				}
			}
			catch
			{
				return;
			}

			// Only the chosen home is recorded, so OraHomes gets at most one name. Its aliases
			// come from NETWORK\ADMIN\TNSNAMES.ORA after trailing backslashes and whitespace are
			// trimmed from the path, e.g. C:\ora\ gives C:\ora\NETWORK\ADMIN\TNSNAMES.ORA.
			if (ok.Key != null)
			{
				s_ilistOraHomes.Add(ok.Key);
				String toraPath = ok.Value.TrimEnd("\\ \t\r\n".ToCharArray()) + "\\NETWORK\\ADMIN\\TNSNAMES.ORA";

				if (System.IO.File.Exists(toraPath))
					ReadAliases(ok.Key, toraPath);
			}
		}

		/// <summary>
		/// Читает список псевдонимов с файла.
		/// </summary>
		private static void ReadAliases(String sOraHomeName, String sTnsnamesoraPath)
		{
			// Any read or parse error is swallowed, leaving that home without aliases.
			try
			{
				String sText;
				using (System.IO.StreamReader sr = new System.IO.StreamReader(sTnsnamesoraPath))
				{
					sText = sr.ReadToEnd();
				}
				if (sText != null)
					ExtractAliases(sOraHomeName, sText);
			}
			catch
			{
			}
		}

		private static void ExtractAliases(String sOraHomeName, String sTnsnames)
		{
			// Removes '#' comments up to the end of the line before tokens are matched.
			sTnsnames = System.Text.RegularExpressions.Regex.Replace(sTnsnames, @"#.+?(\z|\n)", "", System.Text.RegularExpressions.RegexOptions.Compiled);
			// Tokens are names directly followed by '=', and single parentheses; bnum tracks the
			// nesting depth so that only names at depth 0 count as aliases.
			String strRegMatches = @"(#.+?(\z|\n))|(?<key>[^=\(\)\t\r\n ]+(?=\W*=))|(?<lb>\()|(?<rb>\))";
			System.Text.RegularExpressions.Regex matcher = new System.Text.RegularExpressions.Regex(strRegMatches, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
			int bnum = 0;
			// Maps each alias's start offset to its name; sorting by offset keeps the aliases in
			// text order.
			SortedList alpos = new SortedList();
			foreach (System.Text.RegularExpressions.Match m in matcher.Matches(sTnsnames))
			{
				try
				{
					// For 'ORCL = (DESCRIPTION = (CONNECT_DATA = (SID = orcl)))' only ORCL is
					// taken, because DESCRIPTION, CONNECT_DATA and SID sit inside parentheses.
					if (m.Groups["lb"].Success)
						bnum++;
					else if (m.Groups["rb"].Success)
						bnum--;
					else if (bnum == 0 && m.Groups["key"].Success)
						alpos.Add(m.Groups["key"].Index, m.Groups["key"].Value);
				}
				catch (Exception)
				{
				}
			}
			for (int i = 0; i < alpos.Count; i++)
			{
				try
				{
					String alname = (String)alpos.GetByIndex(i);
					String aliasval;
					// An alias's text runs from its name to the next alias's start, or to the end
					// for the last one, so the stored value includes the name itself.
					if (i < alpos.Count - 1)
						aliasval = sTnsnames.Substring((int)alpos.GetKey(i), (int)alpos.GetKey(i + 1) - (int)alpos.GetKey(i)).Trim();
					else
						aliasval = sTnsnames.Substring((int)alpos.GetKey(i)).Trim();

					// Entries without a SERVICE_NAME or SID setting, in any case, are skipped.
					if (System.Text.RegularExpressions.Regex.IsMatch(aliasval, @"\W(service_name|sid)\s*=", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline))
					{
						SortedList<String, String> sl;
						if (AliasesLocked.ContainsKey(sOraHomeName))
						{
							sl = AliasesLocked[sOraHomeName];
						}
						else
						{
							sl = new SortedList<String, String>();
							AliasesLocked.Add(sOraHomeName, sl);
						}
						// When an alias name repeats, the first definition is kept.
						if (!sl.ContainsKey(alname))
							sl.Add(alname, aliasval);
					}
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion
	}
	#endregion
}
