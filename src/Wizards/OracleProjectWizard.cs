/*
 * Sets up the general project wizard for Oracle. It sets the provider and option group, supplies
 * the Oracle import page, maps each object type to a project folder, and fills the new project's
 * active configuration from the import connection. InitObjectTypes builds both the folder map and
 * the list of object types from ObjectNames. The "StructureHierarchy" property gives the base
 * wizard an object tree built over the import connection and database.
 */
using System;
using System.Collections;
using Devart.Shell;
using Devart.DbForge;
using Devart.DbForge.Projects.Oracle;

namespace Devart.DbForge.Wizards
{
    internal class OracleProjectWizard : ProjectWizard
    {
        public OracleProjectWizard(IIocContainer container)
            : base(container)
        {
            Provider = Constants.OracleProviderId;
            optionGroupName = "OracleProjectWizard";
        }

        protected override void InitObjectTypes(IServerInformation serverInformation)
        {
            // ObjectNames builds a new Hashtable on each call, so the changes below do not affect
            // later results of ObjectNames.
            objectDirectories = ObjectNames;
            // Bodies share a folder with their specifications: PackageBody reuses the Packages
            // folder, and TypeBody, set below, reuses the ObjectType folder.
            objectDirectories["PackageBody"] = objectDirectories["Package"];
            // The three user type kinds are nested under one folder, so ArrayType maps to
            // GlossaryRes.UserTypes, a backslash, then GlossaryRes.ArrayTypes.
            objectDirectories["ArrayType"] = GlossaryRes.UserTypes + "\\" + GlossaryRes.ArrayTypes;
            objectDirectories["ObjectType"] = GlossaryRes.UserTypes + "\\" + GlossaryRes.ObjectTypes;
            // This must come after the ObjectType line so that TypeBody copies the nested path and
            // not the plain ObjectTypes name.
            objectDirectories["TypeBody"] = objectDirectories["ObjectType"];
            objectDirectories["TableType"] = GlossaryRes.UserTypes + "\\" + GlossaryRes.TableTypes;

            // The reassignments above only overwrite existing keys, so objectTypes gets all 17
            // keys from ObjectNames. Hashtable key order is not defined, so the array has no fixed
            // order.
            objectTypes = new String[objectDirectories.Keys.Count];
            objectDirectories.Keys.CopyTo(objectTypes, 0);
        }
        public static Hashtable ObjectNames
        {
            get
            {
                Hashtable objectNames = new Hashtable();
                objectNames["Table"]	= GlossaryRes.Tables;
                objectNames["View"]		= GlossaryRes.Views;
                objectNames["Package"]	= GlossaryRes.Packages;
                objectNames["Procedure"] = GlossaryRes.Procedures;
                objectNames["Function"] = GlossaryRes.Functions;
                objectNames["Trigger"]	= GlossaryRes.Triggers;
                objectNames["Sequence"]	= GlossaryRes.Sequences;
                objectNames["MaterializedView"] = GlossaryRes.MaterializedViews;
                objectNames["MaterializedViewLog"] = GlossaryRes.MaterializedViewLogs;
                objectNames["Synonym"]	= GlossaryRes.Synonyms;
                objectNames["DatabaseLink"] = GlossaryRes.DbLinks;
                objectNames["Cluster"] = GlossaryRes.Clusters;
                objectNames["PackageBody"]	= GlossaryRes.PackageBodies;
                objectNames["ArrayType"] = GlossaryRes.ArrayTypes;
                objectNames["ObjectType"] = GlossaryRes.ObjectTypes;
                // Unlike the other entries, TypeBody gets its display text from a resource lookup
                // by type name instead of from GlossaryRes.
                objectNames["TypeBody"] = DbForgeUtils.GetStringResourceByType("TypeBody", true);
                objectNames["TableType"] = GlossaryRes.TableTypes;

                return objectNames;
            }
        }

        protected override Type ProjectImportPageType { get { return typeof(OracleProjectImportPage); } }
        protected override string ProjectOptionsPageKeyword { get { return HelpKeywords.OracleProjectOptionsPage; } }

        #region Object model

        public override bool IsPropertySupported(string propertyName)
        {
            return propertyName == "StructureHierarchy" || base.IsPropertySupported(propertyName);
        }

        public override Object GetProperty(string propertyName)
        {
            // A new hierarchy is created on each request, bound to the import connection's support
            // object and the chosen import database.
            if (propertyName == "StructureHierarchy")
                return new OracleProjectWizardStructureHierarchy(ImportConnection.ConnectionSupport, ImportDatabase);
            return base.GetProperty(propertyName);
        }

        #endregion

        #region ConfigureProject(...

        protected override void ConfigureProject()
        {
            // The cast assumes the active configuration of an Oracle project is an
            // OracleProjectConfiguration.
            OracleProjectConfiguration config = (OracleProjectConfiguration)Project.Configurations.ActiveConfiguration;

            config.ServerVersion = ImportConnection.ConnectionSupport.ServerVersion;

            // The target database is the import database if one was chosen, otherwise the
            // connection's own database. If both are empty, TargetDatabaseName is left unchanged.
            if (!string.IsNullOrEmpty(ImportDatabase))
                config.TargetDatabaseName = ImportDatabase;
            else if (!string.IsNullOrEmpty(ImportConnection.ConnectionSupport.Database))
                config.TargetDatabaseName = ImportConnection.ConnectionSupport.Database;
        }
        #endregion
    }
}
