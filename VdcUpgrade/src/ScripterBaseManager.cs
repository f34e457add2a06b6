/*
 * Contract for a per-database script manager that queues units for the non-transactive, first and
 * last stages. An implementation sets IsDbDropped in the non-transactive stage, and VersionUpdater
 * reads it later to skip the versioned steps.
 */
using System.Collections.Generic;

namespace VdcUpgrade
{
    public interface IScriptManager
    {
        void AddNonTransactiveDbUnits(List<IUpgrade> upgradeSteps);
        void AddFirstUpgradeStepDbUnits();
        void AddLastUpgradeStepDbUnits();
        bool IsDbDropped { get; set; }
    }

    public abstract class ScriptManagerBase : IScriptManager
    {
        public abstract void AddNonTransactiveDbUnits(List<IUpgrade> upgradeSteps);

        public abstract void AddFirstUpgradeStepDbUnits();

        public abstract void AddLastUpgradeStepDbUnits();

        public bool IsDbDropped { get; set; }
    }
}
