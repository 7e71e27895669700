/*
 * Drives a database project from the command line. It resolves the project wizard from the
 * container and, when the project file is absent, uses the wizard to create the project from a
 * schema read through the server-script connection. It then reopens the file, lists the project's
 * property pages, copies its configuration and builds it, and compiles it twice through the
 * project node's menu. Main fixes the order: the wizard must finish before the project is resolved
 * from its path, and the connection is set between the two menu listings. Compile blocks by
 * polling the menu, so each compile ends before the next step.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.DbForge;
using Devart.DbForge.DbObjects;
using Devart.DbForge.Oracle;
using Devart.DbForge.Projects;
using Devart.DbForge.Wizards;
using Devart.Shell;

namespace Example
{
	/// <summary>
	/// Does the shell's part: Example PROJECT_FILE SERVER_SCRIPT SCHEMA [IMPORT_SCHEMA]
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Returns 2 when there are too few arguments and 0 otherwise; a failed build or compile
		/// does not change the exit code.
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Example PROJECT_FILE SERVER_SCRIPT SCHEMA [IMPORT_SCHEMA]");
				return 2;
			}
			IocContainer container = StandInShell.Start();
			new IocModuleRegistration().Register(container);
			// The cast throws InvalidCastException unless the registration named "ProjectWizard"
			// yields a ProjectWizard.
			ProjectWizard wizard = (ProjectWizard)container.ResolveNamed<IWizard>("ProjectWizard");
			Console.WriteLine("ProjectWizard: " + wizard.GetType().FullName);
			Console.WriteLine("Options page help topic: " + wizard.OptionsPageHelpTopic);
			// The numeric help id is printed only when the shell reports the VS IDE type.
			if (ServiceManager.Shell.IdeType == IdeType.VS)
				Console.WriteLine("Options page help id: " + wizard.OptionsPageHelpId);
			// args[2] is both the OracleServer's default schema and the connection's schema; this
			// one connection serves the wizard's import and, later, the opened project.
			DataConnection connection = new DataConnection(new OracleConnectionSupport(new OracleServer(args[1], args[2]), args[2]));

			// The wizard runs only when the project file does not exist, so a second run with the
			// same path skips creation and reopens the file; a missing IMPORT_SCHEMA becomes an
			// empty string.
			if (!File.Exists(args[0]))
				RunWizard(wizard, connection, args[0], args.Length > 3 ? args[3].ToUpperInvariant() : "");
			// The project is resolved from its path in both cases, whether the wizard has just
			// created it or it already existed.
			ProjectHierarchy project = (ProjectHierarchy)container.Resolve<IProject>(args[0], false);
			Console.WriteLine("Opened " + project.GetType().Name + " " + project.ProjectPath);
			OpenPropertyPages(project);
			Configure(project);
			PrintMenu(project);
			// The menu is listed once before and once after the connection is set, so the two
			// listings show which commands change with a connection.
			project.Connection = connection;
			PrintMenu(project);
			// Compile returns only after Cancel Compile has left the menu, so the debug compile
			// starts after the plain one has ended.
			Compile(project, "CompileObject");
			Compile(project, "CompileObjectDebug");
			return 0;
		}

		/// <summary>
		/// Only pages that the project's OnDocumentLoad registers on the document are listed; if it
		/// registers none, nothing is printed.
		/// </summary>
		static void OpenPropertyPages(ProjectHierarchy project)
		{
			ProjectDocument document = new ProjectDocument(project);
			project.OnDocumentLoad(document);
			foreach (ProjectBuildPropertyPage page in document.Pages)
			{
				Console.WriteLine("Property page " + page.Name + " (" + page.Text + "):");
				foreach (Control control in page.Controls)
					Console.WriteLine("  " + control.Name + (control.Enabled ? " enabled" : " disabled"));
			}
		}

		static void Configure(ProjectHierarchy project)
		{
			ProjectConfiguration active = project.Configurations.ActiveConfiguration;
			// The copy is named Release and is built from active, but Build below is still called
			// on active itself.
			ProjectConfiguration copy = project.Configurations.AddConfiguration("Release", active);
			foreach (ProjectConfiguration configuration in new[] { active, copy })
			{
				PrintConfiguration(configuration);
				Console.WriteLine("  server version number " + configuration.ServerVersionNumber);
			}
			// IServerInformation is an interface, so != compares references: this prints True only
			// when the copy holds its own object rather than the active configuration's.
			Console.WriteLine("Server information of the copy is a clone: " + (copy.ServerInformation != active.ServerInformation));
			foreach (ProjectUpdateOperation operation in Enum.GetValues(typeof(ProjectUpdateOperation)))
			{
				// Reset on each pass because SupportsOperation may set it through ref.
				bool synchronous = false;
				Console.WriteLine(operation + (active.SupportsOperation(operation, ref synchronous) ? " supported" : " not supported"));
			}
			ProjectUpdateResult result = active.Build(ProjectUpdateSettings.ExecuteInParallel | ProjectUpdateSettings.OutputMessages | ProjectUpdateSettings.PrintStatementsOnDeploy);
			// The settings print as a flags list, e.g. the three flags asked for give
			// "ExecuteInParallel, OutputMessages, PrintStatementsOnDeploy"; a zero value prints
			// "none".
			Console.WriteLine("Build " + (result.Succeeded ? "succeeded" : "failed") + " with settings: " + (result.Settings == 0 ? "none" : result.Settings.ToString()));
			Console.WriteLine(result.Output);
		}

		/// <summary>
		/// ImportConnection and ImportDatabase must be set before Finish, which reads them.
		/// Everything printed afterwards is state that Finish left on the wizard.
		/// </summary>
		static void RunWizard(ProjectWizard wizard, DataConnection connection, string projectFile, string importSchema)
		{
			wizard.ImportConnection = connection;
			wizard.ImportDatabase = importSchema;
			wizard.Finish(projectFile);
			Console.WriteLine("Import page schema label: " + wizard.ImportPage.DatabaseDestinationControl.SchemaLabelText);
			Console.WriteLine("Structure:");
			foreach (var node in wizard.ListedNodes)
				Console.WriteLine((node.Parent == null ? "  " : "    ") + node.Object + (node.IsAlwaysLeaf ? " (leaf)" : ""));
			Console.WriteLine("Created " + wizard.Project.GetType().Name + " " + wizard.Project.ProjectPath + ":");
			foreach (ProjectFile file in wizard.Project.Configurations.ActiveConfiguration.BuildOrder.Items)
				Console.WriteLine("  " + file.Path);
			PrintConfiguration(wizard.Project.Configurations.ActiveConfiguration);
		}

		static void PrintMenu(ProjectHierarchy project)
		{
			Console.WriteLine("Project node menu" + (project.Connection == null ? " without a connection:" : ":"));
			// The cast requires ServiceManager.CommandBars to be a PopupService, which also has
			// the GetMenu used here.
			foreach (Command command in ((PopupService)ServiceManager.CommandBars).GetMenu(project.ProjectNode))
				Console.WriteLine("  " + command.Name + (command.Visible ? " visible" : " hidden") + (command.Enabled ? ", enabled" : ", disabled"));
		}

		/// <summary>
		/// Invokes the command and waits until the menu no longer offers Cancel Compile.
		/// </summary>
		static void Compile(ProjectHierarchy project, string command)
		{
			PopupService popup = (PopupService)ServiceManager.CommandBars;
			Console.WriteLine("Invoking " + command);
			popup.Invoke(project.ProjectNode, command);
			// Polls every 10 ms and stops once no visible ProjectCancelCompile entry remains. A
			// compile that has already finished, or never shows the entry, ends the wait at the
			// first check.
			while (popup.GetMenu(project.ProjectNode).Any(c => c.Name == "ProjectCancelCompile" && c.Visible))
				Thread.Sleep(10);
		}

		static void PrintConfiguration(ProjectConfiguration configuration)
		{
			Console.WriteLine("Configuration " + configuration.Name + ": server version " + configuration.ServerVersion + ", target schema " + configuration.TargetDatabaseName);
		}
	}
}
