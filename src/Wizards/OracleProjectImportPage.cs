/*
 * Oracle version of the project import wizard page; it only replaces the destination control's
 * schema label with Oracle-specific text.
 */
using Devart.Shell;
using Devart.DbForge.Oracle;

namespace Devart.DbForge.Wizards
{
    internal class OracleProjectImportPage : ProjectImportPage
    {
        public OracleProjectImportPage(IWizard wizard)
            : base(wizard)
        {
            InitializeComponent();
            base.DatabaseDestinationControl.SchemaLabelText = OracleSR.SchemaLabelText;
        }

        private void InitializeComponent()
        {
            Name = "OracleProjectImportPage";
        }
    }
}
