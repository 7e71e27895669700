/*
 * Oracle project tree node that adds no behavior of its own and only passes the project path to
 * ProjectNode.
 */
using Devart.Shell.Common;
using Devart.DbForge.Oracle;

namespace Devart.DbForge.Projects.Oracle
{
	#region class OracleProjectNode

	internal class OracleProjectNode : ProjectNode
	{
		#region Constructor

		public OracleProjectNode(string projectPath): base(projectPath)
		{
		}

		#endregion
	}

	#endregion
}
