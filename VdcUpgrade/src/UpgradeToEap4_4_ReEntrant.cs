using System;

namespace VdcUpgrade
{
    /// <summary>
    /// Selected only when the installed version is 4.4, or as one step in a longer upgrade, to
    /// re-apply the 4.4 script and config changes.
    /// </summary>
    class UpgradeToEAP4_4_ReEntrant : UpgradeToEAP4_4
    {
        public override Version upgradeTo()
        {
            return new Version("4.4.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.4.0.0");
        }

        public override void UpgradeDb()
        {
            AddScript(@"upgradeToEAP4_4.sql");
        }

        public override bool IsReEntrant()
        {
            return true;
        }
    }
}
