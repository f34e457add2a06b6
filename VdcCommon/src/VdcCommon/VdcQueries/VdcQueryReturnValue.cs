using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using VdcDAL;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;

namespace VdcCommon.VdcQueries
{
    // ReturnValue is typed as Object, so DataContractSerializer can send only the runtime types
    // listed in these KnownType attributes. A new query result type or list type must be added
    // here, or serializing it fails.
    [KnownType(typeof(ImportCandidateInfoBase))]
    /* ***  CandidateInfoBase known types  *** */
    [KnownType(typeof(ServerCpu))]
    [KnownType(typeof(List<ServerCpu>))]
    /* ***  VmCandidateInfo known types  *** */
    [KnownType(typeof(VmCandidateInfo))]
    /* ***  TemplateCandidateInfo known types  *** */
    [KnownType(typeof(TemplateCandidateInfo))]
    /* ***  imported data known types  *** */
    [KnownType(typeof(Dictionary<String, String>))]
    [KnownType(typeof(KeyValuePair<String, String>))]
    [KnownType(typeof(DiskImage))]
    [KnownType(typeof(List<DiskImage>))]
    /* ***  tags known types  *** */
    [KnownType(typeof(tags))]
    [KnownType(typeof(tags_vm_map))]
    [KnownType(typeof(List<Version>))]
    [KnownType(typeof(List<tags>))]
    /* ***  bookmarks known types  *** */
    [KnownType(typeof(bookmarks))]
    [KnownType(typeof(List<bookmarks>))]
    /* ***  IrsStatus known types  *** */
    [KnownType(typeof(IrsStatus))]
    /* ***  vm_pool known types  *** */
    [KnownType(typeof(vm_pools))]
    [KnownType(typeof(List<String>))]
    [KnownType(typeof(List<vm_pool_map>))]
    /* ***  VDC Cluster known types  *** */
    [KnownType(typeof(VDSGroup))]
    [KnownType(typeof(List<VDSGroup>))]
    /* ***  VDS Cluster known types  *** */
    [KnownType(typeof(VDS))]
    [KnownType(typeof(List<VDS>))]
    /* ***  VDS known types  *** */
    [KnownType(typeof(List<VdsStatic>))]
    /* ***  VM known types  *** */
    [KnownType(typeof(VM))]
    [KnownType(typeof(VmStatic))]
    [KnownType(typeof(List<VM>))]
    /* ***  Template known types  *** */
    [KnownType(typeof(VmTemplate))]
    [KnownType(typeof(List<VmTemplate>))]
    /* ***  DbUser known types  *** */
    [KnownType(typeof(DbUser))]
    [KnownType(typeof(List<DbUser>))]
    /* ***  ad_groups known types  *** */
    [KnownType(typeof(ad_groups))]
    [KnownType(typeof(List<ad_groups>))]
    /* ***  vm_pools known types  ***/
    [KnownType(typeof(vm_pools))]
    [KnownType(typeof(List<vm_pools>))]
    /* ***  snapshots known types  ***/
    [KnownType(typeof(List<GetAllVmSnapshotsByDriveQueryReturnValue>))]
    /* ***  custom_actions known types  ***/
    [KnownType(typeof(custom_actions))]
    [KnownType(typeof(TabType))]
    [KnownType(typeof(List<custom_actions>))]
    /* ***  audit log known types  ***/
    [KnownType(typeof(AuditLog))]
    [KnownType(typeof(List<AuditLog>))]
    /* ***  ADUser known types  ***/
    [KnownType(typeof(AdUser))]
    [KnownType(typeof(List<AdUser>))]
    /* ***  IVdcQueryable known types  ***/
    [KnownType(typeof(IVdcQueryable))]
    [KnownType(typeof(List<IVdcQueryable>))]
    /* ***  Search known types  ***/
    [KnownType(typeof(SearchReturnValue))]
    /* ***  License known types  ***/
    [KnownType(typeof(LicenseReturnValue))]
    /* ***  QueryMaps known types  ***/
    [KnownType(typeof(GetAllVmSnapshotsByDriveQueryReturnValue))]
    [KnownType(typeof(Dictionary<String, List<DiskImage>>))]
    [KnownType(typeof(Dictionary<String, int>))]
    [KnownType(typeof(List<tags_vm_map>))]
    /* ***  ImportCandidatesFromPoolByTypeParameters known types  *** */
    [KnownType(typeof(Dictionary<ImportCandidateSourceEnum, Dictionary<String, ImportCandidateInfoBase>>)) ]
    [KnownType(typeof(Dictionary<String, ImportCandidateInfoBase>))]
    /* ***  Roles known types  *** */
    [KnownType(typeof(roles))]
    [KnownType(typeof(List<roles>))]
    /* ***  RolesActions known types  *** */
    [KnownType(typeof(roles_actions))]
    [KnownType(typeof(List<roles_actions>))]
    /* ***  GetInterfacesByVds known types  *** */
    [KnownType(typeof(Interface))]
    [KnownType(typeof(interface_dynamic))]
    [KnownType(typeof(interface_statistics))]
    [KnownType(typeof(List<Interface>))]
    /* ***  GetNetworksByDataCenterId known types  *** */
    [KnownType(typeof(network))]
    [KnownType(typeof(List<network>))]
    /* ***  Permissions known types  *** */
    [KnownType(typeof(permissions))]
    [KnownType(typeof(List<permissions>))]
    /* ***  GetStoragePoolById known types  *** */
    [KnownType(typeof(storage_pool))]
    [KnownType(typeof(List<storage_pool>))]
    /* ***  Storage Domain known types  *** */
    [KnownType(typeof(storage_domains))]
    [KnownType(typeof(List<storage_domains>))]
    [KnownType(typeof(storage_domain_static))]
    [KnownType(typeof(List<storage_domain_static>))]
    /* ***  Storage Server Connection known types  *** */
    [KnownType(typeof(storage_server_connections))]
    [KnownType(typeof(List<storage_server_connections>))]
    /* ***  Event Notification Methods known types  *** */
    [KnownType(typeof(List<event_notification_methods>))]
    /* ***  LUN known types  *** */
    [KnownType(typeof(LUNs))]
    [KnownType(typeof(List<LUNs>))]
    [KnownType(typeof(List<DiskImageBase>))]
    /* ***  Event Map known types  *** */
    [KnownType(typeof(event_map))]
    [KnownType(typeof(List<event_map>))]
    /* ***  Async Task known types  *** */
    [KnownType(typeof(AsyncTaskStatus))]
    [KnownType(typeof(List<AsyncTaskStatus>))]
    /* ***  Event subscriber known types  *** */
    [KnownType(typeof(event_subscriber))]
    [KnownType(typeof(List<event_subscriber>))]
    [KnownType(typeof(VDSReturnValue))]
    /* ***  Templates with disks map known types  *** */
    [KnownType(typeof(Dictionary<VmTemplate, List<DiskImage>>))]
    /* ***  Fencing known types  *** */
    [KnownType(typeof(VdsFencingOptions))]
    [KnownType(typeof(FenceStatusReturnValue))]
    [KnownType(typeof(Version))]
    [DataContract]
    public class VdcQueryReturnValue
    {
        #region ReturnValue

        // The payload is typed as Object. Its runtime type must be listed as a known type above.
        [DataMember]
        public Object ReturnValue
        {
            get
            {
                return _returnValue;
            }
            set
            {
                _returnValue = value;
            }
        }

        #endregion

        #region ExceptionString

        // Failure details travel as a string rather than as an exception object.
        [DataMember]
        public String ExceptionString
        {
            get
            {
                return _exceptionString;
            }
            set
            {
                _exceptionString = value;
            }
        }

        #endregion

        #region Succeeded

        // Succeeded defaults to false, so a new value reports failure until it is set.
        [DataMember]
        public bool Succeeded
        {
            get
            {
                return _succeeded;
            }
            set
            {
                _succeeded = value;
            }
        }

        #endregion

        private bool _succeeded;
        private String _exceptionString;
        private Object _returnValue;
    }
}
