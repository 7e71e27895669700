/*
 * Represents one Oracle project build configuration, created either from scratch or as a copy of
 * another configuration. It converts the server version string to a number, reports no parser
 * support and accepts an empty target database. It refuses the Clean operation. Build removes
 * three settings flags and stores a script header before the base build runs.
 */
using System;

namespace Devart.DbForge.Projects.Oracle {
  internal class OracleProjectConfiguration : ProjectConfiguration {
    public OracleProjectConfiguration(string name, ProjectHierarchy project) : base(name, project) {
    }

    public OracleProjectConfiguration(string name, OracleProjectConfiguration copyFrom) : base(name, copyFrom) {
      // The source's ServerInformation is passed through ICloneable.Clone and cast back to
      // IServerInformation, so the cast throws if that object does not implement ICloneable.
      ServerInformation = (Devart.DbForge.IServerInformation)((ICloneable)copyFrom.ServerInformation).Clone();
    }

    public override int ServerVersionNumber {
      get { return ServerInformation.GetServerVersionNumber(ServerVersion); }
    }

    public override bool IsParserSupported {
      get { return false; }
    }

    protected override bool IsEmptyTargetDatabaseAllowed {
      get { return true; }
    }

    public override bool SupportsOperation(Devart.Shell.ProjectUpdateOperation operation, ref bool synchronous) {
      bool supports = base.SupportsOperation(operation, ref synchronous);
      if (supports) {
        // Clean is refused even when the base class supports it; every other operation keeps the
        // base answer and its synchronous flag.
        if (operation == Devart.Shell.ProjectUpdateOperation.Clean)
          supports = false;
      }
      return supports;
    }

    public override Devart.Shell.ProjectUpdateResult Build(Devart.DbForge.ProjectUpdateSettings settings) {
      // Clearing with AND-NOT leaves every other flag as the caller set it, whether or not these
      // three were set.
      settings &= ~(Devart.DbForge.ProjectUpdateSettings.ExecuteInParallel | Devart.DbForge.ProjectUpdateSettings.OutputMessages | Devart.DbForge.ProjectUpdateSettings.PrintStatementsOnDeploy);
      var productInfo = (Devart.Shell.IProductInfo)((Devart.DbForge.IFactory)Devart.Shell.ServiceManager.GetService<Devart.DbForge.IDatabaseProviderService>()[project.ProviderId]).CreateObject("ProductInfo");
      // The header is filled from the provider's product info: product name with version, support
      // URL, the current local time and ServerVersion, formatted with the current culture.
      this.scriptHeader = String.Format(System.Globalization.CultureInfo.CurrentCulture, Devart.DbForge.Oracle.OracleSR.BuildOutputHeader, new object[] {productInfo.GetString(Devart.Shell.ProductInfoString.Product) + ", " + Devart.Shell.GlossaryRes.Version + " " + productInfo.Version.ToString(), productInfo.GetString(Devart.Shell.ProductInfoString.SupportURL), DateTime.Now, ServerVersion});

      return base.Build(settings);
    }
  }
}
