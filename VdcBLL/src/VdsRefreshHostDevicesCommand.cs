// Written for the build (no copy of this command was shipped): the action the host event listener runs
// after a host's CPU flags or cluster changed (VdsEventListener.ProcessOnCpuFlagsChange), on activation
// and after a monitoring refresh. It collects the host's devices (its network interfaces) again from the
// host agent into the database.
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    [InternalCommand]
    internal class VdsRefreshHostDevicesCommand : VdsCommand
    {
        internal VdsRefreshHostDevicesCommand(VdsActionParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.CollectVdsNetworkData,
                new VdsIdAndVdsVDSCommandParametersBase(VdsId)).Succeeded;
        }
    }
}
