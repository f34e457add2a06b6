/*
 * Repeats the 4.5 step with both versions at 4.5.0.0. It is flagged re-entrant so an installation
 * already at 4.5 reruns the script and the config encryption.
 */
using System;

namespace VdcUpgrade
{
    public class UpgradeToEap4_5_ReEntrant : UpgradeToEap4_5
    {
        public override Version upgradeTo()
        {
            return new Version("4.5.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.5.0.0");
        }

        public override void UpgradeDb()
        {
            AddScript(@"upgradeToEAP4_5.sql");
        }

        public override bool IsReEntrant()
        {
            return true;
        }
    }
}
