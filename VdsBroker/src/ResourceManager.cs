using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.ServiceModel;
using VdcDAL.Business_Entities;
using VdcDAL;
using VdcUtils;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcDAL.DbBroker;
using System.Reflection;
using System.Threading;

namespace VdsBroker
{
    /// <summary>
    /// Engine-side registry of hosts (VdsManager per vds_id) and of VM starts still waiting for a
    /// result. Also acts as the default IVdsEventListener, whose handlers only log.
    /// </summary>
    public class ResourceManager : IVdsEventListener
    {
        private const string CommandsContainerAssemblyName = "VdsBroker";
        private const string VDSCommandPrefix = "VDSCommand";

        private IVdsEventListener _eventListener;

        /// <summary>
        /// Runs once, from the static field initializer, so the first touch of Instance pays for
        /// both DB loads and the staggered host registration below.
        /// </summary>
        private ResourceManager()
        {
            QLogger.Instance.Debug("ResourceManager::ResourceManager::Entered");

            // fetch VDS data
            List<VDS> vdsList = DbFacade.Instance.GetAllFrom_vds();

            // Hosts that are NonOperational at load time. Their VMs are not marked Unknown here
            // and keep their stored status.
            HashSet<int> hashVDSs = new HashSet<int>(vdsList.Where(a => a.status == VDSStatus.NonOperational).Select(a => a.vds_id));

            List<VM> vmsList = DbFacade.Instance.GetAllFrom_vms();

            foreach (VM vm in vmsList)
            {
                if (VM.isStatusDown(vm.status))
                    continue;

                // NotResponding is turned into Paused and saved, and the VM is not recorded
                // against its host, so it is skipped by HandleVdsFinishedInit.
                if (vm.status == VMStatus.NotResponding)
                {
                    InternalSetVmStatus(vm, VMStatus.Paused);
                    DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
                    DbFacade.Instance.SaveVmStatistics(vm.StatisticsData);
                    continue;
                }

                // Each VM still placed on a host is recorded against that host.
                // HandleVdsFinishedInit later raises ProcessOnVmStop for every VM still listed
                // once that host finishes init.
                if (vm.run_on_vds != null)
                {
                    HashSet<Guid> vmsDown;
                    if (!this._vdsAndVmsList.TryGetValue(vm.run_on_vds.Value, out vmsDown))
                        vmsDown = new HashSet<Guid>();
                    vmsDown.Add(vm.vm_guid);
                    this._vdsAndVmsList[vm.run_on_vds.Value] = vmsDown;
                }

                // Checked after the host mapping so these VMs are still listed for stop
                // processing.
                if (vm.run_on_vds != null && hashVDSs.Contains(vm.run_on_vds.Value))
                {
                    // will be updated later
                    continue;
                }

                // PRD-3783 (bug): on engine-restart vms won't get status "unknown"
                // if their hosts are already "down"
                SetVmUnknown(vm); // will also save the vm in the DB
            }

            // The guard also keeps the delay from dividing by zero when there are no hosts.
            if (vdsList.Count > 0)
            {
                // The retry window is spread evenly across hosts. For example, interval 3, retries
                // 10 and 5 hosts give 3*10*1000/5 = 6000 ms between registrations. Integer math,
                // so the result truncates, and large settings can overflow int.
                int TimeForStartDelay = Config.GetValue<int>(ConfigValues.VdsRefreshRate) * Config.GetValue<int>(ConfigValues.MaxRetriesPollingVm) * 1000 / vdsList.Count; // Miliseconds            
                foreach (VDS vds in vdsList)
                {
                    // Wait before connection to another PM
                    // To avoid mass storarage refresh
                    System.Threading.Thread.Sleep(TimeForStartDelay);
                    // isInternal is true, so AddVds resets stale host states before registering.
                    AddVds(vds, true);

                }
            }

            // Called only after every host has been registered.
            IrsBrokerCommand.Init();
        }


        /// <summary>
        /// vds_id to the VMs recorded on it at startup; an entry is dropped once that host finishes
        /// init.
        /// </summary>
        private Dictionary<int, HashSet<Guid>> _vdsAndVmsList = new Dictionary<int, HashSet<Guid>>();
        private Dictionary<int, VdsManager> _vdsManagersDict = new Dictionary<int, VdsManager>();

        #region internal dictionaries to save requests

        /// <summary>
        /// Pending asynchronous VM starts, keyed by VM, together with the listener that gets the
        /// outcome.
        /// </summary>
        private Dictionary<Guid, IVdsEventListener> _asyncRunningVms = new Dictionary<Guid, IVdsEventListener>();

        #endregion

        #region public static methods

        /// singelton implementation
        private static ResourceManager _Instance = new ResourceManager();
        public static ResourceManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        #endregion

        /// <summary>
        /// This method save vm in the _AsyncRunningVms dictionary
        /// </summary>
        /// <param name="vmId"></param>
        /// <param name="listener"></param>
        /// <returns></returns>
        internal bool AddAsyncRunningVm(Guid vmId, IVdsEventListener listener)
        {
            // Returns false when a start is already pending for this VM, so a second start is
            // refused. The check is repeated inside the lock so that two callers cannot both
            // register.
            bool ret = false;
            if (!_asyncRunningVms.ContainsKey(vmId))
            {
                lock (_asyncRunningVms)
                {
                    if (!_asyncRunningVms.ContainsKey(vmId))
                    {
                        _asyncRunningVms[vmId] = listener;
                        ret = true;
                    }
                }
            }
            return ret;
        }

        internal void RemoveAsyncRunningVm(Guid vmId)
        {
            // The check outside the lock only skips the lock when there is nothing to remove. The
            // listener is notified in every case.
            if (_asyncRunningVms.Count > 0 && _asyncRunningVms.ContainsKey(vmId))
            {
                lock (_asyncRunningVms)
                {
                    _asyncRunningVms.Remove(vmId);
                }
            }
            EventListener.RemoveAsyncRunningCommand(vmId);
        }

        /// <summary>
        /// The listener is told first and then the entry is removed; vdsId is not used.
        /// </summary>
        internal void SuccededToRunVm(Guid vmId, int vdsId)
        {
            if (_asyncRunningVms.ContainsKey(vmId))
            {
                IVdsEventListener listener = _asyncRunningVms[vmId];
                if (listener != null)
                {
                    listener.RunningSucceded(vmId);
                }
                RemoveAsyncRunningVm(vmId);
            }
        }

        /// <summary>
        /// The entry is removed before Rerun is called, so the rerun can register the VM again
        /// through AddAsyncRunningVm.
        /// </summary>
        internal void RerunFailedCommand(Guid vmId, int vdsId)
        {
            if (_asyncRunningVms.ContainsKey(vmId))
            {
                IVdsEventListener listener = _asyncRunningVms[vmId];
                lock (_asyncRunningVms)
                {
                    _asyncRunningVms.Remove(vmId);
                }
                if (listener != null)
                {
                    listener.Rerun(vmId);
                }
            }
        }

        internal bool IsVmInAsyncRunningList(Guid vmId)
        {
            return _asyncRunningVms.ContainsKey(vmId);
        }

        internal void RemoveVmFromDownVms(int vdsId, Guid vmId)
        {
            HashSet<Guid> vmsDown;
            if (this._vdsAndVmsList.TryGetValue(vdsId, out vmsDown))
            {
                vmsDown.Remove(vmId);
            }
        }

        /// <summary>
        /// Raises stop processing for every VM recorded on this host at startup, then drops the
        /// entry so this happens at most once per host.
        /// </summary>
        internal void HandleVdsFinishedInit(int vdsId)
        {
            HashSet<Guid> vmsDown;
            if (this._vdsAndVmsList.TryGetValue(vdsId, out vmsDown))
            {
                foreach (Guid vmid in vmsDown)
                {
                    EventListener.ProcessOnVmStop(vmid);
                    QLogger.Instance.Info("Procceed on vm stop entered: " + vmid.ToString());
                }

                this._vdsAndVmsList.Remove(vdsId);
            }
        }

        /// <summary>
        /// Falls back to this instance, whose handlers only log, when no listener has been set.
        /// </summary>
        internal IVdsEventListener EventListener
        {
            get
            {
                if (_eventListener != null)
                    return _eventListener;
                return this;
            }
            set { _eventListener = value; }
        }



        /// <summary>
        /// Getting the callback channel to return the response or event.
        /// if there OperationContext.Current is null then it's local call and doing the event on this listener.
        /// </summary>
        internal IVdsEventListener BackendCallback
        {
            // Inside a WCF operation the duplex callback channel is used. For local calls, or when
            // the channel is not an IVdsEventListener, this falls back to EventListener.
            get
            {
                IVdsEventListener Listener = null;
                if (OperationContext.Current != null)
                    Listener = OperationContext.Current.GetCallbackChannel<Object>() as IVdsEventListener;

                Listener = (Listener == null ? EventListener : Listener);

                return Listener;
            }
        }
        #region public methods (to cummunicate with irs)

        /// <summary>
        /// Function that adds \ inits the vds.
        /// It creates a new vds manager for the vds. In startup mode (isInternal) it
        /// resets the vds status where needed and updates its dynamic data.
        /// After that the vds manager is added to the managers list.
        /// </summary>
        internal void AddVds(VDS vds, bool isInternal)
        {
            // With isInternal, the status stored in the DB is normalised before the manager is
            // registered.
            VdsManager newVdsManager = new VdsManager(vds);

            if (isInternal)
            {
                VDSStatus? updatedStatus = vds.status;
                switch (vds.status)
                {
                    // RecoveryFailed becomes Down. Transient states become Up so that monitoring
                    // re-evaluates the host. Maintenance and any other status are kept.
                    case VDSStatus.RecoveryFailed:
                        updatedStatus = VDSStatus.Down;
                        break;
                    case VDSStatus.NonOperational:
                    case VDSStatus.NonResponsive:
                    case VDSStatus.Reboot:
                    case VDSStatus.PreparingForMaintenance:
                        updatedStatus = VDSStatus.Up;
                        break;
                    case VDSStatus.Maintenance:
                        break;
                }
                // Status and statistics are pushed only when the status actually changed. Dynamic
                // data is always pushed, to carry the zeroed pending vCPUs.
                if (updatedStatus != vds.status)
                {
                    newVdsManager.setStatus(updatedStatus.Value, vds);
                    newVdsManager.UpdateStatisticsData(vds.StatisticsData);
                }
                //nullify the pending vcpus too
                vds.pending_vcpus_count = 0;
                // update the vdsManager
                newVdsManager.UpdateDynamicData(vds.DynamicData);
            }

            // Dictionary.Add throws if this vds_id is already registered, so a host is never added
            // twice.
            _vdsManagersDict.Add(vds.vds_id, newVdsManager);
            QLogger.Instance.DebugFormat("ResourceManager::AddVds(VDS,bool) - vds {0} was added to the Resource Manager",
                vds.vds_id);
        }

        internal void RemoveVds(int vdsId)
        {
            // GetVdsManager logs an error for an unknown id. Removing an unknown host otherwise
            // does nothing.
            VdsManager vdsManagerToRemove = GetVdsManager(vdsId);
            if (vdsManagerToRemove != null)
            {
                //dispose object 
                vdsManagerToRemove.Dispose();
                _vdsManagersDict.Remove(vdsId);
            }
        }

        /// <summary>
        /// Returns null, rather than throwing, for an unregistered host, so callers must check for
        /// null.
        /// </summary>
        internal VdsManager GetVdsManager(int vdsId)
        {
            if (_vdsManagersDict.ContainsKey(vdsId))
                return _vdsManagersDict[vdsId];
            QLogger.Instance.ErrorFormat("ResourceManager::GetVdsManager(int) - cannot get vdsManager for vdsid={0}", vdsId);
            return null;
        }

        #endregion


        #region VMs handling

        /// <summary>
        /// Cancels any pending start, marks the VM Unknown, writes the restart audit entry, and
        /// saves both dynamic and statistics data.
        /// </summary>
        internal void SetVmUnknown(VM vm)
        {
            RemoveAsyncRunningVm(vm.vm_guid);
            InternalSetVmStatus(vm, VMStatus.Unknown);
            //log vdc event of vm restart process succeeded
            AuditLogDirector.log(new AuditLogableBase() { VmId = vm.vm_guid }, VdcDAL.AuditLogType.VM_SET_TO_UNKNOWN_STATUS);
            DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
            DbFacade.Instance.SaveVmStatistics(vm.StatisticsData);
        }

        internal void SetVmDown(VM vm)
        {
            RemoveAsyncRunningVm(vm.vm_guid);
            InternalSetVmStatus(vm, VMStatus.Down);

            DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
            DbFacade.Instance.SaveVmStatistics(vm.StatisticsData);
        }

        /// <summary>
        /// A miss is checked again under the lock, because an AddAsyncRunningVm running at the same
        /// time may not yet be visible.
        /// </summary>
        internal bool IsVmDuringInitiating(Guid vm_guid)
        {
            bool IsDuringInitiating = _asyncRunningVms.ContainsKey(vm_guid);
            if (!IsDuringInitiating)
            {
                lock (_asyncRunningVms)
                {
                    IsDuringInitiating = _asyncRunningVms.ContainsKey(vm_guid);
                }
            }
            return IsDuringInitiating;
        }

        /// <summary>
        /// Changes vm.status to the given status.
        /// CALLER IS RESPONSIBLE TO UPDATE ITS NEW STATUS IN THE
        /// DB.
        /// </summary>
        /// <param name="status"></param>
        internal void InternalSetVmStatus(VM vm, VMStatus status)
        {
            vm.status = status;
            if (VM.isStatusDown(vm.status) ||
                        vm.status == VMStatus.Unknown ||
                        vm.status == VMStatus.MigratingFrom)
            {
                // Unknown keeps run_on_vds so that the VM stays tied to its last host. Down and
                // Migrating clear it.
                if (vm.status != VMStatus.Unknown)
                {
                    vm.run_on_vds = null;
                }
                // Runtime usage and guest data are cleared in every one of these states.
                vm.usage_network_percent = 0;
                vm.elapsed_time = 0;
                vm.cpu_sys = 0;
                vm.cpu_user = 0;
                vm.usage_cpu_percent = 0;
                vm.usage_mem_percent = 0;
                vm.migrating_to_vds = null;
                vm.run_on_vds_name = string.Empty;
                vm.guest_cur_user_name = null;
                vm.guest_os = null;
                vm.vm_ip = null;
            }
        }

        #endregion


        #region IVdsEventListener Members

        #region local update functions

        public void UpdateVdsDynamicData(VdsDynamic vdsDynamic)
        {
            VdsManager current = GetVdsManager(vdsDynamic.vds_id);
            if (current != null)
            {
                current.UpdateDynamicData(vdsDynamic);
            }
        }

        public void UpdateVdsStatisticsData(VdsStatistics vdsStatistics)
        {
            VdsManager current = GetVdsManager(vdsStatistics.vds_id);
            if (current != null)
            {
                current.UpdateStatisticsData(vdsStatistics);
            }

        }


        #endregion //local update funcitons


        #endregion



        private static string GetCommandTypeName(VdcCommon.VDSCommands.VDSCommandType command)
        {
            // For example, a command type named X resolves to "VdsBroker.XVDSCommand".
            // Type.GetType without an assembly name searches only the calling assembly and
            // mscorlib.
            return string.Format("{0}.{1}{2}", CommandsContainerAssemblyName, command, VDSCommandPrefix);
        }

        private VDSCommandBase CreateCommand(VdcCommon.VDSCommands.VDSCommandType commandType, VdcCommon.VDSCommands.VDSParametersBase parameters)
        {
            try
            {
                VDSCommandBase command = null;
                Type type = Type.GetType(GetCommandTypeName(commandType));
                if (type != null)
                {
                    // Needs a non-public instance constructor whose single parameter is exactly
                    // the runtime type of the parameters object; a constructor taking a base type
                    // is not matched.
                    ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, CallingConventions.HasThis, new Type[] { parameters.GetType() }, null);
                    command = constructor.Invoke(new object[] { parameters }) as VDSCommandBase;
                }
                return command;
            }
            catch
            {
                // Every failure, including a missing constructor or an exception thrown inside the
                // constructor, ends up as null.
                return null;
            }
        }

        /// <summary>
        /// Returns null when no command could be built, so callers cannot tell an unknown command
        /// from a failed construction.
        /// </summary>
        internal VdcCommon.VDSCommands.VDSReturnValue RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType commandType, VdcCommon.VDSCommands.VDSParametersBase parameters)
        {
            VDSCommandBase vdsCommand = CreateCommand(commandType, parameters);
            if (vdsCommand != null)
            {
                vdsCommand.Execute();
            }
            return vdsCommand != null ? vdsCommand.VDSReturnValue : null;
        }


        #region Events

        /// <summary>
        /// event raised when a vds is not responding
        /// </summary>
        /// <param name="vds"></param>
        public void VdsNotResponding(VDS vds)
        {
            QLogger.Instance.Debug("ResourceManager:vdsNotResponding - no event listener defined, nothing done.");
        }

        /// <summary>
        /// event raised (from irs) when a storage is inactive (i.e. move NFS to Non-operational) or error (i.e. for inactive move DC to Non-Operational)
        /// in engine this event raised when DC is down
        /// </summary>
        /// <param name="vdsId"></param>
        public void VdsNonOperational(int vdsId, VdsMovedToNonOperationalType type, bool logCommand, bool saveToDb, Guid domainId)
        {
            QLogger.Instance.Debug("ResourceManager:vdsMaintanance - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Raised from irs when the vds is moved to Maintanance
        /// </summary>
        /// <param name="vdsId"></param>
        public void VdsMovedToMaintanance(int vdsId)
        {
            QLogger.Instance.Debug("ResourceManager:VdsMovedToMaintanance - no event listener defined, nothing done.");
        }


        /// <summary>
        /// Raised from irs when a storage domain is not operational
        /// </summary>
        /// <param name="storageDomainId">storage domain pool id</param>
        /// <param name="storagePoolId">storage pool id</param>
        public void StorageDomainNotOperational(Guid storageDomainId, Guid storagePoolId)
        {
            QLogger.Instance.Debug("ResourceManager:StorageDomainOperational - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Raised from irs when the master domain is down
        /// </summary>
        /// <param name="storageDomainId">storage domain pool id</param>
        /// <param name="storagePoolId">storage pool id</param>
        public void MasterDomainNotOperational(Guid storageDomainId, Guid storagePoolId)
        {
            QLogger.Instance.Debug("ResourceManager:MasterDomainNotOperational - no event listener defined, nothing done.");
        }

        public void ProcessOnVmStop(Guid vmId)
        {
            QLogger.Instance.Debug("ResourceManager:ProcessOnVmStop - no event listener defined, nothing done.");
        }

        /// <summary>
        /// this is a hack so that events that happens on the host are handled by its reinitialization complete (especially on VM-Stop events)
        /// </summary>
        /// <param name="vdsId"></param>
        public void VdsUpEvent(int vdsId)
        {
            QLogger.Instance.Debug("ResourceManager:RunDedicatedVm - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Raised from VDS when the guest agent pass IP or port change event to VDC
        /// </summary>
        /// <param name="vds"></param>
        /// <param name="vm_old"></param>
        /// <param name="vm_new"></param>
        public void ProcessOnClientIpChange(VDS vds, VM vm_old, VmDynamic vm_new)
        {
            QLogger.Instance.Debug("ResourceManager:ProcessOnClientIpChange - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Raised from VDS when the CPU falgs are changed on the host.
        /// </summary>
        /// <param name="vdsId"></param>
        public void ProcessOnCpuFlagsChange(int vdsId)
        {
            QLogger.Instance.Debug("ResourceManager:ProcessOnCpuFlagsChange - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Event raised when an async command is returned with failure
        /// </summary>
        /// <param name="VmId"></param>
        public void Rerun(Guid VmId)
        {
            QLogger.Instance.Debug("ResourceManager:Rerun - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Event raised when an async command is returned with success
        /// </summary>
        /// <param name="vmId"></param>
        public void RunningSucceded(Guid vmId)
        {
            QLogger.Instance.Debug("ResourceManager:RunningSucceded - no event listener defined, nothing done.");
        }

        public void ProcessOnVmPoweringUp(Int32 vds_id, Guid vmid, string display_ip, Int32 display_port)
        {
            QLogger.Instance.Debug("ResourceManager:ProcessOnVmPoweringUp - no event listener defined, nothing done.");
        }

        public void RemoveAsyncRunningCommand(Guid vmId)
        {
            QLogger.Instance.Debug("ResourceManager:RemoveAsyncRunningCommand - no event listener defined, nothing done.");
        }

        public void HandleVmSessionStateChanged(Guid vmId, SessionState session)
        {
            QLogger.Instance.Debug("ResourceManager:HandleVmSessionStateChanged - no event listener defined, nothing done.");
        }

        public void StoragePoolUpEvent(storage_pool storagePool, bool isSpmStarted)
        {
            QLogger.Instance.Debug("ResourceManager:StoragePoolUpEvent - no event listener defined, nothing done.");
        }

        public void VdsFenced(int vdsId, bool succeeded)
        {
            QLogger.Instance.Debug("ResourceManager:VdsFenced - no event listener defined, nothing done.");
        }

        public void StoragePoolStatusChange(Guid storagePoolId, StoragePoolStatus status, AuditLogType auditLogType, VdcCommon.Errors.VdcBllErrors error)
        {
            QLogger.Instance.Debug("ResourceManager:StoragePoolStatusChange - no event listener defined, nothing done.");
        }

        public void StoragePoolStatusChanged(Guid storagePoolId, StoragePoolStatus status)
        {
            QLogger.Instance.Debug("ResourceManager:StoragePoolStatusChange - no event listener defined, nothing done.");
        }

        public void RunFailedAutoStartVM(Guid vmId)
        {
            QLogger.Instance.Debug("ResourceManager:RunFailedAutoStartVM - no event listener defined, nothing done.");
        }

        /// <summary>
        /// Default listener: reports that no restart was done.
        /// </summary>
        public bool RestartVds(int vdsId)
        {
            QLogger.Instance.Debug("ResourceManager:RestartVds - no event listener defined, nothing done.");
            return false;
        }
        #endregion

        #region IrsProxy Methods

        /// <summary>
        /// This method will be called from HandleVds()
        /// with the necessary parameters to update the data.
        /// </summary>
        /// <param name="vdsId"></param>
        /// <param name="vdsName"></param>
        internal void UpdateVdsDomainsData(int vdsId, string vdsName, Guid storagePoolId, List<VdcDAL.VDSDomainsData> vdsDomainData)
        {
            // Forwards to the static IrsBrokerCommand, which was initialised at the end of the
            // constructor.
            IrsBrokerCommand.UpdateVdsDomainsData(vdsId, vdsName, storagePoolId, vdsDomainData);
        }
        #endregion
    }
}
