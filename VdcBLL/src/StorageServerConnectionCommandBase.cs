/*
 * Base for commands acting on one storage server connection. The constructor copies the
 * parameters' VdsId onto the command. Connection returns the parameters' connection unless a
 * subclass overrides it, as AddStorageServerConnectionCommand does.
 */
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    internal abstract class StorageServerConnectionCommandBase : StorageHandlingCommandBase
    {
        /// <summary>
        /// Constructor with all relevent params
        /// </summary>
        internal StorageServerConnectionCommandBase(StorageServerConnectionParametersBase parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }

        protected StorageServerConnectionParametersBase StorageServerConnectionParameters => Parameters as StorageServerConnectionParametersBase;

        protected virtual storage_server_connections Connection => StorageServerConnectionParameters.StorageServerConnection;
    }
}
