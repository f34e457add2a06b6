/*
 * Two cmdlets that read storage server connections. Get-StorageServerConnections walks every data
 * center and each of its storage domains and looks up the connection named by the domain's storage
 * field. It writes each connection tagged with the domain and data center ids, filtered by the
 * optional StorageDomainId and DataCenterId. Get-StorageServerSendTargets resolves a connection by
 * id or from a piped object. It then runs the DiscoverSendTargets query on a host and writes each
 * target returned.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    /// <summary>
    /// Search utility for Storage Server Connections
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageServerConnections", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_storage_server_connections : PSStorage
    {
        #region Members
        private Guid? _StorageDomainId;
        private Guid? _DataCenterId;
        #endregion

        #region PSCmdlet Members
        [ValidateNotNullOrEmpty()]
        [ValidateDataCenterId()]
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public Guid? DataCenterId
        {
            get
            {
                return _DataCenterId;
            }
            set
            {
                // value.Value throws InvalidOperationException if null is assigned, and
                // ValidateNotNullOrEmpty stops PowerShell from binding null. An unbound property
                // stays null, which means no data center filter.
                _DataCenterId = value.Value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateStorageDomainId()]
        [ValidateNotNullOrEmpty()]
        public Guid? StorageDomainId
        {
            get
            {
                return _StorageDomainId;
            }
            set
            {
                // The same rule holds here: an unbound property stays null, which means domains
                // are not filtered.
                _StorageDomainId = value.Value;
            }
        }

        protected override string getErrorType()
        {
            return "UnableToGetStorageServerConnections";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    SelectStorageServerConnections();
                    break;
            }
        }
        #endregion

        #region Private Methods
        private void SelectStorageServerConnections()
        {
            storage_server_connections storConn;
            // Filtering happens after the lookups, so one connection query runs for every storage
            // domain in every data center, even when both ids are given. For example, 3 data
            // centers with 4 domains each cost 12 queries.
            foreach (storage_pool dc in GetAllStoragePools())
            {
                foreach (storage_domain_static storDom in GetStorageDomainsListByPoolId(dc.id))
                {
                    // storDom.storage is passed as the connection id. Domains whose connection
                    // cannot be found are skipped.
                    storConn = GetStoargeServerConnectionById(storDom.storage);

                    // Output is written per domain, so a connection shared by two domains appears
                    // twice, once with each StorageDomainId.
                    if (storConn != null)
                        if ((StorageDomainId == null) || (StorageDomainId.Value == storDom.id))
                            if ((DataCenterId == null) || (DataCenterId.Value == dc.id))
                                WriteObject(new CLIStorageServerConnection(storConn) { StorageDomainId = storDom.id, DataCenterId = dc.id });
                }
            }
        }

        /// <summary>
        /// Returns null on a null, failed or empty result, and the caller skips that domain.
        /// </summary>
        private storage_server_connections GetStoargeServerConnectionById(string StoargeServerConnectionId)
        {
            VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.GetStorageServerConnectionById, new StorageServerConnectionQueryParametersBase(StoargeServerConnectionId));
            if (result != null && result.Succeeded && result.ReturnValue != null)
            {
                return (storage_server_connections)result.ReturnValue;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Discovers and returns storage server send targets
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageServerSendTargets", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_storage_server_send_targets : PSStorage
    {
        #region Public Properties
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Server Connection Id")]
        public string StorageServerConnectionId { get; set; }
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Server Connection object")]
        public CLIStorageServerConnection StorageServerConnectionObject { get; set; }

        [ValidateHostId()]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        #endregion

        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToGetStorageServerSendTargets";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    {
                        // The lookup is accepted without checking Succeeded. A null result or
                        // return value leaves StorageServerConnectionObject null.
                        VdcQueryReturnValue qRes = Frontend.RunQuery(VdcQueryType.GetStorageServerConnectionById, new StorageServerConnectionQueryParametersBase(StorageServerConnectionId));

                        if (qRes != null && qRes.ReturnValue != null)
                        {
                            storage_server_connections ssc = (storage_server_connections)qRes.ReturnValue;
                            StorageServerConnectionObject = new CLIStorageServerConnection(ssc);
                        }
                        break;
                    }
                case "object":
                    // In the object set the id is copied, but the rest of the method uses only the
                    // object.
                    StorageServerConnectionId = StorageServerConnectionObject.ConnectionId;
                    break;
            }


            if (StorageServerConnectionObject != null)
            {
                // The discovery query receives a backend record rebuilt from the CLI object,
                // together with HostId.
                storage_server_connections ssc = CLIStorageServerConnection.Create(StorageServerConnectionObject);

                VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.DiscoverSendTargets, new DiscoverSendTargetsQueryParameters(HostId, ssc));
                if (result != null && result.ReturnValue != null)
                {
                    List<storage_server_connections> list = (List<storage_server_connections>)result.ReturnValue;
                    foreach (storage_server_connections sc in list)
                    {
                        WriteObject(new CLIStorageServerConnection(sc));
                    }
                }
            }
            else
            {
                // When no connection could be resolved, a single false is written instead of an
                // error.
                WriteObject(false);
            }
        }
    }
    #endregion
}
