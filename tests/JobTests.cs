using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.DbForge;
using Devart.DbForge.DbObjects;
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
		static readonly IocContainer container = Start();

		static IocContainer Start()
		{
			IocContainer started = StandInShell.Start();
			new IocModuleRegistration().Register(started);
			return started;
		}

		const string Script = "CREATE OR REPLACE PACKAGE hr.pay AS\n  PROCEDURE raise;\nEND;\n/\nCREATE OR REPLACE PACKAGE BODY hr.pay AS\n  PROCEDURE raise IS BEGIN NULL; END;\nEND;\n/\n"
			+ "CREATE TYPE hr.address AS OBJECT (street VARCHAR2(10));\n/\nCREATE TYPE BODY hr.address AS\nEND;\n/\nCREATE TABLE scott.dept (id NUMBER);\n";

		static string NewFolder()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		}

		static DataConnection Connect(string script, string schema)
		{
			string path = Path.Combine(NewFolder(), "server.sql");
			File.WriteAllText(path, script);
			return new DataConnection(new OracleConnectionSupport(new OracleServer(path, schema), schema));
		}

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
			Assert.IsType<OracleProjectHierarchy>(container.Resolve<IProject>(path, true));
		}
	
		[Fact]
		public void WizardImportsTheOwnSchemaIntoTypeFolders()
		{
			ProjectWizard wizard = RunWizard(Connect(Script, "hr"), "");
			string folder = Path.GetDirectoryName(wizard.Project.ProjectPath);
			string types = Path.Combine(folder, "User Types", "Object Types");
			Assert.Equal(new[] { Path.Combine(folder, "Packages", "PAY.Package.sql"), Path.Combine(folder, "Packages", "PAY.PackageBody.sql"), Path.Combine(types, "ADDRESS.ObjectType.sql"), Path.Combine(types, "ADDRESS.TypeBody.sql") },
				wizard.Project.Configurations.ActiveConfiguration.BuildOrder.Items.Select(f => f.Path));
			Assert.DoesNotContain(wizard.ListedNodes, n => n.Object is DbObjectCollection && ((DbObjectCollection)n.Object).ItemType == "XmlSchema");
			Assert.All(wizard.ListedNodes.Where(n => n.Object is DbObject), n => Assert.True(n.IsAlwaysLeaf));
			Assert.Equal("HR", wizard.Project.Configurations.ActiveConfiguration.TargetDatabaseName);
			Assert.Equal("Schema:", wizard.ImportPage.DatabaseDestinationControl.SchemaLabelText);
		}

		[Fact]
		public void WizardImportingAnotherSchemaListsOnlyItsObjects()
		{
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
			File.WriteAllLines(path, new[] { OracleServer.Version, targetSchema }.Concat(scripts.Select((s, i) => i + ".sql")));
			return (ProjectHierarchy)container.Resolve<IProject>(path, false);
		}

		[Fact]
		public void OpenedProjectHasItsBuildPageConfigurationsAndBuild()
		{
			ProjectHierarchy project = OpenProject("HR", "CREATE TABLE t (id NUMBER);");
			ProjectDocument document = new ProjectDocument(project);
			project.OnDocumentLoad(document);
			Assert.All(document.Pages.Single().Controls.Cast<Control>(), c => Assert.False(c.Enabled));

			ProjectConfiguration active = project.Configurations.ActiveConfiguration;
			ProjectConfiguration copy = project.Configurations.AddConfiguration("Release", active);
			Assert.NotSame(active.ServerInformation, copy.ServerInformation);
			Assert.Equal(1903, copy.ServerVersionNumber);
			bool synchronous = false;
			Assert.False(active.SupportsOperation(ProjectUpdateOperation.Clean, ref synchronous));
			Assert.True(active.SupportsOperation(ProjectUpdateOperation.Build, ref synchronous));

			ProjectUpdateResult result = active.Build(ProjectUpdateSettings.ExecuteInParallel | ProjectUpdateSettings.OutputMessages | ProjectUpdateSettings.PrintStatementsOnDeploy);
			Assert.Equal(0, (int)result.Settings);
			string header = "-- Stand-in IDE shell, Version " + typeof(ProductInfo).Assembly.GetName().Version + "\n-- Support: support@localhost\n-- Built: ";
			Assert.StartsWith(header, result.Output);
			Assert.EndsWith("\n-- Server version: " + OracleServer.Version + "\nCREATE TABLE t (id NUMBER);" + Environment.NewLine, result.Output);
		}

		[Fact]
		public void BuildAllowsAnEmptyTargetSchema()
		{
			Assert.True(OpenProject("").Configurations.ActiveConfiguration.Build(0).Succeeded);
		}
	}
}
