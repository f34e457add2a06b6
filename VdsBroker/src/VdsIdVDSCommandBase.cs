/*
 * Base for commands aimed at one host id. The constructor looks up that host's manager once.
 * ExecuteVDSCommand then runs the subclass body under the manager's lock, so commands on the same
 * host run one at a time. When no manager was found, the body runs without a lock.
 */
using VdcCommon.VDSCommands;
using System.Threading;
using VdsBroker;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdsBroker
{
    internal abstract class VdsIdVDSCommandBase : VDSCommandBase
    {
        protected VdsManager _vdsManager;
        private VDS _vds;

        internal VdsIdVDSCommandBase(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {
            // Null when no manager is registered for the id; subclasses that need the manager
            // check it for null.
            _vdsManager = ResourceManager.Instance.GetVdsManager(parameters.VdsId);
        }

        protected abstract void ExecuteVdsIdCommand();

        protected int VdsId
        {
            get { return (Parameters as VdsIdVDSCommandParametersBase).VdsId; }
        }

        protected VDS Vds
        {
            get
            {
                // Loaded from the database on first use and cached for the command's lifetime, so
                // later reads don't see newer database changes.
                if (_vds == null)
                {
                    _vds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                }
                return _vds;
            }
        }

        protected override void ExecuteVDSCommand()
        {
            if (_vdsManager != null)
            {
                lock (_vdsManager.LockObj)
                {
                    ExecuteVdsIdCommand();
                }
            }
            else
            {
                ExecuteVdsIdCommand();
            }
        }

        protected void SaveVdsDynamicToDBThreaded(VDS vds, VM vm)
        {
            // Fire and forget: the caller doesn't wait, and a failure is only logged.
            ThreadPool.QueueUserWorkItem((a) =>
            {
                try
                {
                    _vdsManager.UpdateDynamicData(vds.DynamicData);
                }
                catch (System.Exception e)
                {
                    QLogger.Instance.ErrorFormat("ResourceManager::Failed save vds dynamic to DB. vm: {0} in vds = {1} : {2} error = {3}. command name: {4}.", vm.vm_name, vds.vds_id, vds.vds_name, e.Message, CommandName);
                }
            }

            );
        }
    }
}
