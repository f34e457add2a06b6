/*
 * Moves a host to non-operational, reusing the maintenance command's migration logic with the
 * internal flag set. Execution may store the NonOperational status first, then migrates the host's
 * VMs. It releases the host's storage pool only when the status step passed and the host reports
 * no VMs. For the Network reason it lists, for the audit log, each cluster network that no host
 * interface carries, and the reason type also selects the audit entry.
 */
namespace VdcBLL
{
    using System.Collections.Generic;
    using DbBroker = VdcDAL.DbBroker;
    using System.Linq;
    using VdcCommon.VdcAction;
    using VdcCommon.VDSCommands;
    using VdcDAL;
    using VdcUtils;
    using VdcCommon.VdcQueries;
    using VdcDAL.DbBroker.AuditLogHandling;

    internal class SetNonOperationalVdsCommand : MaintananceVdsCommand
    {
        private SetNonOperationalVdsParameters _setParams;

        /// <summary>
        /// The base receives maintenance parameters built from the host id with IsInternal true;
        /// the original parameters are kept for SaveToDb, Type and the storage domain.
        /// </summary>
        internal SetNonOperationalVdsCommand(SetNonOperationalVdsParameters parameters)
            : base(new MaintananceVdsParameters(parameters.VdsId, true))
        {
            _setParams = parameters;
            StorageDomainId = parameters.StorageDomainId;
        }

        protected override void ExecuteCommand()
        {
            bool setStatusSucceeded = true;
            if (_setParams.SaveToDb)
            {
                setStatusSucceeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                                        new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.NonOperational)).Succeeded;
            }

            // The storage step needs a null or zero VM count; for example, vm_count 3 skips
            // ProcessStorageOnVdsInactive even when the status was stored.
            setStatusSucceeded = setStatusSucceeded && (Vds.vm_count == null || Vds.vm_count.Value == 0);

            // The migration result is not read, and Succeeded is set at the end regardless.
            MigrateAllVms();

            if (setStatusSucceeded)
            {
                ProcessStorageOnVdsInactive(Vds);
            }

            if (_setParams.Type == VdsMovedToNonOperationalType.Network)
            {
                List<network> networks = DbBroker.DbFacade.Instance.getNetworksByClusterId(Vds.vds_group_id);
                List<VdcDAL.Interface> hostInterface = DbBroker.DbFacade.Instance.getInterfacesByVdsId(this.VdsId);
                networks.ForEach(net =>
                                     {
                                         // For example, cluster networks A, B and C with
                                         // interfaces carrying only A give Networks = "B, C".
                                         if (hostInterface.FirstOrDefault(i=>i.network_name == net.name ) == null)
                                         {
                                             AppendCustomValue("Networks", net.name, ", ");
                                         }
                                     });
            }
            Succeeded = true;
        }

        /// <summary>
        /// Unlike the base, this skips the host-status check, so any existing host passes
        /// validation.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_NOT_EXIST.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // FAILED_RUN_ON_VDS, UNREACHABLE and UNEXPECTED_DOWN have no failure entry and log
                // the same type whether or not the command succeeded.
                switch (_setParams.Type)
                {
                    case VdsMovedToNonOperationalType.Network:
                        if (!Succeeded)
                        {
                            return AuditLogType.VDS_SET_NONOPERATIONAL_FAILED;
                        }
                        return AuditLogType.VDS_SET_NONOPERATIONAL_NETWORK;

                    case VdsMovedToNonOperationalType.ERRNET_DEGRADED:
                        if (!Succeeded)
                        {
                            return AuditLogType.VDS_SET_NONOPERATIONAL_DEVICE_DOWN_FAILED;
                        }
                        return AuditLogType.VDS_SET_NONOPERATIONAL_DEVICE_DOWN;

                    case VdsMovedToNonOperationalType.FAILED_RUN_ON_VDS:
                        return AuditLogType.VDS_SET_NONOPERATIONAL_DOMAIN;

                    case VdsMovedToNonOperationalType.UNREACHABLE:
                        return AuditLogType.VDS_SET_NONOPERATIONAL_UNREACHABLE;

                    case VdsMovedToNonOperationalType.UNEXPECTED_DOWN:
                        return AuditLogType.VDS_SET_NONOPERATIONAL_UNEXPECTED_DOWN;

                    default:
                        if (!Succeeded)
                        {
                            return AuditLogType.VDS_SET_NONOPERATIONAL_FAILED;
                        }
                        return AuditLogType.VDS_SET_NONOPERATIONAL;
                }
            }
        }
    }
}
