/*
 * Puts a host into maintenance by migrating every VM the database lists as running on it.
 * Validation reads the stored host and allows the command only when its status is
 * PreparingForMaintenance, NonResponsive, Up, Error, MaintenanceFailed or Down. Each migration
 * runs as its own InternalMigrateVm action in a new transaction, and VMs already migrating away
 * are skipped. Failed migrations are gathered into the failedVms log value and make the command
 * fail. The IsInternal flag picks between system and user audit entries, and a static helper
 * disconnects a host from its storage pool and then checks whether the pool is still operational.
 */
namespace VdcBLL
{
    using System.Collections.Generic;
    using DbBroker = VdcDAL.DbBroker;
    using VdcCommon.VDSCommands;
    using VdcCommon.VdcAction;
    using VdcDAL;
    using VdcUtils;

    internal class MaintananceVdsCommand : VdsCommand
    {
        /// <summary>
        /// Taken from the parameters: true selects the VDS_MAINTENANCE entries and false selects
        /// the USER_VDS_MAINTENANCE ones.
        /// </summary>
        private readonly bool _isInternal;

        internal MaintananceVdsCommand(MaintananceVdsParameters parameters)
            : base(parameters)
        {
            _isInternal = parameters.IsInternal;
        }

        protected override void ExecuteCommand()
        {
            // A host that is already in maintenance is treated as done, with no second round of
            // migrations. (Not PreparingForMaintenance: MaintananceNumberOfVdss sets that before it runs this command.)
            if (Vds.status == VDSStatus.Maintenance)
            {
                Succeeded = true;
                return;
            }
            // Succeeded is true only if every migration attempted was accepted and returned true.
            Succeeded = MigrateAllVms();

            // Hosts that are non responsive or down are set to PreparingForMaintenance directly
            if (Vds.status == VDSStatus.NonResponsive || Vds.status == VDSStatus.Down)
            {
                // Up, Error and MaintenanceFailed hosts keep their status here, and this status
                // change runs whether or not the migrations succeeded.
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                                                           new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.PreparingForMaintenance));
            }
        }

        protected bool MigrateAllVms()
        {
            List<VM> vms = DbBroker.DbFacade.Instance.Getvms_running_on_vds(VdsId);

            //Sorts it by priority.
            vms.Sort(new VmsComparer());
            vms.Reverse();

            bool allSucceeded = true;

            foreach (VM vm in vms)
            {
                // VMs already in MigratingFrom are skipped and do not count as failures.
                if (vm.status != VMStatus.MigratingFrom)
                {
                    //Run migrate for each vm.

                    VdcReturnValueBase status = Backend.Instance.RunAction(VdcActionType.InternalMigrateVm,
                                                                          new VmOperationParameterBase(vm.vm_guid)
                                                          {
                                                              TransactionScopeOption =
                                                                  System.Transactions.TransactionScopeOption.
                                                                  RequiresNew
                                                          });

                    // A migration counts as failed when validation rejects it or when its
                    // ActionReturnValue, cast to bool, is false.
                    if (!status.CanDoAction || !((bool)status.ActionReturnValue))
                    {
                        allSucceeded = false;

                        // Failed VM names build one comma-separated log value; for example, two
                        // failures give vm1,vm2.
                        AppendCustomValue("failedVms", vm.vm_name, ",");
                        QLogger.Instance.ErrorFormat("ResourceManager::vdsMaintenance - Failed migrating desktop '{0}'",
                                                     vm.vm_name
                                      );
                    }
                }
            }

            return allSucceeded;
        }

        protected override bool CanDoAction()
        {
            return CanMaintananceVds(VdsId, ReturnValue.CanDoActionMessages);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (_isInternal)
                {
                    if (Succeeded)
                    {
                        return AuditLogType.VDS_MAINTENANCE;
                    }
                    return AuditLogType.VDS_MAINTENANCE_FAILED;
                }
                if (Succeeded)
                {
                    return AuditLogType.USER_VDS_MAINTENANCE;
                }
                return AuditLogType.USER_VDS_MAINTENANCE_FAILED;
            }
        }

        public static bool CanMaintananceVds(int vdsId, List<string> reasons)
        {
            var returnValue = true;
            // This reads the stored host by id rather than the loaded Vds, and on rejection adds
            // one reason to the caller's list.
            VDS vds = DbBroker.DbFacade.Instance.GetVdsByVdsId(vdsId);

            if (vds.status != VDSStatus.PreparingForMaintenance && vds.status != VDSStatus.NonResponsive && vds.status != VDSStatus.Up &&
                vds.status != VDSStatus.Error && vds.status != VDSStatus.MaintenanceFailed && vds.status != VDSStatus.Down)
            {
                returnValue = false;
                reasons.Add(VdcBllMessages.VDS_MAINTENANCE_POSSIBLE_ONLY_ON_DOWN_PENDING_OR_UP_HOST.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Disconnects the host from its storage pool using its SPM id, which must have a value or
        /// .Value throws. Only on success does it run ProcessIfPoolNotOperational for that pool in
        /// a new transaction.
        /// </summary>
        public static void ProcessStorageOnVdsInactive(VDS vds)
        {
            // Disconnect host from pool
            var disconenctStatus = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DisconnectStoragePool,
                new DisconnectStoragePoolVDSCommandParameters(vds.vds_id, vds.storage_pool_id, vds.vds_spm_id.Value));

            if (disconenctStatus.Succeeded)
            {
                Backend.Instance.RunAction(VdcActionType.ProcessIfPoolNotOperational,
                    new StoragePoolParametersBase(vds.storage_pool_id)
                    {
                        VdsId = vds.vds_id,
                        TransactionScopeOption = System.Transactions.TransactionScopeOption.RequiresNew
                    });
            }
        }
    }
}
