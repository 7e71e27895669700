using System;
using System.IO;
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

		[Fact]
		public void RegisterGivesTheWizardByNameAndTheProjectType()
		{
			Assert.IsType<OracleProjectWizard>(container.ResolveNamed<IWizard>("ProjectWizard"));
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".orap");
			Assert.IsType<OracleProjectHierarchy>(container.Resolve<IProject>(path, true));
		}
	}
}
