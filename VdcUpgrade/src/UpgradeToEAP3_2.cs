using System;
using System.Configuration;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP3_2 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("3.2.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("3.1.0.0");
        }

        public override void UpgradeConfig()
        {
            // Replaces the whole remoting section with the same block the 3.1 step wrote,
            // differing only in the VdcBLL assembly version, now 3.2.0.0. The section must already
            // exist, because GetSection returns null otherwise and SetRawXml cannot be called.
            ConfigurationSection remotingSection = mConfiguration.GetSection("system.runtime.remoting");
            string rawXml = "<system.runtime.remoting>\r\n" +
                        "    <application>\r\n" + 
                        "      <service>\r\n" +
                        "        <wellknown mode=\"Singleton\" type=\"VdcBLL.Backend, VdcBLL, Version=3.2.0.0, Culture=neutral, PublicKeyToken=8b4f8b6c06b68ee3\" objectUri=\"Backend.rem\" />\r\n" +
                        "      </service>\r\n" +
                        "      <channels>\r\n" +
                        "        <channel ref=\"tcp\" port=\"32469\" />\r\n" + 
                        "      </channels>\r\n" +
                        "    </application>\r\n" + 
                        "  </system.runtime.remoting>";

            remotingSection.SectionInformation.SetRawXml(rawXml);
        }

        public override void UpgradeDb()
        {
        }
    }
}
