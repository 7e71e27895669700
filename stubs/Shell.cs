// Stand-in for the IDE shell: its container, services, output pane, error list, context menus and help tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Devart.DbForge;
using Devart.Shell.Debugger;

namespace Devart.Shell
{
	public interface IIocModuleRegistration
	{
		void Register(IIocContainerBuilder builder);
	}

	public interface IIocContainerBuilder
	{
		void Register<TImpl, TService>() where TImpl : TService;
		void Register<TImpl, TService>(string name) where TImpl : TService;
	}

	public interface IIocContainer
	{
		string ProviderId { get; }
		object Resolve(Type service, string name, object[] args);
	}

	/// <summary>
	/// Both builder and container: creates the registered class, handing itself to a constructor
	/// that asks for the container, followed by the given arguments.
	/// </summary>
	public class IocContainer : IIocContainer, IIocContainerBuilder
	{
		readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public IocContainer(string providerId)
		{
			ProviderId = providerId;
		}

		public string ProviderId { get; private set; }

		public void Register<TImpl, TService>() where TImpl : TService
		{
			Register<TImpl, TService>("");
		}

		public void Register<TImpl, TService>(string name) where TImpl : TService
		{
			types[typeof(TService).FullName + "/" + name] = typeof(TImpl);
		}

		public object Resolve(Type service, string name, object[] args)
		{
			Type type = types[service.FullName + "/" + name];
			if (type.GetConstructors().Any(c => c.GetParameters().Select(p => p.ParameterType).FirstOrDefault() == typeof(IIocContainer)))
				args = new object[] { this }.Concat(args).ToArray();
			return Activator.CreateInstance(type, args);
		}
	}

	public static class IocContainerExtentions
	{
		public static T Resolve<T>(this IIocContainer container, params object[] args)
		{
			return (T)container.Resolve(typeof(T), "", args);
		}

		public static T ResolveNamed<T>(this IIocContainer container, string name, params object[] args)
		{
			return (T)container.Resolve(typeof(T), name, args);
		}
	}

	public interface IWizard
	{
	}

	public interface IProject
	{
	}

	public enum IdeType
	{
		Standalone,
		VS
	}

	/// <summary>
	/// The host's kind comes from the IDE_TYPE environment variable: Visual Studio only when it says VS.
	/// </summary>
	public class Shell
	{
		public IdeType IdeType = Environment.GetEnvironmentVariable("IDE_TYPE") == "VS" ? IdeType.VS : IdeType.Standalone;
	}

	public static class ServiceManager
	{
		static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public static void AddService(Type type, object service)
		{
			services[type] = service;
		}

		public static object GetService(Type type)
		{
			object service;
			services.TryGetValue(type, out service);
			return service;
		}

		public static T GetService<T>()
		{
			return (T)GetService(typeof(T));
		}

		public static bool IsServiceLoaded(Type type)
		{
			return services.ContainsKey(type);
		}

		public static IIocContainer GetContainer(string providerId)
		{
			return GetService<IDatabaseProviderService>()[providerId].Container;
		}

		public static object CommandBars { get { return GetService<IPopupService>(); } }
		public static OutputService Output { get { return GetService<OutputService>(); } }
		public static ErrorListService ErrorList { get { return GetService<ErrorListService>(); } }
		public static IDebuggerService Debugger { get { return GetService<IDebuggerService>(); } }
		public static Shell Shell { get { return GetService<Shell>(); } }
	}

	/// <summary>
	/// Everything the output pane, the error list and the tool windows are given is printed and kept here.
	/// </summary>
	public static class ShellLog
	{
		public static readonly List<string> Lines = new List<string>();

		public static void Write(string line)
		{
			lock (Lines)
				Lines.Add(line);
			Console.WriteLine(line);
		}
	}

	public class ToolWindow
	{
		readonly string name;

		public ToolWindow(string name)
		{
			this.name = name;
		}

		public void ShowNoActivate()
		{
			ShellLog.Write(name + " window shown");
		}

		public void Activate()
		{
			ShellLog.Write(name + " window activated");
		}
	}

	public class OutputService
	{
		public readonly ToolWindow Window = new ToolWindow("Output");

		public void OutputString(string pane, string text, bool activate)
		{
			ShellLog.Write("[" + pane + "] " + text);
		}
	}

	public class ErrorListService
	{
		public readonly ToolWindow Window = new ToolWindow("Error List");
		public readonly List<Error> Errors = new List<Error>();

		public void AddError(Error error)
		{
			lock (Errors)
				Errors.Add(error);
			ShellLog.Write("Error List: " + error);
		}

		public void RemoveErrors(IErrorProvider provider)
		{
			lock (Errors)
				Errors.RemoveAll(e => e.Provider == provider);
		}
	}

	public enum ErrorCategory
	{
		Error,
		Warning,
		Message
	}

	public interface IError
	{
		string Moniker { get; }
	}

	public interface IErrorProvider
	{
		IError AddError(ErrorCategory category, string description, string moniker, object value);
		void NavigateToError(IError error);
	}

	public class TextSpan
	{
	}

	public class Error : IError
	{
		public Error(IErrorProvider provider, ErrorCategory category, string description, string moniker, TextSpan span)
		{
			Provider = provider;
			Category = category;
			Description = description;
			Moniker = moniker;
		}

		public IErrorProvider Provider { get; private set; }
		public ErrorCategory Category { get; private set; }
		public string Description { get; private set; }
		public string Moniker { get; private set; }
		/// <summary>The object that the error is about.</summary>
		public object Value { get; set; }

		public override string ToString()
		{
			return Category + ": " + Description + " (" + Value + ")";
		}
	}

	public interface IPropertyProvider
	{
		bool IsPropertySupported(string propertyName);
		object GetProperty(string propertyName);
	}

	public class AsyncOperationEventArgs : EventArgs
	{
	}

	public interface IAsyncOperation
	{
		bool IsDone { get; }
		event EventHandler<AsyncOperationEventArgs> Done;
		void Start(bool synchronous);
		void Cancel();
	}

	public interface IProjectUpdateManager
	{
		bool IsBusy { get; }
	}

	public class ProjectUpdateManager : IProjectUpdateManager
	{
		public bool IsBusy { get; set; }
	}

	public enum ProjectUpdateOperation
	{
		Build,
		Rebuild,
		Deploy,
		Clean
	}

	public class ProjectUpdateResult
	{
		public ProjectUpdateResult(bool succeeded, string output, ProjectUpdateSettings settings)
		{
			Succeeded = succeeded;
			Output = output;
			Settings = settings;
		}

		public bool Succeeded { get; private set; }
		public string Output { get; private set; }
		public ProjectUpdateSettings Settings { get; private set; }
	}

	public enum ProductInfoString
	{
		Product,
		SupportURL
	}

	public interface IProductInfo
	{
		string GetString(ProductInfoString name);
		Version Version { get; }
	}

	public static class GlossaryRes
	{
		public const string Version = "Version";
		public const string Tables = "Tables";
		public const string Views = "Views";
		public const string Packages = "Packages";
		public const string PackageBodies = "Package Bodies";
		public const string Procedures = "Procedures";
		public const string Functions = "Functions";
		public const string Triggers = "Triggers";
		public const string Sequences = "Sequences";
		public const string MaterializedViews = "Materialized Views";
		public const string MaterializedViewLogs = "Materialized View Logs";
		public const string Synonyms = "Synonyms";
		public const string DbLinks = "Database Links";
		public const string Clusters = "Clusters";
		public const string UserTypes = "User Types";
		public const string ArrayTypes = "Array Types";
		public const string ObjectTypes = "Object Types";
		public const string TableTypes = "Table Types";
	}

	#region Context menus

	public delegate void CommandHandler(ICommand command, ref CommandStatus status, object instance);

	public enum CommandStatus
	{
		None
	}

	public enum CommandBarControlType
	{
		Button
	}

	public interface ICommand
	{
		string Name { get; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
	}

	public class Command : ICommand
	{
		public string Name { get; set; }
		public string Group { get; set; }
		public int Order { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public CommandHandler Invoke { get; set; }
		public CommandHandler Update { get; set; }
	}

	public abstract class PopupProvider
	{
		internal readonly List<Command> Commands = new List<Command>();

		public string CommandGroup { get; set; }

		internal void Initialize()
		{
			Initialize(CommandGroup, "");
		}

		protected virtual void Initialize(string commandGroup, string commandPrefix)
		{
		}

		protected void RegisterCommandInfo(string name, string group, int order, CommandBarControlType type)
		{
			Commands.Add(new Command { Name = name, Group = group, Order = order });
		}

		protected void RegisterCommandHandlers(string name, string group, CommandHandler invoke, CommandHandler update)
		{
			Command command = Commands.First(c => c.Name == name && c.Group == group);
			command.Invoke = invoke;
			command.Update = update;
		}
	}

	public interface IPopupService
	{
		void RegisterPopupProvider(Type type, PopupProvider provider);
	}

	/// <summary>
	/// Gives a node the menu of the provider registered for its type, each command updated for that node.
	/// </summary>
	public class PopupService : IPopupService
	{
		readonly Dictionary<Type, PopupProvider> providers = new Dictionary<Type, PopupProvider>();

		public void RegisterPopupProvider(Type type, PopupProvider provider)
		{
			provider.Initialize();
			providers[type] = provider;
		}

		public IList<Command> GetMenu(object node)
		{
			List<Command> menu = providers[node.GetType()].Commands.OrderBy(c => c.Order).ToList();
			foreach (Command command in menu)
			{
				CommandStatus status = CommandStatus.None;
				command.Update(command, ref status, node);
			}
			return menu;
		}

		/// <summary>
		/// Runs the command as a click on the menu would: only when it is shown enabled.
		/// </summary>
		public bool Invoke(object node, string name)
		{
			Command command = GetMenu(node).First(c => c.Name == name);
			CommandStatus status = CommandStatus.None;
			if (command.Enabled)
				command.Invoke(command, ref status, node);
			return command.Enabled;
		}
	}

	#endregion
}

namespace Devart.Shell.Common
{
	public static class CommonHelpKeywords
	{
		static readonly Dictionary<string, string> webKeywords = new Dictionary<string, string>();
		static readonly Hashtable keywords = new Hashtable();

		public static void AddWebKeywordTable(Dictionary<string, string> table)
		{
			foreach (KeyValuePair<string, string> keyword in table)
				webKeywords[keyword.Key] = keyword.Value;
		}

		public static void AddKeywordTable(Hashtable table)
		{
			foreach (DictionaryEntry keyword in table)
				keywords[keyword.Key] = keyword.Value;
		}

		public static string GetWebTopic(string keyword)
		{
			string topic;
			webKeywords.TryGetValue(keyword, out topic);
			return topic;
		}

		public static int? GetHelpId(string keyword)
		{
			return (int?)keywords[keyword];
		}
	}

	public interface INode
	{
		INode Parent { get; }
		object Object { get; }
		bool IsAlwaysLeaf { get; }
	}

	public class Node : INode
	{
		public Node(INode parent, object nodeObject)
		{
			Parent = parent;
			Object = nodeObject;
		}

		public INode Parent { get; private set; }
		public object Object { get; private set; }
		public bool IsAlwaysLeaf { get; set; }
	}
}

namespace Devart.Shell.Debugger
{
	public interface IDebuggerService
	{
		bool IsDebugging();
	}
}
