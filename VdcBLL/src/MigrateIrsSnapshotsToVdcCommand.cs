/*
 * An internal command derived directly from CommandBase; it takes generic action parameters and
 * passes them unchanged to the base constructor.
 */
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [InternalCommand]
    internal class MigrateIrsSnapshotsToVdcCommand : CommandBase
    {
        internal MigrateIrsSnapshotsToVdcCommand(VdcActionParametersBase parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
        }
    }
}
