/*
 * Migrates a VM to a host the caller names. The constructor copies the requested host id into both
 * the command and its VdsSelector. CanDoAction rejects an unknown host, or the host the VM already
 * runs on, before running the base migration checks.
 */
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Represents a command which performs a migration VM with a requested destination.
    /// </summary>
    [InternalCommand]
    internal class MigrateVmToServerCommand : MigrateVmCommand
    {
        internal MigrateVmToServerCommand(MigrateVmToServerParameters parameters)
            : base(parameters)
        {
            VdsDestinationId = parameters.VdsId;
            VdsSelector.DestinationVdsId = VdsDestinationId;
        }

        protected override bool CanDoAction()
        {
            // These tokens are added before any check so that the early returns below also carry
            // them.
            ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VAR__ACTION__MIGRATE.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VAR__TYPE__VM.ToString());

            if (VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(VdsDestinationId.Value) == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_NOT_FOUND.ToString());
                return false;
            }
            
            // Migrating to the VM's current host is refused.
            if (Vm.run_on_vds == VdsDestinationId)
            {
                ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_CLUSTER_MATCH_ERROR.ToString());
                return false;
            }

            return base.CanDoAction();
        }
    }
}
