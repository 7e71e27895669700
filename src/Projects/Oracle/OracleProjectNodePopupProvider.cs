/*
 * Adds compile, debug-compile and cancel-compile commands to the project tree context menu for
 * Oracle projects. Initialize registers each command with an invoke handler and an update handler.
 * The update handlers take the instance passed in, look for its OracleProjectHierarchy, and show
 * or hide the item. The two compile commands share Compile_Update, so they appear and disappear
 * together. Compile needs IsCompiling to be false and cancel needs it to be true, so the compile
 * items and the cancel item are never shown at the same time.
 */
using Devart.Shell;
using Devart.Shell.Debugger;

namespace Devart.DbForge.Projects.Oracle
{
    /// <summary>
    /// Provides Oracle-specific items to context menu of project tree.
    /// </summary>
    public class OracleProjectNodePopupProvider : ProjectNodePopupProvider
    {
        #region Constructors

        /// <summary>
        /// Default constructor of the class.
        /// </summary>
        public OracleProjectNodePopupProvider() : base()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers commands.
        /// </summary>
        protected override void Initialize(string commandGroup, string commandPrefix)
        {
            // The base provider's commands are registered first, and the Oracle commands are added
            // to them.
            base.Initialize(commandGroup, commandPrefix);

            // CompileObject and CompileObjectDebug go in the "Debugger" group, while
            // ProjectCancelCompile below uses the group passed in by the caller.
            RegisterCommandInfo("CompileObject", "Debugger", 170, CommandBarControlType.Button);
            RegisterCommandHandlers("CompileObject", "Debugger",
                new CommandHandler(Compile_Invoke), new CommandHandler(Compile_Update));

            RegisterCommandInfo("CompileObjectDebug", "Debugger", 180, CommandBarControlType.Button);
            RegisterCommandHandlers("CompileObjectDebug", "Debugger",
                new CommandHandler(CompileDebug_Invoke), new CommandHandler(Compile_Update));

            RegisterCommandInfo("ProjectCancelCompile", commandGroup, 190, CommandBarControlType.Button);
            RegisterCommandHandlers("ProjectCancelCompile", commandGroup,
                new CommandHandler(CancelCompile_Invoke), new CommandHandler(CancelCompile_Update));
        }

        private void Compile_Update(ICommand command, ref CommandStatus status, object instance)
        {
            OracleProjectHierarchy projectHierarchy = null;
            ProjectNode node = instance as ProjectNode;
            if (node != null)
                projectHierarchy = node.Project as OracleProjectHierarchy;

            // Compiling needs an Oracle project with a connection, no compile already running, and
            // at least one entry in the active configuration's build order. A null instance or a
            // non-Oracle project leaves the command disabled.
            bool canCompile = projectHierarchy != null && projectHierarchy.Connection != null &&
                !projectHierarchy.IsCompiling && projectHierarchy.Configurations.ActiveConfiguration.BuildOrder.Count > 0;
            // The services are checked only after the project checks pass. The update manager must
            // not be busy, and ServiceManager.Debugger is only queried when the debugger service
            // is already loaded.
            if (canCompile)
                canCompile = !((IProjectUpdateManager)ServiceManager.GetService(typeof(IProjectUpdateManager))).IsBusy &&
                    (!ServiceManager.IsServiceLoaded(typeof(IDebuggerService)) || !ServiceManager.Debugger.IsDebugging());

            command.Enabled = canCompile;
            // Visibility follows enablement, so an unavailable compile item is hidden instead of
            // greyed out.
            command.Visible = command.Enabled;
        }

        private void Compile_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // There are no null checks, so the casts depend on Compile_Update having enabled the
            // command only for an Oracle project node. This handler passes false,
            // CompileDebug_Invoke passes true, and otherwise the two are the same.
            OracleProjectHierarchy projectHierarchy = (instance as ProjectNode).Project as OracleProjectHierarchy;
            projectHierarchy.Compile(false);
        }

        private void CompileDebug_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            OracleProjectHierarchy projectHierarchy = (instance as ProjectNode).Project as OracleProjectHierarchy;
            projectHierarchy.Compile(true);
        }

        private static void CancelCompile_Update(ICommand command, ref CommandStatus status, object instance)
        {
            OracleProjectHierarchy projectHierarchy = null;
            ProjectNode node = instance as ProjectNode;
            if (node != null)
                projectHierarchy = node.Project as OracleProjectHierarchy;
            // Cancel is shown and enabled only while the project is compiling.
            command.Visible = command.Enabled = projectHierarchy != null && projectHierarchy.IsCompiling;
        }

        private static void CancelCompile_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            OracleProjectHierarchy projectHierarchy = (instance as ProjectNode).Project as OracleProjectHierarchy;
            projectHierarchy.CancelCompile();
        }

        #endregion
    }
}
