/*
 * Disconnects one host from the storage servers of its pool, using the same three lists that the
 * connect command builds. Here the lists are built inside ExecuteCommand, and CanDoAction only
 * checks the pool, its status and the host.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This command Disconnects all the storage servers of a storage pool.
    /// </summary>
    [InternalCommand]
    internal class DisconnectHostFromStoragePoolServersCommand : ConnectHostToStoragePooServerCommandBase
    {
        internal DisconnectHostFromStoragePoolServersCommand(StoragePoolParametersBase parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }


        protected override void ExecuteCommand()
        {
            // Must run first, because no other step of this command fills the lists.
            InitConnectionList();
            // The pool-type disconnect is sent whatever the size of the list. Each later
            // assignment replaces Succeeded, so the reported result is that of the last disconnect
            // sent.
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(
                                       VDSCommandType.DisconnectStorageServer,
                                       new ConnectStorageServerVDSCommandParameters(Vds.vds_id, StoragePool.id, StoragePool.storage_pool_type, Connections)).Succeeded;
            // The null check covers a pool with no ISO domain, where InitConnectionList leaves
            // IsoConnections null.
            if (IsoConnections != null && IsoConnections.Count > 0)
            {
                Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(
                                       VDSCommandType.DisconnectStorageServer,
                                       new ConnectStorageServerVDSCommandParameters(Vds.vds_id, StoragePool.id, IsoType, IsoConnections)).Succeeded;
            }

            if (ExportConnections != null && ExportConnections.Count > 0)
            {
                Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(
                                            VDSCommandType.DisconnectStorageServer,
                                            new ConnectStorageServerVDSCommandParameters(Vds.vds_id, StoragePool.id, ExportType, ExportConnections)).Succeeded;
            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = 
                CheckStoragePool() && CheckStoragePoolStatusNotEqual(StoragePoolStatus.Uninitialized) && InitializeVds();
            return returnValue;
        }
    }
}
