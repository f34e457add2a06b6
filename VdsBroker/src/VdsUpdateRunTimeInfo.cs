/*
 * Polls one host for its runtime state and reconciles the VMs it reports against the VMs the
 * database says run there. The constructor loads the cached VM map with no ambient transaction.
 * Refresh then gets host statistics or capabilities and lists the VMs. It compares each reported
 * VM with its cached copy and queues changed dynamic data, statistics, interface and disk rows in
 * per-instance dictionaries, which SaveDataToDb writes under a shared lock. Actions that call back
 * into the resource manager (reruns, auto-start, client IP changes, VM stops) are only collected
 * during Refresh and fired later by AfterRefreshTreatment, so Refresh must run first. No member
 * clears the queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using VdsBroker;
using VdcCommon.VDSCommands;



namespace VdsBroker
{
    /// <summary>
    /// This class will handle the update (get,save) of runtime info for VdsManager class
    /// </summary>
    class VdsUpdateRunTimeInfo
    {
        private const int GigaBit = 131072;

        /// <summary>
        /// VMs the host reported in this cycle, keyed by VM id, each pairing dynamic data with
        /// statistics. refreshVmStats fills it. CheckVmsStatusChanged may replace entries or remove
        /// unchanged ones, so later steps see only what is left.
        /// </summary>
        Dictionary<Guid, KeyValuePair<VmDynamic, VmStatistics>> _runningVms;

        /// <summary>
        /// Set during the refresh to tell SaveDataToDb whether the host's dynamic row must be
        /// written.
        /// </summary>
        bool _saveVdsDynamic;
        /// <summary>
        /// Host status captured at construction. Refresh compares it with the final status to
        /// detect a move into Up during this cycle.
        /// </summary>
        VDSStatus _firstStatus;
        /// <summary>
        /// Set only when host statistics were fetched or the host moved to maintenance. It also
        /// gates saving the host's interface statistics.
        /// </summary>
        bool _saveVdsStatistics;
        /// <summary>
        /// Destination host ids of migrations whose source VM has left this host. Created lazily,
        /// so null means none, and kept free of duplicates. Each listed host is force-refreshed
        /// after the VM list is processed.
        /// </summary>
        List<int> _vdssToRefresh;

        /// <summary>
        /// Owning manager and the host object it refreshes. Status changes made through the manager
        /// act on this same _vds instance.
        /// </summary>
        VdsManager _vdsManager;
        VDS _vds;
        /// <summary>
        /// Cached VMs the database lists as running on this host, keyed by VM id.
        /// UpdateVmRunTimeInfo adds VMs found on the host but missing here. RemoveVmsFromCache
        /// treats entries that were not reported as gone from the host.
        /// </summary>
        Dictionary<Guid, VM> _vmDict;
        /// <summary>
        /// Raised by a capability refresh or by the transition to Up. AfterRefreshTreatment reads
        /// it to run CPU flag processing.
        /// </summary>
        bool _cpuFlagsChanged;
        /// <summary>
        /// Returns null for an id that is not cached, because TryGetValue leaves the out value at
        /// its default.
        /// </summary>
        internal VM GetVmFromDictionary(Guid id)
        {
            VM res;
            _vmDict.TryGetValue(id, out res);
            return res;
        }
        /// <summary>
        /// Writes everything queued in this cycle. It is called from Refresh while LockObjForDbSave
        /// is held and does nothing at all when ResourceManager.Instance is null. Host rows go
        /// first, then VM dynamic data, VM statistics, VM interface statistics and disk dynamic
        /// rows. Each queue holds one entry per key, so each VM or image is written once per
        /// category.
        /// </summary>
        private void SaveDataToDb()
        {
            if (ResourceManager.Instance != null)
            {
                if (_saveVdsDynamic)
                {
                    _vdsManager.UpdateDynamicData(_vds.DynamicData);
                }
                if (_saveVdsStatistics)
                {
                    _vdsManager.UpdateStatisticsData(_vds.StatisticsData);
                    // Host interface statistics are written only together with host statistics,
                    // not on the capability-refresh path.
                    foreach (Interface net in _vds.Interfaces)
                    {
                        DbFacade.Instance.updateInterfaceStatistics(net.InterfaceStatistics);
                    }
                }

                foreach (VmDynamic vm in _vmDynamicToSave.Values)
                {
                    DbFacade.Instance.SaveVmDynamic(vm);
                }

                foreach (VmStatistics stats in _vmStatisticsToSave.Values)
                {
                    DbFacade.Instance.SaveVmStatistics(stats);
                }

                foreach (List<Interface> interfaces in _vmInterfaceStatisticsToSave.Values)
                {
                    foreach (Interface net in interfaces)
                    {
                        DbFacade.Instance.updateInterfaceStatistics(net.InterfaceStatistics);
                    }
                }

                foreach (DiskImageDynamic diskImageDynamic in _vmDiskImageDynamicToSave.Values)
                {
                    DbFacade.Instance.SaveDiskImageDynamic(diskImageDynamic);
                }
            }
        }

        /// <summary>
        /// Save queues keyed by VM id, except the disk queue, which is keyed by image id. Adding
        /// the same key again replaces the earlier entry, so the last state queued in a cycle is
        /// the one saved.
        /// </summary>
        Dictionary<Guid, VmDynamic> _vmDynamicToSave = new Dictionary<Guid, VmDynamic>();
        Dictionary<Guid, VmStatistics> _vmStatisticsToSave = new Dictionary<Guid, VmStatistics>();
        Dictionary<Guid, List<Interface>> _vmInterfaceStatisticsToSave = new Dictionary<Guid, List<Interface>>();
        Dictionary<Guid, DiskImageDynamic> _vmDiskImageDynamicToSave = new Dictionary<Guid, DiskImageDynamic>();

        /// <summary>
        /// Keyed by the cached VM object. Add would throw on a repeated VM, but updateRepository
        /// visits each reported id once.
        /// </summary>
        Dictionary<VM, VmDynamic> _vmsClientIpChanged = new Dictionary<VM, VmDynamic>();
        /// <summary>
        /// Deferred work, consumed only by AfterRefreshTreatment once the refresh and save are
        /// done.
        /// </summary>
        List<VmDynamic> _poweringUpVms = new List<VmDynamic>();
        List<Guid> _vmsToRerun = new List<Guid>();
        List<Guid> _autoVmsToRun = new List<Guid>();
        List<Guid> _vmsMovedToDown = new List<Guid>();
        List<Guid> _vmsToRemoveFromAsync = new List<Guid>();
        List<Guid> _succededToRunVms = new List<Guid>();

        /// <summary>
        /// Captures the starting status before any refresh can change it, then loads the cached VM
        /// map for this host.
        /// </summary>
        internal VdsUpdateRunTimeInfo(VdsManager vdsManager, VDS vds)
        {
            _vdsManager = vdsManager;
            _vds = vds;
            _firstStatus = _vds.status;

            TransactionOptions options = new TransactionOptions();
            options.IsolationLevel = IsolationLevel.ReadUncommitted;
            // Suppress runs the query with no ambient transaction, so the read neither joins a
            // caller's transaction nor is rolled back with it.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, options))
            {
                _vmDict = DbFacade.Instance.Getvms_running_on_vdsByVmId(_vds.vds_id);
                scope.Complete();
            }
        }


        /// <summary>
        /// Runs the refresh and, in the finally block, always checks for the Up transition and
        /// saves whatever was queued, even when the refresh threw. An exception from the refresh
        /// still propagates after the save. An exception from the up-event or the save is logged
        /// and swallowed.
        /// </summary>
        internal void Refresh()
        {
            try
            {
                refreshVdsRunTimeInfo();
            }
            finally
            {
                try
                {
                    // The shared lock serialises this host's database writes with those of other
                    // host managers using the same lock object.
                    lock (VdsManager.LockObjForDbSave)
                    {
                        // Example: a host constructed while not Up whose capability refresh set it
                        // Up fires VdsUpEvent once. A host that was already Up at construction
                        // fires nothing.
                        if (_firstStatus != _vds.status && _vds.status == VDSStatus.Up)
                        {
                            QLogger.Instance.InfoFormat("vds {0}-{1} firing up event.", _vds.vds_id, _vds.vds_name);
                            ResourceManager.Instance.EventListener.VdsUpEvent(_vds.vds_id);
                            // Forcing the flag means every host that just came up also gets CPU
                            // flag processing in AfterRefreshTreatment, whatever the capability
                            // refresh reported.
                            _cpuFlagsChanged = true;
                        }
                        SaveDataToDb();
                    }
				}
                catch (Exception ex)
                {
                    QLogger.Instance.ErrorFormat(
                        "ResourceManager::refreshVdsRunTimeInfo: Error: {2}, vds = {0} : {1}", _vds.vds_id, _vds.vds_name, ex.Message);
                    QLogger.Instance.Error(ex);
                }
            }
        }

        /// <summary>
        /// This functions is called after the objlock has been unlocked to perform actions
        /// that involve calls to the resource manager, which occupies the objLock.
        /// This way, the data is protected during the actual refresh, and the resource manager is not blocked.
        /// </summary>
        public void AfterRefreshTreatment()
        {
            // Steps run in a fixed order: CPU flags, host status events, reruns, successful runs,
            // auto-start failures, client IP changes, powering-up VMs, stopped VMs, async-list
            // removals, then domain data. Any exception stops the remaining steps. It is logged
            // and not rethrown.
            try
            {
                if (_cpuFlagsChanged)
                {
                    ResourceManager.Instance.EventListener.ProcessOnCpuFlagsChange(_vds.vds_id);
                }
                if (_vds.status == VDSStatus.Maintenance)
                {
                    ResourceManager.Instance.EventListener.VdsMovedToMaintanance(_vds.vds_id);
                }
                else if (_vds.status == VDSStatus.NonOperational)
                {
                    // A NonOperational host is reported as a timeout only when it has no VMs, that
                    // is when the count is null or zero.
                    if (!_vds.vm_count.HasValue || _vds.vm_count.Value == 0)
                    {
                        ResourceManager.Instance.EventListener.VdsNonOperational(
                            _vds.vds_id, VdsMovedToNonOperationalType.TIMEOUT, false, false, Guid.Empty);
                    }
                }
                // VMs queued for rerun are those that went down abnormally while still in the
                // async running list, those left in cache while in that list, and migration
                // sources whose VM came back up here.
                foreach (Guid guid in _vmsToRerun)
                {
                    QLogger.Instance.ErrorFormat("Rerun vm {0}. Called from vds {1}",
                                                      guid, _vds.vds_name);
                    ResourceManager.Instance.RerunFailedCommand(guid, _vds.vds_id);
                }

                foreach (Guid guid in _succededToRunVms)
                {
                    _vdsManager.SuccededToRunVm(guid);
                }

                foreach (Guid guid in _autoVmsToRun)
                {
                    ResourceManager.Instance.EventListener.RunFailedAutoStartVM(guid);
                }

                foreach (KeyValuePair<VM, VmDynamic> keyValue in _vmsClientIpChanged)
                {
                    ResourceManager.Instance.EventListener.ProcessOnClientIpChange(_vds, keyValue.Key, keyValue.Value);
                }

                foreach (VmDynamic vm in _poweringUpVms)
                {
                    // display.Value is present because updateRepository only queues VMs whose
                    // display has a value.
                    ResourceManager.Instance.EventListener.ProcessOnVmPoweringUp(_vds.vds_id, vm.vm_guid, vm.display_ip, vm.display.Value);
                }

                foreach (Guid guid in _vmsMovedToDown)
                {
                    ResourceManager.Instance.EventListener.ProcessOnVmStop(guid);
                }

                foreach (Guid guid in _vmsToRemoveFromAsync)
                {
                    ResourceManager.Instance.RemoveAsyncRunningVm(guid);
                }

                //passing domains to do updates, if any.
                if (_vds.Domains != null)
                {
                    ResourceManager.Instance.UpdateVdsDomainsData(_vds.vds_id, _vds.vds_name, _vds.storage_pool_id, _vds.Domains);
                }

            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("ResourceManager::RerunFailedCommand: Error: {2}, vds = {0} : {1}",
                                 _vds.vds_id, _vds.vds_name, ex.Message);
                QLogger.Instance.Error(ex);
            }
        }
        /// <summary>
        /// Refreshes host-level data according to the current status, then the VM list, and finally
        /// moves the host to maintenance if it is emptied. The maintenance step is skipped when an
        /// exception escapes the try block.
        /// </summary>
        private void refreshVdsRunTimeInfo()
        {
            // Besides its name, the flag is also true for Error and NonOperational hosts. Those
            // hosts refresh statistics only, while any other status triggers a capability refresh.
            bool isVdsUpOrGoingToMaintanance =
                        _vds.status == VDSStatus.Up ||
                        _vds.status == VDSStatus.PreparingForMaintenance ||
                        _vds.status == VDSStatus.Error ||
                        _vds.status == VDSStatus.NonOperational;
            try
            {
                if (isVdsUpOrGoingToMaintanance)
                {
                    // Statistics are fetched only on cycles where the manager asks for them,
                    // except a host preparing for maintenance, which fetches them on every cycle.
                    if (_vdsManager.RefreshStatistics
                        || _vds.status == VDSStatus.PreparingForMaintenance)
                    {
                        refreshVdsStats();
                    }
                }
                else
                {
                    // refreshCapabilities writes _cpuFlagsChanged through the out parameter. Any
                    // result other than NonOperational promotes the host to Up, which Refresh
                    // later detects as the up transition.
                    if (_vdsManager.refreshCapabilities(out _cpuFlagsChanged, _vds) != VDSStatus.NonOperational)
                    {
                        _vdsManager.setStatus(VDSStatus.Up, _vds);
                    }
                    _saveVdsDynamic = true;
                }

                // Receives the flag computed before the capability refresh, so a host just
                // promoted to Up still counts as not up for the detection log.
                beforeFirstRefreshTreatment(isVdsUpOrGoingToMaintanance);

                refreshVmStats();
            }
            catch (VDSRecoveringException)
            {
                if (_vds.status != VDSStatus.PreparingForMaintenance)
                {
                    throw;
                }
            }
            MoveVDSToMaintenanceIfNeeded();
        }


        /// <summary>
        /// Runs the host statistics command. It only flags host rows for saving when the command
        /// succeeds.
        /// </summary>
        private void refreshVdsStats()
        {
            if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.DebugFormat("vdsManager::refreshVdsStats entered, vds = {0} : {1}",
                                      _vds.vds_id,  _vds.vds_name);
            }

            GetStatsVDSCommand returnValue = new GetStatsVDSCommand(
                new VdsIdAndVdsVDSCommandParametersBase(_vds));
            returnValue.Execute();
            // A failure that carries an exception always ends in rethrowing it, which aborts
            // refreshVdsRunTimeInfo. The finally block in Refresh still saves what was queued. A
            // failure without an exception object falls through and is treated as success.
            if (!returnValue.VDSReturnValue.Succeeded && returnValue.VDSReturnValue.ExceptionObject != null)
            {
                VDSNetworkException networkException =
                             returnValue.VDSReturnValue.ExceptionObject as VDSNetworkException;
                if (networkException != null)
                {
                    // handleNetworkException returns whether it changed the host, in which case
                    // the host's dynamic row must be saved.
                    if (_vdsManager.handleNetworkException(networkException, _vds))
                    {
                        _saveVdsDynamic = true;
                    }
                    QLogger.Instance.ErrorFormat(
                        "vds::refreshVdsStats Failed getVdsStats,  vds = {0} : {1}, error = {2}",
                                          _vds.vds_id, _vds.vds_name, networkException.Message);
                }
                else
                {
                    QLogger.Instance.ErrorFormat(
                        "vds::refreshVdsStats Failed getVdsStats,  vds = {0} : {1}, error = {2}",
                                          _vds.vds_id, _vds.vds_name, returnValue.VDSReturnValue.ExceptionString);
                }
                throw returnValue.VDSReturnValue.ExceptionObject;
            }
            _saveVdsDynamic = true;
            _saveVdsStatistics = true;
            if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.DebugFormat("vds::refreshVdsStats\n{0}", ToString());
            }
        }

        /// <summary>
        /// On the manager's first refresh it always refreshes capabilities, clears the
        /// first-refresh flag and logs that the host was detected. On later refreshes it logs only
        /// when the host was outside the up group at the start of the cycle, which is the path that
        /// refreshed capabilities.
        /// </summary>
        private void beforeFirstRefreshTreatment(bool isVdsUpOrGoingToMaintanance)
        {
            if (_vdsManager.beforeFirstRefresh)
            {
                bool cpuFlagsChanged;
                _vdsManager.refreshCapabilities(out cpuFlagsChanged, _vds);
                _vdsManager.beforeFirstRefresh = false;
                _saveVdsDynamic = true;
                // Keeps a true value already set in this cycle and otherwise takes the new result,
                // so the two refreshes are merged with OR.
                _cpuFlagsChanged = _cpuFlagsChanged ? _cpuFlagsChanged : cpuFlagsChanged;
            }
            else if (isVdsUpOrGoingToMaintanance || _vds.status == VDSStatus.Error)
            {
                return;
            }

            AuditLogableBase auditLogableBase = new AuditLogableBase(_vds.vds_id);
            auditLogableBase.AddCustomValue("VdsStatus", EnumUtils.ConvertToStringWithSpaces(_vds.status.ToString()));
            AuditLogDirector.log(auditLogableBase, AuditLogType.VDS_DETECTED);
        }

        /// <summary>
        /// Lists the host's VMs and reconciles them with the cache. Without a statistics refresh it
        /// uses a plain list command, and CheckVmsStatusChanged then fetches full statistics only
        /// for VMs whose status differs.
        /// </summary>
        private void refreshVmStats()
        {
            if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.Debug("vds::refreshVmList entered");
            }

            VdsBrokerCommand returnValue;
            if (!_vdsManager.RefreshStatistics)
            {
                returnValue = new ListVDSCommand(new VdcCommon.VDSCommands.VdsIdVDSCommandParametersBase(_vds.vds_id));
            }
            else
            {
                returnValue = new GetAllVmStatsVDSCommand(new VdcCommon.VDSCommands.VdsIdVDSCommandParametersBase(_vds.vds_id));
            }
            // Both commands return a dictionary of VM id to a pair of dynamic data and statistics.
            // The result is cast to that shape.
            _runningVms = (Dictionary<Guid, KeyValuePair<VmDynamic,VmStatistics>>)returnValue.ExecuteWithReturnValue();
            if (returnValue.VDSReturnValue.Succeeded)
            {
                List<VM> running = new List<VM>();
                // Order matters. The status check prunes unchanged VMs first, down VMs are handled
                // before the repository update skips them, and committed memory is computed last
                // because updateRepository can add VMs to _vmDict.
                CheckVmsStatusChanged(running);
                proceedDownVms();
                updateRepository(running);
                refreshCommitedMemory();

                // Destination hosts of finished or failed migrations are refreshed at once so the
                // migrated VM shows up there.
                if (_vdssToRefresh != null)
                {
                    VdsManager vdsInd;
                    foreach (int vdsId in _vdssToRefresh)
                    {
                        vdsInd = ResourceManager.Instance.GetVdsManager(vdsId);
                        vdsInd.forceRefreshRunTimeInfo();
                    }
                }
            }
            else
            {
                // Every exception type except RepositoryException reaches the rethrow at the end
                // of this block, after type-specific logging or network handling. A repository
                // failure is logged and the refresh continues without reconciliation.
                if (returnValue.VDSReturnValue.ExceptionObject != null)
                {
                    if (returnValue.VDSReturnValue.ExceptionObject is VDSErrorException)
                    {
                        QLogger.Instance.ErrorFormat(
                            "Failed vds listing,  vds = {0} : {1}, error = {2}",
                                              _vds.vds_id, _vds.vds_name, returnValue.VDSReturnValue.ExceptionString);
                    }
                    else if (returnValue.VDSReturnValue.ExceptionObject is VDSNetworkException)
                    {
                        // Assigned rather than OR-ed, so a false result here clears a dynamic-save
                        // flag set earlier in the cycle.
                        _saveVdsDynamic = _vdsManager.handleNetworkException(
                            (VDSNetworkException)(returnValue.VDSReturnValue.ExceptionObject), _vds);
                    }
                    else if (returnValue.VDSReturnValue.ExceptionObject is VDSProtocolException)
                    {
                        QLogger.Instance.ErrorFormat(
                            "Failed vds listing,  vds = {0} : {1}, error = {2}",
                                              _vds.vds_id, _vds.vds_name, returnValue.VDSReturnValue.ExceptionString);
                    }
                    else if (returnValue.VDSReturnValue.ExceptionObject is RepositoryException)
                    {
                        QLogger.Instance.ErrorFormat(
                            "Failed to update vms status in database,  vds = {0} : {1}, error = {2}",
                            _vds.vds_id, _vds.vds_name, returnValue.VDSReturnValue.ExceptionString);
                        QLogger.Instance.Error("Exception: ", returnValue.VDSReturnValue.ExceptionObject);
                        return;
                    }
                    throw returnValue.VDSReturnValue.ExceptionObject;
                }
                else
                {
                    QLogger.Instance.ErrorFormat("refreshCapabilities:GetCapabilitiesVDSCommand failed with no exception!");
                }
            }
        }

        /// <summary>
        /// Compares the status of vms in vds to those in cache and marks for later retrieval
        /// the complete statistical data.
        /// </summary>
        /// <param name="running"></param>
        private void CheckVmsStatusChanged(List<VM> running)
        {
            // Only used in list mode. With a statistics refresh every entry already carries full
            // data.
            if (!_vdsManager.RefreshStatistics)
            {
                // Iterates over a copy because the loop replaces and removes dictionary entries.
                List<VmDynamic> listVms =
                    new List<VmDynamic>(_runningVms.Values.Select(a => a.Key));

                // Check if something has changed
                foreach (VmDynamic runningVm in listVms)
                {
                    VM curVm = null;
                    _vmDict.TryGetValue(runningVm.vm_guid, out curVm);
                    // && binds tighter than ||, so full statistics are fetched when the VM is not
                    // cached, or when its status differs unless the cached status is SavingState
                    // and the host reports Up. For example, cached Up and reported Paused fetches
                    // statistics, while cached SavingState and reported Up counts as unchanged.
                    if (curVm == null || curVm.status != runningVm.status &&
                        (curVm.status != VMStatus.SavingState ||
                         runningVm.status != VMStatus.Up))
                    {
                        GetVmStatsVDSCommand statisticsReturnValue = new GetVmStatsVDSCommand(
                            new VdcCommon.VDSCommands.VdsAndVmIDVDSParametersBase(_vds.vds_id, runningVm.vm_guid)
                            );
                        // Replaces the list entry with the full dynamic and statistics pair for
                        // this VM.
                        _runningVms[runningVm.vm_guid] = (KeyValuePair<VmDynamic, VmStatistics>)statisticsReturnValue.ExecuteWithReturnValue();
                    }
                    else
                    {
                        // An unchanged VM counts as running, so RemoveVmsFromCache keeps it.
                        // Removing it from _runningVms means the later steps neither update it nor
                        // treat it as down.
                        running.Add(curVm);
                        _runningVms.Remove(curVm.vm_guid);
                    }
                }
            }
        }

        /// <summary>
        /// Handles every VM the host reports as Down. It lets the cached copy finish its migration
        /// or suspend bookkeeping, resets it, destroys the VM on the host when the database has
        /// statistics for it, and picks the follow-up action from the previous status.
        /// </summary>
        private void proceedDownVms()
        {
            // Proceed vms with status == down
            foreach (VmDynamic currVmDynamic in
                _runningVms.Values.Select(a => a.Key).Where(a => a.status == VMStatus.Down))
            {

                VM curVm = null;
                _vmDict.TryGetValue(currVmDynamic.vm_guid, out curVm);
                // An out-of-range status marks that no cached VM exists, so neither the
                // SavingState nor the MigratingFrom checks below can match.
                VMStatus prevStatus = (VMStatus)(-1);
                if (curVm != null)
                {
                    prevStatus = curVm.status;
                    proceedVmBeforeDeletion(curVm, currVmDynamic);
                    // A VM that was saving its state becomes Suspended rather than Down. clearVm
                    // then leaves that status alone.
                    if (prevStatus == VMStatus.SavingState)
                    {
                        ResourceManager.Instance.InternalSetVmStatus(curVm,
                                                                     VMStatus.Suspended);
                    }

                    // prevStatus was captured before this call, because clearVm may set the status
                    // to Down.
                    clearVm(curVm);
                }
                // The destroy and the follow-up run only when the database holds a statistics row
                // for the VM.
                VmStatistics cachedVmStats = DbFacade.Instance.GetVmStatisticsById(currVmDynamic.vm_guid);
                if (cachedVmStats != null)
                {
                    DestroyVDSCommand destroyReturnValue = new DestroyVDSCommand(
                                        new DestroyVmVDSCommandParameters(_vds.vds_id, currVmDynamic.vm_guid, false, false, 0));
                    destroyReturnValue.Execute();

                    // A finished suspend gets its own audit. A migration source gets no follow-up
                    // here, and every other VM goes through the down handling.
                    if (curVm != null && prevStatus == VMStatus.SavingState)
                    {
                        AfterSuspendTreatment(currVmDynamic);
                    }
                    else if (prevStatus != VMStatus.MigratingFrom)
                    {
                        HandleVmOnDown(curVm, currVmDynamic, cachedVmStats);
                    }
                }
            }
        }

        /// <summary>
        /// Decides what follows a VM going down. A normal exit only removes the VM from the async
        /// running list. An abnormal exit is audited with its exit message. A cached VM still in
        /// the async list is then queued for rerun, otherwise an auto-start VM is queued as an
        /// auto-start failure. An uncached VM is just removed from the async list.
        /// </summary>
        private void HandleVmOnDown(VM cacheVm, VmDynamic vmDynamic, VmStatistics vmStatistics)
        {
            AuditLogType auditLogType =
                                vmDynamic.ExitStatus == VmExitStatus.Normal
                                ? AuditLogType.VM_DOWN
                                : AuditLogType.VM_DOWN_ERROR;
            AuditLogableBase auditLogableBase = new AuditLogableBase(_vds.vds_id, vmStatistics.vm_guid);
            if (vmDynamic.ExitStatus != VmExitStatus.Normal)
            {
                auditLogableBase.AddCustomValue("ExitMessage", vmDynamic.ExitMessage);
                AuditLogDirector.log(auditLogableBase, auditLogType);
            }

            if (vmDynamic.ExitStatus != VmExitStatus.Normal)
            {
                //If this is the first time we detect that the machine is not running,
                //but it should be (running in cash), activate the rerun mechanism.
                if (cacheVm != null)
                {
                    if (ResourceManager.Instance.IsVmInAsyncRunningList(vmDynamic.vm_guid))
                    {
                        QLogger.Instance.InfoFormat("Running on vds during rerun failed vm: {0}",
                            vmDynamic.run_on_vds);
                        _vmsToRerun.Add(vmDynamic.vm_guid);
                    }
                    else if (cacheVm.auto_startup)
                    {
                        _autoVmsToRun.Add(vmDynamic.vm_guid);
                    }

                }
                else if (ResourceManager.Instance.IsVmInAsyncRunningList(vmDynamic.vm_guid))
                {
                    ResourceManager.Instance.RemoveAsyncRunningVm(vmDynamic.vm_guid);
                }
            }
            else
            {
                //On normal exit we don't want to keep it in cache of running vms
                ResourceManager.Instance.RemoveAsyncRunningVm(vmDynamic.vm_guid);
            }
        }

        /// <summary>
        /// Audits a completed suspend as success or failure from the exit status, and takes the VM
        /// off the async running list.
        /// </summary>
        private void AfterSuspendTreatment(VmDynamic vm)
        {
            AuditLogType auditLogType =
                                vm.ExitStatus == VmExitStatus.Normal
                                ? AuditLogType.USER_SUSPEND_VM
                                : AuditLogType.USER_SUSPEND_VM_FINISH_FAILURE;
            AuditLogableBase auditLogableBase = new AuditLogableBase(_vds.vds_id, vm.vm_guid);
            AuditLogDirector.log(auditLogableBase, auditLogType);
            ResourceManager.Instance.RemoveAsyncRunningVm(vm.vm_guid);
        }


        /// <summary>
        /// Final bookkeeping for a cached VM that is leaving this host. The down-VM path passes the
        /// host's data, while RemoveVmsFromCache passes null. Statuses other than MigratingFrom and
        /// PoweredDown produce no audit entry.
        /// </summary>
        private void proceedVmBeforeDeletion(VM curVm, VmDynamic vmDynamic)
        {
            // Zero means nothing to log. The check at the end relies on it.
            AuditLogType auditLogType = 0;
            AuditLogableBase auditLogableBase = new AuditLogableBase(_vds.vds_id, curVm.vm_guid);
            switch (curVm.status)
            {
                case VMStatus.MigratingFrom:
                    // A null dynamic (the VM simply disappeared) or a normal exit means the
                    // migration completed, so only the destination host is queued for refresh.
                    if (vmDynamic == null || vmDynamic.ExitStatus == VmExitStatus.Normal)
                    {
                        migratingFromTreatment(curVm);
                    }
                    else
                    {
                        // handle sourceVm
                        //make sure to destroy it to release ips etc.
                        //cannot wait till qemu-process is up and report "not-working" as we do with the target.
                        //as we start to get returndata when the entire vm is available (post-incoming-migration), and
                        //even then it seems to return "down"...
                        if (curVm.migrating_to_vds != null)
                        {
                            // Destroys the half-started VM on the destination host. A failure
                            // there is only logged, and the source is still set Down below.
                            DestroyVmVDSCommand destroyReturnValue = new DestroyVmVDSCommand(
                                    new DestroyVmVDSCommandParameters(curVm.migrating_to_vds.Value, curVm.vm_guid, true, false, 0));
                            destroyReturnValue.Execute();
                            if (destroyReturnValue.VDSReturnValue.Succeeded)
                            {
                                QLogger.Instance.InfoFormat("Stopped migrating vm: {0} on vds: {1}", curVm.vm_name, curVm.migrating_to_vds);
                            }
                            else
                            {
                                QLogger.Instance.InfoFormat("Could not stop migrating vm: {0} on vds: {1}, Error: {2}", curVm.vm_name, curVm.migrating_to_vds, destroyReturnValue.VDSReturnValue.ExceptionString);
                            }
                        }

                        ResourceManager.Instance.InternalSetVmStatus(curVm, VMStatus.Down);
                        AddVmDynamicToList(curVm.DynamicData);
                        AddVmStatisticsToList(curVm.StatisticsData);
                        auditLogType = AuditLogType.VM_MIGRATION_FAILED;
                        auditLogableBase.AddCustomValue("MigrationError", vmDynamic.ExitMessage);
                        ResourceManager.Instance.RemoveAsyncRunningVm(vmDynamic.vm_guid);
                    }
                    break;
                // PoweredDown is audited as a normal VM down and the status is marked with a
                // custom value.
                case VMStatus.PoweredDown:
                    auditLogableBase.AddCustomValue("VmStatus", "PoweredDown");
                    auditLogType = AuditLogType.VM_DOWN;
                    break;
            }
            if (auditLogType != 0)
            {
                AuditLogDirector.log(auditLogableBase, auditLogType);
            }
        }


        /// <summary>
        /// Queues the migration's destination host for a forced refresh at most once per cycle. It
        /// does nothing when no destination is recorded.
        /// </summary>
        private void migratingFromTreatment(VM curVm)
        {
            if (curVm.migrating_to_vds != null)
            {
                if (_vdssToRefresh == null)
                {
                    _vdssToRefresh = new List<int>();
                }
                if (!_vdssToRefresh.Contains(curVm.migrating_to_vds.Value))
                {
                    _vdssToRefresh.Add(curVm.migrating_to_vds.Value);
                }
            }
        }

        /// <summary>
        /// Applies each reported VM still in _runningVms to its cached copy. It queues the deferred
        /// events (client IP change, powering up, successful run, rerun after migration, async
        /// removal on pause) and the rows to save, and collects running VMs. Cached VMs it does not
        /// collect are treated as gone at the end.
        /// </summary>
        private void updateRepository(List<VM> running)
        {
            // Update vms state
            foreach (VmDynamic runningVm in _runningVms.Values.Select(a => a.Key))
            {
                VM vmToUpdate = null;
                _vmDict.TryGetValue(runningVm.vm_guid, out vmToUpdate);

                // VMs migrating in and Down VMs are skipped for this cycle. Any dynamic row
                // already queued for that id is dropped from the save queue.
                if (inMigrationTo(runningVm, vmToUpdate) || runningVm.status == VMStatus.Down)
                {
                    _vmDynamicToSave.Remove(runningVm.vm_guid);
                    continue;
                }

                if (vmToUpdate != null && _vmDict.ContainsKey(vmToUpdate.vm_guid) && (runningVm.client_ip != vmToUpdate.client_ip))
                {
                    // The host's value is compared with the cached value before
                    // UpdateVmRunTimeInfo copies it over, so the change is still visible here.
                    _vmsClientIpChanged.Add(vmToUpdate, runningVm);
                }

                // Set the vnc information in case the new status is powering up
                if (vmToUpdate != null)
                {
                    // Fires on entry into Up or into PoweringUp from any other status. For
                    // example, cached PoweringUp and reported Up queues the VM, while Up followed
                    // by Up does not.
                    if (((vmToUpdate.status != VMStatus.Up) && (runningVm.status == VMStatus.Up)) ||
                        ((vmToUpdate.status != VMStatus.PoweringUp) && (runningVm.status == VMStatus.PoweringUp)))
                    {
                        if (runningVm.display.HasValue)
                        {
                            _poweringUpVms.Add(runningVm);
                        }
                        else
                        {
                            QLogger.Instance.ErrorFormat("VdsBroker.VdsUpdateRunTimeInfo.updateRepository - runningVm.display is null, cannot start spice for it");
                        }
                    }

                    // A VM coming up from any status but Up or MigratingFrom counts as
                    // successfully run. The Contains check avoids queuing it twice when
                    // UpdateVmRunTimeInfo also adds it.
                    if (vmToUpdate.status != VMStatus.Up &&
                        vmToUpdate.status != VMStatus.MigratingFrom &&
                        runningVm.status == VMStatus.Up &&
                        !_succededToRunVms.Contains(vmToUpdate.vm_guid))
                    {
                        _succededToRunVms.Add(vmToUpdate.vm_guid);
                    }

                    afterMigrationFrom(runningVm, vmToUpdate);

                    // NotResponding is audited only on entry. A paused VM is taken off the async
                    // running list on every cycle, but its pause reason is audited only on the
                    // transition into Paused.
                    if ((vmToUpdate.status != VMStatus.NotResponding) && (runningVm.status == VMStatus.NotResponding))
                    {
                        AuditLogableBase auditLog = new AuditLogableBase(_vds.vds_id, vmToUpdate.vm_guid);
                        AuditLogDirector.log(auditLog, AuditLogType.VM_NOT_RESPONDING);
                    }
                    else if (runningVm.status == VMStatus.Paused)
                    {
                        _vmsToRemoveFromAsync.Add(vmToUpdate.vm_guid);

                        if (vmToUpdate.status != VMStatus.Paused)
                        {
                            AuditLogType type = 0;
                            AuditLogableBase auditLog = new AuditLogableBase(_vds.vds_id, vmToUpdate.vm_guid);
                            // The host's exit message is used as a pause reason code. "NOERR" logs
                            // nothing, "ENOSPC" has a dedicated audit type, and any other code is
                            // logged as a generic pause error carrying the code.
                            switch (runningVm.ExitMessage)
                            {
                                case "NOERR":
                                    break;
                                case "ENOSPC":
                                    type = AuditLogType.VM_PAUSED_ENOSPC;
                                    break;
                                default:
                                    type = AuditLogType.VM_PAUSED_ERROR;
                                    auditLog.AddCustomValue("ErrorCode", runningVm.ExitMessage);
                                    break;
                            }
                            if (type != 0)
                            {
                                AuditLogDirector.log(auditLog, type);
                            }
                        }
                    }
                }

                // An uncached VM reported as MigratingFrom is left alone. Otherwise
                // UpdateVmRunTimeInfo may load the VM from the database through the ref parameter,
                // so vmToUpdate can become non-null here.
                if (vmToUpdate != null || runningVm.status != VMStatus.MigratingFrom)
                {
                    if (UpdateVmRunTimeInfo(ref vmToUpdate, runningVm))
                    {
                        AddVmDynamicToList(vmToUpdate.DynamicData);
                    }
                }
                if (vmToUpdate != null)
                {
                    // After a database load the VM is in _vmDict, so the ContainsKey check below
                    // also holds for VMs first seen in this cycle.
                    UpdateVmStatistics(vmToUpdate);
                    if (_vmDict.ContainsKey(runningVm.vm_guid))
                    {
                        running.Add(_vmDict[runningVm.vm_guid]);
                        //all vms that exist must be removed from the down-vm list
                        if (!_vdsManager.Initialized)
                        {
                            ResourceManager.Instance.RemoveVmFromDownVms(_vds.vds_id, runningVm.vm_guid);
                        }
                    }
                }
            }

            RemoveVmsFromCache(running);
        }

        /// <summary>
        /// Every cached VM that was not collected as running is treated as gone from the host. That
        /// includes VMs that were reported but skipped as migrating in or Down, and VMs the host
        /// did not report at all. Except matches these against the same objects taken from _vmDict.
        /// </summary>
        private void RemoveVmsFromCache(List<VM> running)
        {
            // treat vms left in cache and not in runngin as down...

            List<VM> leftInCache = _vmDict.Values.Except(running).ToList();

            foreach (VM vm in leftInCache)
            {
                proceedVmBeforeDeletion(vm, null);
                bool vmStatusIsUpAndImageLocked = false;
                // A VM still marked MigratingFrom is set Down and queued directly, because clearVm
                // leaves MigratingFrom untouched. It is also kept out of the rerun branch below.
                if (VM.isStatusUp(vm.status) && (vm.status == VMStatus.MigratingFrom))
                {
                    vmStatusIsUpAndImageLocked = true;
                    ResourceManager.Instance.InternalSetVmStatus(vm, VMStatus.Down);
                    AddVmDynamicToList(vm.DynamicData);
                    AddVmStatisticsToList(vm.StatisticsData);
                }
                else
                {
                    clearVm(vm);
                }


                QLogger.Instance.InfoFormat("vm {0} running in db and not running in vds - add to rerun treatment. vds {1}",
                                        vm.vm_name, _vds.vds_name);
                // in case that someone tries to run hibernated vm, but something
                // bad happens after qemu has already engaged image this can occur
                // in such case we will treat this vm as regular so it can be rerun.
                if (!vmStatusIsUpAndImageLocked && !_vmsToRerun.Contains(vm.vm_guid)
                    && ResourceManager.Instance.IsVmInAsyncRunningList(vm.vm_guid))
                {
                    _vmsToRerun.Add(vm.vm_guid);
                }
                else if (vm.auto_startup && !_autoVmsToRun.Contains(vm.vm_guid))
                {
                    if (_runningVms.ContainsKey(vm.vm_guid) &&
                        _runningVms[vm.vm_guid].Key.ExitStatus == VmExitStatus.Normal)
                    {
                        continue;
                    }

                    _autoVmsToRun.Add(vm.vm_guid);
                }
            }
        }

        /// <summary>
        /// Returns true for VMs this cycle must ignore until migration finishes. That is a VM the
        /// host reports as MigratingTo, or an uncached, not-Up VM that is not MigratingFrom and
        /// whose database row says it runs on another host. The second case costs one database read
        /// per uncached VM.
        /// </summary>
        private bool inMigrationTo(VmDynamic runningVm, VM vmToUpdate)
        {
            bool res = false;
            if (runningVm.status == VMStatus.MigratingTo)
            {
                // this vm is about to migrate and should not be handle in refreshVmList this cycle
                QLogger.Instance.DebugFormat("vds::refreshVmList vm '{0}' is migrating to vds '{1}' ignoring it in the refresh till migration is done",
                                      runningVm.vm_host, _vds.vds_name);
                res = true;
            }
            else
            {
                // it might be the target and we dont want to update things yet, until we get the "migration done" event
                if (vmToUpdate == null && runningVm.status != VMStatus.MigratingFrom)
                {
                    var runningVmDynamicData = DbFacade.Instance.GetVmDynamicById(runningVm.vm_guid);
                    if (runningVmDynamicData != null &&
                        runningVmDynamicData.run_on_vds != null &&
                        (runningVmDynamicData.run_on_vds != _vds.vds_id || !runningVmDynamicData.run_on_vds.HasValue) &&
                        runningVm.status != VMStatus.Up)
                    {
                        QLogger.Instance.DebugFormat("vds::refreshVmList vm '{0}' status = {1} on vds {2} ignoring it in the refresh till migration is done",
                                              runningVm.vm_host, runningVm.status, _vds.vds_name);
                        res = true;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// A cached migration source whose guest the host now reports up (as VM.isGuestUp judges
        /// it) is queued for rerun, and its migration target is cleared.
        /// </summary>
        private void afterMigrationFrom(VmDynamic runningVm, VM vmToUpdate)
        {
            VMStatus prevVmToUpdateStatus = vmToUpdate.status;
            if (prevVmToUpdateStatus == VMStatus.MigratingFrom &&
                VM.isGuestUp(runningVm.status))
            {
                _vmsToRerun.Add(runningVm.vm_guid);
                vmToUpdate.migrating_to_vds = null;
            }
        }
        /// <summary>
        /// Sets Down each database VM row on this host that is not in the cache, not already down
        /// and not SavingState. It builds a VM from the row and its statistics and queues both for
        /// saving.
        /// </summary>
        private void setVmStatusDownForVmNotFound()
        {
            List<VmDynamic> vdsExistsVm = DbFacade.Instance.GetvmsDynamic_running_on_vds(_vds.vds_id);
            foreach (VmDynamic vmDynamicData in vdsExistsVm)
            {
                if (!_vmDict.ContainsKey(vmDynamicData.vm_guid) && !VM.isStatusDown(vmDynamicData.status) && vmDynamicData.status != VMStatus.SavingState)
                {
                    VmStatistics vmStatisticsdata = DbFacade.Instance.GetVmStatisticsById(vmDynamicData.vm_guid);
                    VM vmData = new VM(null, vmDynamicData, vmStatisticsdata);
                    ResourceManager.Instance.InternalSetVmStatus(vmData, VMStatus.Down);
                    AddVmDynamicToList(vmData.DynamicData);
                    AddVmStatisticsToList(vmData.StatisticsData);
                }
            }
        }

        /// <summary>
        /// Recomputes committed memory as the sum over cached VMs of memory plus the host's
        /// per-guest overhead. Example: two 1024 MB VMs with overhead 64 give 2176. Because mem is
        /// int?, a null operand would make the total null. The host rows are flagged for saving
        /// only when a value changes.
        /// </summary>
        private void refreshCommitedMemory()
        {
            int? mem = 0;
            int cpus = 0;
            foreach (VM vm in _vmDict.Values)
            {
                mem += vm.vm_mem_size_mb;
                mem += _vds.guest_overhead;
                cpus += vm.num_of_cpus;
            }
            if (_vds.mem_commited != mem)
            {
                _vds.mem_commited = mem;
                _saveVdsDynamic = true;
            }

            // A null core count is always replaced, even when no VMs are cached and the sum is
            // zero.
            if (_vds.vms_cores_count != cpus || !_vds.vms_cores_count.HasValue)
            {
                _vds.vms_cores_count = cpus;
                _saveVdsDynamic = true;
            }

            // if all vms on this host are up we can zero pending vcpu counter
            if ((_vds.pending_vcpus_count != 0) || !_vds.pending_vcpus_count.HasValue)
            {
                bool allVmsUp = DbFacade.Instance.Getvms_running_on_vds(_vds.vds_id)
                                .Where(vm => vm.isStatusUp() && !(vm.status == VMStatus.Up))
                                .Count() == 0;
                if (allVmsUp)
                {
                    _vds.pending_vcpus_count = 0;
                    _saveVdsDynamic = true;
                }
            }
        }

        /// <summary>
        /// Completes maintenance preparation once the host reports a VM count of zero. A null count
        /// does not match. A repository failure is logged, and the save flags stay as they were.
        /// </summary>
        private void MoveVDSToMaintenanceIfNeeded()
        {
            if (_vds.status == VDSStatus.PreparingForMaintenance &&
                        _vds.vm_count == 0)
            {
                try
                {
                    _vdsManager.setStatus(VDSStatus.Maintenance, _vds);
                    _saveVdsDynamic = true;
                    _saveVdsStatistics = true;
                    QLogger.Instance.InfoFormat(
                       "vds::Updated vds status from 'Preparing for Maintenance' to 'Maintenance' in database,  vds = {0} : {1}",
                                          _vds.vds_id, _vds.vds_name);
                }
                catch (RepositoryException exp)
                {
                    QLogger.Instance.ErrorFormat(
                           "vds::Failed to update vds status from 'Preparing for Maintenance' to 'Maintenance' in database,  vds = {0} : {1}, error = {2}",
                                             _vds.vds_id, _vds.vds_name, exp.Message);
                    QLogger.Instance.Error("Exception: ", exp);
                }

            }

        }


        /// <summary>
        /// Update the Vm Dynamic Data.
        /// </summary>
        /// <param name="vmToUpdate">The Vm that need to be updated</param>
        /// <param name="vmNewDynamicData">The updated dynamic info</param>
        private bool UpdateVmRunTimeInfo(ref VM vmToUpdate, VmDynamic vmNewDynamicData)
        {
            // Returns whether the cached dynamic data changed and must be saved.
            bool res = false;
            if (vmToUpdate == null)
            {
                // Loads a reported VM that is missing from the cache and adds it to _vmDict.
                // Through the ref parameter the caller also sees the loaded VM. It counts as
                // successfully run when it is reported Up.
                vmToUpdate = DbFacade.Instance.GetvmsBy_vm_guid(vmNewDynamicData.vm_guid);
                if (vmToUpdate != null)
                {
                    _vmDict[vmToUpdate.vm_guid] = vmToUpdate;

                    if (vmNewDynamicData.status == VMStatus.Up && !_succededToRunVms.Contains(vmToUpdate.vm_guid))
                    {
                        _succededToRunVms.Add(vmToUpdate.vm_guid);
                    }
                }
            }

            if (vmToUpdate != null)
            {
                // The removed names never count as changes on their own, so a difference only in
                // them does not trigger an update.
                List<string> changedFields = ObjectIdentityChecker.GetChangedFields(vmToUpdate.DynamicData, vmNewDynamicData);
                // Those properties will update only in case oVirt initiate migrate vm
                // `vm_host' is set upon refresh during during migration to target
                changedFields.Remove("vm_host");
                // `run_on_vds' is set in migration from source
                changedFields.Remove("run_on_vds");
                changedFields.Remove("Disks");
                changedFields.Remove("boot_sequence");
                changedFields.Remove("last_vds_run_on");
                changedFields.Remove("hibernation_vol_handle");
                changedFields.Remove("ExitMessage");

                // For any VM not reported Up, the cached application list is kept and copied onto
                // every disk image of the VM, which is saved again on each such call.
                if (vmNewDynamicData.status != VMStatus.Up)
                {
                    changedFields.Remove("app_list");
                    vmNewDynamicData.app_list = vmToUpdate.app_list;
                    // change app disks to the same app list
                    List<DiskImage> images = DbFacade.Instance.GetImagesByVmGuid(vmNewDynamicData.vm_guid);
                    foreach (DiskImage image in images)
                    {
                        image.appList = vmToUpdate.app_list;
                        DbFacade.Instance.SaveDiskImage(image);
                    }
                }
                else if (changedFields.Contains("status") && vmToUpdate.DynamicData.status == VMStatus.SavingState)
                {
                    vmNewDynamicData.status = VMStatus.SavingState;
                    changedFields.Remove("status");
                }

                // The new data is applied and session changes are handled only when a field other
                // than the removed ones differs.
                if (changedFields.Count > 0)
                {
                    vmToUpdate.updateRunTimeDynamicData(vmNewDynamicData, _vds.vds_id, _vds.vds_name);
                    UpdateVmSession(vmToUpdate.DynamicData, vmNewDynamicData);
                    res = true;
                }
            }
            else if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.Debug("VDS::UpdateVmRunTimeInfo Error: found VM on a VDS that is not in the database!");
            }
            return res;
        }
        /// <summary>
        /// Only runs when statistics were refreshed. In that mode CheckVmsStatusChanged removes
        /// nothing, so each VM reaching here has an entry in _runningVms and the indexer finds it.
        /// </summary>
        private void UpdateVmStatistics(VM vmToUpdate)
        {
            if (_vdsManager.RefreshStatistics)
            {
                KeyValuePair<VmDynamic, VmStatistics> runningVm = _runningVms[vmToUpdate.vm_guid];
                var toVs = runningVm.Value;
                vmToUpdate.updateRunTimeStatisticsData(toVs, vmToUpdate);
                AddVmStatisticsToList(vmToUpdate.StatisticsData);

                UpdateInterfaceStatistics(vmToUpdate, toVs);

                KeyValuePair<VmDynamic, VmStatistics> tempRunningVm = _runningVms[vmToUpdate.vm_guid];
                // Disk rows come from the reported dynamic part and are queued by image id.
                foreach (DiskImageDynamic diskStatistic in tempRunningVm.Key.Disks)
                {
                    _vmDiskImageDynamicToSave[diskStatistic.image_id] = diskStatistic;
                }
            }
        }

        /// <summary>
        /// Matches the reported interfaces to the VM's interfaces by MAC address, scales the rates,
        /// and derives the VM's network usage as the highest receive or transmit percentage.
        /// Example: speed 1000 gives a link of 1000*1024/8 = 128000. A reported rx_rate of 5
        /// becomes 5120, giving 4 percent. Reported interfaces with an unknown MAC are ignored.
        /// </summary>
        private void UpdateInterfaceStatistics(VM vm, VmStatistics statistics)
        {
            if (statistics.InterfaceStatistics == null)
            {
                return;
            }

            // The interfaces are loaded from the database when the VM carries none.
            if (vm.Interfaces == null || vm.Interfaces.Count == 0)
            {
                //lazy initilization of the interfaces.
                vm.Interfaces = DbFacade.Instance.getIterfacesByVmId(vm.vm_guid);
            }
            List<String> updatedIntMacs = new List<string>();
            // Reset so the Math.Max below starts from zero on each call.
            vm.usage_network_percent = 0;
            foreach (Interface ifStats in statistics.InterfaceStatistics)
            {
                // The first report of a MAC in a call overwrites the stored values. A repeated MAC
                // keeps the larger value of each counter.
                bool refreshDbStats = !updatedIntMacs.Contains(ifStats.mac_addr);
                Interface net =
                    (Interface)vm.Interfaces.FirstOrDefault(i => i.mac_addr == ifStats.mac_addr);

                if (net != null)
                {
                    if (net != null)
                    {
                        if (refreshDbStats) //convert KBs to Bytes
                        {
                            net.rx_rate = ifStats.rx_rate * 1024;
                            net.rx_drop = ifStats.rx_drop * 1024;
                            net.tx_rate = ifStats.tx_rate * 1024;
                            net.tx_drop = ifStats.tx_drop * 1024;
                        }
                        else
                        {
                            net.rx_rate = Math.Max(net.rx_rate.Value, ifStats.rx_rate.Value * 1024);
                            net.rx_drop = Math.Max(net.rx_drop.Value, ifStats.rx_drop.Value * 1024);
                            net.tx_rate = Math.Max(net.tx_rate.Value, ifStats.tx_rate.Value * 1024);
                            net.tx_drop = Math.Max(net.tx_drop.Value, ifStats.tx_drop.Value * 1024);
                        }
                        net.vm_guid = vm.vm_guid;
                    }

                    //There is no data about the speed parameter from the getvmstatus list. so we don't update usage percent.
                    if (ifStats.speed != null)
                    {
                        // Usage is computed only when the receive rate is positive, so a VM
                        // sending but not receiving keeps 0 from this interface.
                        if (net.rx_rate != null && net.rx_rate.Value > 0)
                        {
                            double upLinkSpeed = (ifStats.speed.Value * 1024 / 8);
                            double rx = (double)net.rx_rate.Value / upLinkSpeed * 100;
                            double tx = (double)net.tx_rate.Value / upLinkSpeed * 100;
                            vm.usage_network_percent = Math.Max((int)vm.usage_network_percent, (int)Math.Max(rx, tx));
                        }
                    }
                    if (refreshDbStats)
                    {
                        updatedIntMacs.Add(ifStats.mac_addr);
                    }
                }
            }
            // Clamped to 100 because rates can exceed the nominal link speed.
            vm.usage_network_percent = vm.usage_network_percent > 100 ? 100 : vm.usage_network_percent;

            // Queued under the first interface's vm_guid, which must be set. Matched interfaces
            // get it assigned above.
            AddVmInterfaceStatisticsToList(vm.Interfaces);
        }

        /// <summary>
        /// On a session change it audits a login or logout, updates the login or logout time,
        /// copies the new session and notifies the listener. The current user name is copied on
        /// every call.
        /// </summary>
        private void UpdateVmSession(VmDynamic toVm, VmDynamic fromVm)
        {
            if (fromVm.session != toVm.session)
            {
                AuditLogType logType = 0;
                AuditLogableBase logInfo = new AuditLogableBase(toVm.run_on_vds, toVm.vm_guid);
                string user = string.Empty;
                // Logged-on and Active use the new user name and stamp the login time.
                // UserSwitching and LoggedOff use the previous user name and stamp the logout
                // time. Any other state leaves the user empty, so nothing is audited.
                switch (fromVm.session)
                {
                    case SessionState.UserLoggedOn:
                        logType = AuditLogType.USER_LOGGED_IN_VM;
                        user = fromVm.guest_cur_user_name;
                        toVm.guest_last_login_time = DateTime.Now;
                        break;
                    case SessionState.Active:
                        logType = AuditLogType.USER_LOGGED_IN_VM;
                        user = fromVm.guest_cur_user_name;
                        toVm.guest_last_login_time = DateTime.Now;
                        break;
                    case SessionState.UserSwitching:
                        logType = AuditLogType.USER_LOGGED_OUT_VM;
                        toVm.guest_last_logout_time = DateTime.Now;
                        user = toVm.guest_cur_user_name;
                        break;
                    case SessionState.LoggedOff:
                        logType = AuditLogType.USER_LOGGED_OUT_VM;
                        user = toVm.guest_cur_user_name;
                        toVm.guest_last_logout_time = DateTime.Now;
                        break;
                }
                // The audit is written only when a user name is known. The database user is
                // attached when one matches that name.
                if (!string.IsNullOrEmpty(user))
                {
                    //log active user.
                    DbUser dbUser = DbFacade.Instance.getUserByUserName(user);
                    if (dbUser != null)
                    {
                        logInfo.UserId = dbUser.user_id;
                        logInfo.UserName = dbUser.username;
                    }
                    logInfo.AddCustomValue("GuestUser", user);
                    AuditLogDirector.log(logInfo, logType);
                }
                toVm.session = fromVm.session;
                ResourceManager.Instance.EventListener.HandleVmSessionStateChanged(toVm.vm_guid, toVm.session);
            }
            toVm.guest_cur_user_name = fromVm.guest_cur_user_name;
        }

        /// <summary>
        /// Last write wins, so the final state queued for a VM in a cycle is the one SaveDataToDb
        /// writes.
        /// </summary>
        private void AddVmDynamicToList(VmDynamic vmDynamic)
        {
            if (_vmDynamicToSave.ContainsKey(vmDynamic.vm_guid))
            {
                _vmDynamicToSave[vmDynamic.vm_guid] = vmDynamic;
            }
            else
            {
                _vmDynamicToSave.Add(vmDynamic.vm_guid, vmDynamic);
            }
        }

        private void AddVmStatisticsToList(VmStatistics vmStatistics)
        {
            if (_vmStatisticsToSave.ContainsKey(vmStatistics.vm_guid))
            {
                _vmStatisticsToSave[vmStatistics.vm_guid] = vmStatistics;
            }
            else
            {
                _vmStatisticsToSave.Add(vmStatistics.vm_guid, vmStatistics);
            }
        }

        /// <summary>
        /// An empty list is ignored. A non-empty list replaces any list queued earlier for the same
        /// VM.
        /// </summary>
        private void AddVmInterfaceStatisticsToList(List<Interface> list)
        {
            if (list.Count > 0)
            {
                if (_vmInterfaceStatisticsToSave.ContainsKey(list[0].vm_guid.Value))
                {
                    _vmInterfaceStatisticsToSave[list[0].vm_guid.Value] = list;
                }
                else
                {
                    _vmInterfaceStatisticsToSave.Add(list[0].vm_guid.Value, list);
                }
            }
        }

        /// <summary>
        /// Resets a VM that left the host. MigratingFrom VMs are untouched, Suspended VMs keep
        /// their status, and all others become Down before both rows are queued. VMs still in the
        /// async running list get no stop event, because the rerun path handles them.
        /// </summary>
        private void clearVm(VM vm)
        {
            if (vm.status != VMStatus.MigratingFrom)
            {
                if (vm.status != VMStatus.Suspended)
                {
                    ResourceManager.Instance.InternalSetVmStatus(vm, VMStatus.Down);
                }
                AddVmDynamicToList(vm.DynamicData);
                AddVmStatisticsToList(vm.StatisticsData);
                if (!ResourceManager.Instance.IsVmInAsyncRunningList(vm.vm_guid))
                {
                    _vmsMovedToDown.Add(vm.vm_guid);
                }
            }
        }
    }
}
