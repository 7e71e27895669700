/*
 * Tells the container builder to resolve IWizard named "ProjectWizard" to OracleProjectWizard, and
 * IProject to OracleProjectHierarchy.
 */
using Devart.DbForge.Projects.Oracle;
using Devart.DbForge.Wizards;
using Devart.Shell;

namespace Devart.DbForge.Oracle
{
	public class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<OracleProjectWizard, IWizard>("ProjectWizard");
			builder.Register<OracleProjectHierarchy, IProject>();
		}
	}
}
