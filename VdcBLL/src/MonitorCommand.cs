/*
 * Forwards a monitor command string unchanged to the host running the VM through the
 * VmMonitorCommand host command, and sets Succeeded to whether that host call succeeded.
 */
#region

using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdsBroker;

#endregion

namespace VdcBLL
{
    [InternalCommand]
    internal class MonitorCommand : VmOperationCommandBase
    {
        private string mMonitorCommand;

        internal MonitorCommand(MonitorCommandParameters parameters)
            : base(parameters)
        {
            // Copied once from the parameters; Perform sends it exactly as given.
            mMonitorCommand = parameters.Command;
        }

        protected override void Perform()
        {
            Succeeded =
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.VmMonitorCommand,
                                                               new VmMonitorCommandVDSCommandParameters
                                                                   (VdsId, VmId, mMonitorCommand)).Succeeded;
        }
    }
}
