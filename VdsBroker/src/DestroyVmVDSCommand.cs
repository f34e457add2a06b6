/*
 * Stops a VM on a host. When the stop succeeds, the VM is moved to PoweringDown or Down and its
 * memory and CPU share on the host is released. The VM row is read before the destroy, so its
 * prior status decides whether any bookkeeping is needed. A failed destroy copies the inner
 * command's error details into this command's result, and a network error is handed to the host
 * manager.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker
{
    internal class DestroyVmVDSCommand : VdsIdVDSCommandBase
    {
        internal DestroyVmVDSCommand(DestroyVmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsIdCommand()
        {
            DestroyVmVDSCommandParameters internalParameters = (DestroyVmVDSCommandParameters)Parameters;

            if (_vdsManager != null)
            {
                // The base class already holds this lock; C# locks are reentrant, so taking it
                // again does not block.
                lock (_vdsManager.LockObj)
                {
                    // The async running entry is dropped before the destroy runs, whatever its
                    // outcome.
                    ResourceManager.Instance.RemoveAsyncRunningVm(internalParameters.VmId);
                    VM vm = DbFacade.Instance.GetvmsBy_vm_guid(internalParameters.VmId);
                    DestroyVDSCommand vdsCommand = new DestroyVDSCommand(internalParameters);
                    vdsCommand.Execute();
                    if (vdsCommand.VDSReturnValue.Succeeded)
                    {
                        // A VM that is already Down needs no status change or resource release.
                        if (vm.status == VMStatus.Down)
                        {
                            VDSReturnValue.ReturnValue = VMStatus.Down;
                        }
                        else
                        {
                            // A graceful stop ends in PoweringDown and skips ProcessOnVmStop; a
                            // forced stop goes straight to Down and notifies the event listener.
                            ResourceManager.Instance.InternalSetVmStatus(vm,
                                internalParameters.Gracefully ? VMStatus.PoweringDown : VMStatus.Down);

                            try
                            {
                                vm.guestLogoutTimeTreatmentAfterDestroy();
                                DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
                                DbFacade.Instance.SaveVmStatistics(vm.StatisticsData);

                                if (!internalParameters.Gracefully)
                                {
                                    ResourceManager.Instance.EventListener.ProcessOnVmStop(vm.vm_guid);
                                }
                            }
                            catch (RepositoryException e)
                            {
                                QLogger.Instance.ErrorFormat(
                                    "VDS::destroy Failed to update vds status in database,  vds = {0} : {1}, error = {2}",
                                    Vds.vds_id,
                                    Vds.vds_name, e.Message);
                                QLogger.Instance.Error("Exception: ", e);

                                // Rethrowing leaves the host counters below unchanged.
                                throw;
                            }

                            // Mirrors the increase made at creation. For a 2048 MB, 2-CPU VM with
                            // a guest_overhead of 64, mem_commited drops by 2112 and
                            // vms_cores_count by 2.
                            Vds.mem_commited -= vm.vm_mem_size_mb;
                            Vds.mem_commited -= Vds.guest_overhead;
                            Vds.vms_cores_count -= vm.num_of_cpus;
                            _vdsManager.UpdateDynamicData(Vds.DynamicData);
                            VDSReturnValue.ReturnValue = vm.status;
                        }
                    }
                    else if (vdsCommand.VDSReturnValue.ExceptionObject != null)
                    {
                        // Only failures that carry an exception object are reported; otherwise
                        // this command's result is left as it was.
                        QLogger.Instance.ErrorFormat("VDS::destroy Failed destroying vm '{0}' in vds = {1} : {2}, error = {3}",
                                                     internalParameters.VmId, Vds.vds_id, Vds.vds_name, vdsCommand.VDSReturnValue.ExceptionString);

                        VDSReturnValue.Succeeded = false;
                        VDSReturnValue.ExceptionString = vdsCommand.VDSReturnValue.ExceptionString;
                        VDSReturnValue.ExceptionObject = vdsCommand.VDSReturnValue.ExceptionObject;
                        VDSReturnValue.VdsError = vdsCommand.VDSReturnValue.VdsError;
                        if (vdsCommand.VDSReturnValue.ExceptionObject is VDSNetworkException)
                        {
                            // Host dynamic and statistics data are saved only when the manager
                            // reports that it handled the network error.
                            if (_vdsManager.handleNetworkException((VDSNetworkException)vdsCommand.VDSReturnValue.ExceptionObject, Vds))
                            {
                                _vdsManager.UpdateDynamicData(Vds.DynamicData);
                                _vdsManager.UpdateStatisticsData(Vds.StatisticsData);
                            }
                        }
                    }
                }
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
