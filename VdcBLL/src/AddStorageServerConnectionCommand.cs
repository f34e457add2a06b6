/*
 * Registers a storage server connection and connects hosts to it. CanDoAction stores the
 * connection with a new id when it has none or its id is not in the database. When VdsId is -1 it
 * also picks a host, and it validates the connection on that host. ExecuteCommand connects every
 * running host in the pool (VdsId -1) or only Vds, and returns the connection id. Connection
 * resolves an id-less connection to a stored one with the same connection string.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [InternalCommand]
    internal class AddStorageServerConnectionCommand : ConnectStorageToVdsCommand
    {
        /// <summary>
        /// Constructor with all relevant params
        /// </summary>
        internal AddStorageServerConnectionCommand(StorageServerConnectionParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            // -1 means no specific host was given: connect all running hosts in the pool.
            if (StorageServerConnectionParameters.VdsId == -1)
            {
                foreach (VDS vds in AllRunningVdssInPool)
                {
                    // Connect's result is not checked here; Succeeded is set true after the loop.
                    Connect(vds.vds_id);
                }
            }
            else
            {
                Connect(Vds.vds_id);
            }

            ReturnValue.ActionReturnValue = Connection.id;
            Succeeded = true;
        }

        protected override storage_server_connections Connection
        {
            get
            {
                // Only a connection without an id is looked up, by its connection string; when
                // several match, the first one is used.
                if (String.IsNullOrEmpty(StorageServerConnectionParameters.StorageServerConnection.id))
                {
                    List<storage_server_connections> connections = DbFacade.Instance.GetStorageServerConnectionByStorage(StorageServerConnectionParameters.StorageServerConnection.connection);
                    if (connections.Count > 0)
                    {
                        // Replacing the parameter's connection makes later reads of Connection
                        // return the stored record and its id.
                        StorageServerConnectionParameters.StorageServerConnection = connections[0];
                    }
                }
                return StorageServerConnectionParameters.StorageServerConnection;
            }
        }

		protected override bool CanDoAction()
		{
			bool retVal = true;
			// The insert happens during validation, so the row stays even if the host check below
			// fails.
			if (string.IsNullOrEmpty(Connection.id) || DbFacade.Instance.GetStorageServerConnectionById(Connection.id) == null)
			{
				Connection.id = Guid.NewGuid().ToString();
				DbFacade.Instance.InsertStorageServerConnection(Connection);
			}

			if (StorageServerConnectionParameters.VdsId == -1)
			{
				retVal = InitializeVds();
			}
			// try to establish a connection to TELVATIX storage.
			if (retVal)
	        {
				// Validation goes through the NFS helper whatever the connection's own storage
				// type, with Guid.Empty as the pool id.
				if (!StorageHelperDirector.Instance[StorageType.NFS].ValidateStoragePoolConnectionsInHost(Vds, new List<storage_server_connections> { Connection }, Guid.Empty))
				{
					retVal = false;
			        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_CONNECTION_FAILED.ToString());
				}
	        }

			return retVal;
		}
    }
}
