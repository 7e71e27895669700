/*
 * Holds the Oracle project support's message formats and schema label. Placeholders are filled by
 * position, for example the four in the build output header.
 */
namespace Devart.DbForge.Oracle
{
	/// <summary>
	/// Strings of the Oracle project support.
	/// </summary>
	internal static class OracleSR
	{
		public const string BuildOutputHeader = "-- {0}\n-- Support: {1}\n-- Built: {2}\n-- Server version: {3}\n";
		public const string CompileStartedOutput = "Compiling project {0}...";
		public const string CompileDebugStartedOutput = "Compiling project {0} for debugging...";
		public const string CompileReportOutput = "Compiling project {0} finished: {1} statement(s) executed.";
		public const string SchemaLabelText = "Schema:";
	}
}
