using System;
using System.Collections.Generic;
using System.IO;
using VdcUtils;

namespace VdcUpgrade
{
    // This class manages the code for TELVATIX History Service
    public class TelvatixHistoryScriptManager : ScriptManagerBase
    {
        public override void AddNonTransactiveDbUnits(List<IUpgrade> upgradeSteps)
        {
            foreach (IUpgrade upgradeStep in upgradeSteps)
            {
                QLogger.Instance.InfoFormat("Checking upgrade step From {0} To {1}...", upgradeStep.upgrateFrom(), upgradeStep.upgradeTo());
                if (upgradeStep.upgrateFrom().ToString() == "4.4.0.0")
                {
                    QLogger.Instance.Info("Dropping and re-creating History Database");
                    UpgraderBase.AddScript(@"drop_db.sql");
                    UpgraderBase.AddScript(@"create_db.sql");
                    IsDbDropped = true;
                    break;
                }
            }
            UpgraderBase.AddScript(@"upgrade_db_increment_size.sql");
        }

        public override void AddFirstUpgradeStepDbUnits()
        {

        }

        public override void AddLastUpgradeStepDbUnits()
        {

            // A recreated database has no tables yet, so they must exist before the views and
            // procedures are created.
            if (IsDbDropped)
            {
                UpgraderBase.AddScript(@"create_tables.sql");
            }
            UpgraderBase.AddScript(@"create_views.sql");

            DirectoryInfo info = new DirectoryInfo(UpgraderBase.DbScriptsPath);

            // GetFiles returns files in no guaranteed order, so the *_sp.sql scripts must not
            // depend on one another's run order.
            foreach (FileInfo fileItem in info.GetFiles())
            {
                if (fileItem.Name.ToLower().EndsWith("_sp.sql"))
                {
                    UpgraderBase.AddScript(fileItem.Name);
                }
            }
        }
    }
}
