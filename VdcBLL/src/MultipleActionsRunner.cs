/*
 * Runs one action type over a list of parameter sets in two phases. First, each set becomes a
 * command, every command is validated with CanDoActionOnly, and the validation results are
 * returned to the caller. Then the commands that passed are executed in list order on a
 * thread-pool thread. When there is more than one command, validation runs on pool threads in
 * batches of ten, and each batch is awaited before the next starts. Subclasses can sort the
 * commands by storage domain type just before execution. The attach runner instead hands the whole
 * request to AddStoragePoolWithStorages when the pool is uninitialized.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class StorageDomainsByTypeComparer : Comparer<CommandBase>
    {
        public override int Compare(CommandBase x, CommandBase y)
        {
            // Orders commands by the numeric value of the storage domain type, ascending. For
            // example, types 1 and 0 compare as 1 - 0 = 1, so the type-0 command sorts first.
            return (int)x.StorageDomain.storage_domain_type - (int)y.StorageDomain.storage_domain_type;
        }
    }

    internal class MultipleActionsRunner
    {
        #region Private Fields

        private readonly VdcActionType _actionType;
        private readonly List<VdcActionParametersBase> _parameters;
        /// <summary>
        /// Execute fills this list from the parameter list in the same order; validation reads it,
        /// and RunCommands reads it later.
        /// </summary>
        private readonly List<CommandBase> _commands = new List<CommandBase>();

        #endregion Private Fields

        #region Constructors

        internal MultipleActionsRunner(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            _actionType = actionType;
            _parameters = parameters;
        }

        #endregion Constructors

        #region Fields

        protected List<VdcActionParametersBase> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        protected List<CommandBase> Commands
        {
            get
            {
                return _commands;
            }
        }

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns validation results only, because execution starts after this method returns. If
        /// building or validating throws, the exception is logged, the results gathered so far are
        /// returned, and no execution is queued.
        /// </summary>
        internal virtual List<VdcReturnValueBase> Execute()
        {
            List<VdcReturnValueBase> returnValues = new List<VdcReturnValueBase>();
            try
            {
                foreach (VdcActionParametersBase parameters in Parameters)
                {
                    // Marking that the multiple action is being executed.
                    parameters.ForceSynconized = true;
                    parameters.MultipleAction = true;

                    CommandBase aCommand = CommandsFactory.CreateCommand(_actionType, parameters);                    
                    Commands.Add(aCommand);
                }

                // A single command is validated on the calling thread. With no parameter sets, the
                // other branch runs no batches, an empty list is returned, and RunCommands finds
                // nothing to run.
                if (Commands.Count == 1)
                {
                    returnValues.Add(Commands[0].CanDoActionOnly());
                }
                else
                {
                    // Results are added as each validation finishes, so their order need not match
                    // the order of Commands.
                    CheckCanDoActionsAsyncroniousely(returnValues);
                }
                // Execution is queued only after every CanDoActionOnly call started above has
                // returned or thrown.
                ThreadPool.QueueUserWorkItem(RunCommands);
            }
            catch (Exception exc)
            {
                QLogger.Instance.Info(exc);
            }

            return returnValues;
        }

        private void CheckCanDoActionsAsyncroniousely(List<VdcReturnValueBase> returnValues)
        {
            // Example: 23 commands give batches at idx 0, 10 and 20. The last batch size is
            // Math.Min(10, 23 - 20) = 3.
            for (int idx = 0; idx < Commands.Count(); idx = idx + 10)
            {
                // Setting sub group to 10 elements every iteration.
                int subGroup = Math.Min(10, Commands.Count() - idx);

                // Initialiing subGroup new WaitHandle tasks.
                AutoResetEvent[] subGroupEvents = new AutoResetEvent[subGroup];
                for (int i = 0; i < subGroup; i++)
                {
                    subGroupEvents[i] = new AutoResetEvent(false);
                }

                for (int i = idx; i < idx + subGroup; i++)
                {
                    int currentCanDoActionId = i;
                    // The command index runs over the whole list, while the event index is
                    // relative to the batch and runs from 0 to subGroup - 1.
                    int currentEventId = i - idx;
                    RunCanDoActionAsyncroniousely(returnValues, currentCanDoActionId, subGroupEvents,
                                                  currentEventId);
                }
                
                // Wait for the events of the current sub group.
                WaitHandle.WaitAll(subGroupEvents);
            }
        }

        /// <summary>
        /// Queues CanDoActionOnly for one command on the thread pool. The event is set in finally,
        /// so a validation that throws still releases the batch wait, but it adds no result for
        /// that command.
        /// </summary>
        private void RunCanDoActionAsyncroniousely(List<VdcReturnValueBase> returnValues, int currentCanDoActionId, AutoResetEvent[] events, int currentEventId)
        {
            ThreadPool.QueueUserWorkItem(
                delegate
                    {
                        try
                        {
                            QLogger.Instance.DebugFormat("Start time: {0}", DateTime.Now);
                            QLogger.Instance.DebugFormat("Run CanDoAction {0}", currentCanDoActionId);
                            VdcReturnValueBase value = Commands[currentCanDoActionId].CanDoActionOnly();

                            // Several pool threads add to the shared list at once, and List<T> is
                            // not thread-safe, so the adds are serialized by locking the list
                            // itself.
                            lock (returnValues)
                            {
                                returnValues.Add(value);
                            }
                        }
                        catch (Exception exc)
                        {
                            QLogger.Instance.Info(exc);
                        }
                        finally
                        {
                            events[currentEventId].Set();
                            QLogger.Instance.DebugFormat("End time: {0}, handle {1} set", DateTime.Now, currentEventId);
                        }
                    }, events[currentEventId]);
        }

        /// <summary>
        /// Runs on a pool thread and executes the commands one after another in list order. Only
        /// commands whose ReturnValue.CanDoAction is true are executed.
        /// </summary>
        protected virtual void RunCommands(object stateInfo)
        {
            foreach(CommandBase command in Commands)
            {
                if (command.ReturnValue.CanDoAction)
                {
                    command.ExecuteAction();
                }
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Lets subclasses reorder Commands just before execution; the validation order in Execute is
    /// unaffected.
    /// </summary>
    internal abstract class SortedMultipleActionsRunnerBase : MultipleActionsRunner
    {
        public SortedMultipleActionsRunnerBase(VdcActionType actionType, List<VdcActionParametersBase> parameters)
            : base(actionType, parameters)
        {
        }

        protected abstract void SortCommands();

        protected override void RunCommands(object stateInfo)
        {
            // Sorting happens on the execution thread, after Execute has waited for all
            // validations.
            SortCommands();
            base.RunCommands(stateInfo);
        }
    }

    internal class DeactivateStorageDomainsMultipleActionRunner : SortedMultipleActionsRunnerBase
    {
        public DeactivateStorageDomainsMultipleActionRunner(VdcActionType actionType, List<VdcActionParametersBase> parameters) : base(actionType, parameters)
        {
        }

        protected override void SortCommands()
        {
            Commands.Sort(new StorageDomainsByTypeComparer());
            // An ascending sort followed by a reverse gives descending storage domain type, the
            // opposite of the attach order.
            Commands.Reverse();
        }
    }

    internal class AttachStorageDomainsMultipleActionRunner : SortedMultipleActionsRunnerBase
    {
        public AttachStorageDomainsMultipleActionRunner(VdcActionType actionType, List<VdcActionParametersBase> parameters) : base(actionType, parameters)
        {
        }

        /// <summary>
        /// An empty parameter list goes straight to the base runner, which returns an empty result.
        /// </summary>
        internal override List<VdcReturnValueBase> Execute()
        {
            if (Parameters.Count > 0)
            {
                // The pool is read from the first parameter set only, so every set is expected to
                // be a StorageDomainPoolParametersBase for the same pool.
                storage_pool storagePool = DbFacade.Instance.GetStoragePoolById(((StorageDomainPoolParametersBase) Parameters[0]).StoragePoolId);
                if (storagePool.status == StoragePoolStatus.Uninitialized)
                {
                    // When executing multiple actions the first one has to be waited for in order to 
                    // assure proper initializing of multiple connections to the same storage server.
                    // Connecting to a storage server takes time, and if we do it concurrently it might
                    // lead to unexpected error from the backend.
                    List<Guid> storageDomainIds = new List<Guid>();
                    foreach (StorageDomainPoolParametersBase parameter in Parameters)
                    {
                        storageDomainIds.Add(parameter.StorageDomainId);
                    }

                    List<VdcActionParametersBase> parameters = new List<VdcActionParametersBase>();
                    parameters.Add(new StoragePoolWithStoragesParameter(storagePool, storageDomainIds));

                    // The batch becomes a single AddStoragePoolWithStorages action that carries
                    // every domain id, so no per-domain attach commands are created.
                    return Backend.Instance.RunMultipleActions(VdcActionType.AddStoragePoolWithStorages, parameters);
                }
                else
                {
                    return base.Execute();                
                }
            }
            else
            {
                return base.Execute();
            }
        }

        protected override void SortCommands()
        {
            // Sorts by ascending storage domain type, so lower type values are attached first.
            Commands.Sort(new StorageDomainsByTypeComparer());
        }
    }
}
