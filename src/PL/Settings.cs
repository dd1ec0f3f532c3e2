/*
 * Keeps fixed log texts for the stages of reading a schema, and forwards messages to
 * System.Diagnostics.Trace at information, warning or error level, so output goes wherever Trace
 * listeners are configured.
 */
namespace Quest.DataCompare.PL
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// The log: its messages, written to System.Diagnostics.Trace.
	/// </summary>
	public static class Settings
	{
		#region Log messages

		/// <summary>
		/// These are plain constants: a caller passes one to a Log method, and nothing here logs
		/// them by itself.
		/// </summary>
		public const string Log__ReadingStarted = "Reading of the schema started.";
		public const string Log__ReadingServerParameters = "Reading server parameters.";
		public const string Log__ReadingTables = "Reading tables.";
		public const string Log__ReadingViews = "Reading views.";
		public const string Log__ReadingColumns = "Reading columns.";
		public const string Log__ReadingIndexColumns = "Reading index columns.";
		public const string Log__ReadingIndexes = "Reading indexes.";
		public const string Log__ReadingTriggers = "Reading triggers.";
		public const string Log__ReadingConstaintColumns = "Reading constraint columns.";
		public const string Log__ReadingConstaints = "Reading constraints.";
		public const string Log__ExtractionError = "An object could not be read.";
		public const string Log__FatalReadingError = "Reading of the schema failed.";
		public const string Log__ReadingCompleted = "Reading of the schema completed.";

		#endregion

		public static void LogInfo(string message)
		{
			Trace.TraceInformation(message);
		}

		public static void LogWarning(string message)
		{
			Trace.TraceWarning(message);
		}

		public static void LogError(string message)
		{
			Trace.TraceError(message);
		}

		public static void LogException(Exception e)
		{
			// Logs the exception's ToString, which holds its type, message, inner exceptions and
			// stack trace, at error level.
			Trace.TraceError(e.ToString());
		}
	}
}
