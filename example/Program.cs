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
		static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Example PROJECT_FILE SERVER_SCRIPT SCHEMA [IMPORT_SCHEMA]");
				return 2;
			}
			IocContainer container = StandInShell.Start();
			new IocModuleRegistration().Register(container);
			ProjectWizard wizard = (ProjectWizard)container.ResolveNamed<IWizard>("ProjectWizard");
			Console.WriteLine("ProjectWizard: " + wizard.GetType().FullName);
			DataConnection connection = new DataConnection(new OracleConnectionSupport(new OracleServer(args[1], args[2]), args[2]));

			if (!File.Exists(args[0]))
				RunWizard(wizard, connection, args[0], args.Length > 3 ? args[3].ToUpperInvariant() : "");
			return 0;
		}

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

		static void PrintConfiguration(ProjectConfiguration configuration)
		{
			Console.WriteLine("Configuration " + configuration.Name + ": server version " + configuration.ServerVersion + ", target schema " + configuration.TargetDatabaseName);
		}
	}
}
