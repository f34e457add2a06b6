/*
 * Builds a storage server connection description locally and writes it to the pipeline without
 * calling the backend. Only the "details" set does anything. Its parameters go to the
 * storage_server_connections constructor with an empty connection id. The result is wrapped as a
 * CLIStorageServerConnection, the type that other cmdlets here take as a piped object.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.New, "StorageServerConnection",DefaultParameterSetName = "details")]
    public class PSCmdlet_New_storage_server_connection : PSStorage
    {

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Connection")]
        public string Connection { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Type")]
        public StorageType StorageType { get; set; }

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
        /// Holds the port used when Port is not given. Portal has no default and stays null when
        /// unbound.
        /// </summary>
        private string _port = "3260";
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Portal")]
        public string Portal { get; set; }

        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToCreateStorageServerConnection";
        }

        protected override void  QProcessRecord()
        {
 	        switch (ParameterSetName)
            {
                case "details" :
            // The id argument is String.Empty, so the object has no backend id yet. Port and
            // Portal go in as the last two constructor arguments.
            storage_server_connections ssc = new storage_server_connections(Connection, String.Empty, Iqn, Password, (int)StorageType, UserName, Port, Portal);
            WriteObject(new CLIStorageServerConnection(ssc));
                    break;
                default:
                    // Any other set name reports an invalid parameter set.
                    ThrowErrorInvalidParameterSet();
                    return;
            }
        }
        #endregion
    }
}
