using System;
using System.Collections.Generic;
using VdcUtils;
using Microsoft.SqlServer.Management.Smo;

namespace VdcUpgrade
{
    class UpgradeToEAP4_2 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("4.2.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.1.0.0");
        }

        public override void UpgradeConfig()
        {
            mConfiguration.AppSettings.Settings.Add("SpiceSecureChannels", "smain,sinputs");
            mConfiguration.AppSettings.Settings.Add("OrganizationName", "Brironor");
            // NetConsolePort is added with an empty value.
            mConfiguration.AppSettings.Settings.Add("NetConsolePort", "");
            
            if (mConfiguration.AppSettings.Settings["VdcBootStrapUrl"] != null)
            {
                string vdcBootStrapUrl = mConfiguration.AppSettings.Settings["VdcBootStrapUrl"].Value;
                // Unlike the 4.1 step, the bootstrap URL is not trimmed here. A value without
                // /4/1/ is written back unchanged.
                vdcBootStrapUrl = vdcBootStrapUrl.Replace("/4/1/", "/4/2/");
                mConfiguration.AppSettings.Settings["VdcBootStrapUrl"].Value = vdcBootStrapUrl;
            }

            if (mConfiguration.AppSettings.Settings["VdcBootStrapCompleteUrl"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("VdcBootStrapCompleteUrl");
            }

            if (mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"] != null)
            {
                string RpmsRepositoryUrl = mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"].Value;
                RpmsRepositoryUrl = RpmsRepositoryUrl.Replace("/4/1/", "/4/2/");
                mConfiguration.AppSettings.Settings["RpmsRepositoryUrl"].Value = RpmsRepositoryUrl;
            }

            // MultimediaPorts was added by the 3.0 step and TimeZone by the 2.0 step, and each is
            // removed only if it is present.
            if (mConfiguration.AppSettings.Settings["MultimediaPorts"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("MultimediaPorts");
            }

            if (mConfiguration.AppSettings.Settings["TimeZone"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("TimeZone");
            }

            // Drops the whole remoting section that the 3.x steps rewrote. The GetSection check
            // keeps Remove from running when the section is not declared.
            if (mConfiguration.GetSection("system.runtime.remoting") != null)
            {
                mConfiguration.Sections.Remove("system.runtime.remoting");
            }
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP4_2.sql");
        }
    }
}
