/*
 * Receives host, VM and storage events and turns each into backend actions, host commands or
 * handler calls. Most methods run their work on the calling thread. VdsNotResponding, the
 * follow-up steps of VdsUpEvent and the client IP handling queue their work on thread-pool threads
 * instead. The callback attribute turns off the synchronization context and allows concurrent
 * calls, so several events can be handled in parallel. Several methods find the VM's pending async
 * command in the resource manager and forward the event to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class VdsEventListener : IVdsEventListener
    {
        #region IVdsEventListener Members

        public void VdsMovedToMaintanance(int vdsId)
        {
            // The host is loaded fresh from the database before its storage is processed.
            VDS vds = DbFacade.Instance.GetVdsByVdsId(vdsId);
            MaintananceVdsCommand.ProcessStorageOnVdsInactive(vds);
        }

        public void StorageDomainNotOperational(Guid storageDomainId, Guid storagePoolId)
        {
            Backend.Instance.RunAction(VdcActionType.HandleFailedStorageDomain, new StorageDomainPoolParametersBase(storageDomainId, storagePoolId));
        }

        public void MasterDomainNotOperational(Guid storageDomainId, Guid storagePoolId)
        {
            // RequiresNew runs the reconstruction in its own transaction, apart from any
            // transaction the caller already holds.
            var maserDomainParameters = new ReconstructMasterParameters(storagePoolId, storageDomainId, false) { TransactionScopeOption = System.Transactions.TransactionScopeOption.RequiresNew };
            Backend.Instance.RunAction(VdcActionType.ReconstructMasterDomain, maserDomainParameters);
        }

        public void ProcessOnVmStop(Guid vmId)
        {
            VmPoolHandler.ProcessVmPoolOnStopVm(vmId);
 
        }

        public void VdsNonOperational(int vdsId, VdsMovedToNonOperationalType type, bool logCommand, bool saveToDb, Guid domainId)
        {
            // The caller's flags decide whether the change is saved and logged and which storage
            // domain is involved.
            Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds, new SetNonOperationalVdsParameters(vdsId, type) { SaveToDb = saveToDb, StorageDomainId = domainId, ShouldBeLogged = logCommand });
        }

        public void VdsNotResponding(VDS vds)
        {
            ThreadPool.QueueUserWorkItem(delegate // fencing will query the power client so we can't wait
            {
                QLogger.Instance.Debug("ResourceManager::vdsNotResponding entered");
                // The restart targets the host's id as read from the captured VDS object when the
                // work item runs.
                Backend.Instance.RunAction(VdcActionType.RestartVds, new FenceVdsActionParameters(vds.vds_id, FenceActionType.Restart));
            });
        }

        /// <summary>
        /// performs additional actions needed once a Vds is Up(storage connection and migrating spm if needed)
        /// </summary>
        public void VdsUpEvent(int vdsId)
        {
            // setVdsStatus every time a Vds gets up
            if (Backend.Instance.RunAction(VdcActionType.InitVdsOnUp, new StoragePoolParametersBase(Guid.Empty) { VdsId = vdsId }).Succeeded)
            {
                // The follow-up runs only after InitVdsOnUp succeeded and runs on a pool thread.
                // It catches every exception itself, because an unhandled one on a pool thread
                // would end the process.
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        //migrate vm if needed
                        List<VmStatic> vmsToFailback = DbFacade.Instance.GetVmStaticWithFailbackByVdsId(vdsId);
                        // All VMs marked for failback to this host are migrated back to it in one
                        // batch.
                        Backend.Instance.RunMultipleActions(VdcActionType.MigrateVmToServer, vmsToFailback.Select(n => (VdcActionParametersBase)new MigrateVmToServerParameters(n.vm_guid, vdsId)).ToList());

                        List<VM> vms = DbFacade.Instance.GetVmsDedicatedToPowerClientByVdsId(vdsId);
                        if (vms.Count != 0) // Only one VM can be dedicated to one VDS
                        {
                            //if we are disabling and re-enabling this vds and hotplug did NOT succeed -
                            //we would prefer to reboot existing VM cause we cannot handle the disabled state now.
                            if (Config.GetValue<bool>(ConfigValues.RebootVMInsteadOfResumeWhenVdsUp))
                            {
                                // Both branches run the same action on the dedicated VM; they
                                // differ only in the wait before it.
                                Backend.Instance.RunAction(VdcActionType.RunVm, new RunVmParams(vms[0].vm_guid, vdsId));
                            }
                            else
                            {
                                //we must wait here for a bit while the service will reconnect to the power client and add the new cpu info
                                //to the UM1 Service and only then it'll be able to find a matching cpu and resume this VM. otherwise it will fail
                                Thread.Sleep(10000);
                                Backend.Instance.RunAction(VdcActionType.RunVm, new RunVmParams(vms[0].vm_guid, vdsId));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.ErrorFormat("Failed to initialize Vds on up. Error: {0}", ex);
                    }
                });
            }
        }

        public void ProcessOnClientIpChange(VDS vds, VM vm_old, VmDynamic vm_new)
        {
            // Nothing is queued when the new client IP is null or empty.
            if (!string.IsNullOrEmpty(vm_new.client_ip))
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback((object msg_data) =>
                {
                    // The compression check and then the migrate-on-connect check run in order on
                    // a pool thread.
                    RunVmCommandBase.DoCompressionCheck(vds, vm_new);
                    Backend.Instance.RunAction(VdcActionType.PowerClientMigrateOnConnectCheck,
                        new PowerClientMigrateOnConnectCheckParameters(vm_new.vm_guid, vm_new.client_ip , vds.vds_id));


                }));
            }
        }

        public void ProcessOnCpuFlagsChange(int vdsId)
        {
            // The two actions run one after the other, and the device refresh runs whatever the
            // first action's result.
            Backend.Instance.RunAction(VdcActionType.HandleVdsCpuFlagsOrClusterChanged, new VdsActionParameters(vdsId));
            Backend.Instance.RunAction(VdcActionType.VdsRefreshHostDevices, new VdsActionParameters(vdsId));
        }

        public void ProcessOnVmPoweringUp(int vds_id, Guid vmid, string display_ip, int display_port)
        {
            IVdsAsyncCommand command = Backend.Instance.ResourceManager.GetAsyncCommandForVm(vmid);
            // Only a VM with a pending async command set to auto start gets a display session.
            if (command != null && command.AutoStart)
            {
                //connect spice
                if (command.AutoStartVdsId != null)
                {
                    try
                    {
                        var ticket = Ticketing.GenerateOTP();
                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVmTicket,
                                            new SetVmTicketVDSCommandParameters(vds_id, vmid, ticket, 60));
                        QLogger.Instance.DebugFormat("VdsEventListener.ProcessOnVmPoweringUp - Auto start logic, starting spice to vm - {0} ", vmid);
                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.StartSpice,
                            new StartSpiceVDSCommandParameters(command.AutoStartVdsId.Value, display_ip, display_port, ticket));
                    }
                    catch (Exception e)
                    {
                        // Failures are only logged, so the event caller never sees them.
                        QLogger.Instance.ErrorFormat("VdsEventListener.ProcessOnVmPoweringUp - failed to start spice on VM - {0} - {1} - {2}", vmid, e.Message, e.StackTrace);
                    }
                }
            }
        }

        public void HandleVmSessionStateChanged(Guid vmId, SessionState session)
        {
            AutoSuspender.SessionChanged(vmId, session);
        }

        public void StoragePoolUpEvent(storage_pool storagePool, bool isNewSpm)
        {
            if (isNewSpm)
            {
                // With a new storage pool manager, the pool's tasks are stopped before the
                // existing tasks are added again.
                AsyncTaskManager.Instance.StopStoragePoolTasks(storagePool);
            }
            AsyncTaskManager.Instance.AddStoragePoolExistingTasks(storagePool);
        }

        public void VdsFenced(int vdsId, bool succeeded)
        {
            Backend.Instance.RunAction(VdcActionType.FencingResultTreatment, new FenceVdsResultTreatmentParameters(vdsId, succeeded));
        }

        public void StoragePoolStatusChange(Guid storagePoolId, StoragePoolStatus status, AuditLogType auditLogType, VdcCommon.Errors.VdcBllErrors error)
        {
            // Runs an action, while StoragePoolStatusChanged below goes straight to the status
            // handler.
            Backend.Instance.RunAction(VdcActionType.SetStoragePoolStatus, new SetStoragePoolStatusParameters(storagePoolId, status, auditLogType) { Error = error });
        }

        public void StoragePoolStatusChanged(Guid storagePoolId, StoragePoolStatus status)
        {
            StoragePoolStatusHandler.PoolStatusChanged(storagePoolId, status);
        }

        public void RunFailedAutoStartVM(Guid vmId)
        {
            Backend.Instance.RunAction(VdcActionType.RunVm, new RunVmParams(vmId));
        }

        /// <summary>
        /// When a VM fails on RunTime on a Vds, we restart the Vds
        /// </summary>
        /// <param name="vdsId">The VdsId</param>
        /// <returns> True if restart was successfull, otherwise False</returns>
        public bool RestartVds(int vdsId)
        {
            // Runs synchronously, unlike VdsNotResponding, and returns whether the restart action
            // succeeded.
            return Backend.Instance.RunAction(VdcActionType.RestartVds, new FenceVdsActionParameters(vdsId, FenceActionType.Restart)).Succeeded;
        }

        public void Rerun(Guid vmId)
        {
            IVdsAsyncCommand command = Backend.Instance.ResourceManager.GetAsyncCommandForVm(vmId);
            // Does nothing when no async command is pending for the VM.
            if (command != null)
            {
                command.Rerun();
            }
        }

        public void RunningSucceded(Guid vmId)
        {
            IVdsAsyncCommand command = Backend.Instance.ResourceManager.GetAsyncCommandForVm(vmId);
            if (command != null)
            {
                command.RunningSucceded();
            }
        }

        public void RemoveAsyncRunningCommand(Guid vmId)
        {
            Backend.Instance.ResourceManager.RemoveAsyncRunningCommand(vmId);
        }
        #endregion
    }
}
