/*
 * Migrates a running VM from its current host to a destination host. The constructor builds a
 * VdsSelector from the VM and any preset destination id. CanDoAction checks the VM's status and
 * asks the selector whether some host can take it. ExecuteVmCommand resolves source and
 * destination, starts an asynchronous Migrate command, then lowers the source's pending VM count
 * when the VM is not Up. The destination record is cached in _destinationVds and loaded lazily
 * from _vdsDestinationId.
 */
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Represents a command which performs migration of VM upon user request.
    /// </summary>
	[CustomLogField("VdsDestination")]
    internal class MigrateVmCommand : RunVmCommandBase
    {
        /// <summary>
        /// Destination host id. A negative value makes InitVdss throw EMPTY_POOL.
        /// </summary>
        private int? _vdsDestinationId;

        internal MigrateVmCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            // Derived constructors run after this line, so a destination they set must also be
            // given to VdsSelector, as MigrateVmToServerCommand does.
            VdsSelector = new VdsSelector(Vm, VdsDestinationId, true);
        }

        /// <summary>
        /// Read through the CustomLogField named on the class. It is null when no destination host
        /// is known.
        /// </summary>
        public string VdsDestination
        {
            get { return DestinationVds != null ? DestinationVds.vds_name : null; }
        }

        protected override VdcDAL.VDS DestinationVds
        {
            get
            {
                // Loaded once per id. InitVdss clears the cache after choosing a new id so that
                // this getter reloads.
                if (_destinationVds == null && _vdsDestinationId.HasValue)
                {
                    _destinationVds =
                        VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(_vdsDestinationId.Value);
                }
                return _destinationVds;
            }
        }

        /// <summary>
        /// Gets from the database all the needed data on the vdss: destination and source vdss.
        /// </summary>
        protected virtual void InitVdss()
        {
            // Vm.run_on_vds must hold a value, because reading Value of an empty nullable throws.
            VdsIdRef = Vm.run_on_vds.Value;

            VdsDestinationId = VdsSelector.GetVdsToRunOn();
            // Drops any host cached for an earlier id so DestinationVds below reads the newly
            // selected one.
            _destinationVds = null;

            if (_vdsDestinationId.HasValue && _vdsDestinationId.Value < 0)
            {
                throw new VdcBLLException(VdcBllErrors.EMPTY_POOL);
            }
            if (DestinationVds == null)
            {
                throw new VdcBLLException(VdcBllErrors.VDS_NO_READY);
            }
            // The source host must also be resolved before migrating.
            if (Vds == null)
            {
                throw new VdcBLLException(VdcBllErrors.VDS_NO_READY);
            }
        }

        protected override void ExecuteVmCommand()
        {
            // The order is fixed: hosts must be resolved before Perform uses them, and ProcessVm
            // uses the source host.
            InitVdss();
            Perform();
            ProcessVm();
            Succeeded = true;
        }

        private void ProcessVm()
        {
            if (Vm.status != VdcDAL.VMStatus.Up)
            {
                DecreasePendingVms(Vds.vds_id);
            }
        }

        private void Perform()
        {
            // update VM's migration dest to avoid dest host kill the VM during migration
            Vm.migrating_to_vds = _vdsDestinationId;
            string SrcHost = Vds.host_name;
            // The destination is sent as host:port. For example, host_name h2 and port 54321 give
            // h2:54321.
            string destHost = string.Format("{0}:{1}", DestinationVds.host_name, DestinationVds.port);
            // The command runs asynchronously with this command passed in. Its return value is the
            // VM status, which is kept in ActionReturnValue for the audit log.
            ActionReturnValue =
                Backend.Instance.ResourceManager.RunAsyncVdsCommand(VDSCommandType.Migrate,
                                                                    new MigrateVDSCommandParameters
                                                                    (VdsId, VmId, SrcHost,
                                                                     _vdsDestinationId.Value, destHost, VdcDAL.MigrationMethod.ONLINE), this).
                    ReturnValue;
            // Any status other than MigratingFrom means migration did not start. The migration
            // fields are reset before throwing.
            if ((VdcDAL.VMStatus)ActionReturnValue!=VdcDAL.VMStatus.MigratingFrom)
            {
                Vm.MigreatingToPort = 0;
                Vm.MigreatingFromPort = 0;
                Vm.migrating_to_vds = null;
                throw new VdcBLLException(VdcBllErrors.migrateErr);
            }
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                // A failure that is not a rerun is logged by the source status, and a
                // PreparingForMaintenance source reports that a rerun was triggered. A failure
                // after a rerun is reported as not detected.
                if (!Succeeded)
                {
                    if (!_isRerun)
                    {
                        return Vds.status != VdcDAL.VDSStatus.PreparingForMaintenance ? VdcDAL.AuditLogType.VM_MIGRATION_FAILED_FROM_VDS : VdcDAL.AuditLogType.VM_MIGRATION_FAILED_FROM_VDS_AND_RERUN_TRIGGERED;
                    }
                    return VdcDAL.AuditLogType.VM_MIGRATION_FAILED_NOT_DETECTED;
                }

                // On success a VM not yet Up is logged as migration started, and a VM that is Up
                // as migration done.
                if ((VdcDAL.VMStatus)ActionReturnValue != VdcDAL.VMStatus.Up)
                {
                    return VdcDAL.AuditLogType.VM_MIGRATION_START;
                }
                return VdcDAL.AuditLogType.VM_MIGRATION_DONE;
            }
        }

        protected int? VdsDestinationId
        {
            get { return _vdsDestinationId; }
            set { _vdsDestinationId = value; }
        }

        protected override bool CanDoAction()
        {
            return CanMigrateVm(VmId, ReturnValue.CanDoActionMessages);
        }

        /// <summary>
        /// Only the first failing status check is reported. The selector is consulted only when all
        /// of them pass, because &amp;&amp; short-circuits. On failure, the action and type tokens
        /// are appended after the reasons.
        /// </summary>
        public bool CanMigrateVm(System.Guid vmGuid, System.Collections.Generic.List<string> reasons)
        {
            bool retval = true;
            VdcDAL.VM vm = VdcDAL.DbBroker.DbFacade.Instance.GetvmsBy_vm_guid(vmGuid);
            if (vm == null)
            {
                retval = false;
                reasons.Add(VdcDAL.VdcBllMessages.VM_NOT_FOUND.ToString());
            }
            else
            {
                if (vm.status == VdcDAL.VMStatus.MigratingFrom)
                {
                    retval = false;
                    reasons.Add(VdcDAL.VdcBllMessages.VMPAUSED.ToString());
                }
                else if (vm.status == VdcDAL.VMStatus.RebootInProgress)
                {
                    retval = false;
                    reasons.Add(VdcDAL.VdcBllMessages.VM_IN_REBOOT.ToString());
                }
                else if (!VdcDAL.VM.isStatusQualifyToMigrate(vm.status))
                {
                    retval = false;
                    reasons.Add(VdcDAL.VdcBllMessages.VM_CANT_MIGRATE.ToString());
                }
                else if (DestinationVds != null && DestinationVds.status != VdcDAL.VDSStatus.Up)
                {
                    retval = false;
                    reasons.Add(VdcDAL.VdcBllMessages.VDS_STATUS_ILLEGAL.ToString());
                }
                retval = retval && VdsSelector.CanFindVdsToRunOn(reasons, true);
            }
            if (!retval)
            {
                reasons.Add(VdcDAL.VdcBllMessages.VAR__ACTION__MIGRATE.ToString());
                reasons.Add(VdcDAL.VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return retval;
        }

        /// <summary>
        /// In case of migration, we need to retry only if migration has failed (VM instance hasn't been updated yet).
        /// Otherwise, the rerun shouldn't be performed and the logic shouldn't be changed.
        /// </summary>
        public override void Rerun()
        {
            Vm = null;
            if (Vm != null && Vm.status == VdcDAL.VMStatus.Up)
            {
                // avoid choosing this Vds (Vm run on it probably fail)
                VdsDestinationId = null;
                // The base rerun runs with the destination cleared, so the same host is not chosen
                // again.
                base.Rerun();
                return;
            }
            // On this path the destination's pending slot is released, and the command is marked
            // as a failed rerun and logged, so AuditLogTypeValue reports
            // VM_MIGRATION_FAILED_NOT_DETECTED.
            DecreasePendingVms(DestinationVds.vds_id);

            _isRerun = true;
            Succeeded = false;
            log();
        }

        protected override int CurrentVdsId
        {
            get
            {
                // The destination is preferred while one is set, and the base host otherwise.
                if (VdsDestinationId != null)
                {
                    return VdsDestinationId.Value;
                }
                return base.CurrentVdsId;
            }
        }
    }
}
