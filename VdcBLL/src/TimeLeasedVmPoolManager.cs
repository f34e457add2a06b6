using System;
using System.Collections.Generic;
using System.Timers;
using VdcCommon;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// TimeLeasedVmPoolManager is a singleton implementation of a class which manages time-limited users and user groups in pools 
    /// It have start and end queues of time_lease_vm_pool_map objects sorted by time (which contain user-pool_id pairs)
    /// and two timers - start and end. Start timer manages start queue, and start attach actions.
    /// End timer manages end queue and end detach actions.
    /// Add, Remove and Update requests are stored in a queue of actions, which is processed by the actions timer
    /// through the ConcreteXAction methods.
    /// </summary>
    public sealed class TimeLeasedVmPoolManager
    {
        private System.Timers.Timer _startTimer = new System.Timers.Timer();
        private System.Timers.Timer _endTimer = new System.Timers.Timer();
        /// <summary>
        /// Queued add, remove and update requests are applied every 3 seconds on the timer thread;
        /// callers never change the queues directly.
        /// </summary>
        private System.Timers.Timer _actionsTimer = new System.Timers.Timer(3000);

        /// <summary>
        /// Keys are times and each value holds every map due at that time, so leases that share a
        /// start or end time share one entry.
        /// </summary>
        private SortedList<DateTime, List<time_lease_vm_pool_map>> _startQueue = new SortedList<DateTime, List<time_lease_vm_pool_map>>();
        private SortedList<DateTime, List<time_lease_vm_pool_map>> _endQueue = new SortedList<DateTime, List<time_lease_vm_pool_map>>();

        /// <summary>
        /// Guards the start and end queues. It is taken before the lock of the request queue, never
        /// while that lock is held.
        /// </summary>
        private object sync = new object();
       
        private static readonly TimeLeasedVmPoolManager _instance = new TimeLeasedVmPoolManager();

        private class TimeLeasedAction
        {
            public readonly Actions _action;
            public readonly time_lease_vm_pool_map _map;
            public TimeLeasedAction(Actions action, time_lease_vm_pool_map map)
            {
                _action = action;
                _map = map;
            }
        }
        enum Actions { Add, Update, Remove };

        private Queue<TimeLeasedAction> _actions = new Queue<TimeLeasedAction>();
        private TimeLeasedVmPoolManager()
        {
            _startTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnStartTimer);
            _endTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnEndTimer);
            _actionsTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnActionsTimer);

            List<time_lease_vm_pool_map> maps = DbFacade.Instance.GetAllFromTimeLeasedVmPoolMap();

            // queue open TimeLeasedVmPoolManager pools which expired in service down time
            foreach (time_lease_vm_pool_map map in maps)
            {
                try
                {
                    // While restoring from the database, timers are not yet running, so the queues
                    // are filled without recalculating them; timers are set once after the loop.
                    ConcreteAddAction(map, false);
                    PrintQueues();
                }
                catch
                {
                }
            }
            QLogger.Instance.DebugFormat("TimeLeasedVmPoolManager constractor entered");

            _startTimer.Enabled = RecalcTimer(_startTimer, _startQueue);
            _endTimer.Enabled = RecalcTimer(_endTimer, _endQueue);
        }
        
        public static TimeLeasedVmPoolManager Instance
        {
            get {return _instance;}
        }

       #region Start and End Timers
        private void OnStartTimer(object obj, ElapsedEventArgs arg)
        {
            lock (sync)
            {
                try
                {
                    // The timer is disabled while the queue is processed, so a long run cannot overlap
                    // the next tick.
                    _startTimer.Enabled = false;
                    DoAction(_startQueue, true);
                    _startTimer.Enabled = RecalcTimer(_startTimer, _startQueue);
                }
                catch
                {
                }
                PrintQueues();
            }
        }

        private void OnEndTimer(object obj, ElapsedEventArgs arg)
        {
            lock (sync)
            {
                try
                {
                    _endTimer.Enabled = false;
                    DoAction(_endQueue, false);
                    _endTimer.Enabled = RecalcTimer(_endTimer, _endQueue);
                }
                catch 
                {
                }
                PrintQueues();
            }
        }

        private bool RecalcTimer(System.Timers.Timer timer, SortedList<DateTime, List<time_lease_vm_pool_map>> queue)
        {
            if (queue.Count > 0)
            {
                DateTime start = queue.Keys[0];
                // A time already past gives a 1 second interval, so overdue entries are handled
                // almost at once.
                double interval = (start > DateTime.Now) ? (start - DateTime.Now).TotalMilliseconds : 1000;
                // The interval is capped at int.MaxValue ms, about 24.8 days; a later time just
                // reschedules when the timer fires.
                timer.Interval = (interval > int.MaxValue) ? int.MaxValue : interval;
                try
                {
                    QLogger.Instance.DebugFormat("Timer scheduled to {0}", DateTime.Now.AddMilliseconds(timer.Interval));
                }
                catch
                {
                }
                return true;
            }
            return false;
        }

        private void DoAction(SortedList<DateTime, List<time_lease_vm_pool_map>> queue, bool isAttach)
        {
            if (queue.Count == 0)
            {
                return;
            }

            // storing actions to remove them from queue (pool_id's and times)
            List<DateTime> keys = new List<DateTime>();  
            foreach (KeyValuePair<DateTime, List<time_lease_vm_pool_map>> kp in queue)
            {
                // Entries are in time order, so processing stops at the first time still in the
                // future.
                if (kp.Key > DateTime.Now)
                {
                    break;
                }
                keys.Add(kp.Key);
                foreach (time_lease_vm_pool_map mapFromQueue in kp.Value)
                {
                    // A lease that fails is logged and the next one is handled, so the due times are
                    // still removed and the timer is set again.
                    try
                    {
                        // select actual information from DB irrespectual to state of the object in queue
                        time_lease_vm_pool_map map = DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(mapFromQueue.id, mapFromQueue.vm_pool_id);
                        if (map != null)
                        {
                            CommandBase cb = createCommand(map, isAttach);
                            if (cb != null)
                            {
                                cb.ExecuteAction();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.Error(string.Format("Time leased manager failed to {0} {1}", isAttach ? "attach" : "detach", mapFromQueue), ex);
                    }
                }
            }
            //removing actions to remove
            foreach (DateTime date in keys)
            {
                // Keys are collected and removed after the loop, because a SortedList cannot
                // change while it is enumerated.
                queue.Remove(date);
            }
        }

        private CommandBase createCommand(time_lease_vm_pool_map map, bool isAttach)
        {
            CommandBase cb = null;
            if (isAttach)
            {
                // A type of 0 is a user; any other type is a group.
                if (map.type == 0)
                {
                    // A user is attached only when no pool tag links them already, which avoids a
                    // second attach.
                    if (DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(map.vm_pool_id, map.id).Count == 0)
                    {
                        cb = CommandsFactory.CreateCommand(VdcActionType.AttachUserToVmFromPoolAndRun,
                            new VmPoolUserParameters(map.vm_pool_id, new VdcUser(map.id, string.Empty, string.Empty), true) { ShouldBeLogged = true });
                    }
                }
                else
                {
                    // A group is attached only when no pool tag links it already, as for a user.
                    if (DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(map.vm_pool_id, map.id).Count == 0)
                    {
                        VdcQueryReturnValue retValue = Backend.Instance.RunQuery(VdcQueryType.GetAdGroupById, new GetAdGroupByIdParameters(map.id));
                        if (retValue != null && retValue.ReturnValue != null)
                        {
                            ad_groups group = retValue.ReturnValue as ad_groups;
                            if (group != null)
                            {
                                cb = CommandsFactory.CreateCommand(VdcActionType.AttachVmPoolToAdGroup,
                                    new VmPoolToAdGroupParameters(map.vm_pool_id, group, true) { ShouldBeLogged = true });
                            }
                        }
                    }
                }
            }
            else
            {
                if (map.type == 0)
                {
                    cb = new DetachUserFromTimeLeasedPoolCommand(new DetachUserFromTimeLeasedPoolParameters(map.vm_pool_id, map.id, true));
                }
                else
                {
                    cb = new DetachAdGroupFromTimeLeasedPoolCommand(new DetachAdGroupFromTimeLeasedPoolParameters(map.id, map.vm_pool_id, true));
                }
            }
            return cb;
        }
        #endregion

        private void OnActionsTimer(object obj, ElapsedEventArgs arg)
        {
            lock (sync)
            {
                // All pending requests are drained in one tick. Each is taken under the lock of the
                // request queue, and the timer is turned off under that lock once the queue is found
                // empty, until InternalAddAction turns it back on.
                while (true)
                {
                    TimeLeasedAction ta;
                    lock (_actions)
                    {
                        if (_actions.Count == 0)
                        {
                            _actionsTimer.Enabled = false;
                            break;
                        }
                        ta = _actions.Dequeue();
                    }
                    // A request that fails is logged and the next one is applied.
                    try
                    {
                        switch (ta._action)
                        {
                            case Actions.Add:
                                ConcreteAddAction(ta._map, true);
                                break;
                            case Actions.Remove:
                                ConcreteRemoveAction(ta._map);
                                break;
                            case Actions.Update:
                                ConcreteUpdateAction(ta._map);
                                break;
                        }
                        ActionDescription(ta);
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.Error(string.Format("Time leased manager action {0} for {1} failed", ta._action, ta._map), ex);
                    }
                }
            }
        }

        private void ConcreteAddAction(time_lease_vm_pool_map map, bool proceedTimers)
        {
            if (proceedTimers)
            {
                QLogger.Instance.DebugFormat("ConcreteAddAction entered with: {0}", map);
                PrintQueues();
            }
            // if we restored service and end-time is less than now - detach right away
            if (map.end_time < DateTime.Now)
            {
                CommandBase cb = createCommand(map, false);
                cb.ExecuteAction();
                return;
            }
            else if (map.start_time < DateTime.Now)//if we restored service and start-time is less than now - attach right away
            {
                CommandBase cb = createCommand(map, true);
                if (cb != null)
                {
                    cb.ExecuteAction();
                }
            }
            else
            {
                { // if start queue doesn't contain such time - add to queue, and force timer to
                    //recaclulate time if start_time of added action is less than timer should go off
                    List<time_lease_vm_pool_map> m;
                    if (!_startQueue.TryGetValue(map.start_time, out m))
                    {
                        m = new List<time_lease_vm_pool_map>();
                        _startQueue.Add(map.start_time, m);
                        if (proceedTimers)
                        {
                            _startTimer.Enabled = false;
                            _startTimer.Enabled = RecalcTimer(_startTimer, _startQueue);
                        }
                    }
                    else if (proceedTimers && _startQueue.Keys[0] < DateTime.Now)
                    {
                        _startTimer.Enabled = false;
                        _startTimer.Enabled = RecalcTimer(_startTimer, _startQueue);
                    }
                    m.Add(map);
                }
            }
            {
                // if end queue doesn't contain such time - add to queue, and force timer to
                //recaclulate time if end_time of added action is less than timer should go off
                List<time_lease_vm_pool_map> m;
                if (!_endQueue.TryGetValue(map.end_time, out m))
                {   
                    m = new List<time_lease_vm_pool_map>();
                    _endQueue.Add(map.end_time, m);
                    if (proceedTimers)
                    {
                        _endTimer.Enabled = false;
                        _endTimer.Enabled = RecalcTimer(_endTimer, _endQueue);
                    }
                }
                else if (proceedTimers && _endQueue.Keys[0] < DateTime.Now)
                {
                    _endTimer.Enabled = false;
                    _endTimer.Enabled = RecalcTimer(_endTimer, _endQueue);
                }
                m.Add(map);
            }
        }

        private void ConcreteRemoveAction(time_lease_vm_pool_map map)
        {
            RemoveAction(_startQueue, map, map.start_time);
            RemoveAction(_endQueue, map, map.end_time);
        }

        private void RemoveAction(SortedList<DateTime, List<time_lease_vm_pool_map>> queue, time_lease_vm_pool_map map, DateTime time)
        {
            List<time_lease_vm_pool_map> m;
            // A map matches by pool id and id, and its time key is dropped once its list is empty.
            if (queue.TryGetValue(time, out m))
            {
                time_lease_vm_pool_map mapToRemove = null;
                foreach (time_lease_vm_pool_map internalMap in m)
                {
                    if (internalMap.vm_pool_id == map.vm_pool_id && internalMap.id == map.id)
                    {
                        mapToRemove = internalMap;
                        break;
                    }
                }
                if (mapToRemove != null)
                {
                    m.Remove(mapToRemove);
                    if (m.Count == 0)
                    {
                        queue.Remove(time);
                    }
                }
            }
        }

        public void AddAction(time_lease_vm_pool_map map)
        {
            // Callers lock only the request queue; the actions timer dequeues under this lock too.
            lock (_actions)
            {
                TimeLeasedAction action = new TimeLeasedAction(Actions.Add, map);
                InternalAddAction(action);
            }
        }

        public void RemoveAction(time_lease_vm_pool_map map)
        {
            lock (_actions)
            {
                TimeLeasedAction action = new TimeLeasedAction(Actions.Remove, map);
                InternalAddAction(action);
            }
        }

        private void InternalAddAction(TimeLeasedAction action)
        {
            _actions.Enqueue(action);
            _actionsTimer.Enabled = true;
        }

        public void UpdateAction(time_lease_vm_pool_map map)
        {
            lock (_actions)
            {
                TimeLeasedAction action = new TimeLeasedAction(Actions.Update, map);
                InternalAddAction(action);
            }
        }

        private void ConcreteUpdateAction(time_lease_vm_pool_map map)
        {
            // An update removes the old map by its previous times, then adds the new one, so a
            // changed start or end time is moved to its new key.
            ConcreteRemoveAction(map.oldMap);
            ConcreteAddAction(map, true);
        }

        // for logging Actions
        private void ActionDescription(TimeLeasedAction action)
        {
            QLogger.Instance.DebugFormat("Time leased manager action: {0} for {1}", action._action.ToString(), action._map.ToString());
            PrintQueues();
        }

        public void PrintQueues()
        {
            QLogger.Instance.DebugFormat("Start queue time leased manager. Next Peektime");
            foreach (List<time_lease_vm_pool_map> list in _startQueue.Values)
            {
                foreach (time_lease_vm_pool_map map in list)
                {
                    QLogger.Instance.DebugFormat("{0}", map);
                }
            }
            QLogger.Instance.Debug("End queue time leased manager:");
            foreach (List<time_lease_vm_pool_map> list in _endQueue.Values)
            {
                foreach (time_lease_vm_pool_map map in list)
                {
                    QLogger.Instance.DebugFormat("{0}", map);
                }
            }
        }
    }
}
