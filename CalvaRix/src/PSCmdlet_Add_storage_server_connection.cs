/*
 * Registers a storage server connection with a host by running the ConnectStorageToVds action,
 * then writes whether it succeeded. There are two parameter sets that lead to one path. The
 * "details" set binds the connection fields directly. The "object" set copies them from a piped
 * CLIStorageServerConnection. QProcessRecord then builds a storage_server_connections record and
 * wraps it, with HostId and DataCenterId, as the action parameters. HostId has no parameter set,
 * so it is required in both.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add,"StorageServerConnection",DefaultParameterSetName="details")]
    public class PSCmdlet_Add_storage_server_connection : PSStorage
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Connection")]
        public string Connection { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Type")]
        public StorageType StorageType { get; set; }

        [Parameter(Position = 2, Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Server Connection Object")]
        public CLIStorageServerConnection StorageServerConnectionObject { get; set; }

        /// <summary>
        /// The object parameter set sends the connection with this data center id as its pool.
        /// </summary>
        [Parameter(Position=1, ParameterSetName = "object", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }
        
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Iqn")]
        public string Iqn { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "User Name")]
        public string UserName { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Password")]
        public string Password { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Port")]
        public string Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }
        /// <summary>
        /// Holds the port used when Port is not bound. In the object set it is overwritten with the
        /// piped object's port, whatever that value is.
        /// </summary>
        private string _port = "3260";
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Portal")]
        public string Portal { get; set; }

        /// <summary>
        /// Holds the connection id sent to the backend. Only the object set assigns it, so in the
        /// details set it is still null when the record is built.
        /// </summary>
        private string _id;
        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToAddStorageServerConnection";
        }

        protected override void  QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details" :
                    break;
                case "object" :
                    // Copying into the bound properties lets the shared code after the switch
                    // build the record the same way for both sets.
                    _id = StorageServerConnectionObject.ConnectionId;
                    Connection = StorageServerConnectionObject.Connection;
                    Iqn = StorageServerConnectionObject.Iqn;
                    UserName = StorageServerConnectionObject.UserName;
                    // The piped password is passed through GetEncryptedValue together with the
                    // connection id, rather than copied as is like the other fields.
                    Password = GetEncryptedValue(StorageServerConnectionObject.Password, StorageServerConnectionObject.ConnectionId);
                    StorageType = StorageServerConnectionObject.Type;
                    Port = StorageServerConnectionObject.Port;
                        Portal = StorageServerConnectionObject.Portal;
                    break;
                default:
                    // Any other set name reports an invalid parameter set and returns before any
                    // record is built.
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The constructor gets empty strings in its last two positions. The object initializer
            // then sets port and portal from the properties, so those values end up in the record.
            storage_server_connections ssc = new storage_server_connections(Connection, _id, Iqn, Password, (int)StorageType, UserName, String.Empty, String.Empty) {port=Port,portal=Portal };
            // StoragePoolId carries DataCenterId. The details set does not bind DataCenterId, so
            // there it holds Guid.Empty.
            StorageServerConnectionParametersBase ssxp = new StorageServerConnectionParametersBase(ssc, HostId) { StoragePoolId = DataCenterId };
            VdcReturnValueBase res = RunAction(VdcActionType.ConnectStorageToVds, ssxp);
            // Only the success flag reaches the pipeline, not the connection or the full return
            // value.
            WriteObject(res.Succeeded);
        }
        #endregion
    }
}
