/*
 * Starts a countdown for an auto-suspend VM when its session ends, and hibernates the VM when the
 * countdown runs out unless a new session cancels it first. SessionChanged is the entry point:
 * active or rebooting sessions go to RemoveVm, and logged-off or unregistering sessions go to
 * AddVmToSuspend. Later, timer_Elapsed runs on a timer thread, finds the VM by its timer, requests
 * HibernateVm if the VM is still on a host, and drops the entry.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Timers;
using VdcUtils;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Suspends a VM after AutoSuspendTime minutes without an active session, keeping one timer per
    /// VM. The static map is reached from timer threads, so it is used only under a lock on it.
    /// </summary>
    internal class AutoSuspender
    {
        /// <summary>
        /// Keyed by VM id with at most one timer each, so repeated log-offs neither restart nor
        /// stack a countdown.
        /// </summary>
        static Dictionary<Guid, Timer> _vms = new Dictionary<Guid, Timer>();

        internal static void SessionChanged(Guid vm_guid, VdcDAL.SessionState session)
        {
            QLogger.Instance.DebugFormat("AutoSuspender::session changed for vm {0} to {1}", vm_guid.ToString(), session.ToString());
            // Session states not listed here leave any running countdown untouched.
            switch (session)
            {
                case SessionState.Active:
                case SessionState.RebootInProgress:
                    RemoveVm(vm_guid);
                    break;
                case SessionState.LoggedOff:
                case SessionState.Unregistering:
                    // Only VMs whose static record has is_auto_suspend set get a timer; for other
                    // VMs a log-off does nothing.
                    if(DbFacade.Instance.GetVmStaticById(vm_guid).is_auto_suspend)
                        AddVmToSuspend(vm_guid);
                    break;
            }
        }

        private static void AddVmToSuspend(Guid vm_guid)
        {
            lock (_vms)
            {
                if (!_vms.ContainsKey(vm_guid))
                {
                    // The interval converts minutes to milliseconds; a setting of 30 gives 30 *
                    // 1000 * 60 = 1,800,000 ms.
                    Timer timer = new Timer(Config.GetValue<int>(ConfigValues.AutoSuspendTimeInMinutes) * 1000 * 60) ;
                    timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                    _vms.Add(vm_guid, timer);
                    timer.Start();
                    QLogger.Instance.InfoFormat("AutoSuspender::Started suspend timer for vm {0}", vm_guid);
                }
            }
        }

        private static void timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            

            Timer timer = sender as Timer;
            // System.Timers.Timer repeats by default, so stopping it here keeps the hibernate
            // request from being sent again each interval.
            timer.Stop();
            Guid vm_guid=Guid.Empty;
            lock (_vms)
            {
                // The handler only receives the timer as sender, so the VM id is found by reverse
                // lookup on the timer reference.
                foreach(KeyValuePair<Guid, Timer> pair in _vms)
                    if (pair.Value == timer)
                    {
                        vm_guid = pair.Key;
                        break;
                    }
            }
            QLogger.Instance.InfoFormat("AutoSuspender::Timer entered for vm {0}", vm_guid);
           

            {
                VmDynamic dyn = DbFacade.Instance.GetVmDynamicById(vm_guid);
                // Hibernation is requested only while the VM still has a host, and the request is
                // flagged with AutomaticSuspend.
                if (dyn.run_on_vds != null)
                    Backend.Instance.RunAction(VdcActionType.HibernateVm, new HibernateVmParameters(vm_guid) { AutomaticSuspend = true });
                lock (_vms)
                {
                    // The entry is removed whether or not hibernation ran, so the next log-off can
                    // start a fresh countdown.
                    _vms.Remove(vm_guid);
                }
            }
        }

        private static void RemoveVm(Guid vm_guid)
        {
            lock (_vms)
            {
                if (_vms.ContainsKey(vm_guid))
                {
                    // Stopping before removal cancels the pending countdown for a VM that got a
                    // new session.
                    _vms[vm_guid].Stop();
                    _vms.Remove(vm_guid);
                    QLogger.Instance.InfoFormat("AutoSuspender::Stopped suspend timer for vm {0}", vm_guid);
                }
            }
        }
    }
}
