/*
 * Disables the error label and the ignore-errors checkbox once the base controls are loaded,
 * whenever the configuration reports no parser support.
 */
using Devart.Shell;

namespace Devart.DbForge.Projects.Oracle
{
	internal class OracleProjectBuildPropertyPage : ProjectBuildPropertyPage
	{
		public override void LoadControls(IProjectConfiguration configuration, bool reloading)
		{
			base.LoadControls(configuration, reloading);
			if (!base.Configuration.IsParserSupported)
			{
				lbErrors.Enabled = false;
				chkIgnoreErrors.Enabled = false;
			}
		}
	}
}
