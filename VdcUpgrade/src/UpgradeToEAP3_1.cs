using System;
using System.Collections.Generic;
using System.Configuration;
using VdcUtils;

namespace VdcUpgrade
{
    /// <summary>
    /// Moves a 3.0 server to 3.1. It re-registers the remoting type and removes IrsHostedInVds,
    /// which 2.0 added.
    /// </summary>
    class UpgradeToEAP3_1 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("3.1.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("3.0.0.0");
        }

        public override void UpgradeConfig()
        {
            // Throws below if the remoting section is absent, because GetSection then returns
            // null.
            ConfigurationSection remotingSection = mConfiguration.GetSection("system.runtime.remoting");
            string rawXml = "<system.runtime.remoting>\r\n" +
                        "    <application>\r\n" + 
                        "      <service>\r\n" +
                        "        <wellknown mode=\"Singleton\" type=\"VdcBLL.Backend, VdcBLL, Version=3.1.0.0, Culture=neutral, PublicKeyToken=8b4f8b6c06b68ee3\" objectUri=\"Backend.rem\" />\r\n" +
                        "      </service>\r\n" +
                        "      <channels>\r\n" +
                        "        <channel ref=\"tcp\" port=\"32469\" />\r\n" + 
                        "      </channels>\r\n" +
                        "    </application>\r\n" + 
                        "  </system.runtime.remoting>";

            remotingSection.SectionInformation.SetRawXml(rawXml);

            // The key is removed only when present, so running this on a config without it is
            // harmless.
            if (mConfiguration.AppSettings.Settings["IrsHostedInVds"] != null)
            {
                mConfiguration.AppSettings.Settings.Remove("IrsHostedInVds");
            }
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP3_1.sql");
        }
    }
}
