/*
 * Removes a host. CanDoAction adds the REMOVE and HOST messages, then asks CanRemoveVds, which
 * checks that the host exists, that its status allows removal and that it has no running VMs.
 * ExecuteCommand checks status and VMs again before deleting the host's statistics, dynamic and
 * static rows. It then tells the resource manager to drop the host and reinitializes the cluster
 * the host belonged to.
 */
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    class RemoveVdsCommand : VdsCommand
    {
        protected override void ExecuteCommand()
        {
            int vds_group_id;
            // If the host no longer qualifies at this point, nothing is removed and Succeeded is
            // left unset.
            if (VdsIdRef!=null && CanBeRemoved(VdsId))
            {
                // The cluster id is read before the rows are deleted, because it is still needed
                // for HandleVdsGroupInitialization afterwards.
                vds_group_id = Vds.vds_group_id;

                // The static row is removed last, after the rows that share its id.
                RemoveVdsStatisticsFromDb();
                RemoveVdsDynamicFromDb();
                RemoveVdsStaticFromDb();
                
                RemoveVdsFromCollection();
                
                VdsGroupCommandBase.HandleVdsGroupInitialization(vds_group_id);
                Succeeded = true;

            }

        }

        protected override bool CanDoAction()
        {
            // These two messages are added before the check, whatever its outcome, and go with any
            // failure reasons CanRemoveVds adds.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__HOST.ToString());

            return CanRemoveVds(VdsId, ReturnValue.CanDoActionMessages);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_REMOVE_VDS;
                }
                return AuditLogType.USER_REMOVE_VDS;
            }
        }

        internal RemoveVdsCommand(VdsActionParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Returns true if VDS has running vms.
        /// </summary>
        internal static bool HasRunningVms(int vdsId)
        {
            // A null vm_count becomes 0 through GetValueOrDefault and gives false. A count of 2
            // gives true.
            VdsDynamic dynamicData=DbFacade.Instance.GetVdsDynamicById(vdsId);
            return dynamicData.vm_count.GetValueOrDefault() > 0 && dynamicData.vm_count != null;
        }

        internal static bool StatusLegalForRemove(int vdsId)
        {
            VDS vds=DbFacade.Instance.GetVdsByVdsId(vdsId);

            // Returns false when the host is not found. Up and any status not listed here block
            // removal.
            return vds != null && (vds.status == VDSStatus.NonResponsive ||
                                   vds.status == VDSStatus.Maintenance ||
                                   vds.status == VDSStatus.Down ||
                                   vds.status == VDSStatus.Unassigned ||
                                   vds.status == VDSStatus.InstallFailed ||
                                   vds.status == VDSStatus.PendingApproval||
                                   vds.status == VDSStatus.NonOperational);

        }

        internal static bool CanBeRemoved(int vdsId)
        {
            return StatusLegalForRemove(vdsId) && !HasRunningVms(vdsId);
        }

        private void RemoveVdsFromCollection()
        {
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.RemoveVds, new RemoveVdsVDSCommandParameters(VdsId));
        }

        private void RemoveVdsStaticFromDb()
        {
            DbFacade.Instance.RemoveVdsStatic(VdsId);
        }

        private void RemoveVdsDynamicFromDb()
        {
            DbFacade.Instance.RemoveVdsDynamic(VdsId);
        }

        private void RemoveVdsStatisticsFromDb()
        {
            DbFacade.Instance.RemoveVdsStatistics(VdsId);
        }

        /// <summary>
        /// Unlike the else-if chain in AddVdsCommand, the status and VM checks both run, so a host
        /// that is Up with VMs gets both messages. A missing host gets only the not-found message.
        /// </summary>
        public static bool CanRemoveVds(int vdsId, List<string> text)
        {
            bool returnValue = true;

            VDS vds=DbFacade.Instance.GetVdsByVdsId(vdsId);
            if (vds == null)
            {
                text.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_NOT_FOUND.ToString());
                returnValue = false;
            }
            else 
            {
                if (!StatusLegalForRemove(vdsId))
                {
                    text.Add(VdcBllMessages.VDS_INVALID_SERVER_STATUS.ToString());
                    returnValue = false;
                }
                if (HasRunningVms(vdsId))
                {
                    text.Add(VdcBllMessages.VDS_CANNOT_REMOVE_VDS_WITH_VMS.ToString());
                    returnValue = false;
                }
            }

            return returnValue;
        }
    }

}
