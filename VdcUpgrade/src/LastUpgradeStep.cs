/*
 * Closing step of each step list: it queues the last-stage units, then executes every unit queued
 * by earlier steps.
 */
using System.Security.Cryptography;
using System.Transactions;
using System.Security;
using System.Data.SqlClient;
using VdcUtils;
using ObvoNor;

namespace VdcUpgrade
{
    class LastUpgradeStep : UpgraderBase
    {
        public override void UpgradeDb()
        {
            AddLastUpgradeStepDbUnits();
            RunDBUnits();
        }
    }
}
