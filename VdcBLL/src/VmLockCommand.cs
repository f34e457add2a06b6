/*
 * Forwards a lock request for one desktop to its host, using the host id and desktop guid held by
 * the base command, with no validation of its own.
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
    internal class VmLockCommand : VmOperationCommandBase
    {
        /// <summary>
        /// No lock-specific parameters are read; the base parameters supply everything the command
        /// needs.
        /// </summary>
        internal VmLockCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Locks the desktop's session through its host. Succeeded simply reflects the host call.
        /// </summary>
        protected override void Perform()
        {
            // Only the call's Succeeded flag is kept; its ReturnValue is not stored in
            // ActionReturnValue.
            Succeeded =
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.VmLock, new VmLockVDSCommandParameters
                                                                                          (VdsId,
                                                                                           Vm.vm_guid)).Succeeded;
        }
    }
}
