/*
 * Defines the help keyword strings for dialogs, windows and wizard pages, and registers them with
 * the shared help keyword tables the first time the class is touched. The static constructor
 * assigns every field and then calls AddWebKeywords, which pairs each keyword with a web topic
 * name. It then calls Register, which pairs keywords with integers, but only when the shell's
 * IdeType is VS. Because all of this happens in the static constructor, both tables are filled at
 * most once per application domain, before any caller can read a keyword.
 */
using System.Collections;

namespace Devart.DbForge
{
	/// <summary>
	/// It is sealed, has a private constructor and holds only static members, so it is used purely
	/// through its fields, and reading any of them is what triggers registration.
	/// </summary>
	public sealed class HelpKeywords
	{
		/// <summary>
		/// Every keyword literal below starts with this same text, written out in each one.
		/// </summary>
		private const string OraclePrefix = "Devart.DbForge.Oracle.";

		/// <summary>
		/// Being static readonly and assigned in the static constructor, reading any keyword forces
		/// that constructor to run first, and with it both registrations; a const would be copied
		/// into callers and would not trigger it.
		/// </summary>
		public static readonly string ConnectionEditor;

		public static readonly string ConnectionEditorDirectMode;

		public static readonly string ConnectionEditorGeneral;

		public static readonly string ConnectionEditorAdvanced;

		public static readonly string ConnectionPrompt;

		public static readonly string ParametersEditor;

		public static readonly string AssignPlanTable;

		/// <summary>
		/// The Export fields cover both directions of one export/import wizard: Exp marks an export
		/// page and Imp an import page, and all their values share the .Export. segment, so
		/// ExportImpStart holds the prefix followed by Export.ImportStart.
		/// </summary>
		public static readonly string ExportExpStart;

		public static readonly string ExportImpStart;

		public static readonly string ExportExpUsers;

		/// <summary>
		/// The value ends in ImportSelectUsers, while ExportImpUser below maps to ImportUsers; the
		/// table keys come from these strings, not from the field names.
		/// </summary>
		public static readonly string ExportImpUsers;

		public static readonly string ExportExpOptions;

		public static readonly string ExportImpOptions;

		public static readonly string ExportImpFull;

		public static readonly string ExportExpTablespaces;

		public static readonly string ExportExpTable;

		public static readonly string ExportImpTablespaces;

		public static readonly string ExportExpFinish;

		public static readonly string ExportImpFinish;

		public static readonly string ExportExpUseFile;

		public static readonly string ExportImpUseFile;

		/// <summary>
		/// The value uses the plural ImportTables, which keeps it distinct from
		/// ExportImpTableSelect's ImportTableSelect.
		/// </summary>
		public static readonly string ExportImpTable;

		public static readonly string ExportImpTableSelect;

		public static readonly string ExportImpUser;

		public static readonly string ExportExpProcess;

		public static readonly string ExportImpProcess;

		public static readonly string ExportAdditionalQuery;

		public static readonly string EventMonitor;

		public static readonly string SessionManager;

		public static readonly string SecurityManager;

		public static readonly string RebuildIndexForm;

		public static readonly string EnableConstraintForm;

		public static readonly string DisableConstraintForm;

		public static readonly string EnableTriggerForm;

		public static readonly string DisableTriggerForm;

		public static readonly string SchemaExportConnectionPage;

		public static readonly string SchemaExportObjectsPage;

		public static readonly string SchemaExportOptionsPage;

		public static readonly string SchemaExportErrorsPage;

		public static readonly string SchemaExportProgressPage;

		public static readonly string SchemaExportFinishPage;

		public static readonly string SchemaImportFinishPage;

		public static readonly string SchemaImportFilePage;

		public static readonly string SchemaImportProgressPage;

		public static readonly string SqlProfiler;

		/// <summary>
		/// The value ends in ProjectOptionsPage directly after the prefix, so it does not mirror
		/// the field name.
		/// </summary>
		public static readonly string OracleProjectOptionsPage;

		/// <summary>
		/// The runtime runs this once per application domain, before the first read of any field,
		/// so the tables below are filled a single time even if many threads touch the class.
		/// </summary>
		static HelpKeywords()
		{
			// All assignments must come before AddWebKeywords and Register, because both use these
			// values as table keys. If the assignments ran later, the keys would be null,
			// Dictionary and Hashtable would throw ArgumentNullException, and every later access
			// to the class would fail with TypeInitializationException.
			ConnectionEditor = "Devart.DbForge.Oracle.ConnectionEditor";
			ConnectionEditorDirectMode = "Devart.DbForge.Oracle.ConnectionEditorDirectMode";
			ConnectionEditorGeneral = "Devart.DbForge.Oracle.ConnectionEditorGeneral";
			ConnectionEditorAdvanced = "Devart.DbForge.Oracle.ConnectionEditorAdvanced";
			ConnectionPrompt = "Devart.DbForge.Oracle.ConnectionPrompt";
			ParametersEditor = "Devart.DbForge.Oracle.ParametersEditor";
			AssignPlanTable = "Devart.DbForge.Oracle.AssignPlanTable";
			ExportExpStart = "Devart.DbForge.Oracle.Export.ExportStart";
			ExportImpStart = "Devart.DbForge.Oracle.Export.ImportStart";
			ExportExpUsers = "Devart.DbForge.Oracle.Export.ExportUsers";
			ExportImpUsers = "Devart.DbForge.Oracle.Export.ImportSelectUsers";
			ExportExpOptions = "Devart.DbForge.Oracle.Export.ExportOptions";
			ExportImpOptions = "Devart.DbForge.Oracle.Export.ImportOptions";
			ExportImpFull = "Devart.DbForge.Oracle.Export.ImportFull";
			ExportExpTablespaces = "Devart.DbForge.Oracle.Export.ExportTablespaces";
			ExportExpTable = "Devart.DbForge.Oracle.Export.ExportTable";
			ExportImpTablespaces = "Devart.DbForge.Oracle.Export.ImportTablespaces";
			ExportExpFinish = "Devart.DbForge.Oracle.Export.ExportFinish";
			ExportImpFinish = "Devart.DbForge.Oracle.Export.ImportFinish";
			ExportExpUseFile = "Devart.DbForge.Oracle.Export.ExportUseFile";
			ExportImpUseFile = "Devart.DbForge.Oracle.Export.ImportUseFile";
			ExportImpTable = "Devart.DbForge.Oracle.Export.ImportTables";
			ExportImpTableSelect = "Devart.DbForge.Oracle.Export.ImportTableSelect";
			ExportImpUser = "Devart.DbForge.Oracle.Export.ImportUsers";
			ExportExpProcess = "Devart.DbForge.Oracle.Export.ExportProcess";
			ExportImpProcess = "Devart.DbForge.Oracle.Export.ImportProcess";
			ExportAdditionalQuery = "Devart.DbForge.Oracle.Export.AdditionalQuery";
			EventMonitor = "Devart.DbForge.Oracle.EventMonitor";
			SessionManager = "Devart.DbForge.Oracle.SessionManager";
			SecurityManager = "Devart.DbForge.Oracle.SecurityManager";
			RebuildIndexForm = "Devart.DbForge.Oracle.RebuildIndexForm";
			EnableConstraintForm = "Devart.DbForge.Oracle.EnableConstraintForm";
			DisableConstraintForm = "Devart.DbForge.Oracle.DisableConstraintForm";
			EnableTriggerForm = "Devart.DbForge.Oracle.EnableTriggerForm";
			DisableTriggerForm = "Devart.DbForge.Oracle.DisableTriggerForm";
			SchemaExportConnectionPage = "Devart.DbForge.Oracle.SchemaExportConnectionPage";
			SchemaExportObjectsPage = "Devart.DbForge.Oracle.SchemaExportObjectsPage";
			SchemaExportOptionsPage = "Devart.DbForge.Oracle.SchemaExportOptionsPage";
			SchemaExportErrorsPage = "Devart.DbForge.Oracle.SchemaExportErrorsPage";
			SchemaExportProgressPage = "Devart.DbForge.Oracle.SchemaExportProgressPage";
			SchemaExportFinishPage = "Devart.DbForge.Oracle.SchemaExportFinishPage";
			SchemaImportFinishPage = "Devart.DbForge.Oracle.SchemaImportFinishPage";
			SchemaImportFilePage = "Devart.DbForge.Oracle.SchemaImportFilePage";
			SchemaImportProgressPage = "Devart.DbForge.Oracle.SchemaImportProgressPage";
			SqlProfiler = "Devart.DbForge.Oracle.SqlProfiler";
			OracleProjectOptionsPage = "Devart.DbForge.Oracle.ProjectOptionsPage";
			// The web table is added in every IDE type, and it runs before Register, so Register's
			// early return cannot skip it.
			AddWebKeywords();
			Register();
		}

		/// <summary>
		/// This blocks instances, since the type holds no instance state.
		/// </summary>
		private HelpKeywords()
		{
		}

		/// <summary>
		/// Pairs each keyword with a web topic name, for example ConnectionEditor's string with
		/// Connection_Manager_Dialog_Box. Every field appears here, ExportAdditionalQuery included.
		/// The collection initializer calls Add per entry, so a repeated keyword string would throw
		/// ArgumentException inside the static constructor.
		/// </summary>
		private static void AddWebKeywords()
		{
			Devart.Shell.Common.CommonHelpKeywords.AddWebKeywordTable(new System.Collections.Generic.Dictionary<string, string>
			{
				{
					ConnectionEditor,
					"Connection_Manager_Dialog_Box"
				},
				{
					ConnectionEditorDirectMode,
					"Direct_Connection"
				},
				{
					ConnectionEditorGeneral,
					"General_Database_Connection_Properties_Dialog_Box"
				},
				{
					ConnectionEditorAdvanced,
					"Advanced_Database_Connection_Properties_Dialog_Box"
				},
				{
					ConnectionPrompt,
					"Connect_to_Oracle_Server_Dialog_Box"
				},
				{
					ParametersEditor,
					"Edit_Parameters_Dialog_Box"
				},
				{
					AssignPlanTable,
					"Assign_Plan_Table_Dialog_Box"
				},
				{
					ExportExpStart,
					"Export_Mode_Export_Utility_Wizard"
				},
				{
					ExportImpStart,
					"Import_Mode_Import_Utility_Wizard"
				},
				{
					ExportExpUsers,
					"Export_Users_Export_Utility_Wizard"
				},
				{
					ExportImpUsers,
					"Select_Users_Import_Utility_Wizard"
				},
				{
					ExportExpOptions,
					"Export_Objects_and_Settings_Export_Utility_Wizard"
				},
				{
					ExportImpOptions,
					"Import_Options_Import_Utility_Wizard"
				},
				{
					ExportImpFull,
					"Import_Whole_File_Import_Utility_Wizard"
				},
				{
					ExportExpTablespaces,
					"Export_Tablespaces_Export_Utility_Wizard"
				},
				{
					ExportExpTable,
					"Export_Tables_Export_Utility_Wizard"
				},
				{
					ExportImpTablespaces,
					"Import_Tablespaces_Import_Utility_Wizard"
				},
				{
					ExportExpFinish,
					"Export Complete, Export Utility Wizard"
				},
				{
					ExportImpFinish,
					"Import_Complete_Import_Utility_Wizard"
				},
				{
					ExportExpUseFile,
					"File_Paths_Export_Utility_Wizard"
				},
				{
					ExportImpUseFile,
					"File_Paths_Import_Utility_Wizard"
				},
				{
					ExportImpTable,
					"Import_Tables_Import_Utility_Wizard"
				},
				{
					ExportImpTableSelect,
					"Select_Tables_Import_Utility_Wizard"
				},
				{
					ExportImpUser,
					"Import_Users_Import_Utility_Wizard"
				},
				{
					ExportExpProcess,
					"Export_Process_Export_Utility_Wizard"
				},
				{
					ExportImpProcess,
					"Import_Process_Import_Utility_Wizard"
				},
				{
					ExportAdditionalQuery,
					"Additional_Query_Export_Utility_Wizard"
				},
				{
					EventMonitor,
					"Event_Monitor_Window"
				},
				{
					SessionManager,
					"Session_Manager"
				},
				{
					SecurityManager,
					"Security_Manager_Window"
				},
				{
					RebuildIndexForm,
					"Rebuild_Indexes_Dialog_Box"
				},
				{
					EnableConstraintForm,
					"Enable_Constraints_Dialog_Box"
				},
				{
					DisableConstraintForm,
					"Disable_Constraints_Dialog_Box"
				},
				{
					EnableTriggerForm,
					"Enable_Triggers_Dialog_Box"
				},
				{
					DisableTriggerForm,
					"Disable_Triggers_Dialog_Box"
				},
				{
					SchemaExportConnectionPage,
					"General_Schema_Export_Wizard"
				},
				{
					SchemaExportObjectsPage,
					"Export_Content_Schema_Export_Wizard"
				},
				{
					SchemaExportOptionsPage,
					"Options_Schema_Export_Wizard"
				},
				{
					SchemaExportErrorsPage,
					"Errors_handling_Schema_Export_Wizard"
				},
				{
					SchemaExportProgressPage,
					"Export_Progress_Schema_Export_Wizard"
				},
				{
					SchemaExportFinishPage,
					"Finish_Schema_Export_Wizard"
				},
				{
					SchemaImportFinishPage,
					"Operation_Complete_Schema_Import_Wizard"
				},
				{
					SchemaImportFilePage,
					"Schema_Script_File_Schema_Import_Wizard"
				},
				{
					SchemaImportProgressPage,
					"Import_Progress_Schema_Import_Wizard"
				},
				{
					SqlProfiler,
					"Profiler_View"
				},
				{
					OracleProjectOptionsPage,
					"Project_Options_New_Database_Project_Wizard"
				}
			});
		}

		/// <summary>
		/// Pairs keywords with integers in a non-generic Hashtable, with the ints boxed as object
		/// values. Each field except ExportAdditionalQuery has an entry here, so that keyword gets
		/// only its web topic. Entries are listed in a different order from the fields, which a
		/// hash table ignores.
		/// </summary>
		private static void Register()
		{
			// ServiceManager.Shell is read during static construction, so it must already be set
			// whenever HelpKeywords is first touched; a null there surfaces as
			// TypeInitializationException.
			if (Devart.Shell.ServiceManager.Shell.IdeType != Devart.Shell.IdeType.VS)
			{
				// In any other IDE type the integer table stays unregistered; the web table was
				// already added.
				return;
			}
			// As with the dictionary, Add runs per entry, so a duplicated key throws
			// ArgumentException; the integers themselves are passed on without checks here.
			Devart.Shell.Common.CommonHelpKeywords.AddKeywordTable(new Hashtable
			{
				{
					ConnectionEditor,
					423
				},
				{
					ConnectionEditorDirectMode,
					122
				},
				{
					ConnectionEditorGeneral,
					146
				},
				{
					ConnectionEditorAdvanced,
					147
				},
				{
					ConnectionPrompt,
					103
				},
				{
					ParametersEditor,
					66
				},
				{
					AssignPlanTable,
					145
				},
				{
					EventMonitor,
					260
				},
				{
					SessionManager,
					261
				},
				{
					SecurityManager,
					276
				},
				{
					RebuildIndexForm,
					141
				},
				{
					EnableConstraintForm,
					101
				},
				{
					DisableConstraintForm,
					102
				},
				{
					EnableTriggerForm,
					150
				},
				{
					DisableTriggerForm,
					153
				},
				{
					SchemaExportFinishPage,
					155
				},
				{
					SchemaExportProgressPage,
					154
				},
				{
					SchemaExportConnectionPage,
					151
				},
				{
					SchemaExportObjectsPage,
					180
				},
				{
					SchemaExportOptionsPage,
					321
				},
				{
					SchemaExportErrorsPage,
					152
				},
				{
					SchemaImportFinishPage,
					216
				},
				{
					SchemaImportFilePage,
					156
				},
				{
					SchemaImportProgressPage,
					157
				},
				{
					ExportExpStart,
					186
				},
				{
					ExportImpStart,
					194
				},
				{
					ExportExpUsers,
					188
				},
				{
					ExportImpUsers,
					205
				},
				{
					ExportExpOptions,
					189
				},
				{
					ExportImpOptions,
					201
				},
				{
					ExportImpFull,
					198
				},
				{
					ExportExpTablespaces,
					191
				},
				{
					ExportExpTable,
					187
				},
				{
					ExportImpTablespaces,
					199
				},
				{
					ExportExpFinish,
					193
				},
				{
					ExportImpFinish,
					204
				},
				{
					ExportExpUseFile,
					190
				},
				{
					ExportImpUseFile,
					202
				},
				{
					ExportImpTable,
					195
				},
				{
					ExportImpTableSelect,
					196
				},
				{
					ExportImpUser,
					197
				},
				{
					ExportExpProcess,
					192
				},
				{
					ExportImpProcess,
					203
				},
				{
					SqlProfiler,
					541
				},
				{
					OracleProjectOptionsPage,
					373
				}
			});
		}
	}
}
