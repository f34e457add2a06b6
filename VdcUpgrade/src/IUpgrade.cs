using System;
using System.Collections.Generic;
using System.Configuration;

namespace VdcUpgrade
{
    /// <summary>
    /// These are the stages in which database units are grouped for running.
    /// </summary>
    enum UpgradeStage { NonTransactive, FirstStep, LastStep};
    enum RunType { Script, StoredProcedure };

    /// <summary>
    /// Upgrade interface
    /// An update should be run after all previous updates were run and before 
    /// any updates after it.
    /// Only one Upgrade class should exist per update.
    /// </summary>
    public interface IUpgrade
    {
        /// <summary>
        /// return the version upgrade should run on
        /// </summary>
        /// <returns>version number to run update on</returns>
        Version upgrateFrom();
        /// <summary>
        /// from/to pairs chain the steps. Each step's upgradeTo must equal the next step's
        /// upgrateFrom.
        /// </summary>
        Version upgradeTo();

        void Upgrade(System.Configuration.Configuration config);

        /// <summary>
        /// This tells whether the step may run again on an already upgraded system.
        /// </summary>
        bool IsReEntrant();
    }
}
