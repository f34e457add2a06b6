/*
 * Opening step of each step list; it only queues the script manager's first-stage units, which
 * LastUpgradeStep later runs.
 */
using System.Security.Cryptography;
using System.Transactions;
using System.Security;
using System.Data.SqlClient;
using VdcUtils;
using ObvoNor;

namespace VdcUpgrade
{
    class FirstUpgradeStep : UpgraderBase
    {
        public override void UpgradeDb()
        {
            AddFirstUpgradeStepDbUnits();
        }
    }
}
