/*
 * Connects a piped storage server connection to a host and passes the same connection object on
 * when that succeeds. QProcessRecord converts the CLI object into a backend record with
 * CLIStorageServerConnection.Create and hands it, with HostId, to the base class's
 * ConnectStorageToHost.
 */
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet("Connect","StorageToHost",DefaultParameterSetName="details")]
    public class PSCmdlet_Connect_Storage_To_Host : PSStorage
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Connection")]
        public CLIStorageServerConnection StorageServerConnectionObject { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }


        protected override string getErrorType()
        {
            return "UnableToConnectStorageToHost";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    {
                        VdcReturnValueBase ret = ConnectStorageToHost(HostId, CLIStorageServerConnection.Create(StorageServerConnectionObject));
                        // A null result or a failed action writes nothing, so downstream commands
                        // receive only connections that were connected.
                        if (ret != null && ret.Succeeded)
                        {
                            WriteObject(StorageServerConnectionObject);
                        }
                        break;
                    }
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
        }
    }
}
