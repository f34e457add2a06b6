/*
 * Upgrade step from 4.2 to 4.3 that changes no config and only queues its SQL script for
 * LastUpgradeStep to run. GetUpgradeSteps picks it only when the installed Major.Minor is at most
 * 4.2.
 */
using System;
using System.Security.Cryptography;
using System.Transactions;
using System.Data.SqlClient;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP4_3 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("4.3.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.2.0.0"); 
        }

        public override void UpgradeConfig()
        { 
        }

        public override void UpgradeDb()
        {
            AddScript(@"upgradeToEAP4_3.sql");
        }
    }
}
