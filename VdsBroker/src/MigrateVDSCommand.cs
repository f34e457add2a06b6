/*
 * Starts a live migration through a lower-level broker command, then records the outcome. The
 * source VM's status becomes MigratingFrom on success or Error on failure, and that status is
 * saved and returned. On success the VM is also tracked as asynchronously running when a backend
 * callback exists. The destination host's committed resources are then raised on a thread-pool
 * worker, under that host's lock.
 */
namespace VdsBroker
{
    internal class MigrateVDSCommand : VdsIdVDSCommandBase
    {
        internal MigrateVDSCommand(VdcCommon.VDSCommands.MigrateVDSCommandParameters parameters): base(parameters)
        {
        }

        protected override  void ExecuteVdsIdCommand()
        {
            VdcCommon.VDSCommands.MigrateVDSCommandParameters parameters = (VdcCommon.VDSCommands.MigrateVDSCommandParameters)Parameters;
            if (_vdsManager != null)
            {
                // Both branches below assign this before it is used, so the status saved and
                // returned always matches the broker command's outcome.
                VdcDAL.VMStatus status;
                MigrateBrokerVDSCommand command = new MigrateBrokerVDSCommand(parameters);
                command.Execute();
                if (command.VDSReturnValue.Succeeded)
                {
                    status = VdcDAL.VMStatus.MigratingFrom;
                }
                else
                {
                    VdcUtils.QLogger.Instance.Error("VDS::migrate:: Failed migration setting vm status to ERROR");
                    VDSReturnValue.Succeeded = false;

                    status = VdcDAL.VMStatus.Error;
                    // Error details are copied up only when the broker produced an exception
                    // object; otherwise this command fails with no exception string.
                    if ((command.VDSReturnValue.ExceptionObject != null))
                    {
                        VDSReturnValue.ExceptionString = command.VDSReturnValue.ExceptionObject.Message;
                        VDSReturnValue.ExceptionObject = command.VDSReturnValue.ExceptionObject;
                        VDSReturnValue.VdsError = command.VDSReturnValue.VdsError;
                    }
                }
                // The VM is read from the database after the broker call, so the new status is
                // applied to the current stored record.
                VdcDAL.VM vm = VdcDAL.DbBroker.DbFacade.Instance.GetvmsBy_vm_guid(parameters.VmId);
                ResourceManager.Instance.InternalSetVmStatus(vm, status);
                if ((status == VdcDAL.VMStatus.MigratingFrom))
                {
                    // The target host is set before the dynamic data is saved below.
                    vm.migrating_to_vds = parameters.DstVdsId;
                    if ((ResourceManager.Instance.BackendCallback != null))
                    {
                        ResourceManager.Instance.AddAsyncRunningVm(parameters.VmId, ResourceManager.Instance.BackendCallback);
                    }
                }
                VdcDAL.DbBroker.DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
                if ((status == VdcDAL.VMStatus.MigratingFrom))
                {
                    // The destination update is only queued here, so this command returns before
                    // the destination host's counters change.
                    UpdateDestinationVdsThreaded(parameters.DstVdsId, vm);
                }
                VDSReturnValue.ReturnValue = status;
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }

        /// <summary>
        /// Queues a worker that adds the migrating VM's memory, CPU and count to the destination
        /// host's dynamic data. If the resource manager has no manager for the destination host,
        /// nothing is queued.
        /// </summary>
        private void UpdateDestinationVdsThreaded(int dstVdsId, VdcDAL.VM vm)
        {
            VdsManager dstVdsManager = ResourceManager.Instance.GetVdsManager(dstVdsId);
            if ((dstVdsManager != null))
            {
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback((state) =>
                {
                    // Holding the destination manager's lock keeps this update from running at the
                    // same time as other code that locks the same object. The finally block
                    // releases the lock even if the update throws.
                    System.Threading.Monitor.Enter(dstVdsManager.LockObj);
                    try
                    {
                        System.Transactions.TransactionOptions options = new System.Transactions.TransactionOptions();
                        options.IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted;
                        // Suppress keeps the database calls inside this scope out of any ambient
                        // transaction.
                        using (System.Transactions.TransactionScope scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress, options))
                        {
                            // The host starts out as an empty object so that the catch block below
                            // can still read vds_name if the lookup fails.
                            VdcDAL.VDS dstVds = new VdcDAL.VDS();
                            try
                            {
                                dstVds = (VdcDAL.VDS)(VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(dstVdsManager.VdsId));

                                // Committed memory grows by the VM's memory plus the host's guest
                                // overhead; for example, a 2048 MB VM with an overhead of 65
                                // raises mem_commited by 2113.
                                dstVds.mem_commited = dstVds.mem_commited + vm.vm_mem_size_mb;
                                dstVds.mem_commited = (dstVds.mem_commited) + dstVds.guest_overhead;
                                dstVds.vm_count = dstVds.vm_count + 1;
                                dstVds.vms_cores_count = dstVds.vms_cores_count + vm.num_of_cpus;
                                // Both the core count and the pending vCPU count rise by the VM's
                                // CPU count, so a 4-CPU VM adds 4 to each.
                                dstVds.pending_vcpus_count = dstVds.pending_vcpus_count + vm.num_of_cpus;
                                VdcUtils.QLogger.Instance.InfoFormat("IncreasePendingVms::MigrateVmIncreasing vds {0} pending vcpu count, now {1}. Vm: {2}"
                                    , dstVds.vds_name, dstVds.pending_vcpus_count, vm.vm_name);
                                dstVdsManager.UpdateDynamicData(dstVds.DynamicData);
                                ResourceManager.Instance.UpdateVdsDynamicData(dstVds.DynamicData);
                            }
                            catch (System.Exception exception)
                            {
                                // A failure is only logged, and the scope below still completes,
                                // so the migration result is unaffected.
                                VdcUtils.QLogger.Instance.FatalFormat("VDS::migrate:: Could not update destination vds commited memory to db. vds {0} : {1}, error: {2}", dstVdsManager.VdsId, (dstVds != null ? (object)dstVds.vds_name : null), exception.Message);
                            }
                            scope.Complete();
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(dstVdsManager.LockObj);
                    }
                }));
            }
        }
    }
}
