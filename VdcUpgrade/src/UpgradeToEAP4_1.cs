using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP4_1 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("4.1.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.0.0.0");
        }

        public override void UpgradeConfig()
        {
            //bootstrap url is the bootstrap without build number
            if (mConfiguration.AppSettings.Settings["VdcBootStrapUrl"] != null)
            {
                string vdcBootStrapUrl = mConfiguration.AppSettings.Settings["VdcBootStrapUrl"].Value;
                vdcBootStrapUrl = vdcBootStrapUrl.Replace("/4/0/", "/4/1/");
                vdcBootStrapUrl = vdcBootStrapUrl.Substring(0, vdcBootStrapUrl.LastIndexOf('/') + 1);
                mConfiguration.AppSettings.Settings["VdcBootStrapUrl"].Value = vdcBootStrapUrl;
            }

            if (mConfiguration.AppSettings.Settings["VdcBootStrapCompleteUrl"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("VdcBootStrapCompleteUrl");
            }

            if (mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"] != null)
            {
                string RpmsRepositoryUrl = mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"].Value;
                // Only the version segment changes here, and the rest of the repository URL is
                // kept.
                RpmsRepositoryUrl = RpmsRepositoryUrl.Replace("/4/0/", "/4/1/");
                mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"].Value = RpmsRepositoryUrl;
            }
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP4_1.sql");
        }
    }
}
