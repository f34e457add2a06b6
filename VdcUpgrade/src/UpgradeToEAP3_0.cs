using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP3_0 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("3.0.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("2.1.0.0");
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP3_0.sql");
        }

        public override void UpgradeConfig()
        {
            // These five settings are added without checking whether they already exist.
            mConfiguration.AppSettings.Settings.Add("NumberOfFailedRunsOnVds", "3");
            mConfiguration.AppSettings.Settings.Add("TimeToReduceFailedRunOnVdsInMinutes", "30");
            mConfiguration.AppSettings.Settings.Add("MaxRerunVmOnVdsCount", "1000");
            mConfiguration.AppSettings.Settings.Add("MultimediaPorts", "UDP,3470,3471,3460,3459,15430");
            mConfiguration.AppSettings.Settings.Add("NewIrsPort", "54321");
            // The old value is copied to the new key before the old key is removed, so an existing
            // setting keeps its value. Without the old key, the fixed default below is written
            // instead.
            if (mConfiguration.AppSettings.Settings["VirtualMashineDomainName"] != null)
            {
                string value = mConfiguration.AppSettings.Settings["VirtualMashineDomainName"].Value;
                mConfiguration.AppSettings.Settings.Add("VirtualMachineDomainName", value);
                mConfiguration.AppSettings.Settings.Remove("VirtualMashineDomainName");
            }
            else
            {
                mConfiguration.AppSettings.Settings.Add("VirtualMachineDomainName", "black.BRIRONOR.COM");
            }
        }
    }
}
