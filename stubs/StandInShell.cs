// Stand-in for the IDE shell's start-up: its services and the Oracle provider's container, set up once a process.
using Devart.DbForge;
using Devart.DbForge.Data;
using Devart.DbForge.DeclarationRepository;

namespace Devart.Shell
{
	public static class StandInShell
	{
		/// <summary>
		/// Sets up the shell's services and returns the container that the Oracle provider's GetContainer gives.
		/// </summary>
		public static IocContainer Start()
		{
			DatabaseProvider oracle = new DatabaseProvider(Constants.OracleProviderId);
			oracle.Container.Register<SqlExecutor, ISqlExecutor>();
			oracle.Container.Register<OracleNameConverter, ISchemaObjectNameConverter>();
			ServiceManager.AddService(typeof(IDatabaseProviderService), new DatabaseProviderService { { Constants.OracleProviderId, oracle } });
			ServiceManager.AddService(typeof(Shell), new Shell());
			ServiceManager.AddService(typeof(IPopupService), new PopupService());
			ServiceManager.AddService(typeof(OutputService), new OutputService());
			ServiceManager.AddService(typeof(ErrorListService), new ErrorListService());
			ServiceManager.AddService(typeof(IProjectUpdateManager), new ProjectUpdateManager());
			ServiceManager.AddService(typeof(IDeclarationRepository), new DeclarationRepository());
			return oracle.Container;
		}
	}
}
