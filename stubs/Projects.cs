// Stand-in for the IDE shell's project system: projects, their file, configurations, build, property pages and menus.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.DbForge.Projects
{
	public interface IProjectConfiguration
	{
		bool IsParserSupported { get; }
	}

	public class ProjectFile
	{
		public ProjectFile(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }
		public bool Exists { get { return File.Exists(Path); } }
	}

	public class BuildOrder
	{
		public List<ProjectFile> Items { get; } = new List<ProjectFile>();
		public int Count { get { return Items.Count; } }

		public void Add(string path)
		{
			Items.Add(new ProjectFile(path));
		}
	}

	public abstract class ProjectConfiguration : IProjectConfiguration
	{
		protected ProjectHierarchy project;
		protected string scriptHeader;

		protected ProjectConfiguration(string name, ProjectHierarchy project)
		{
			Name = name;
			this.project = project;
			ServerInformation = ServiceManager.GetService<IDatabaseProviderService>()[project.ProviderId].ServerInformation;
		}

		protected ProjectConfiguration(string name, ProjectConfiguration copyFrom)
		{
			Name = name;
			project = copyFrom.project;
			ServerInformation = copyFrom.ServerInformation;
			ServerVersion = copyFrom.ServerVersion;
			TargetDatabaseName = copyFrom.TargetDatabaseName;
			BuildOrder.Items.AddRange(copyFrom.BuildOrder.Items);
		}

		public string Name { get; private set; }
		public IServerInformation ServerInformation { get; set; }
		public string ServerVersion { get; set; }
		public string TargetDatabaseName { get; set; }
		public BuildOrder BuildOrder { get; } = new BuildOrder();
		public abstract int ServerVersionNumber { get; }
		public abstract bool IsParserSupported { get; }
		protected virtual bool IsEmptyTargetDatabaseAllowed { get { return false; } }

		public virtual bool SupportsOperation(ProjectUpdateOperation operation, ref bool synchronous)
		{
			return true;
		}

		/// <summary>
		/// The build script: scriptHeader, then the text of each build-order file in order.
		/// </summary>
		public virtual ProjectUpdateResult Build(ProjectUpdateSettings settings)
		{
			if (string.IsNullOrEmpty(TargetDatabaseName) && !IsEmptyTargetDatabaseAllowed)
				return new ProjectUpdateResult(false, "The target schema is not set.", settings);
			StringBuilder output = new StringBuilder(scriptHeader);
			foreach (ProjectFile file in BuildOrder.Items.Where(f => f.Exists))
				output.AppendLine(File.ReadAllText(file.Path));
			return new ProjectUpdateResult(true, output.ToString(), settings);
		}
	}

	public abstract class ProjectConfigurationProvider
	{
		protected ProjectConfigurationProvider(ProjectHierarchy project)
		{
			Project = project;
		}

		public ProjectHierarchy Project { get; private set; }
		public ProjectConfiguration ActiveConfiguration { get; private set; }

		/// <summary>
		/// A new configuration, copied from copyFrom unless it is null; the first one made is the active one.
		/// </summary>
		public ProjectConfiguration AddConfiguration(string name, IProjectConfiguration copyFrom)
		{
			ProjectConfiguration configuration = (ProjectConfiguration)CreateConfiguration(name, copyFrom);
			if (ActiveConfiguration == null)
				ActiveConfiguration = configuration;
			return configuration;
		}

		protected abstract IProjectConfiguration CreateConfiguration(string name, IProjectConfiguration copyFrom);
		protected abstract ProjectConfigurationProvider CreateInstance(ProjectHierarchy project);
	}

	public class ProjectFolder
	{
		public ProjectHierarchy Project { get; set; }
	}

	public class ProjectNode : ProjectFolder
	{
		public ProjectNode(string projectPath)
		{
		}
	}

	/// <summary>
	/// A project and its file: the active configuration's server version and target schema, then the
	/// build order's script files, one path a line, relative to the project's folder.
	/// </summary>
	public abstract class ProjectHierarchy : IProject, IErrorProvider
	{
		protected ProjectHierarchy(IIocContainer container, string projectPath, bool isNew)
		{
			ProjectPath = Path.GetFullPath(projectPath);
			Name = Path.GetFileNameWithoutExtension(projectPath);
			ProviderId = container.ProviderId;
			Configurations = CreateConfigurationProvider();
			ProjectConfiguration configuration = Configurations.AddConfiguration("Debug", null);
			ProjectNode = CreateProjectNode(ProjectPath);
			ProjectNode.Project = this;
			if (isNew)
				return;
			string[] lines = ReadProjectFile(ProjectPath);
			configuration.ServerVersion = lines[0];
			configuration.TargetDatabaseName = lines[1];
			foreach (string file in lines.Skip(2))
				configuration.BuildOrder.Add(file);
		}

		public string ProjectPath { get; private set; }
		public string Name { get; private set; }
		public string ProviderId { get; private set; }
		public ProjectConfigurationProvider Configurations { get; private set; }
		public ProjectNode ProjectNode { get; private set; }
		public DataConnection Connection { get; set; }

		/// <summary>
		/// The project file's lines, the script files' paths made full.
		/// </summary>
		public static string[] ReadProjectFile(string projectPath)
		{
			string[] lines = File.ReadAllLines(projectPath);
			for (int i = 2; i < lines.Length; i++)
				lines[i] = Path.Combine(Path.GetDirectoryName(projectPath), lines[i]);
			return lines;
		}

		public void Save()
		{
			ProjectConfiguration configuration = Configurations.ActiveConfiguration;
			int folderLength = Path.GetDirectoryName(ProjectPath).Length + 1;
			File.WriteAllLines(ProjectPath, new[] { configuration.ServerVersion, configuration.TargetDatabaseName }
				.Concat(configuration.BuildOrder.Items.Select(f => f.Path.Substring(folderLength))));
		}

		public virtual void OnDocumentLoad(ProjectDocument document)
		{
		}

		protected abstract ProjectConfigurationProvider CreateConfigurationProvider();
		protected abstract ProjectNode CreateProjectNode(string projectPath);

		public virtual IError AddError(ErrorCategory category, string description, string moniker, object value)
		{
			Error error = CreateError(category, description, moniker, value as TextSpan);
			error.Value = value;
			ServiceManager.ErrorList.AddError(error);
			return error;
		}

		public virtual void NavigateToError(IError error)
		{
			ShellLog.Write("Navigated to " + error.Moniker);
		}

		protected virtual Error CreateError(ErrorCategory category, string description, string moniker, TextSpan span)
		{
			return new Error(this, category, description, moniker, span);
		}
	}

	public enum PropertyPageCategory
	{
		Build
	}

	public class ProjectDocument
	{
		readonly ProjectHierarchy project;

		public ProjectDocument(ProjectHierarchy project)
		{
			this.project = project;
		}

		public List<ProjectBuildPropertyPage> Pages { get; } = new List<ProjectBuildPropertyPage>();

		public void RegisterPropertyPage(PropertyPageCategory category, string name, string text, ProjectBuildPropertyPage page)
		{
			page.Name = name;
			page.Text = text;
			Pages.Add(page);
		}

		public void OnPropertyPagesLoad()
		{
			foreach (ProjectBuildPropertyPage page in Pages)
				page.LoadControls(project.Configurations.ActiveConfiguration, false);
		}
	}

	public class ProjectBuildPropertyPage : UserControl
	{
		protected Label lbErrors = new Label { Name = "lbErrors", Text = "Errors:" };
		protected CheckBox chkIgnoreErrors = new CheckBox { Name = "chkIgnoreErrors", Text = "Ignore errors" };

		public ProjectBuildPropertyPage()
		{
			Controls.Add(lbErrors);
			Controls.Add(chkIgnoreErrors);
		}

		public IProjectConfiguration Configuration { get; private set; }

		public virtual void LoadControls(IProjectConfiguration configuration, bool reloading)
		{
			Configuration = configuration;
		}
	}

	public class ProjectNodePopupProvider : PopupProvider
	{
	}

	public class ProjectHierarchyPopupProvider : PopupProvider
	{
	}
}
