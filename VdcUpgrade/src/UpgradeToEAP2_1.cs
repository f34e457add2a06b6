using System;

using VdcUtils;

namespace VdcUpgrade
{
    /// <summary>
    /// Version bump only. No config or database changes are overridden.
    /// </summary>
    class UpgradeToEAP2_1 : UpgraderBase
    {
        public override Version upgradeTo()
        {
            return new Version("2.1.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("2.0.0.0");
        }
    }
}
