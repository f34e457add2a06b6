/*
 * Lists storage domains that already exist on storage a host can reach. The host comes from HostId
 * or from a piped CLIHost. StorageType and StorageDomainType arrive as strings, which their
 * setters convert to enums through EnumManipulationProvider. For NFS, QProcessRecord first
 * connects the host to NFSMountPoint, runs the GetExistingStorageDomainList query, then
 * disconnects again; other storage types go straight to the query. Each result is written as a
 * CLIStorageDomain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    /// <summary>
    /// Returns a list of existing storage domain
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "PreConfiguredStorageDomains", DefaultParameterSetName="details")]
    public class PSCmdlet_Get_PreConfiguredStorageDomains : PSStorage
    {
        #region members

        StorageType _StorageType;
        StorageDomainType _StorageDomainType;
        CLIHost _vdsObject;
        /// <summary>
        /// The initial value of -1 lies outside the 0 to Int32.MaxValue range that the HostId
        /// attribute allows.
        /// </summary>
        int _vdsId = -1;
        #endregion
 
        [ValidateRange(0, Int32.MaxValue)]
        [Parameter(ParameterSetName = "details", Mandatory = true, Position = 0, ValueFromPipelineByPropertyName = true)]
        public int HostId
        {
            get
            {
                return _vdsId;
            }
            set
            {
                _vdsId = value;
            }
        }

        [ValidateNotNull]
        [Parameter(ParameterSetName = "object", Position = 0, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get
            {
                return _vdsObject;
            }
            set
            {
                _vdsObject = value;
            }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 1, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string NFSMountPoint{ get; set; }

        [Parameter(Position=2, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string StorageType
        { 
            get
            {
                // Returns the enum name of the converted value, which need not match the string
                // that was passed in.
                return _StorageType.ToString();
            }
            set
            {
                // Conversion happens as the parameter is bound, so QProcessRecord works only with
                // the enum held in _StorageType.
                _StorageType = EnumManipulationProvider.ValidateAndRevertTranslation<StorageType>(value, "StorageType", "UNKNOWN");
            }
        }

        [Parameter(Position=3, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string StorageDomainType
        { 
            get 
            {
                return _StorageDomainType.ToString();
            }
            set 
            {
                _StorageDomainType = EnumManipulationProvider.ValidateAndRevertTranslation<StorageDomainType>(value,"StorageDomainType", String.Format("Master,{0}", VdcDAL.StorageDomainType.Data.ToString()));
            }
        }

        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToSelectStorage";
        }

        protected override void  QProcessRecord()
        {
 	        switch (ParameterSetName)
            {
                case "object" :
                    // The object set copies the host's id into HostId so the rest of the method
                    // uses one value for both sets.
                    HostId = HostObject.HostId;
                    break;
            }

            // When Validator.ValidateHostId rejects the id, nothing is written and no error is
            // raised.
            if (Validator.ValidateHostId(HostId))
            {
                // This NFS record is built for every storage type but is used only on the NFS
                // path, for both the connect and the disconnect.
                storage_server_connections ssxp = new storage_server_connections(NFSMountPoint, String.Empty, String.Empty, String.Empty, (int)VdcDAL.StorageType.NFS, String.Empty, String.Empty, String.Empty);
                // 
                // Mounting the share specified in case of specified
                //
                switch (_StorageType)
                {
                    case VdcDAL.StorageType.NFS:
                        if (String.IsNullOrEmpty(NFSMountPoint))
                            ThrowError("NOT specified NFS mount point.", ErrorCategory.InvalidData);
                        else
                        {
                            // If the connect fails, the method warns and returns, so neither the
                            // query nor the disconnect runs.
                            VdcReturnValueBase result = ConnectStorageToHost(HostId, ssxp);
                            if (result == null || !result.Succeeded)
                            {
                                WriteWarning(String.Format("Failed connecting Host id {0} to mount point {1}.", HostId, NFSMountPoint));
                                return;
                            }
                        }
                        break;
                    case VdcDAL.StorageType.ISCSI:
                    case VdcDAL.StorageType.FCP:
                    default:
                        break;
                }

                // The mount point is sent only for NFS and only when it is set; every other case
                // sends String.Empty.
                VdcQueryReturnValue result2 = Frontend.RunQuery(VdcQueryType.GetExistingStorageDomainList, new GetExistingStorageDomainListParameters(HostId, _StorageType, _StorageDomainType, ((NFSMountPoint != null) && (_StorageType==VdcDAL.StorageType.NFS)) ? NFSMountPoint : String.Empty));
                if ((result2 != null) && result2.Succeeded && (result2.ReturnValue != null))
                {
                    foreach (storage_domain_static storageDomain in (List<storage_domain_static>)result2.ReturnValue)
                        WriteObject(new CLIStorageDomain(storageDomain));
                }

                // The disconnect runs after the results are written, so domains already sent to
                // the pipeline stay there even if it fails. A failure only produces a warning.
                if ((_StorageType == VdcDAL.StorageType.NFS) && !DisconnectStorageFromHost(ssxp, HostId))
                    WriteWarning(String.Format("Failed disconnecting from Host id {0}!", HostId));
                
            }
        }
        #endregion
   
    }
}
