/*
 * Removes a storage server connection from a host and writes the connection as it was read before
 * removal. The "details" set looks the connection up using the Connection string as its id. The
 * "object" set takes a piped CLIStorageServerConnection and reads StorageType from it. The record
 * is then read again by ConnectionId for output, rebuilt from the CLI object with Create, and sent
 * with HostId and DataCenterId to RemoveStorageServerConnection. Only NFS connections reach that
 * action.
 */
using System;
using System.Management.Automation;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcFrontend;

namespace CalvaRix
{
    [Cmdlet("Detach", "StorageServerConnection", DefaultParameterSetName = "details")]
    public class PSCmdlet_Detach_StorageServerConnection : PSStorage
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Connection")]
        public string Connection { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Type")]
        public StorageType StorageType { get; set; }
        [Parameter(Position = 2, Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Server Connection Object")]
        public CLIStorageServerConnection ServerConnectionObject { get; set; }
        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }
        
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Iqn")]
        public string Iqn { get; set; }

        protected override string getErrorType()
        {
            return "UnableToRemoveStorageServerConnection";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    {
                        // Connection is used as the connection id for the lookup. The found record
                        // replaces ServerConnectionObject, so the shared code below works from it.
                        VdcQueryReturnValue qRes = Frontend.RunQuery(VdcQueryType.GetStorageServerConnectionById, new StorageServerConnectionQueryParametersBase(Connection));

                        if (qRes != null && qRes.Succeeded && qRes.ReturnValue != null)
                        {
                            ServerConnectionObject = new CLIStorageServerConnection((storage_server_connections)qRes.ReturnValue);
                        }
                        else
                        {
                            // A missing or failed lookup is reported as
                            // ErrorCategory.ObjectNotFound, and the message echoes the id that was
                            // searched for.
                            ThrowError(String.Format("Can not find storage server connection with id {0}."
                                                    , Connection)
                                      , ErrorCategory.ObjectNotFound);
                        }
                        break;
                    }
                case "object":
                    // The piped object's type is copied into StorageType, which this set does not
                    // bind.
                    StorageType = ServerConnectionObject.Type;
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // This second lookup fetches the stored record so the output shows the connection as
            // the backend holds it. If the lookup fails, cliStor stays null.
            VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.GetStorageServerConnectionById, new StorageServerConnectionQueryParametersBase(ServerConnectionObject.ConnectionId));
            CLIStorageServerConnection cliStor = null;
            if (result != null && result.Succeeded)
            {
                cliStor = new CLIStorageServerConnection((storage_server_connections)result.ReturnValue);
            }
            // The action gets a record rebuilt from ServerConnectionObject, not the one just
            // fetched.
            storage_server_connections ssc = CLIStorageServerConnection.Create(ServerConnectionObject);

            StorageServerConnectionParametersBase ssc_params = new StorageServerConnectionParametersBase(ssc, HostId) { StoragePoolId = DataCenterId };

            // Any type other than NFS skips the action and writes nothing; for example, an ISCSI
            // connection produces no output.
            if (StorageType == StorageType.NFS)
            {
                VdcReturnValueBase ret = RunAction(VdcActionType.RemoveStorageServerConnection, ssc_params);
                // cliStor is written only when the action succeeds, and it can be null if the
                // second lookup failed.
                if (ret != null && ret.Succeeded)
                    WriteObject(cliStor);
            }
        }
    }
}
