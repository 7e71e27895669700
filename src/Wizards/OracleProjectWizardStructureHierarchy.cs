/*
 * Provides the database object tree shown by the Oracle project wizard. The root level comes from
 * a Database object created for the given name, and deeper levels come from the expanded node's
 * own container. Both go through the DbObjectManager using the hierarchy's schemaType. XmlSchema
 * collections are removed from every level, and database object nodes are marked as leaves, so
 * objects themselves cannot be expanded.
 */
using System.Collections;

using Devart.Shell;
using Devart.Shell.Common;

using Devart.DbForge;
using Devart.DbForge.ComponentModel;
using Devart.DbForge.DbObjects;
using Devart.DbForge.Edit;

namespace Devart.DbForge.Wizards
{
	#region class OracleProjectWizardStructureHierarchy

	internal class OracleProjectWizardStructureHierarchy : DataConnectionHierarchy
	{
		#region Fields

		string databaseName;
		#endregion

		#region Constructor

		public OracleProjectWizardStructureHierarchy(IDataConnectionSupport connectionSupport, string databaseName) :
			base(connectionSupport, true)
		{
			this.databaseName = databaseName;
            // If the requested database differs from the connection's database, the tree is
            // limited to a certain schema; otherwise schemaType keeps the value set by the base
            // class.
            if (connectionSupport.Database != databaseName)
                schemaType = SchemaType.CertainSchema;
        }

		#endregion

		#region Methods

        protected override IList DoCreateChildren(object nodeObject, bool force, IAsyncOperation asyncOperation)
        {
            IList objectList = null;
            if (nodeObject == null)
            {
                IContainerObject database = (IContainerObject)connectionSupport.CreateObjectByType(databaseName, true, false, true, null, "Database");
                objectList = ((DbObjectManager)connectionSupport.DbObjectManager).CreateChildren(command, database, force, schemaType, asyncOperation);
            }
            else
                objectList = ((DbObjectManager)connectionSupport.DbObjectManager).CreateChildren(command, (IContainerObject)nodeObject, force, schemaType, asyncOperation);

			// When an item is removed, i is decremented so that the element shifted into slot i is
			// still checked.
			for (int i = 0; i < objectList.Count; i++)
				if (objectList[i] is DbObjectCollection)
				{
					DbObjectCollection collection = (DbObjectCollection)objectList[i];
					if (collection.ItemType == "XmlSchema")
						objectList.RemoveAt(i--);
				}
			return objectList;
		}

		protected override INode CreateNode(INode parentNode, object nodeObject)
		{
			INode node = base.CreateNode(parentNode, nodeObject);
			// Only database object nodes become leaves; collection nodes stay expandable so their
			// contents can be listed.
			if (node is IDbObjectNode)
				((Node)node).IsAlwaysLeaf = true;
			return node;
		}

		#endregion
	}

	#endregion

}
