/*
 * Runs backend commands through a fixed lifecycle: validation (authorization, version
 * compatibility, then the subclass check), execution inside a transaction scope, and a later end
 * phase driven by the outcome of the async task group. CanDoActionOnly or ExecuteAction validate.
 * ExecuteAction then runs Execute, which takes a per-type object lock, calls the subclass
 * ExecuteCommand through ExecuteWithoutTransaction, and starts polling any async tasks once the
 * command has succeeded. EndAction later routes to EndSuccessfully or EndWithFailure. The class
 * enlists itself in the ambient transaction so that a rollback cancels the async tasks the command
 * recorded. All results collect in one lazily created return value, and every command type in the
 * process shares the static lock table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using System.Transactions;

namespace VdcBLL
{
    internal abstract partial class CommandBase: AuditLogableBase, IEnlistmentNotification
    {
        /// <summary>
        /// Process-wide lock registry shared by every command instance. The key is the concrete
        /// command class name and the value is the set of object ids that commands of that type
        /// currently hold. Commands of different types never block each other, even when they work
        /// on the same object id.
        /// </summary>
        protected static Dictionary<string, HashSet<Guid>> _objectLocksTable = new Dictionary<string, HashSet<Guid>>();

        private readonly VdcActionParametersBase _parameters;
        protected VdcActionParametersBase Parameters
        {
            get { return _parameters; }
        }


        /// <summary>
        /// Created on first access to ReturnValue through the overridable CreateReturnValue, so a
        /// subclass can supply a derived return type.
        /// </summary>
        private VdcReturnValueBase _returnValue;
        protected bool Succeeded { get { return ReturnValue.Succeeded; } set { ReturnValue.Succeeded = value; } }

        internal bool CommandShouldBeLogged
        {
            get { return Parameters.ShouldBeLogged; }
            set { Parameters.ShouldBeLogged = value; }
        }

        protected object ActionReturnValue { get { return ReturnValue.ActionReturnValue;} set{ReturnValue.ActionReturnValue= value;} }

        public VdcReturnValueBase ReturnValue
        {
            get
            {
                if (_returnValue == null)
                {
                    _returnValue = CreateReturnValue();
                }
                return _returnValue;
            }

        }

        /// <summary>
        /// Derives the enum value from the class name by cutting its last seven characters, the
        /// length of "Command". For example, a class named AddVmCommand parses "AddVm". A name that
        /// does not parse, or one shorter than seven characters (Substring throws), yields Unknown.
        /// </summary>
        protected VdcActionType ActionType
        {
            get
            {
                try
                {
                    string commandName = this.GetType().Name;
                    commandName = commandName.Substring(0, commandName.Length - "Command".Length);
                    return (VdcActionType)Enum.Parse(typeof(VdcActionType), commandName);
                }
                catch 
                {
                    return VdcActionType.Unknown;
                }
            }
        }



        private IBackendCallBack _backendCallBack;

        /// <summary>
        /// Set to EXECUTE by ExecuteAction, and to END_SUCCESS or END_FAILURE by EndAction
        /// according to the task group result.
        /// </summary>
        private CommandActionState _actionState;
        protected CommandActionState ActionState
        {
            get { return _actionState; }
        }

        protected virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _description = string.Empty;
        protected CommandBase() { }

        /// <summary>
        /// A non-empty session id loads the user stored under "VdcUser" in the session container.
        /// When there is none but a WCF call is in progress, the WCF session id is copied into the
        /// parameters, and CurrentUser is not set in that case.
        /// </summary>
        protected CommandBase(VdcActionParametersBase parameters)
            : this()
        {
            _parameters = parameters;

            if (!string.IsNullOrEmpty(_parameters.SessionId))
            {
                CurrentUser = SessionContainer.Instance.GetData(_parameters.SessionId, "VdcUser") as IVdcUser;
            }
            else if (OperationContext.Current != null)
            {
                _parameters.SessionId = OperationContext.Current.SessionId;
            }
        }

        /// <summary>
        /// Validates without executing. The WCF callback channel is captured here so that
        /// ProcessExceptionToClient can report faults of multiple-action calls back to the caller.
        /// </summary>
        internal VdcReturnValueBase CanDoActionOnly()
        {
            if (OperationContext.Current != null)
            {
                _backendCallBack = OperationContext.Current.GetCallbackChannel<IBackendCallBack>();
            }

            ReturnValue.CanDoAction = InternalCanDoAction();

            // Description defaults to an empty string, so the return value keeps its own
            // description only when a subclass returns null.
            ReturnValue.Description = Description ?? ReturnValue.Description;
            return _returnValue;
        }

        internal VdcReturnValueBase ExecuteAction()
        {
            _actionState = CommandActionState.EXECUTE;

            ReturnValue.Description = Description ?? ReturnValue.Description;

            // The || short-circuits, so a command already validated through CanDoActionOnly does
            // not run the checks a second time.
            if (ReturnValue.CanDoAction || InternalCanDoAction())
            {
                ReturnValue.CanDoAction = true;
                ReturnValue.IsSyncronious = true;
                Execute();
            }
            else
            {
                ReturnValue.CanDoAction = false;
            }
            return ReturnValue;
        }

        /// <summary>
        /// Finishes a command after its async task group completes. Parameters.TaskGroupSuccess
        /// selects the success or the failure path.
        /// </summary>
        internal VdcReturnValueBase EndAction()
        {
            const string endCommMsg = "EndAction: Transaction was aborted in {0}";
            try
            {
                SetActionState();

                // In the transactive path the scope is completed only when End reports Succeeded.
                // Otherwise disposing the scope rolls back the work of the end phase.
                if (Transactive)
                {
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption,
                                                                         new TransactionOptions
                                                                         {
                                                                             IsolationLevel =
                                                                                 TransactionIsolationLevel
                                                                         }))
                    {
                        if (End())
                        {
                            scope.Complete();
                        }
                    }
                }
                else
                {
                    // A Suppress scope detaches the end phase from any ambient transaction, so its
                    // database work commits on its own.
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
                    {
                        End();
                        scope.Complete();
                    }

                }
            }
            catch (TransactionAbortedException)
            {
                // An aborted transaction is logged at info level and swallowed, and the caller
                // still receives ReturnValue.
                QLogger.Instance.InfoFormat(endCommMsg, this.GetType().Name);
            }
            finally
            {
                // Runs in finally, so the audit log is written whether End returned normally or
                // the transaction aborted.
                if (CommandShouldBeLogged)
                {
                    LogCommand();
                }
            }
            return ReturnValue;
        }

        private void SetActionState()
        {
            _actionState = Parameters.TaskGroupSuccess ? CommandActionState.END_SUCCESS : CommandActionState.END_FAILURE;
        }

        /// <summary>
        /// Returns Succeeded as it stands after the chosen end hook, and EndAction uses that value
        /// to decide whether to complete the transaction.
        /// </summary>
        protected bool End()
        {
            if (Parameters.TaskGroupSuccess)
                InternalEndSuccessfully();
            else
                InternalEndWithFailure();

            return Succeeded;
        }

        private void InternalEndSuccessfully()
        {

            QLogger.Instance.InfoFormat("Ending command successfully: {0}", GetType().Name);
            EndSuccessfully();

        }

        protected virtual void EndSuccessfully()
        {
            Succeeded = true;

        }

        private void InternalEndWithFailure()
        {
            QLogger.Instance.InfoFormat("Ending command with failure: {0}", GetType().Name);
            EndWithFailure();
        }

        protected virtual void EndWithFailure()
        {
            Succeeded = true;

        }

        /// <summary>
        /// Runs the checks in order: authorization, then version compatibility, then the subclass
        /// CanDoAction. The &amp;&amp; stops at the first failure, so later checks and their
        /// messages are skipped. The Suppress scope keeps the validation reads out of any ambient
        /// transaction. Any exception, including a malformed version string, becomes false plus
        /// USER_FAILED_TO_RUN_COMMAND.
        /// </summary>
        private bool InternalCanDoAction()
        {
            bool retval;
            try
            {
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
                {
                    retval = IsUserAutorizedToRunAction() && IsBackwardsCompatible() &&
                             CanDoAction();
                    // Joins all messages for the debug log, for example "A, B" for two messages.
                    // Aggregate needs at least one element, which the Count check guarantees.
                    if (!retval && ReturnValue.CanDoActionMessages.Count > 0)
                    {
                        // we want to print the full list of reasons this action cannot be executed to the log, NOT to the client!
                        string fullReason = ReturnValue.CanDoActionMessages.Aggregate((r, a) => r + ", " + a);
                        QLogger.Instance.DebugFormat("CanDoAction of action {0} failed. Reasons:{1}", this.ActionType, fullReason);
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Error during CanDoActionFailure. Exception {0}", ex);
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_FAILED_TO_RUN_COMMAND.ToString());
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Looks up the minimal versions mapped to this action type. With no mapping the action is
        /// allowed. A cluster whose compatibility version is below cluster_minimal_version fails
        /// the check. The storage pool is compared only when its minimum is not the "*" wildcard;
        /// for example, a pool at 2.1 against a minimum of "2.2" fails and adds
        /// VDSM_DOES_NOT_SUPPORT_FUNCTION.
        /// </summary>
        protected bool IsBackwardsCompatible()
        {
            var result = true;

            var actionMapping = DbFacade.Instance.Getaction_version_mapByaction_type(ActionType); 
            if (actionMapping != null)
            {
                if ((this.VdsGroup != null && (this.VdsGroup.compatibility_version < new Version(actionMapping.cluster_minimal_version))) 
                    || ((actionMapping.storage_pool_minimal_version != "*") && StoragePool != null && StoragePool.compatibility_version < new Version(actionMapping.storage_pool_minimal_version)))
                {
                    result = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDSM_DOES_NOT_SUPPORT_FUNCTION.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Grants authorization on exactly these paths. With multilevel administration on and a
        /// known user, the action is granted when it is not a manageable type, when the user has an
        /// untagged mapping for it, or through the tag check. With no user, the action is granted
        /// when there is no session id, or when the command is a login or password-change command.
        /// Every other combination returns false.
        /// </summary>
        protected bool IsUserAutorizedToRunAction()
        {
            bool isAutorized = false;
            if (VdcUtils.Config.GetValue<bool>(ConfigValues.IsMultilevelAdministrationOn) && CurrentUser != null)
            {
                if (ManageableTypes.IsTypeManageble(this.ActionType))
                {
                    List<user_action_map> maps = DbFacade.Instance.GetActionsByUserId(CurrentUser.UserId);
                    // Mappings with no tag grant the action for every object. Tagged mappings are
                    // checked per object in IsUserAuthorizedToRunActionForObject.
                    var relevantMaps = maps.Where(n => n.tagId == null && n.actionId == (int)ActionType);
                    if (relevantMaps.Count() == 0)
                    {
                        // user isnt interested in this conceret action
                        isAutorized = IsUserAuthorizedToRunActionForObject(maps);
                        if (!isAutorized)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_NOT_AUTHORIZED_TO_PERFORM_ACTION.ToString());
                        }
                    }
                    else
                    {
                        isAutorized = true;
                    }
                }
                else
                {
                    // the action doesnt support authentication
                    isAutorized = true;
                }
            }
            else if (CurrentUser == null)
            {
                // if there is a totally anonymous call we will allowing it
                if (string.IsNullOrEmpty(Parameters.SessionId) || (this is LoginBaseCommand || this is ChangeUserPasswordCommand))
                {
                    isAutorized = true;
                }
            }
            return isAutorized;
        }

        /// <summary>
        /// Collects the tag ids under which the user may run this action, then expands each tag on
        /// the target object into itself plus its child tags. For example, a user granted the
        /// action on tag 5 is authorized for an object tagged 3 when 5 is a child of 3. With no
        /// tagged mappings, or no tags on the object, the result is false.
        /// </summary>
        private bool IsUserAuthorizedToRunActionForObject(List<user_action_map> maps)
        {
            bool retval = false;
            var filteredMaps = maps.Where(d => d.tagId != null && d.actionId == (int)ActionType).ToList();
            var assignedTags = filteredMaps.Select(a => (int)a.tagId);

            if (filteredMaps.Count() > 0)
            {
                List<tags> tagsAssignedToObject = GetTagsAttachedToObject();

                foreach (var tag in tagsAssignedToObject)
                {
                    if (TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(tag.tag_id)
                                    .Intersect(assignedTags).Count() > 0)
                    {
                        retval = true;
                        break;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns an empty list by default, so tag-based authorization never succeeds unless a
        /// subclass returns the object's tags.
        /// </summary>
        protected virtual List<tags> GetTagsAttachedToObject()
        {
            return new List<tags>();
        }

        protected virtual bool CanDoAction()
        {
            return true;
        }

        protected virtual VdcReturnValueBase CreateReturnValue()
        {
            return new VdcReturnValueBase();
        }

        public virtual TransactionScopeOption TransactionType
        {
            get { return TransactionScopeOption.Required; }
        }

        /// <summary>
        /// One hour and one minute.
        /// </summary>
        public virtual TimeSpan TransactionTimeout
        {
            get { return new TimeSpan(1, 1, 0); }
        }

        /// <summary>
        /// Runs the subclass body and returns Succeeded only when no exception escaped. Each caught
        /// exception type maps to a fault code that ProcessExceptionToClient delivers, and a false
        /// result leaves the enclosing scope uncompleted.
        /// </summary>
        private bool ExecuteWithoutTransaction()
        {
            bool retVal = false;
            try
            {
                QLogger.Instance.InfoFormat("Running command: {0}", GetType().Name);
                ExecuteCommand();
                retVal = Succeeded;
            }
            catch (RepositoryException ex)
            {
                QLogger.Instance.Error(string.Format("Command {0} throw Database exception", GetType().Name), ex);
                ProcessExceptionToClient(new VdcFault(ex, VdcBllErrors.VdcBLLException));
            }
            catch (LicenseManager.LicenseException ex)
            {
                QLogger.Instance.Error(string.Format("Command {0} throw License exception", GetType().Name), ex);
                ProcessExceptionToClient(new VdcFault(ex, VdcBllErrors.ManagementNetworkOperationFailedException));
            }
            catch (VdcBLLException ex)
            {
                QLogger.Instance.Error(string.Format("Command {0} throw Vdc Bll exception", GetType().Name), ex);
                ProcessExceptionToClient(new VdcFault(ex, ex.VdsError.Code));
            }
            catch (Exception ex)
            {
                ProcessExceptionToClient(new VdcFault(ex, VdcBllErrors.DefaultVdcBLLException));
                QLogger.Instance.Error(string.Format("Command {0} throw exception", GetType().Name), ex);
            }
            return retVal;
        }

        protected virtual TransactionScopeOption TransactionScopeOption
        {
            get
            {
                return Parameters.TransactionScopeOption;
            }
        }

        protected virtual IsolationLevel TransactionIsolationLevel
        {
            get { return IsolationLevel.ReadUncommitted; }
        }

        /// <summary>
        /// In the transactive path the command enlists itself as a volatile participant, so a
        /// rollback reaches Rollback and cancels the recorded tasks. The body runs only when the
        /// object lock is acquired. If the lock is held, nothing runs, the scope is not completed
        /// and the transaction rolls back.
        /// </summary>
        private void Execute()
        {
            const string execCommMsg = "Transaction was aborted in {0}";
            bool lockAquired = false;
            try
            {
                if (Transactive)
                {
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption,
                                                                         new TransactionOptions
                                                                         {
                                                                             IsolationLevel =
                                                                                 TransactionIsolationLevel
                                                                         }))
                    {
                        if (Transaction.Current != null)
                        {
                            Transaction.Current.EnlistVolatile(
                                this, EnlistmentOptions.None);
                        }
                        // lockAquired is assigned inside the condition so that finally releases
                        // only a lock this call actually took.
                        if ((lockAquired = AquireLock()) && ExecuteWithoutTransaction())
                        {
                            scope.Complete();
                        }
                    }
                }
                else
                {
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress,
                                                                         new TransactionOptions
                                                                             {
                                                                                 IsolationLevel =
                                                                                     IsolationLevel.
                                                                                         ReadUncommitted
                                                                             }))
                    {
                        ExecuteWithoutTransaction();
                        scope.Complete();
                    }

                }
            }
            catch (TransactionAbortedException)
            {
                QLogger.Instance.InfoFormat(execCommMsg, this.GetType().Name);
            }
            finally
            {
                // Cleanup order: release the lock, write the audit log, then, only on success,
                // attach the parameters to the created tasks and start polling them.
                if (lockAquired)
                {
                    FreeLock();
                }
                if (CommandShouldBeLogged)
                {
                    LogCommand();
                }
                if (Succeeded)
                {
                    UpdateTasksWithActionParameters();
                    StartPollingAsyncTasks();
                }
            }
        }

        /// <summary>
        /// InternalCommandAttribute is looked up without inheritance, so only the concrete class
        /// itself can opt out of audit logging.
        /// </summary>
        private void LogCommand()
        {

            Type t = this.GetType();
            object[] attributes = t.GetCustomAttributes(typeof(InternalCommandAttribute), false);
            if (attributes.Length == 0)
            {
                    log();
            }
        }

        /// <summary>
        /// NonTransactiveCommandAttribute is looked up with inheritance, so marking a base command
        /// makes all of its subclasses run under a Suppress scope.
        /// </summary>
        private bool Transactive
        {
            get
            {
                object[] attributes = this.GetType().GetCustomAttributes(typeof(NonTransactiveCommandAttribute), true);
                return attributes.Length == 0;
            }
        }

        /// <summary>
        /// Truncates the current time to the whole minute by formatting with ":00" seconds and
        /// parsing the result back. For example, 14:37:52.3 becomes 14:37:00.
        /// </summary>
        protected static DateTime Now
        {
            get { return DateTime.Parse(DateTime.Now.ToString("MMM dd,yyyy HH:mm:00")); }
        }


        /// <summary>
        /// Multiple-action calls report the fault through the WCF callback captured in
        /// CanDoActionOnly, and any error in that call is only logged. Single actions store the
        /// fault on the return value instead.
        /// </summary>
        private void ProcessExceptionToClient(VdcFault fault)
        {
            fault.SessionID = Parameters.SessionId;
            if (Parameters.MultipleAction)
            {
                if (_backendCallBack != null)
                {
                    try
                    {
                        _backendCallBack.BackendException(ActionType, fault);
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.ErrorFormat("{0}", ex);

                    }
                }
            }
            else
            {
                _returnValue.Fault = fault;
            }
        }

        protected abstract void ExecuteCommand();

        /// <summary>
        /// Creates the async task of a host operation (CreateTask calls it); the commands that start
        /// tasks override it. A command that starts none creates no task.
        /// </summary>
        protected virtual Guid ConcreteCreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            return Guid.Empty;
        }


        /// <summary>
        /// The Suppress scope creates the task outside the command's transaction. A failure is
        /// logged and yields Guid.Empty instead of throwing.
        /// </summary>
        protected Guid CreateTask(AsyncTaskCreationInfo asyncTaskCreationInfo, VdcActionType parentCommand)
        {
            Guid taskId = Guid.Empty;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                try
                {
                    taskId = ConcreteCreateTask(asyncTaskCreationInfo, parentCommand);
                }
                catch (Exception ex)
                {
                    QLogger.Instance.ErrorFormat("Error during CreateTask for command: {0}. Exception {1}",
                              GetType().Name, ex);
                }
                scope.Complete();
            }
            return taskId;
        }

        protected void UpdateTasksWithActionParameters()
        {
            foreach (Guid taskId in ReturnValue.TaskIdList)
            {
                    AsyncTaskManager.Instance.UpdateTaskWithActionParameters(taskId, Parameters);
            }
        }

        private void StartPollingAsyncTasks()
        {
            foreach (Guid taskId in ReturnValue.TaskIdList)
            {
                    AsyncTaskManager.Instance.StartPollingTask(taskId);
            }
        }

        /// <summary>
        /// A top-level command, one whose ParentCommand is Unknown, records into TaskIdList. A
        /// child command records into InternalTaskIdList.
        /// </summary>
        protected List<Guid> TaskIdList
        {
            get
            {
                if (Parameters.ParentCommand == VdcActionType.Unknown)
                    return ReturnValue.TaskIdList;
                else
                    return ReturnValue.InternalTaskIdList;
            }
        }

        /// <summary>
        /// Reads the property named by LockIdNameAttribute on the concrete class. That property
        /// must hold a Guid, or the unboxing cast throws. Guid.Empty, returned when the attribute
        /// or property is absent, means the command takes no object lock.
        /// </summary>
        protected Guid ObjectLockingId
        {
            get
            {
                Guid objId = Guid.Empty; 
                Type t = this.GetType();

                object[] attributes = t.GetCustomAttributes(typeof(LockIdNameAttribute), false);
                if (attributes.Length > 0)
                {
                    PropertyInfo info = t.GetProperty((attributes[0] as LockIdNameAttribute).FieldName);

                    if (info != null)
                    {
                        objId = (Guid)info.GetValue(this, null);
                    }
                }
                return objId;
            }
        }


        /// <summary>
        /// Part of IEnlistmentNotification: Prepare votes prepared, while Commit and InDoubt only
        /// acknowledge the notification.
        /// </summary>
        public virtual void Commit(Enlistment enlistment)
        {
            enlistment.Done();
        }

        public virtual void InDoubt(Enlistment enlistment)
        {
            enlistment.Done();
        }

        public virtual void Prepare(PreparingEnlistment preparingEnlistment)
        {
            preparingEnlistment.Prepared();
        }

        /// <summary>
        /// Cancels every task in ReturnValue.TaskIdList when the transaction rolls back. Failures
        /// are logged, and Done is always called so the transaction manager is not left waiting.
        /// </summary>
        public virtual void Rollback(Enlistment enlistment)
        {
            try
            {
                QLogger.Instance.ErrorFormat("Command {0} Rollbacked", GetType().Name);

                foreach (var taskId in ReturnValue.TaskIdList)
                {
                    AsyncTaskManager.Instance.CancelTask(taskId);
                }
            }
            catch
            {
                QLogger.Instance.ErrorFormat("failed to rollback transaction for {0}", GetType().Name);
            }
            enlistment.Done();
        }

        /// <summary>
        /// Polls each task in Parameters.TaskIds separately through a one-element list, so
        /// taskStatus[0] belongs to the current task. Each task that ended successfully is cleared
        /// on the storage pool's SPM.
        /// </summary>
        protected virtual void RevertTasks()
        {
            if (Parameters.TaskIds != null)
            {
                var listUUID = new List<Guid>();
                foreach (var taskId in Parameters.TaskIds)
                {
                    listUUID.Add(taskId);

                    var taskStatus = AsyncTaskManager.Instance.PollTasks(listUUID);

                    if (taskStatus[0].TaskEndedSuccessfully)
                    {
                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SPMClearTask, new SPMTaskGuidBaseVDSCommandParameters(StoragePool.id, taskId) { CompatibilityVersion = StoragePool.compatibility_version.ToString() });
                    }

                    listUUID.Clear();
                }
            }
        }


        /// <summary>
        /// Two-level locking: the table lock guards only the lookup or creation of the per-type
        /// set, and the set's own lock makes the contains-then-add test atomic. For example, a
        /// second command of the same type with the same object id gets false while the first still
        /// holds the lock.
        /// </summary>
        private bool AquireLock()
        {
            Guid objId = ObjectLockingId;
            bool retVal = true;
            if (objId != Guid.Empty)
            {
                string commandName = GetType().Name;

                HashSet<Guid> objectLocks;
                lock (_objectLocksTable)
                {
                    if (!_objectLocksTable.ContainsKey(commandName))
                    {
                        _objectLocksTable[commandName] = new HashSet<Guid>();
                    }
                    objectLocks = _objectLocksTable[commandName];
                }

                lock (objectLocks)
                {
                    if (!objectLocks.Contains(objId))
                    {
                        QLogger.Instance.DebugFormat("LogAquired to object {0}", objId);
                        objectLocks.Add(objId);
                    }
                    else
                    {
                        QLogger.Instance.DebugFormat("Failed to Aquire Lock to object {0}", objId);
                        retVal = false;
                    }
                }
            }
            return retVal;

        }

        /// <summary>
        /// Removes the object id from this command type's set. Removing an id that is not present
        /// has no effect, and the method always returns true.
        /// </summary>
        private bool FreeLock()
        {
            Guid objId = ObjectLockingId;
            bool retVal = true;
            if (objId != Guid.Empty)
            {
                string commandName = GetType().Name;
                if (_objectLocksTable.ContainsKey(commandName))
                {
                    lock (_objectLocksTable[commandName])
                    {
                        QLogger.Instance.InfoFormat("Lock freed to object {0}", objId);
                        _objectLocksTable[commandName].Remove(objId);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Meant for a subclass's CanDoAction: it reports whether another command of the same type
        /// holds this object and adds OBJECT_LOCKED to the messages when it does. It does not take
        /// the lock.
        /// </summary>
        protected bool IsObjecteLocked()
        {
            bool retVal = false;
            Guid objId = ObjectLockingId;
            string commandName = GetType().Name;

            if (objId != Guid.Empty && _objectLocksTable.ContainsKey(commandName))
            {
                lock (_objectLocksTable[commandName])
                {
                    retVal = _objectLocksTable[commandName].Contains(objId);

                    if (retVal)
                    {
                        QLogger.Instance.DebugFormat("Object {0} locked", objId);
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.OBJECT_LOCKED.ToString());
                    }
                }
            }
            return retVal;
        }
    }
}
