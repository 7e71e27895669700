using System;
using System.IO;
using Devart.DbForge.Oracle;
using Devart.Shell;

namespace Example
{
	/// <summary>
	/// Does the shell's part: Example PROJECT_FILE SERVER_SCRIPT SCHEMA [IMPORT_SCHEMA]
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Example PROJECT_FILE SERVER_SCRIPT SCHEMA [IMPORT_SCHEMA]");
				return 2;
			}
			IocContainer container = StandInShell.Start();
			new IocModuleRegistration().Register(container);
			IWizard wizard = container.ResolveNamed<IWizard>("ProjectWizard");
			Console.WriteLine("ProjectWizard: " + wizard.GetType().FullName);
			return 0;
		}
	}
}
