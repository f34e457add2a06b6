/*
 * Upgrade step from 4.4 to 4.5: it queues its SQL script and encrypts the config files of three
 * executables in the base directory.
 */
using System;
using System.Security.Cryptography;
using System.Transactions;
using System.IO;
using System.Data.SqlClient;
using VdcUtils;
using ObvoNor;

namespace VdcUpgrade
{
    public class UpgradeToEap4_5 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("4.5.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.4.0.0"); 
        }

        public override void UpgradeConfig()
        {
            // Encrypt Telvatix command line tool config file 
            string[] executables = new string[] 
                { 
                    Path.Combine(BaseDirectoryPath, "RhevManager.exe"), 
                    Path.Combine(BaseDirectoryPath, "TELVATIXNotificationService.exe"),
                    Path.Combine(BaseDirectoryPath, "TELVATIXHistoryService.exe")
                };


            foreach (string executable in executables)
            {
                // Each failure is only logged, so the remaining executables are still tried.
                string error = EncryptionUtils.EncryptConfig(executable);
                if (error != string.Empty)
                    QLogger.Instance.ErrorFormat("Failed to encrypt connection string.\n {0}", error);
            }
        }

        public override void UpgradeDb()
        {
            // Only queued; the script runs when LastUpgradeStep calls RunDBUnits.
            AddScript(@"upgradeToEAP4_5.sql");
        }
    }
}
