/*
 * Queues the main database's units for each stage; nothing runs here, and RunDBUnits later
 * executes the queue in insertion order. The non-transactive stage queues two fixed scripts. The
 * first stage queues option scripts and, for every Version element in FieldsInVDCConfig.xml, three
 * stored procedure calls. The last stage queues views, every stored procedure script in the
 * folder, and the data inserts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Transactions;
using System.Xml;
using System.IO;
using System.Security;
using Microsoft.Data.SqlClient;
using VdcUtils;
using ObvoNor;

namespace VdcUpgrade
{
    // This class manages the Code for TELVATIX Manager
    public class TelvatixScriptManager : ScriptManagerBase
    {
        public override void AddNonTransactiveDbUnits(List<IUpgrade> upgradeSteps)
        {
            UpgraderBase.AddScript(@"kill_procs.sql");
            UpgraderBase.AddScript(@"upgrade_db_increment_size.sql");
        }

        public override void AddFirstUpgradeStepDbUnits()
        {
            string filename = Path.Combine(UpgraderBase.BaseDirectoryPath, "FieldsInVDCConfig.xml");

            string content = File.ReadAllText(filename);


            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps the load from fetching external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(content);

            XmlNodeList xmlNodeVersions = xmlDoc.SelectNodes("/Versions/Version");
            // The cast assumes the file begins with an XML declaration; any other first node
            // throws InvalidCastException. Changing its encoding changes the declaration carried
            // in InnerXml, which is what each @xml parameter receives.
            XmlDeclaration decl = (XmlDeclaration)xmlDoc.FirstChild;
            decl.Encoding = "UTF-16";

            UpgraderBase.AddScript(@"delete_async_tasks.sql");
            UpgraderBase.AddScript(@"upgrade_vdc_options.sql");
            UpgraderBase.AddScript(@"upgrade_sps.sql");

            if (xmlNodeVersions != null)
            {
                // Example: two Version elements queue six procedure units: override, insert and
                // cleanup for the first version, then the same three for the second.
                foreach (XmlNode xmlNodeVersion in xmlNodeVersions)
                {
                    // Each call gets its own array and its own SqlParameter objects, since a
                    // SqlParameter can belong to only one command's parameter collection.
                    SqlParameter[] sqlParametersOverrideConfigValues = new SqlParameter[2];
                    SqlParameter[] sqlParametersInsertConfigValues = new SqlParameter[2];
                    SqlParameter[] sqlParametersCleanupConfigValues = new SqlParameter[2];
                    // A Version element without a name attribute throws NullReferenceException
                    // here.
                    string version = xmlNodeVersion.Attributes["name"].Value;

                    sqlParametersOverrideConfigValues[0] = new SqlParameter("@xml", xmlDoc.InnerXml);
                    sqlParametersOverrideConfigValues[1] = new SqlParameter("@version", version);
                    UpgraderBase.AddStoredProcedure("dbo.Upgrade_override_config_values", sqlParametersOverrideConfigValues);

                    sqlParametersInsertConfigValues[0] = new SqlParameter("@xml", xmlDoc.InnerXml);
                    sqlParametersInsertConfigValues[1] = new SqlParameter("@version", version);
                    UpgraderBase.AddStoredProcedure("dbo.Upgrade_insert_new_config_values", sqlParametersInsertConfigValues);

                    sqlParametersCleanupConfigValues[0] = new SqlParameter("@xml", xmlDoc.InnerXml);
                    sqlParametersCleanupConfigValues[1] = new SqlParameter("@version", version);
                    UpgraderBase.AddStoredProcedure("dbo.Upgrade_cleanup_config_values", sqlParametersCleanupConfigValues);
                }
            }
        }

        public override void AddLastUpgradeStepDbUnits()
        {
            UpgraderBase.AddScript(@"create_views.sql");

            DirectoryInfo info = new DirectoryInfo(UpgraderBase.DbScriptsPath);

            // GetFiles returns files in no guaranteed order, so the stored procedure scripts are
            // queued in whatever order the file system gives. ToLower makes the suffix test
            // case-insensitive.
            foreach (FileInfo fileItem in info.GetFiles())
            {
                if (fileItem.Name.ToLower().EndsWith("_sp.sql"))
                {
                    UpgraderBase.AddScript(fileItem.Name);
                }
            }
            UpgraderBase.AddScript(@"insert_data.sql");
            UpgraderBase.AddScript(@"insert_predefined_roles.sql");
        }
    }
}
