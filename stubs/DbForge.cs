// Stand-in for the IDE shell's database framework: providers, connections, project wizard and structure tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Devart.DbForge.ComponentModel;
using Devart.DbForge.DbObjects;
using Devart.DbForge.Edit;
using Devart.DbForge.Projects;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.DbForge
{
	public static class Constants
	{
		public const string OracleProviderId = "Oracle";
	}

	public static class SR
	{
		public const string ProjectBuildPropertyPageText = "Build";
	}

	public static class DbForgeUtils
	{
		/// <summary>
		/// The words of a type name such as "TypeBody", in the plural when asked: "Type Bodies".
		/// </summary>
		public static string GetStringResourceByType(string type, bool plural)
		{
			string text = Regex.Replace(type, @"\B[A-Z]", " $0");
			if (!plural)
				return text;
			return text.EndsWith("y") ? text.Substring(0, text.Length - 1) + "ies" : text + "s";
		}
	}

	[Flags]
	public enum ProjectUpdateSettings
	{
		ExecuteInParallel = 1,
		OutputMessages = 2,
		PrintStatementsOnDeploy = 4
	}

	public interface IServerInformation
	{
		int GetServerVersionNumber(string serverVersion);
	}

	public class ServerInformation : IServerInformation, ICloneable
	{
		/// <summary>
		/// The first "major.minor" in the version string as major * 100 + minor, e.g. 1903 for 19.3.0.0.0.
		/// </summary>
		public int GetServerVersionNumber(string serverVersion)
		{
			Match version = Regex.Match(serverVersion ?? "", @"(\d+)\.(\d+)");
			return version.Success ? int.Parse(version.Groups[1].Value) * 100 + int.Parse(version.Groups[2].Value) : 0;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	public interface IFactory
	{
		object CreateObject(string name);
	}

	public class ProductInfo : IProductInfo
	{
		public string GetString(ProductInfoString name)
		{
			return name == ProductInfoString.Product ? "Stand-in IDE shell" : "support@localhost";
		}

		public Version Version { get { return typeof(ProductInfo).Assembly.GetName().Version; } }
	}

	public class DatabaseProvider : IFactory
	{
		public DatabaseProvider(string providerId)
		{
			Container = new IocContainer(providerId);
		}

		public IocContainer Container { get; private set; }
		public IServerInformation ServerInformation { get; } = new ServerInformation();

		public object CreateObject(string name)
		{
			return name == "ProductInfo" ? new ProductInfo() : null;
		}
	}

	public interface IDatabaseProviderService
	{
		DatabaseProvider this[string providerId] { get; }
	}

	public class DatabaseProviderService : Dictionary<string, DatabaseProvider>, IDatabaseProviderService
	{
	}

	public class DataConnection
	{
		public DataConnection(IDataConnectionSupport connectionSupport)
		{
			ConnectionSupport = connectionSupport;
		}

		public IDataConnectionSupport ConnectionSupport { get; private set; }
	}
}

namespace Devart.DbForge.Edit
{
	public interface IDataConnectionSupport
	{
		string Database { get; }
		string ServerVersion { get; }
		IServerInformation ServerInformation { get; }
		object DbObjectManager { get; }
		object CreateObjectByType(string name, bool a, bool b, bool c, object parent, string type);
	}
}

namespace Devart.DbForge.ComponentModel
{
	public enum SchemaType
	{
		OwnSchema,
		CertainSchema
	}

	/// <summary>
	/// The tree of a connection's objects: each level's objects from DoCreateChildren, each made a node by CreateNode.
	/// </summary>
	public abstract class DataConnectionHierarchy
	{
		protected IDataConnectionSupport connectionSupport;
		protected SchemaType schemaType;
		protected object command;

		protected DataConnectionHierarchy(IDataConnectionSupport connectionSupport, bool loadOnDemand)
		{
			this.connectionSupport = connectionSupport;
		}

		public IEnumerable<INode> GetChildren(INode parent)
		{
			foreach (object nodeObject in DoCreateChildren(parent == null ? null : parent.Object, false, null))
				yield return CreateNode(parent, nodeObject);
		}

		protected abstract IList DoCreateChildren(object nodeObject, bool force, IAsyncOperation asyncOperation);

		protected virtual INode CreateNode(INode parentNode, object nodeObject)
		{
			return nodeObject is DbObject ? new DbObjectNode(parentNode, nodeObject) : new Node(parentNode, nodeObject);
		}
	}
}

namespace Devart.DbForge.Wizards
{
	public class DatabaseDestinationControl : UserControl
	{
		readonly Label schemaLabel = new Label();

		public DatabaseDestinationControl()
		{
			Controls.Add(schemaLabel);
		}

		public string SchemaLabelText
		{
			get { return schemaLabel.Text; }
			set { schemaLabel.Text = value; }
		}
	}

	public class ProjectImportPage : UserControl
	{
		public ProjectImportPage(IWizard wizard)
		{
			Controls.Add(DatabaseDestinationControl);
		}

		public DatabaseDestinationControl DatabaseDestinationControl { get; } = new DatabaseDestinationControl();
	}

	/// <summary>
	/// Creates a project from the objects of a connection's schema: each object a script file in its type's folder.
	/// </summary>
	public abstract class ProjectWizard : IWizard
	{
		readonly IIocContainer container;
		protected Hashtable objectDirectories;
		protected string[] objectTypes;
		protected string optionGroupName;

		protected ProjectWizard(IIocContainer container)
		{
			this.container = container;
		}

		public string Provider { get; set; }
		public DataConnection ImportConnection { get; set; }
		public string ImportDatabase { get; set; }
		public ProjectHierarchy Project { get; private set; }
		public ProjectImportPage ImportPage { get; private set; }
		public List<INode> ListedNodes { get; } = new List<INode>();

		protected abstract void InitObjectTypes(IServerInformation serverInformation);
		protected abstract Type ProjectImportPageType { get; }
		protected abstract string ProjectOptionsPageKeyword { get; }
		protected abstract void ConfigureProject();

		public string OptionsPageHelpTopic { get { return CommonHelpKeywords.GetWebTopic(ProjectOptionsPageKeyword); } }
		public int? OptionsPageHelpId { get { return CommonHelpKeywords.GetHelpId(ProjectOptionsPageKeyword); } }

		public virtual bool IsPropertySupported(string propertyName)
		{
			return false;
		}

		public virtual object GetProperty(string propertyName)
		{
			return null;
		}

		public void Finish(string projectPath)
		{
			InitObjectTypes(ImportConnection.ConnectionSupport.ServerInformation);
			ImportPage = (ProjectImportPage)Activator.CreateInstance(ProjectImportPageType, this);
			if (IsPropertySupported("StructureHierarchy"))
				ListNodes((DataConnectionHierarchy)GetProperty("StructureHierarchy"), null);
			Project = (ProjectHierarchy)container.Resolve<IProject>(projectPath, true);
			foreach (DbObject dbObject in ListedNodes.Select(n => n.Object).OfType<DbObject>())
			{
				if (!objectTypes.Contains(dbObject.Kind))
					continue;
				string folder = Path.Combine(Path.GetDirectoryName(Project.ProjectPath), ((string)objectDirectories[dbObject.Kind]).Replace('\\', Path.DirectorySeparatorChar));
				string file = Path.Combine(Directory.CreateDirectory(folder).FullName, dbObject.Name + "." + dbObject.Kind + ".sql");
				File.WriteAllText(file, dbObject.Text);
				Project.Configurations.ActiveConfiguration.BuildOrder.Add(file);
			}
			ConfigureProject();
			Project.Save();
		}

		void ListNodes(DataConnectionHierarchy hierarchy, INode parent)
		{
			foreach (INode node in hierarchy.GetChildren(parent))
			{
				ListedNodes.Add(node);
				if (!node.IsAlwaysLeaf)
					ListNodes(hierarchy, node);
			}
		}
	}
}
