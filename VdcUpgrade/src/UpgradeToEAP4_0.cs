using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP4_0 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("4.0.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("3.3.0.0");
        }

        public override void UpgradeConfig()
        {
            // These nine settings are added unconditionally, with no check for an existing key.
            // The sysprep paths are relative and use backslash separators.
            mConfiguration.AppSettings.Settings.Add("LocalAdminPassword", "<local-admin-password>");
            mConfiguration.AppSettings.Settings.Add("DefaultWorkgroup", "WORKGROUP");
            mConfiguration.AppSettings.Settings.Add("SysPrepXPPath", @"sysprep\sysprep.xp");
            mConfiguration.AppSettings.Settings.Add("SysPrep2KPath", @"sysprep\sysprep.conf.win2k");
            mConfiguration.AppSettings.Settings.Add("SysPrep2K3Path", @"sysprep\sysprep.conf.win2k3");
            mConfiguration.AppSettings.Settings.Add("NICTypes", "e1000,rtl8139");
            mConfiguration.AppSettings.Settings.Add("ValidNumOfCPUs", "1,2");
            mConfiguration.AppSettings.Settings.Add("ValidNumOfMonitors", "1,2,4");
            mConfiguration.AppSettings.Settings.Add("ServerRebootTimeout", "120");

            // Each obsolete key is removed only when its indexer lookup finds it, so a
            // configuration that never had the key passes through unchanged.
            if (mConfiguration.AppSettings.Settings["ActiveDirectoryHost"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("ActiveDirectoryHost");
            }

            if (mConfiguration.AppSettings.Settings["IrsImagesPath"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("IrsImagesPath");
            }

            // Removing and then re-adding discards any earlier MaxVdsMemOverCommit value. For
            // example, a configuration holding "80" ends with "100", the same result as one that
            // had no such key.
            if (mConfiguration.AppSettings.Settings["MaxVdsMemOverCommit"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("MaxVdsMemOverCommit");
            }
            mConfiguration.AppSettings.Settings.Add("MaxVdsMemOverCommit", "100");
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP4_0.sql");
        }
    }
}
