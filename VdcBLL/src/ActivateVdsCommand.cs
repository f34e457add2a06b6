/*
 * Activates a host by sending an ActivateVds command through the resource manager and, when that
 * succeeds, refreshing the status of every network in the host's cluster. CanDoAction rejects a
 * host with no loaded record or one already Up. The audit log type is read from Succeeded after
 * execution.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// Represents a command which activates a Vds that was in Maintenance.
    /// </summary>
    internal class ActivateVdsCommand : VdsCommand
    {
        internal ActivateVdsCommand(VdsActionParameters parameters)
            : base(parameters)
        {
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                // The log type depends only on Succeeded, so it is meaningful only after
                // ExecuteCommand has run.
                return Succeeded ? VdcDAL.AuditLogType.USER_ACTIVATE_VDS : VdcDAL.AuditLogType.USER_FAILED_ACTIVATE_VDS;
            }
        }

        protected override void ExecuteCommand()
        {
            // With no host record nothing is sent and the command fails.
            if (Vds == null)
            {
                Succeeded = false;
                return;
            }

            // Succeeded is taken directly from the VDS-level result, so a failed activation skips
            // the network refresh below.
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ActivateVds, new ActivateVdsVDSCommandParameters(VdsId)).Succeeded;
            if (Succeeded)
            {
                // Each network of the host's cluster has its status recomputed, since an activated
                // host can change it.
                List<VdcDAL.network> nets = VdcDAL.DbBroker.DbFacade.Instance.getNetworksByClusterId(Vds.vds_group_id);
                foreach (VdcDAL.network net in nets)
                {
                    AttachNetworkToVdsGroupCommand.SetNetworkStatus(Vds.vds_group_id, net);
                }
            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_NO_REPORT_TO_MANAGMENT_SYSTEM.ToString());
                returnValue = false;
            }
            else if (Vds.status == VdcDAL.VDSStatus.Up)
            {
                ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_IN_MAINTENANCE_NOT_INSTALLED.ToString());
                returnValue = false;
            }
            return returnValue;
        }
    }
}
