/*
 * Runs the module's jobs against one static container, which StandInShell.Start and the module's
 * registration fill once per application domain. Connect writes a script that a server object
 * reads for one schema. OpenProject writes a project file whose lines are the server version, the
 * target schema and the script names. The compile checks invoke the project node's context menu
 * through PopupService and read ShellLog.Lines. ShellLog, ServiceManager and the error list are
 * static and shared by every check, so parallel runs are switched off for the assembly and each
 * compile clears the log first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.DbForge;
using Devart.DbForge.DbObjects;
using Devart.DbForge.DeclarationRepository;
using Devart.DbForge.Oracle;
using Devart.DbForge.Projects;
using Devart.DbForge.Projects.Oracle;
using Devart.DbForge.Wizards;
using Devart.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each job through the module as the stand-in shell loads it: one shell and one registration a process.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// The initializer runs once per application domain. A domain made with
		/// AppDomain.CreateDomain runs Start again, with its own ServiceManager.
		/// </summary>
		static readonly IocContainer container = Start();

		static IocContainer Start()
		{
			IocContainer started = StandInShell.Start();
			// The module registers into the container that Start returned, which
			// ServiceManager.GetContainer also gives for the provider, so both sides resolve the
			// same registrations.
			new IocModuleRegistration().Register(started);
			return started;
		}

		/// <summary>
		/// Holds a package and its body, an object type and its body, all in hr, then a table in
		/// scott. Each PL/SQL unit ends with a slash line. Importing hr is expected to yield four
		/// files, and importing SCOTT only DEPT.
		/// </summary>
		const string Script = "CREATE OR REPLACE PACKAGE hr.pay AS\n  PROCEDURE raise;\nEND;\n/\nCREATE OR REPLACE PACKAGE BODY hr.pay AS\n  PROCEDURE raise IS BEGIN NULL; END;\nEND;\n/\n"
			+ "CREATE TYPE hr.address AS OBJECT (street VARCHAR2(10));\n/\nCREATE TYPE BODY hr.address AS\nEND;\n/\nCREATE TABLE scott.dept (id NUMBER);\n";

		static string NewFolder()
		{
			// A GUID name keeps every call's files apart; the folders are never deleted.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		}

		static DataConnection Connect(string script, string schema)
		{
			string path = Path.Combine(NewFolder(), "server.sql");
			File.WriteAllText(path, script);
			// The server gets the path of the written script and the connecting schema. The same
			// schema name goes to the connection support.
			return new DataConnection(new OracleConnectionSupport(new OracleServer(path, schema), schema));
		}

		/// <summary>
		/// An empty importSchema imports the connection's own schema: importing "" with an hr
		/// connection is expected to give target HR.
		/// </summary>
		static ProjectWizard RunWizard(DataConnection connection, string importSchema)
		{
			ProjectWizard wizard = (ProjectWizard)container.ResolveNamed<IWizard>("ProjectWizard");
			wizard.ImportConnection = connection;
			wizard.ImportDatabase = importSchema;
			wizard.Finish(Path.Combine(NewFolder(), "p.orap"));
			return wizard;
		}

		[Fact]
		public void RegisterGivesTheWizardByNameAndTheProjectType()
		{
			Assert.IsType<OracleProjectWizard>(container.ResolveNamed<IWizard>("ProjectWizard"));
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".orap");
			// Arguments go to the constructor, with the container placed in front when the first
			// parameter is IIocContainer. Here the file does not exist, while OpenProject passes
			// false for a file it has written.
			Assert.IsType<OracleProjectHierarchy>(container.Resolve<IProject>(path, true));
		}

		[Fact]
		public void WizardImportsTheOwnSchemaIntoTypeFolders()
		{
			ProjectWizard wizard = RunWizard(Connect(Script, "hr"), "");
			string folder = Path.GetDirectoryName(wizard.Project.ProjectPath);
			string types = Path.Combine(folder, "User Types", "Object Types");
			// Files are expected as NAME.Kind.sql in uppercase, under one folder per object kind.
			// Packages come before User Types/Object Types, and each specification comes before
			// its body. SCOTT.DEPT is absent because it lies outside the imported schema.
			Assert.Equal(new[] { Path.Combine(folder, "Packages", "PAY.Package.sql"), Path.Combine(folder, "Packages", "PAY.PackageBody.sql"), Path.Combine(types, "ADDRESS.ObjectType.sql"), Path.Combine(types, "ADDRESS.TypeBody.sql") },
				wizard.Project.Configurations.ActiveConfiguration.BuildOrder.Items.Select(f => f.Path));
			Assert.DoesNotContain(wizard.ListedNodes, n => n.Object is DbObjectCollection && ((DbObjectCollection)n.Object).ItemType == "XmlSchema");
			Assert.All(wizard.ListedNodes.Where(n => n.Object is DbObject), n => Assert.True(n.IsAlwaysLeaf));
			Assert.Equal("HR", wizard.Project.Configurations.ActiveConfiguration.TargetDatabaseName);
			Assert.Equal(OracleServer.Version, wizard.Project.Configurations.ActiveConfiguration.ServerVersion);
			Assert.Equal("Schema:", wizard.ImportPage.DatabaseDestinationControl.SchemaLabelText);
		}

		[Fact]
		public void WizardImportingAnotherSchemaListsOnlyItsObjects()
		{
			// Connects as hr but imports SCOTT, so exactly one object node is listed. The target
			// name is expected in the case given.
			ProjectWizard wizard = RunWizard(Connect(Script, "hr"), "SCOTT");
			DbObject dept = (DbObject)wizard.ListedNodes.Single(n => n.Object is DbObject).Object;
			Assert.Equal("SCOTT.DEPT", dept.Schema + "." + dept.Name);
			Assert.Equal("SCOTT", wizard.Project.Configurations.ActiveConfiguration.TargetDatabaseName);
		}

		static ProjectHierarchy OpenProject(string targetSchema, params string[] scripts)
		{
			string folder = NewFolder();
			for (int i = 0; i < scripts.Length; i++)
				File.WriteAllText(Path.Combine(folder, i + ".sql"), scripts[i]);
			string path = Path.Combine(folder, "p.orap");
			// For OpenProject("HR", "CREATE TABLE t ...") the project file's lines are the server
			// version, HR and 0.sql. Script names follow argument order, which sets the build
			// order.
			File.WriteAllLines(path, new[] { OracleServer.Version, targetSchema }.Concat(scripts.Select((s, i) => i + ".sql")));
			return (ProjectHierarchy)container.Resolve<IProject>(path, false);
		}

		[Fact]
		public void OpenedProjectHasItsBuildPageConfigurationsAndBuild()
		{
			ProjectHierarchy project = OpenProject("HR", "CREATE TABLE t (id NUMBER);");
			ProjectDocument document = new ProjectDocument(project);
			project.OnDocumentLoad(document);
			// The single page's controls are all expected to be disabled.
			Assert.All(document.Pages.Single().Controls.Cast<Control>(), c => Assert.False(c.Enabled));

			ProjectConfiguration active = project.Configurations.ActiveConfiguration;
			ProjectConfiguration copy = project.Configurations.AddConfiguration("Release", active);
			// The copy needs its own server information object, so that changing one configuration
			// cannot alter the other.
			Assert.NotSame(active.ServerInformation, copy.ServerInformation);
			Assert.Equal(1903, copy.ServerVersionNumber);
			bool synchronous = false;
			Assert.False(active.SupportsOperation(ProjectUpdateOperation.Clean, ref synchronous));
			Assert.True(active.SupportsOperation(ProjectUpdateOperation.Build, ref synchronous));

			// Three flags go in, but the result's Settings is expected to be 0.
			ProjectUpdateResult result = active.Build(ProjectUpdateSettings.ExecuteInParallel | ProjectUpdateSettings.OutputMessages | ProjectUpdateSettings.PrintStatementsOnDeploy);
			Assert.Equal(0, (int)result.Settings);
			// The header is followed by a build-time line that is not matched. Only the end is
			// checked: the server version, then the script text and Environment.NewLine.
			string header = "-- Stand-in IDE shell, Version " + typeof(ProductInfo).Assembly.GetName().Version + "\n-- Support: support@localhost\n-- Built: ";
			Assert.StartsWith(header, result.Output);
			Assert.EndsWith("\n-- Server version: " + OracleServer.Version + "\nCREATE TABLE t (id NUMBER);" + Environment.NewLine, result.Output);
		}

		[Fact]
		public void BuildAllowsAnEmptyTargetSchema()
		{
			// No scripts and an empty target schema must still build.
			Assert.True(OpenProject("").Configurations.ActiveConfiguration.Build(0).Succeeded);
		}

		/// <summary>
		/// The names are unqualified. The compile statements are expected to take the HR prefix
		/// from the project's target schema.
		/// </summary>
		static readonly string[] CompileScripts = { "CREATE PACKAGE pay AS\n  PROCEDURE raise;\nEND;", "CREATE PACKAGE BODY pay AS\n  PROCEDURE raise IS BEGIN NULL; END;\nEND;",
			"CREATE PROCEDURE fire IS BEGIN NULL; END;", "CREATE VIEW v AS SELECT 1 x FROM dual;", "CREATE TRIGGER trg BEFORE INSERT ON t BEGIN NULL; END;", "CREATE PROCEDURE ghost IS BEGIN NULL; END;" };

		static PopupService Popup { get { return (PopupService)ServiceManager.CommandBars; } }

		/// <summary>
		/// The six scripts, a missing file and the third script again before the last; the server lacks the last.
		/// </summary>
		static ProjectHierarchy OpenCompileProject()
		{
			ProjectHierarchy project = OpenProject("HR", CompileScripts);
			List<ProjectFile> buildOrder = project.Configurations.ActiveConfiguration.BuildOrder.Items;
			// Starting from indices 0..5, this insert gives [0,1,2,3,4,missing,5]. The next one
			// gives [0,1,2,3,4,missing,2,5], so ghost stays last behind a missing file and a
			// repeated fire.
			buildOrder.Insert(5, new ProjectFile(buildOrder[2].Path + ".missing"));
			buildOrder.Insert(6, buildOrder[2]);
			// Only the first five scripts reach the server, so GHOST is missing there.
			project.Connection = Connect(string.Join("\n", CompileScripts.Take(5)), "hr");
			return project;
		}

		static void WaitForCompile(ProjectHierarchy project)
		{
			// Waits up to ten seconds. The cast reads IsCompiling, and the assertion fails if the
			// compile has not finished by then.
			Assert.True(SpinWait.SpinUntil(() => !((OracleProjectHierarchy)project).IsCompiling, 10000));
		}

		static IEnumerable<string> Compile(ProjectHierarchy project, string command)
		{
			ShellLog.Lines.Clear();
			// Invoke returns true only when the command is enabled for the node after its Update
			// ran.
			Assert.True(Popup.Invoke(project.ProjectNode, command));
			WaitForCompile(project);
			// Copies the log, so later writes don't change the returned sequence.
			return ShellLog.Lines.ToList();
		}

		static IEnumerable<string> VisibleCommands(ProjectHierarchy project)
		{
			// GetMenu runs every command's Update for the node first, so Visible reflects the
			// project's current state. Names come in Order sequence.
			return Popup.GetMenu(project.ProjectNode).Where(c => c.Visible).Select(c => c.Name);
		}

		[Fact]
		public void CompileAltersTheBuildOrdersObjectsAndListsTheOneTheServerLacks()
		{
			ProjectHierarchy project = OpenCompileProject();
			// {0} takes "" or " DEBUG", for example "PACKAGE HR.PAY COMPILE DEBUG SPECIFICATION".
			string[] statements = { "PACKAGE HR.PAY COMPILE{0} SPECIFICATION", "PACKAGE HR.PAY COMPILE{0} BODY", "PROCEDURE HR.FIRE COMPILE{0}", "VIEW HR.V COMPILE{0}", "TRIGGER HR.TRG COMPILE{0}", "PROCEDURE HR.GHOST COMPILE{0}" };
			IEnumerable<string> log = Compile(project, "CompileObject");
			// Expects one ALTER per distinct object in build order. The repeated fire runs once
			// and the missing file gives none.
			Assert.Equal(statements.Select(s => "SQL> ALTER " + string.Format(s, "")), log.Where(l => l.StartsWith("SQL> ")));
			// The error list is shared by all checks, so only errors whose provider is this
			// project are counted.
			Error error = ServiceManager.ErrorList.Errors.Single(e => e.Provider == project);
			Assert.Equal("ORA-04043: object HR.GHOST does not exist", error.Description);
			Assert.Equal("HR.GHOST", error.Value.ToString());
			Assert.Contains("Error List window activated", log);
			Assert.DoesNotContain("Output window shown", log);
			project.NavigateToError(error);
			Assert.DoesNotContain(ShellLog.Lines, l => l.StartsWith("Navigated"));

			log = Compile(project, "CompileObjectDebug");
			// The debug compile is expected to skip the view. The project must still have exactly
			// one error after the second run.
			Assert.Equal(statements.Where(s => !s.StartsWith("VIEW")).Select(s => "SQL> ALTER " + string.Format(s, " DEBUG")), log.Where(l => l.StartsWith("SQL> ")));
			Assert.Single(ServiceManager.ErrorList.Errors, e => e.Provider == project);

			// A repository with no result for the project's declarations leaves nothing to alter.
			object repository = ServiceManager.GetService(typeof(IDeclarationRepository));
			// The service is static and later checks use it, so the finally block puts the
			// previous repository back even when Compile fails.
			ServiceManager.AddService(typeof(IDeclarationRepository), new NoDeclarations());
			try
			{
				log = Compile(project, "CompileObject");
			}
			finally
			{
				ServiceManager.AddService(typeof(IDeclarationRepository), repository);
			}
			Assert.DoesNotContain(log, l => l.StartsWith("SQL> "));
			// With nothing altered, the Output window is expected to be shown.
			Assert.Contains("Output window shown", log);
		}

		class NoDeclarations : IDeclarationRepository
		{
			public Task<IList<IDeclaration>> GetDeclarations(GetAllDeclarationsStrategy strategy, IList<string> files)
			{
				// Gives null instead of a task.
				return null;
			}
		}

		[Fact]
		public void MenuOffersCompileWithAConnectionAndCancelWhileCompiling()
		{
			ProjectHierarchy project = OpenCompileProject();
			DataConnection connection = project.Connection;
			project.Connection = null;
			// Without a connection no command is visible. With one, both compile commands are
			// visible, and a busy update manager hides them again.
			Assert.Empty(VisibleCommands(project));
			project.Connection = connection;
			Assert.Equal(new[] { "CompileObject", "CompileObjectDebug" }, VisibleCommands(project));
			ProjectUpdateManager updates = (ProjectUpdateManager)ServiceManager.GetService(typeof(IProjectUpdateManager));
			updates.IsBusy = true;
			Assert.Empty(VisibleCommands(project));
			updates.IsBusy = false;

			ShellLog.Lines.Clear();
			// The log's lock holds the compile before it runs a statement.
			lock (ShellLog.Lines)
			{
				Assert.True(Popup.Invoke(project.ProjectNode, "CompileObject"));
				// While compiling, only the cancel command is expected to be visible.
				Assert.Equal(new[] { "ProjectCancelCompile" }, VisibleCommands(project));
				Assert.True(Popup.Invoke(project.ProjectNode, "ProjectCancelCompile"));
			}
			WaitForCompile(project);
			// At most one statement is allowed: the one held on the lock may still run once the
			// lock is released.
			Assert.InRange(ShellLog.Lines.Count(l => l.StartsWith("SQL> ")), 0, 1);
			Assert.Contains("Output window shown", ShellLog.Lines);
		}

		[Fact]
		public void OptionsPageHelpHasItsWebTopicAndOnlyInsideVisualStudioItsId()
		{
			ProjectWizard wizard = (ProjectWizard)container.ResolveNamed<IWizard>("ProjectWizard");
			Assert.Equal("Project_Options_New_Database_Project_Wizard", wizard.OptionsPageHelpTopic);
			// With IDE_TYPE not set to VS, the Shell service is Standalone and no help id is
			// expected.
			Assert.Null(wizard.OptionsPageHelpId);
			// The keywords register once a process, so Visual Studio's shell gets a domain of its own.
			AppDomain fresh = AppDomain.CreateDomain("VS", null, AppDomain.CurrentDomain.SetupInformation);
			fresh.DoCallBack(ReadHelpIdInsideVisualStudio);
			// The help id is passed back through the domain's data slot as a boxed value.
			Assert.Equal(373, (int)fresh.GetData("id"));
			AppDomain.Unload(fresh);
		}

		static void ReadHelpIdInsideVisualStudio()
		{
			// Reading container here runs Start in this domain, which adds the Shell service that
			// the next line changes. The wizard is resolved before IdeType is set.
			ProjectWizard wizard = (ProjectWizard)container.ResolveNamed<IWizard>("ProjectWizard");
			ServiceManager.Shell.IdeType = IdeType.VS;
			AppDomain.CurrentDomain.SetData("id", wizard.OptionsPageHelpId);
		}
	}
}
