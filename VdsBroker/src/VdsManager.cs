/*
 * Monitors and controls one host through an XML-RPC proxy built at construction. A periodic timer
 * drives OnTimer, which reloads the host from the database, runs a VdsUpdateRunTimeInfo refresh
 * when the status allows, and routes network and recovery errors to status changes. Failed VM
 * starts are counted and can put the host into Error, and a second timer later lowers that count
 * and can bring the host back Up. _vds holds a live host object only during construction and
 * inside a monitoring cycle; setStatus mirrors changes into it whenever it is not null. LockObj
 * serializes the cycle, status changes, the failure timer and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using CookComputing.XmlRpc;
using System.Timers;
using VdcDAL;
using System.Threading;
using System.Transactions;
using System.ServiceModel;
using System.ServiceModel.Description;
using VdcUtils;
using VdcCommon;
using VdcCommon.Errors;
using System.IO;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using Timer = System.Timers.Timer;

namespace VdsBroker
{
    public delegate void DataUpdateFinishedHandle(VdcCommon.VDSCommands.VDSReturnValue returnValue, bool checkStart);

    /// <summary>
    /// This class responsible to manage communications with a single VDS
    /// refresh runtime info, change status,...
    /// </summary>
    internal class VdsManager : IDisposable
    {
        /// <summary>
        /// The monitor interval in millisecond
        /// </summary>
        private static int _vdsRefreshRate = Config.GetValue<int>(ConfigValues.VdsRefreshRate) * 1000;

        /// <summary>
        /// The timer responsible to refreshe VDS run tiem info
        /// </summary>
#pragma warning disable 162
        internal Timer _timer = new Timer(_vdsRefreshRate);
#pragma warning restore 162

        /// <summary>
        /// The current VDS
        /// </summary>
        protected VDS Vds
        {
            get { return _vds; }
            set { _vds = value; }
        }

        /// <summary>
        /// A VDS object
        /// </summary>
        private VDS _vds;

        /// <summary>
        /// The max attempts count to success to refreh the vds or moving it to eroor 
        /// </summary>
        private int _numberRefreshesBeforeSave = Config.GetValue<int>(ConfigValues.NumberVmRefreshesBeforeSave);

        /// <summary>
        /// The current attempt
        /// </summary>
        private int _refreshIteration = 1;

        /// <summary>
        ///  Indicates how many times vds broker fails to run the vm
        /// </summary>
        internal int mFailedToRunVmAttempts;

        /// <summary>
        /// This counter holds the attempts of the vdsManager to get an answer for 
        /// the vds after a request(not collect stats) has failed.
        /// </summary>
        internal int mUnrespondedAttempts;

        /// <summary>
        /// Represents should we refresh the VDS statistics or not
        /// </summary>
        internal bool RefreshStatistics
        {
            get
            {
                // True in one of every N cycles. With N=1, it is true on every cycle.
                return _refreshIteration == _numberRefreshesBeforeSave;
            }
        }

        /// <summary>
        /// The lock
        /// </summary>
        private Object _lockObj = new Object();

        /// <summary>
        /// A lock for the db save
        /// </summary>
        private static Object _lockObjForDbSave = new Object();

        /// <summary>
        /// Lock each object separetly.
        /// </summary>
        internal Object LockObj
        {
            get { return _lockObj; }
        }

        internal static Object LockObjForDbSave
        {
            get { return _lockObjForDbSave; }
        }

        /// <summary>
        /// Represent the last time the vds succefful response to request
        /// </summary>
        internal DateTime mLastUpdate = DateTime.Now;

        /// <summary>
        /// After init the VDS has been updated to the new data
        /// </summary>
        internal bool Initialized { get; private set; }

        /// <summary>
        /// The timer the VDS remain in error state
        /// </summary>
        private Timer mVdsDuringFailureTimer = new Timer(60000 * Config.GetValue<int>(ConfigValues.TimeToReduceFailedRunOnVdsInMinutes));

        /// <summary>
        /// The proxy
        /// </summary>
        private IVdsServer _vdsProxy;

        internal IVdsServer VdsProxy
        {
            get { return _vdsProxy; }
        }

        /// <summary>
        /// The vds id
        /// </summary>
        private readonly int _vdsId;
        /// <summary>
        /// Kept apart from _vds because _vds is null between cycles. Every reload by id uses this
        /// value.
        /// </summary>
        public int VdsId { get { return _vdsId; } }

        /// <summary>
        /// We need to collect the vm stat only after the second refresh
        /// to allow user to see the propper state
        /// </summary>
        public bool beforeFirstRefresh
        {
            get
            {
                return mBeforeFirstRefresh;
            }
            set
            {
                mBeforeFirstRefresh = value;
            }
        }

        //Indicates that the server was not accesed in the first time
        private bool mBeforeFirstRefresh = true;

        /// <summary>
        /// The logger
        /// </summary>
        private readonly VdcUtils.XmlRpcLogger _vdsProxyLogger = new VdcUtils.XmlRpcLogger();
        /// <summary>
        /// Created fresh in each cycle that refreshes and cleared after AfterRefreshTreatment.
        /// UpdateVmDynamic uses it only while it is set.
        /// </summary>
        private VdsUpdateRunTimeInfo _vdsUpdater;

        /// <summary>
        /// c'tor, Creates a VdsBroker instance
        /// </summary>
        /// <param name="vds"></param>
        internal VdsManager(VDS vds)
        {
            _vds = vds;
            _vdsId = vds.vds_id;

            lock (LockObj)
            {
                QLogger.Instance.Debug("Eneterd VdsManager:constructor");

                // Any other status is replaced with Up as the previous status.
                if (_vds.status == VDSStatus.PreparingForMaintenance)
                {
                    _vds.previous_status = _vds.status; // It is already preparing for maintenance - Don't change previous status
                }
                else
                {
                    _vds.previous_status = VDSStatus.Up;
                }

                // With secure connections on but no certificate file, the host is marked
                // NonResponsive and persisted, unless it is in Maintenance or InstallFailed. An
                // audit entry is written either way, and the proxy is still built, with no client
                // certificate.
                if (Config.GetValue<bool>(ConfigValues.UseSecureConnectionWithServers) && !File.Exists(Config.GetValue<string>(ConfigValues.CertificateFileName)))
                {

                    if ((_vds.status != VDSStatus.Maintenance) && (_vds.status != VDSStatus.InstallFailed))
                    {
                        // _vds is the same object passed here, so the mirroring inside setStatus
                        // changes nothing extra.
                        setStatus(VDSStatus.NonResponsive, _vds);
                        UpdateDynamicData(_vds.DynamicData);
                    }

                    QLogger.Instance.Error("Could not find VDC Certificate file.");
                    AuditLogableBase logable = new AuditLogableBase(_vds.vds_id);
                    AuditLogDirector.log(logable, AuditLogType.CERTIFICATE_FILE_NOT_FOUND);
                }

                InitVdsBroker();

                mVdsDuringFailureTimer.Elapsed += OnVdsDuringFailureTimer;

                // Makes the first cycle's increment land on N, so RefreshStatistics is true
                // straight away.
                _refreshIteration = _numberRefreshesBeforeSave - 1; // we want the VDS to be updated+saved from the first iteration of the monitor
            }


            // Cleared so that nothing holds this snapshot between cycles. OnTimer reloads the host
            // from the database.
            Vds = null;

            //Start the monitor
            _timer.Elapsed += OnTimer;
            // Started after the lock is released. The first cycle runs one interval later.
            _timer.Enabled = true;
        }

        private void InitVdsBroker()
        {
            // Builds the proxy with an http or https URL from the host name and port. It adds the
            // client certificate only when the file exists, and sets the timeout from seconds in
            // configuration, so 180 gives 180000 ms.
            QLogger.Instance.DebugFormat("vdsBroker({0},{1})", _vds.host_name, _vds.port);
            _vdsProxy = XmlRpcProxyGen.Create<IVdsServer>();

            if (!Config.GetValue<bool>(ConfigValues.UseSecureConnectionWithServers))
            {
                _vdsProxy.Url = "http://" + _vds.host_name + ":" + _vds.port;
            }
            else
            {
                _vdsProxy.Url = "https://" + _vds.host_name + ":" + _vds.port;

                string clientCertificatePath = Config.GetValue<string>(ConfigValues.CertificateFileName);
                if (File.Exists(clientCertificatePath))
                {
                    X509Certificate clientCert = new X509Certificate(clientCertificatePath, Config.GetValue<string>(ConfigValues.CertificatePassword));
                    _vdsProxy.ClientCertificates.Add(clientCert);
                }
            }

            _vdsProxy.Timeout = Config.GetValue<int>(ConfigValues.vdsTimeout) * 1000;
            _vdsProxyLogger.Attach(_vdsProxy);

        }

        /// <summary>
        /// Updates the db with the dynamic vm
        /// </summary>
        /// <param name="vmDynamic"></param>
        internal void UpdateVmDynamic(VmDynamic vmDynamic)
        {
            // Updates the VM cached by the current cycle's updater, when there is one, so the rest
            // of the cycle sees the new data. The database save happens in every case.
            if (_vdsUpdater != null)
            {
                VM vm = _vdsUpdater.GetVmFromDictionary(vmDynamic.vm_guid);
                if (vm != null)
                {
                    vm.DynamicData = vmDynamic;
                }
            }
            DbFacade.Instance.SaveVmDynamic(vmDynamic);
        }

        /// <summary>
        /// This method occurs on every interval and get all
        /// the parameters needed to finish the loop
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="arg"></param>
        public void OnTimer(Object obj, ElapsedEventArgs arg)
        {
            // Every exception is caught and logged here, so a failed cycle never stops the timer
            // from being enabled again in finally.
            try
            {
                try
                {
                    // Throws once Dispose has set _timer to null; the catch returns and the outer
                    // finally then finds _timer null. forceRefreshRunTimeInfo also runs this line,
                    // which pauses the regular timer for the forced cycle.
                    _timer.Enabled = false;
                }
                catch { return; }

                lock (LockObj)
                {
                    TransactionOptions o = new TransactionOptions();
                    o.IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted;
                    // The suppress option makes the cycle's database work run outside any ambient
                    // transaction.
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, o))
                    {
                        // Each cycle works on a fresh copy of the host from the database.
                        _vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                        try
                        {
                            if (_refreshIteration == _numberRefreshesBeforeSave)
                            {
                                _refreshIteration = 1;
                            }
                            else
                            {
                                _refreshIteration++;
                            }

                            // NonOperational hosts are refreshed only while they run VMs, and a
                            // null vm_count counts as zero. Hosts that are installing,
                            // install-failed, rebooting, in maintenance or pending approval are
                            // never refreshed.
                            if (_vds.status != VDSStatus.NonOperational ||
                                (_vds.vm_count.HasValue && _vds.vm_count.Value > 0))
                            {
                                if (_vds.status != VDSStatus.Installing &&
                                    _vds.status != VDSStatus.InstallFailed &&
                                    _vds.status != VDSStatus.Reboot &&
                                    _vds.status != VDSStatus.Maintenance &&
                                    _vds.status != VDSStatus.PendingApproval)
                                {
                                    _vdsUpdater = new VdsUpdateRunTimeInfo(this, _vds);
                                    _vdsUpdater.Refresh();
                                    // Reached only when Refresh returns normally. That clears the
                                    // unresponded count and restarts the grace window of
                                    // handleNetworkException.
                                    Interlocked.Exchange(ref mUnrespondedAttempts, 0);
                                    mLastUpdate = DateTime.Now;
                                }
                            }

                            // Runs even when the refresh was skipped, so a host in Maintenance is
                            // also initialized on its first cycle.
                            if (!Initialized && Vds.status != VDSStatus.NonResponsive && Vds.status != VDSStatus.PendingApproval)
                            {
                                // Get new data from db (because it changed)
                                QLogger.Instance.Info("Initializing Host: " + Vds.vds_name);
                                ResourceManager.Instance.HandleVdsFinishedInit(_vds.vds_id);
                                Initialized = true;
                            }
                        }
                        catch (VDSNetworkException netEx)
                        {
                            // A network error is only logged here. Hosts already Down are not
                            // logged.
                            if (_vds.status != VDSStatus.Down)
                            {
                                QLogger.Instance.WarnFormat("ResourceManager::refreshVdsRunTimeInfo::Failed to refresh VDS , vds = {0} : {1}, VDS Network Error, continuing.\n{2}",
                                                        _vds.vds_id, _vds.vds_name, netEx.Message);
                            }
                        }
                        catch (VDSRecoveringException recEx)
                        {
                            HandleVdsRecoveringException(recEx);
                        }
                        catch (Exception ex)
                        {
                            QLogger.Instance.WarnFormat("ResourceManager::refreshVdsRunTimeInfo::Failed to refresh VDS , vds = {0} : {1}, error = '{2}', continuing.", _vds.vds_id, _vds.vds_name, ex.Message);
                            QLogger.Instance.Error("ResourceManager::refreshVdsRunTimeInfo", ex);
                        }
                    }//TransactionScope

                }

                try
                {
                    // Runs outside LockObj, and also runs after a failed Refresh, because
                    // _vdsUpdater stays set when Refresh throws.
                    if (_vdsUpdater != null)
                    {
                        _vdsUpdater.AfterRefreshTreatment();
                    }
                    _vds = null;
                    _vdsUpdater = null;
                }
                catch (Exception ex)
                {
                    QLogger.Instance.WarnFormat("ResourceManager::refreshVdsRunTimeInfo::Failed to AfterRefreshTreatment VDS  error = '{0}', continuing.", ex.Message);
                    QLogger.Instance.Error("ResourceManager::refreshVdsRunTimeInfo", ex);
                }
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error("Timer update runtimeinfo failed. Exception:", ex);
            }
            finally
            {
                if (_timer != null)
                {
                    lock (LockObj)
                    {
                        // Checked again under LockObj, because Dispose sets _timer to null under
                        // the same lock. A timer disposed mid-cycle is therefore never enabled
                        // again.
                        if (_timer != null)
                        {
                            _timer.Enabled = true;
                        }
                    }
                }
            }
        }

        private void HandleVdsRecoveringException(VDSRecoveringException ex)
        {
            // Does nothing when the host is already Initializing or NonOperational, so repeated
            // recovery errors do not start extra timers.
            if (_vds.status != VDSStatus.Initializing && _vds.status != VDSStatus.NonOperational)
            {
                setStatus(VDSStatus.Initializing, _vds);
                UpdateDynamicData(_vds.DynamicData);

                AuditLogableBase logable = new AuditLogableBase(_vds.vds_id);
                logable.AddCustomValue("ErrorMessage", ex.Message);
                AuditLogDirector.log(logable, AuditLogType.VDS_RECOVER_FAILED);

                QLogger.Instance.WarnFormat("ResourceManager::refreshVdsRunTimeInfo::Failed to refresh VDS , vds = {0} : {1}, error = {2}, continuing.",
                                            _vds.vds_id, _vds.vds_name, ex.Message);

                // A one-shot timer, configured in minutes. On its first tick it stops and disposes
                // itself, reloads the host and, if the host is still Initializing, reports it
                // non-operational as stopped by the user. Errors from that report are only logged.
                Timer stopRebooting = new Timer(60000 * Config.GetValue<int>(ConfigValues.VdsRecoveryTimeoutInMintues));
                stopRebooting.Elapsed += ((a, e) =>
                {
                    stopRebooting.Stop();
                    stopRebooting.Dispose();
                    VDS vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                    if (vds.status == VDSStatus.Initializing)
                    {
                        try
                        {
                            ResourceManager.Instance.EventListener.VdsNonOperational(vds.vds_id,
                                                                                     VdsMovedToNonOperationalType.SetStoppedByUser,
                                                                                     true,
                                                                                     true,
                                                                                     Guid.Empty);
                        }
                        catch (Exception resourceManagerEx)
                        {
                            QLogger.Instance.ErrorFormat("HandleVdsRecoveringException::Error in recovery timer treatment, vds = {0} : {1}, error = {2}.",
                                                         vds.vds_id, vds.vds_name, resourceManagerEx.Message);
                        }
                    }
                });
                stopRebooting.Start();
            }
        }

        internal void UpdateDynamicData(VdsDynamic dynamicData)
        {
            // Writes the object to the database directly, without taking any lock.
            DbFacade.Instance.saveVdsDynamic(dynamicData);
        }

        internal void UpdateStatisticsData(VdsStatistics statisticsData)
        {
            DbFacade.Instance.saveVdsStatistics(statisticsData);
        }

        /// <summary>
        /// This method is used when the VDS is starting/restarting.
        /// </summary>
        public void activate()
        {
            // Reloads the host, sets it Unassigned and asks it for capabilities. Any failure is
            // only logged. The finally block still persists the dynamic data and runs cpu flag
            // processing whenever the host was loaded, and the changed-flags result is not used.
            VDS vds = null;
            try
            {
                vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                setStatus(VDSStatus.Unassigned, vds);

                bool cpuFlagsHasChanged;
                refreshCapabilities(out cpuFlagsHasChanged, vds);
            }
            catch
            {
                QLogger.Instance.Info("ResourceManager::activateVds - failed to get VDS capabilities.");

            }
            finally
            {
                if (vds != null)
                {
                    UpdateDynamicData(vds.DynamicData);
                    ResourceManager.Instance.EventListener.ProcessOnCpuFlagsChange(vds.vds_id);
                }
            }
        }

        public void setStatus(VDSStatus status, VDS vds)
        {
            // Loads the host by id when the caller passes null. The new status, and the zeroed
            // usage figures, are written to that object and to _vds when a cycle holds one;
            // nothing is saved to the database here.
            lock (LockObj)
            {
                if (vds == null)
                {
                    vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                }

                // If previous_status already equals the old status, nothing needs to change, so in
                // both cases previous_status ends up as the old status. _vds is only touched when
                // the two differ.
                if (vds.previous_status != vds.status)
                {
                    vds.previous_status = vds.status;
                    if (_vds != null)
                    {
                        _vds.previous_status = vds.status;
                    }
                }
                vds.status = status;
                if (_vds != null)
                {
                    _vds.status = status;
                }

                // A host that is NonResponsive, Down or in Maintenance has no live figures, so all
                // cpu, memory and network usage values are set to zero.
                if ((status == VDSStatus.NonResponsive) || (status == VDSStatus.Down) || (status == VDSStatus.Maintenance))
                {
                    vds.cpu_sys = 0;
                    vds.cpu_user = 0;
                    vds.cpu_idle = 0;
                    vds.cpu_load = 0;
                    vds.usage_cpu_percent = 0;
                    vds.usage_mem_percent = 0;
                    vds.usage_network_percent = 0;
                    if (_vds != null)
                    {
                        _vds.cpu_sys = 0;
                        _vds.cpu_user = 0;
                        _vds.cpu_idle = 0;
                        _vds.cpu_load = 0;
                        _vds.usage_cpu_percent = 0;
                        _vds.usage_mem_percent = 0;
                        _vds.usage_network_percent = 0;
                    }
                }
            }
        }

        public void OnVdsDuringFailureTimer(Object obj, ElapsedEventArgs arg)
        {
            VDS vds = null;
            lock (LockObj)
            {
                vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                // Each tick lowers the count by one, and the timer stops when the count reaches
                // zero.
                if (Interlocked.Decrement(ref mFailedToRunVmAttempts) == 0)
                {
                    mVdsDuringFailureTimer.Enabled = false;
                }

                // The host goes back from Error to Up as soon as the count drops below the
                // threshold. With a threshold of 3, the count reaches 3, the host moves to Error,
                // and the first tick lowers it to 2, which is enough to bring the host back. The
                // timer keeps ticking until the count is zero.
                if (mFailedToRunVmAttempts < Config.GetValue<int>(ConfigValues.NumberOfFailedRunsOnVds)
                    && vds.status == VDSStatus.Error)
                {
                    setStatus(VDSStatus.Up, vds);
                    UpdateDynamicData(vds.DynamicData);
                }

                QLogger.Instance.DebugFormat("OnVdsDuringFailureTimer of vds {0} entered. Time:{1}. Attemts after{2}",
                    vds.vds_name, DateTime.Now, mFailedToRunVmAttempts);
            }
        }

        /// <summary>
        /// This method counts the number of VDS failure runs and if should, moving it into Error
        /// </summary>
        /// <param name="vds"></param>
        public void failedToRunVm(VDS vds)
        {
            // Once the count is at the threshold, further failures are ignored until the failure
            // timer lowers it.
            if (mFailedToRunVmAttempts >= Config.GetValue<int>(ConfigValues.NumberOfFailedRunsOnVds))
            {
                return;
            }

            // The failure that reaches the threshold moves the host to Error through a
            // SetVdsStatus command, starts the decay timer and writes an audit entry with the
            // configured minutes.
            if (Interlocked.Increment(ref mFailedToRunVmAttempts) >= Config.GetValue<int>(ConfigValues.NumberOfFailedRunsOnVds))
            {
                ResourceManager.Instance.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.SetVdsStatus,
                    new VdcCommon.VDSCommands.SetVdsStatusVDSCommandParameters(vds.vds_id, VDSStatus.Error));
                mVdsDuringFailureTimer.Enabled = true;
                AuditLogableBase logable = new AuditLogableBase(vds.vds_id);
                logable.AddCustomValue("Time", Config.GetValue<int>(ConfigValues.TimeToReduceFailedRunOnVdsInMinutes).ToString());
                AuditLogDirector.log(logable, AuditLogType.VDS_FAILED_TO_RUN_VMS);
                QLogger.Instance.InfoFormat("Vds {0} moved to Error mode after {1} attemts. Time: {2}", vds.vds_name, mFailedToRunVmAttempts, DateTime.Now);
            }
        }

        //Queues an immediate refresh cycle of the timer
        internal void forceRefreshRunTimeInfo()
        {
            // Runs a full cycle on a thread pool thread with null arguments. LockObj serializes
            // the cycle's main part with regular timer cycles.
            System.Threading.ThreadPool.QueueUserWorkItem((o) => { OnTimer(null, null); });
        }

        /// <summary>
        /// This mehtod Succeeded To Run Vm and remove the vm from the tokens cache and zero the
        /// fail counter
        /// </summary>
        /// <param name="vmId"></param>
        internal void SuccededToRunVm(Guid vmId)
        {
            // Resets the unresponded count and passes the VM and this host's id to
            // ResourceManager. The id is read from _vds, which holds a host only during
            // construction and monitoring cycles.
            Interlocked.Exchange(ref mUnrespondedAttempts, 0);
            ResourceManager.Instance.SuccededToRunVm(vmId, _vds.vds_id);
        }

        /// <summary>
        /// Get capabilities from host and update network data
        /// doesn't relay on valid vds in c'tor
        /// </summary>
        /// <param name="cpuFlagsHasChanged"> signal if the cpu flags has changed </param>
        internal VDSStatus refreshCapabilities(out bool cpuFlagsHasChanged, VDS vds)
        {
            // The flags are taken before the command runs and compared with those on the same
            // object afterwards to set cpuFlagsHasChanged.
            string oldFlags = vds.cpu_flags;
            GetCapabilitiesVDSCommand getCapabilitiesCommand = new GetCapabilitiesVDSCommand(new VdcCommon.VDSCommands.VdsIdAndVdsVDSCommandParametersBase(vds));

            getCapabilitiesCommand.Execute();
            if (getCapabilitiesCommand.VDSReturnValue.Succeeded)
            {
                VDSStatus status = vds.status;
                // UpdateNetworkToDb is called on every successful reply. When it returns true, the
                // host becomes NonOperational. Otherwise a host without KVM is reported
                // non-operational with the NoKVM reason, and its status is changed to match.
                if (CollectVdsNetworkDataVDSCommand.UpdateNetworkToDb(vds) && status != VDSStatus.NonOperational)
                {
                    status = vds.status = VDSStatus.NonOperational;
                }
                else if (vds.kvm_enabled == false && vds.status != VDSStatus.NonOperational)
                {
                    ResourceManager.Instance.EventListener.VdsNonOperational(vds.vds_id, VdsMovedToNonOperationalType.NoKVM, true, true, Guid.Empty);
                    status = vds.status = VDSStatus.NonOperational;

                }

                cpuFlagsHasChanged = (oldFlags != vds.cpu_flags);
                // Returns the status after these checks. The status is set on the object passed in
                // but not saved here.
                return status;
            }

            if (getCapabilitiesCommand.VDSReturnValue.ExceptionObject != null)
            {
                if (getCapabilitiesCommand.VDSReturnValue.ExceptionObject is VDSNetworkException)
                {
                    // A network failure first goes through handleNetworkException; the dynamic and
                    // statistics data are saved only when it returns true. The exception is then
                    // thrown again in every case.
                    if (handleNetworkException((VDSNetworkException)getCapabilitiesCommand.VDSReturnValue.ExceptionObject, vds))
                    {
                        UpdateDynamicData(vds.DynamicData);
                        UpdateStatisticsData(vds.StatisticsData);
                    }
                }
                throw getCapabilitiesCommand.VDSReturnValue.ExceptionObject;
            }

            QLogger.Instance.ErrorFormat("refreshCapabilities:GetCapabilitiesVDSCommand failed with no exception!");
            // A failed reply with no exception object becomes a plain Exception built from the
            // reply's error string.
            throw new Exception(getCapabilitiesCommand.VDSReturnValue.ExceptionString);
        }

        internal bool handleNetworkException(VDSNetworkException ex, VDS vds)
        {

            // Down hosts keep their status, and the method reports true.
            if (vds.status != VDSStatus.Down)
            {
                bool connBecomesUnresponsive;
                // Check if we have succsesive fails or last success was too long ago
                if (mUnrespondedAttempts < Config.GetValue<int>(ConfigValues.VDSAttemptsToResetCount)
                    || mLastUpdate.AddSeconds(Config.GetValue<int>(ConfigValues.TimeoutToResetVdsInSeconds)) > DateTime.Now)
                {
                    // The grace period applies while fewer failures than the configured count have
                    // been seen, or while the last success is still within the configured number
                    // of seconds. For example, with a count of 3 and 60 seconds, a second failure
                    // 20 seconds after the last success only makes the host Problematic. It
                    // returns true only when this call changed the status, and the failure count
                    // always goes up.
                    connBecomesUnresponsive = false;
                    if (vds.status != VDSStatus.Problematic
                        && vds.status != VDSStatus.PreparingForMaintenance
                        && vds.status != VDSStatus.NonResponsive)
                    {
                        setStatus(VDSStatus.Problematic, vds);
                        connBecomesUnresponsive = true;
                    }
                    Interlocked.Increment(ref mUnrespondedAttempts);

                    return connBecomesUnresponsive;
                }
                // Else, change status to Non Responsive
                else
                {
                    // Hosts already NonResponsive or in Maintenance are set NonResponsive without
                    // any log, audit or listener call.
                    if (vds.status == VDSStatus.NonResponsive || vds.status == VDSStatus.Maintenance)
                    {
                        setStatus(VDSStatus.NonResponsive, vds);
                        return true;
                    }
                    else
                    {
                        // Any other host becomes NonResponsive, and the event is logged, audited
                        // and passed to the event listener when one is set.
                        setStatus(VDSStatus.NonResponsive, vds);
                        QLogger.Instance.ErrorFormat("VDS::handleNetworkException Server failed to respond,  vds_id = {0}, vds_name = {1}, error = {2}", vds.vds_id, vds.vds_name, ex.Message);

                        AuditLogableBase logable = new AuditLogableBase(vds.vds_id);
                        AuditLogDirector.log(logable, AuditLogType.VDS_FAILURE);

                        if (ResourceManager.Instance.EventListener != null)
                        {
                            ResourceManager.Instance.EventListener.VdsNotResponding(vds);
                        }
                    }
                }
            }
            return true;
        }

        private void clearNotRespondingVds()
        {
            // Loads the VMs that run on this host and clears each one through clearVm.
            List<VM> vms = DbFacade.Instance.Getvms_running_on_vds(VdsId);
            foreach (VM vm in vms)
            {
                clearVm(vm);
            }
        }

        private void clearVm(VM vm)
        {
            // A suspended VM has only its dynamic data saved again. Any VM that is not Down is set
            // down, and its stop is processed.
            if (vm.status == VMStatus.Suspended)
            {
                DbFacade.Instance.SaveVmDynamic(vm.DynamicData);
            }
            else if (vm.status != VMStatus.Down)
            {
                ResourceManager.Instance.SetVmDown(vm);
                ResourceManager.Instance.EventListener.ProcessOnVmStop(vm.vm_guid);
            }
        }

        public void Dispose()
        {
            QLogger.Instance.Debug("vdsManager::disposing");
            // Stops, disposes and nulls the monitor timer under LockObj, so an OnTimer cycle that
            // is running cannot enable it again afterwards.
            lock (LockObj)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }
    }

    /// <summary>
    /// OnTimer catches this exception type separately and passes it to
    /// HandleVdsRecoveringException, which moves the host to Initializing and starts the recovery
    /// timeout.
    /// </summary>
    public class VDSRecoveringException : VDSErrorException
    {
        public VDSRecoveringException(VdcBllErrors errorCode)
            :
                base(errorCode)
        {
        }

        public VDSRecoveringException(VdcBllErrors errorCode, string errorStr)
            :
                base(errorCode, errorStr)
        {
        }
    }
}
