/*
 * Waits until a host's database row can be read, then registers that host with the resource
 * manager. The read is retried every 1.5 seconds with no limit, so the command returns only once
 * the row appears. If the base class found a host manager, its lock is held for the whole wait.
 */
namespace VdsBroker
{
    using System.Transactions;
    using VdcCommon.VDSCommands;
    using VdcDAL;
    using VdcDAL.DbBroker;
    using VdcUtils;
    using System.Threading;

    /// <summary>
    /// The AddVdsVDSCommand class.
    /// </summary>
    internal class AddVdsVDSCommand : VdsIdVDSCommandBase
    {

        /// <summary>
        /// Initializes a new instance of the AddVdsVDSCommand class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        internal AddVdsVDSCommand(AddVdsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Executes the VDSCommand.
        /// </summary>
        protected override void ExecuteVdsIdCommand()
        {
            VDS newVds = null;
            QLogger.Instance.DebugFormat("ResourceManager::AddVds(int) - entered , starting logic to add vds {0}", VdsId);

            do
            {
                // RequiresNew keeps the lookup out of any ambient transaction. ReadUncommitted
                // lets it see a row whose inserting transaction has not yet committed.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew, new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted }))
                {
                    newVds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                    scope.Complete();
                }
                if (newVds == null)
                {
                    QLogger.Instance.DebugFormat("ResourceManager::AddVds(int) - failed to get vds by Id {0}, it wasnot yet added, going to sleep for 1.5 sec", VdsId);
                    // Pauses before polling again; there is no upper bound on attempts.
                    Thread.Sleep(1500);
                }
            }
            while (newVds == null);

            QLogger.Instance.DebugFormat("ResourceManager::AddVds(int) - vds {0} was added, will try to add it to the resource manager", VdsId);

            // add this vds to the resource manager
            ResourceManager.Instance.AddVds(newVds, false);
        }
    }
}
