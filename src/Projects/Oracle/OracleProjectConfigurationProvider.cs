/*
 * Creates configurations for an OracleProjectHierarchy, copying from an existing one when copyFrom
 * is given and otherwise building a fresh one bound to the project. CreateInstance makes a new
 * provider for a hierarchy.
 */
using Devart.Shell;

namespace Devart.DbForge.Projects.Oracle
{
	internal class OracleProjectConfigurationProvider : ProjectConfigurationProvider
	{
		public OracleProjectConfigurationProvider(OracleProjectHierarchy project)
			: base(project)
		{
		}

		protected override IProjectConfiguration CreateConfiguration(string name, IProjectConfiguration copyFrom)
		{
			if (copyFrom != null)
			{
				// The cast throws InvalidCastException unless copyFrom is an
				// OracleProjectConfiguration.
				return new OracleProjectConfiguration(name, (OracleProjectConfiguration)copyFrom);
			}
			return new OracleProjectConfiguration(name, base.Project);
		}

		protected override ProjectConfigurationProvider CreateInstance(ProjectHierarchy project)
		{
			return new OracleProjectConfigurationProvider((OracleProjectHierarchy)project);
		}
	}
}
