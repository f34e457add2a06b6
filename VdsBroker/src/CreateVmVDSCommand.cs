/*
 * Starts a VM on a host and keeps database and in-memory accounting in step with the outcome.
 * CanExecute first checks that the VM is neither initiating nor already running. The VM is then
 * registered as an async running VM, and either a sysprep-based or a plain create command is run.
 * On success the host's memory, VM and CPU counters are raised and the VM's dynamic row records
 * the host. A failed create removes the registration again, including when an exception escapes
 * after the create ran.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.Business_Entities;
using VdcUtils;
using System.Threading;


namespace VdsBroker
{
    internal class CreateVmVDSCommand : VdsIdVDSCommandBase
    {
        internal CreateVmVDSCommand(CreateVmVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private CreateVmVDSCommandParameters CreateVmParameters
        {
            get { return Parameters as CreateVmVDSCommandParameters; }
        }

        protected override void ExecuteVdsIdCommand()
        {
            CreateVDSCommand vdsCommand = null;
            try
            {
                if (_vdsManager != null)
                {
                    if (CanExecute())
                    {
                        bool success = true;
                        // Registration happens only when a backend callback is set; without one,
                        // success stays true and the create goes ahead unregistered. A false
                        // result skips the create entirely.
                        if (ResourceManager.Instance.BackendCallback != null)
                        {
                            success = ResourceManager.Instance.AddAsyncRunningVm(CreateVmParameters.Vm.vm_guid, ResourceManager.Instance.BackendCallback);
                        }

                        if (success)
                        {
                            // The sysprep variant is used only for a Windows VM with no floppy
                            // path set, on its first run or a reinitialize; every other case takes
                            // the plain create.
                            if ((CreateVmParameters.Vm.IsReinitialize || CreateVmParameters.Vm.IsFirstRun) &&
                                CreateVmParameters.Vm.isWindows() && string.IsNullOrEmpty(CreateVmParameters.Vm.FloppyPath))
                            {
                                vdsCommand =
                                    new CreateVmFromSysPrepVDSCommand(new CreateVmFromSysPrepVDSCommandParameters(
                                        VdsId, CreateVmParameters.Vm, CreateVmParameters.Vm.vm_name,
                                        CreateVmParameters.Vm.vm_domain));
                                vdsCommand.Execute();

                                if (vdsCommand.VDSReturnValue.Succeeded)
                                {
                                    // Marked initialized only after a successful sysprep create; a
                                    // failed one goes through HandleCommandResult instead.
                                    CreateVmParameters.Vm.is_initialized = true;
                                    SaveVmStaticToDBThreaded();
                                }
                                else
                                {
                                    HandleCommandResult(vdsCommand);
                                }
                            }
                            else
                            {
                                vdsCommand = new CreateVDSCommand(CreateVmParameters);
                                vdsCommand.Execute();
                                // HandleCommandResult rethrows non-generic errors, so the two
                                // lines after it run on success and after any generic VDS failure.
                                HandleCommandResult(vdsCommand);

                                CreateVmParameters.Vm.is_initialized = true;
                                SaveVmStaticToDBThreaded();
                            }

                            // Host counters and run_on_vds change only on success; a failure
                            // undoes the async registration made above.
                            if (vdsCommand.VDSReturnValue.Succeeded)
                            {
                                HandleVdsInformation();

                                // Update the DB
                                CreateVmParameters.Vm.run_on_vds = VdsId;
                                DbFacade.Instance.SaveVmDynamic(CreateVmParameters.Vm.DynamicData);
                            }
                            else
                            {
                                ResourceManager.Instance.RemoveAsyncRunningVm(CreateVmParameters.VmId);
                            }
                        }
                    }
                    // Reached whenever a manager exists, so this replaces any status that
                    // CanExecute or HandleCommandResult stored in ReturnValue.
                    VDSReturnValue.ReturnValue = CreateVmParameters.Vm.status;
                }
                else
                {
                    VDSReturnValue.Succeeded = false;
                }
            }
            catch
            {
                // Undoes the registration only if the create command exists and did not succeed.
                // An exception from CanExecute or from registration leaves vdsCommand null and
                // skips this.
                if (vdsCommand != null && !vdsCommand.VDSReturnValue.Succeeded)
                {
                    ResourceManager.Instance.RemoveAsyncRunningVm(CreateVmParameters.VmId);
                }
                throw;
            }
        }

        /// <summary>
        /// Adds the new VM's load to the cached host. For example, a 2048 MB, 2-CPU VM on a host
        /// with a guest_overhead of 64 raises mem_commited by 2112 and vm_count by 1. It also
        /// raises both vms_cores_count and pending_vcpus_count by 2.
        /// </summary>
        private void HandleVdsInformation()
        {
            // set the availble resources in the DB and cache
            Vds.mem_commited += CreateVmParameters.Vm.vm_mem_size_mb;
            Vds.mem_commited += Vds.guest_overhead;
            Vds.vm_count += 1;
            Vds.vms_cores_count += CreateVmParameters.Vm.num_of_cpus;
            Vds.pending_vcpus_count += CreateVmParameters.Vm.num_of_cpus;

            QLogger.Instance.Info("IncreasePendingVms::CreateVmIncreasing vds " + Vds.vds_name + " pending vcpu count, now " + Vds.pending_vcpus_count + ". Vm: " + CreateVmParameters.Vm.vm_name);
            // The same dynamic data is saved on a pool thread here and again synchronously on the
            // next line.
            SaveVdsDynamicToDBThreaded(Vds, CreateVmParameters.Vm);
            _vdsManager.UpdateDynamicData(Vds.DynamicData);
        }

        /// <summary>
        /// Returns false, with a status put in ReturnValue, when the VM is already initiating or
        /// its stored status is neither Down nor Suspended.
        /// </summary>
        private bool CanExecute()
        {
            if (ResourceManager.Instance.IsVmDuringInitiating(CreateVmParameters.Vm.vm_guid))
            {
                QLogger.Instance.Info("Vm Running failed - vm " + CreateVmParameters.Vm.vm_guid + ":" + CreateVmParameters.Vm.vm_name + " already running");
                VDSReturnValue.ReturnValue = VMStatus.Up;
                return false;
            }

            VmDynamic VmDyn = DbFacade.Instance.GetVmDynamicById(CreateVmParameters.Vm.vm_guid);

            if (VmDyn.status != VMStatus.Down && VmDyn.status != VMStatus.Suspended)
            {
                QLogger.Instance.Info("Vm Running failed - vm " + CreateVmParameters.Vm.vm_guid + ":" + CreateVmParameters.Vm.vm_name +
                                 " already running, status " + VmDyn.status);
                VDSReturnValue.ReturnValue = VmDyn.status;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A failure that carries no exception object leaves this command's return value untouched.
        /// </summary>
        private void HandleCommandResult(CreateVDSCommand command)
        {
            if (!command.VDSReturnValue.Succeeded && command.VDSReturnValue.ExceptionObject != null)
            {
                if (command.VDSReturnValue.ExceptionObject is VDSGenericException)
                {
                    QLogger.Instance.ErrorFormat("VDS::create Failed creating vm '{0}' in vds = {1} : {2} error = {3}",
                                                 CreateVmParameters.Vm.vm_name, Vds.vds_id,
                                                 Vds.vds_name, command.VDSReturnValue.ExceptionString);

                    VDSReturnValue.ReturnValue = VMStatus.Down;
                    VDSReturnValue.Succeeded = false;
                    VDSReturnValue.VdsError = command.VDSReturnValue.VdsError;
                    return;
                }
                // Any other exception type is rethrown to the caller, where the catch in
                // ExecuteVdsIdCommand can undo the registration.
                throw (command.VDSReturnValue.ExceptionObject);
            }
        }

        private void SaveVmStaticToDBThreaded()
        {
            ThreadPool.QueueUserWorkItem((a) =>
                   {
                       // Up to five attempts, one second apart. For example, two failures and then
                       // a success make three calls and about two seconds of sleep. After the
                       // fifth failure it sleeps once more and then logs an error.
                       for (int try_num = 1; try_num <= 5; ++try_num)
                       {
                           try
                           {
                               DbFacade.Instance.SaveVmStatic(CreateVmParameters.Vm.StaticData);
                           }
                           catch (System.Exception e)
                           {
                               QLogger.Instance.DebugFormat(
                                   "VDS::Failed save vm static to DB, try number {4}. vm: {0} in vds = {1} : {2} error = {3}",
                                   CreateVmParameters.Vm.vm_name, Vds.vds_id,
                                   Vds.vds_name, e.Message, try_num);
                               Thread.Sleep(1000);
                               continue;
                           }
                           return;
                       }
                       QLogger.Instance.ErrorFormat("VDS::Failed save vm static to DB. vm: {0} in vds = {1} : {2}.",
                           CreateVmParameters.Vm.vm_name, Vds.vds_id, Vds.vds_name);
                   }
               );
        }
    }
}
