/*
 * Manages an Oracle project: it registers popup menus for the project and its node, adds a Build
 * property page and compiles stored objects of the active configuration. Compile finds the objects
 * the declaration repository links to existing build-order files and writes one ALTER ... COMPILE
 * statement per object. It runs the script asynchronously on one executor that is created once and
 * reused. That executor uses the moniker " ", which lets AddError, CreateError and NavigateToError
 * recognise compile errors, map each back to its object by statement offset and count it.
 * compileExecutor_Done then reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.DbForge;
using Devart.DbForge.Oracle;
using Devart.DbForge.DeclarationRepository;
using Devart.DbForge.Data;

namespace Devart.DbForge.Projects.Oracle {
  internal class OracleProjectHierarchy : ProjectHierarchy {
    /// <summary>
    /// Runs once per type, before first use, so both popup providers are registered a single time
    /// for every OracleProjectHierarchy and OracleProjectNode.
    /// </summary>
    static OracleProjectHierarchy() {
      ((Devart.Shell.IPopupService)ServiceManager.CommandBars).RegisterPopupProvider(typeof(OracleProjectHierarchy), new Devart.DbForge.Projects.ProjectHierarchyPopupProvider());

      ((Devart.Shell.IPopupService)ServiceManager.CommandBars).RegisterPopupProvider(typeof(OracleProjectNode), new OracleProjectNodePopupProvider() { CommandGroup = "Database" });
    }

    public OracleProjectHierarchy(Devart.Shell.IIocContainer container, string projectPath, bool isNew) : base(container, projectPath, isNew) { }

    public bool IsCompiling {
      // False before the first Compile, because the executor is only created there.
      get { return compileExecutor != null && !((Devart.Shell.IAsyncOperation)compileExecutor).IsDone; }
    }

    public override void OnDocumentLoad(ProjectDocument document) {
      base.OnDocumentLoad(document);
      
      document.RegisterPropertyPage(PropertyPageCategory.Build, "ProjectBuildPropertyPage", Devart.DbForge.SR.ProjectBuildPropertyPageText, new OracleProjectBuildPropertyPage());
      // Called only after the Build page has been registered.
      document.OnPropertyPagesLoad();
    }

    protected override Devart.DbForge.Projects.ProjectConfigurationProvider CreateConfigurationProvider() {
      return new OracleProjectConfigurationProvider(this);
    }

    protected override ProjectNode CreateProjectNode(string projectPath) {
      return new OracleProjectNode(projectPath);
    }

    /// <summary>
    /// Created by the first Compile and kept for later runs.
    /// </summary>
    private Devart.DbForge.ISqlExecutor compileExecutor;
    /// <summary>
    /// Maps the character offset of each statement in the compile script to the declaration it
    /// compiles.
    /// </summary>
    private Dictionary<int, IDeclaration> compileStatements;
    /// <summary>
    /// Reset by each Compile, raised by CreateError while compiling and read by
    /// compileExecutor_Done.
    /// </summary>
    private int compilationErrorCount;

    internal void Compile(bool debug) {
      // Holds one entry per existing build-order file path. A path listed twice is added once.
      Dictionary<string, IList<IDeclaration>> executables = new Dictionary<string, IList<IDeclaration>>();
      if (compileStatements == null)
        compileStatements = new Dictionary<int, IDeclaration>();
      foreach (ProjectFile projectFile in base.Configurations.ActiveConfiguration.BuildOrder.Items) {
        if (projectFile.Exists && !executables.ContainsKey(projectFile.Path))
          executables.Add(projectFile.Path, new List<IDeclaration>());
      }
      // With no existing files the method returns before any output or error-list change.
      if (executables.Count == 0)
        return;
      List<string> files = new List<string>();
      files.Add(base.ProjectPath);
      var result = ServiceManager.GetService<IDeclarationRepository>().GetDeclarations(new GetAllDeclarationsStrategy(null, DeclarationType.Database, null, true), files);
      // A null repository result is treated as an empty list.
      IList<IDeclaration> databases = (result == null ? null : result.Result) ?? new List<IDeclaration>();
      foreach (IDeclaration database in databases) {
        BitSet type = DeclarationType.Procedure | DeclarationType.Function | DeclarationType.Package | DeclarationType.PackageBody | DeclarationType.ObjectType | DeclarationType.ObjectTypeBody | DeclarationType.Trigger;
        // Views and materialized views are compiled only in a non-debug compile.
        if (!debug)
          type |= DeclarationType.MaterializedView | DeclarationType.View;

        result = ServiceManager.GetService<IDeclarationRepository>().GetDeclarations(new GetAllDeclarationsStrategy(database.Name, type, null, false), files);
        IList<IDeclaration> attachments = result == null ? null : result.Result;
        if (attachments == null)
          continue;
        foreach (IDeclaration attachment in attachments) {
          // A declaration is tied to a file only through its ScriptMoniker property. Declarations
          // without one, or whose file is not in the build order, are skipped.
          string moniker = attachment.Properties.IsPropertySupported("ScriptMoniker") ? attachment.Properties.GetProperty<string>("ScriptMoniker") : null;
          if (string.IsNullOrEmpty(moniker))
            continue;
          IList<IDeclaration> declarations;
          if (executables.TryGetValue(moniker, out declarations) && declarations != null)
            declarations.Add(attachment);
        }
      }
      StringBuilder script = new StringBuilder();
      // Walking the build order a second time makes the statements follow build order rather than
      // repository order.
      foreach (ProjectFile projectFile in base.Configurations.ActiveConfiguration.BuildOrder.Items) {
        IList<IDeclaration> declarations;
        if (executables.TryGetValue(projectFile.Path, out declarations) && declarations != null) {
          for (int i = 0; i < declarations.Count; i++) {
            string typeName = "";
            string typeBodyName = "";
            IDeclaration d = declarations[i];
            // Procedures and functions qualify only when their parent is the database itself.
            // Other ones reach the final branch.
            if (d.Type == DeclarationType.Procedure && d.Parent.Type == DeclarationType.Database)
              typeName = "Procedure";
            else if (d.Type == DeclarationType.Function && d.Parent.Type == DeclarationType.Database)
              typeName = "Function";
            else if (d.Type == DeclarationType.Package) {
              typeName = "Package";
              typeBodyName = " SPECIFICATION";
            }
            else if (d.Type == DeclarationType.PackageBody) {
              typeName = "Package";
              typeBodyName = " BODY";
            }
            else if (d.Type == DeclarationType.ObjectType) {
              typeName = "TYPE";
              typeBodyName = " SPECIFICATION";
            }
            else if (d.Type == DeclarationType.ObjectTypeBody) {
              typeName = "TYPE";
              typeBodyName = " BODY";
            }
            else if (d.Type == DeclarationType.Trigger) {
              typeName = "Trigger";
            }
            else if (d.Type == DeclarationType.View) {
              typeName = "View";
            }
            else if (d.Type == DeclarationType.MaterializedView) {
              typeName = "MATERIALIZED VIEW";
            }
            else {
              // Decrementing i keeps the loop on the item that moved into the removed slot.
              declarations.RemoveAt(i--);
              if (declarations.Count == 0)
                executables.Remove(projectFile.Path);
            }
            // The offset is the script length before this statement is appended. For example, if
            // the first statement is 40 characters long, the second is keyed 40.
            int statementOffset = script.Length;
            compileStatements[statementOffset] = d;
            var name = SchemaViewFindNode.GetFullName(d);
            var converter = Devart.Shell
                                  .IocContainerExtentions
                                  .Resolve<Devart.DbForge.ISchemaObjectNameConverter>
                                    (ServiceManager.GetContainer(Devart.DbForge.Constants.OracleProviderId));
            string objectName = converter.Build(name);
            if (! string.IsNullOrEmpty(typeName)) {
              // For example, a package body in debug mode yields "ALTER PACKAGE name COMPILE DEBUG
              // BODY;".
              script.AppendFormat(debug ? "ALTER {0} {1} COMPILE DEBUG" : "ALTER {0} {1} COMPILE", typeName.ToUpper(), objectName);
              script.Append(typeBodyName + ";\n");
            }
            executables.Remove(projectFile.Path);
          }
        }
      }
      // The Done handler is attached only when the executor is created, so repeated compiles never
      // subscribe it twice.
      if (compileExecutor == null) {
        compileExecutor = Devart.Shell.IocContainerExtentions.Resolve<ISqlExecutor>(Devart.Shell.ServiceManager.GetContainer(Devart.DbForge.Constants.OracleProviderId));
        compileExecutor.Moniker = " ";
        compileExecutor.NavigateToError = false;
        compileExecutor.OutputLevel = OutputLevel.AffectedCountOnly;
        ((IAsyncOperation)compileExecutor).Done += this.compileExecutor_Done;
      }
      compilationErrorCount = 0;

      // The connection and error provider are set on every run, so the current connection is used
      // and errors are routed back to this object.
      compileExecutor.ConnectionSupport = Connection.ConnectionSupport;
      compileExecutor.ErrorProvider = this;
      // Errors from the previous run of this project are removed first.
      ServiceManager.ErrorList.RemoveErrors(this);
      ServiceManager.Output.OutputString("General", String.Format(debug ? Devart.DbForge.Oracle.OracleSR.CompileDebugStartedOutput : Devart.DbForge.Oracle.OracleSR.CompileStartedOutput, Name), true);
      // Compile returns without waiting for the result; the outcome arrives in
      // compileExecutor_Done.
      compileExecutor.Sql = script.ToString();
      ((IAsyncOperation)compileExecutor).Start(false);
    }

    #region IErrorProvider
    public override IError AddError(ErrorCategory category, string description, string moniker, object value) {
      // The offset must be a key stored by Compile, or the dictionary lookup throws.
      // A compile error is reported against the declaration that its statement compiles.
      if (moniker == " ") {
        // The executor's current statement is the one that failed, and its offset selects the
        // declaration recorded by Compile.
        int statementOffset = ((ISqlStatement)((IPropertyProvider)compileExecutor).GetProperty("PropertyCurrentStatement")).Offset;
        value = compileStatements[statementOffset];
      }
      return base.AddError(category, description, moniker, value);
    }

    public override void NavigateToError(IError error) {
      // Compile errors carry the moniker " ", which is not a file path, so they are not passed to
      // the base navigation.
      if (error.Moniker != " ")
        base.NavigateToError(error);
    }

    public void CancelCompile() {
      // A run that has already finished is left alone.
      if (!((IAsyncOperation)compileExecutor).IsDone)
        ((IAsyncOperation)compileExecutor).Cancel();
    }

    protected override Error CreateError(Devart.Shell.ErrorCategory category, string description, string moniker, TextSpan span) {
      // Only errors created while a compile is in progress are counted.
      if (IsCompiling)
        compilationErrorCount++;
      return base.CreateError(category, description, moniker, span);
    }
    #endregion

    void compileExecutor_Done(object sender, AsyncOperationEventArgs e) {
      // Clearing the map lets the next Compile record fresh offsets.
      compileStatements.Clear();
      if (compilationErrorCount == 0) {
        // On success the output window is shown without taking focus; on failure the error list is
        // activated after the report, which includes the executor's executed-statement count.
        ServiceManager.Output.Window.ShowNoActivate();
      }
      ServiceManager.Output.OutputString("General", String.Format(Devart.DbForge.Oracle.OracleSR.CompileReportOutput, Name, ((IPropertyProvider)compileExecutor).GetProperty("PropertyExecutedCount")), true);
      if (compilationErrorCount > 0) {
        ServiceManager.ErrorList.Window.Activate();
      }
    }
  }
}
