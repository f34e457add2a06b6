/*
 * Holds the query parameter objects that go over WCF with the data contract serializer, and the
 * rule for what shape of result each one reports. VdcQueryParametersBase is the root. Its
 * KnownType list names every derived parameter type and payload type the serializer may meet where
 * the declared type is the base, so the serializer can resolve them. Each subclass keeps its
 * inputs in private readonly fields marked DataMember and exposes them through read-only
 * properties. A subclass may override GetReturnedDataTypeByVdcQueryType to answer per query type;
 * the others inherit the base answer.
 */
namespace VdcCommon.VdcQueries
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using VdcDAL;

    // Note that these types are defined primarily for WCF usage. If you are altering these objects and need them to conform to a specific structure, you need to alter
    // VdcCommon.VdcQueries.VdcQueryParameterBase to ensure the type is serializable and able to be sent over WCF
    [KnownType(typeof(StorageDomainQueryParametersBase))]
    [KnownType(typeof(CanUpdateFieldGenericParameters))]
    [KnownType(typeof(GetConfigurationValueParameters))]
    [KnownType(typeof(GetVmByVmIdParameters))]
    [KnownType(typeof(GetVmsRunningOnVDSParameters))]
    [KnownType(typeof(GetVmsRunningOnVDSCountParameters))]
    [KnownType(typeof(GetAllVmSnapshotsParameters))]
    [KnownType(typeof(IsVdsWithSameNameExistParameters))]
    [KnownType(typeof(IsVdsWithSameHostExistParameters))]
    [KnownType(typeof(IsVdsWithSameIpExistsParameters))]
    [KnownType(typeof(GetVdsByVdsIdParameters))]
    [KnownType(typeof(GetVdsGroupByIdParameters))]
    [KnownType(typeof(GetVdsGroupByNameParameters))]
    [KnownType(typeof(RegisterVdsParameters))]
    [KnownType(typeof(IsVdsGroupWithSameNameExistParameters))]
    [KnownType(typeof(IsVmTemlateWithSameNameExistParameters))]
    [KnownType(typeof(GetVmsByVmTemplateGuidParameters))]
    [KnownType(typeof(GetAllVmSnapshotsByDriveParameters))]
    [KnownType(typeof(GetAllUsersInVdcRoleParameters))]
    [KnownType(typeof(GetUserVmsByUserIdAndGroupsParameters))]
    [KnownType(typeof(GetUserMessageParameters))]
    [KnownType(typeof(GetTimeLeasedUsersByVmPoolIdParameters))]
    [KnownType(typeof(GetUserVmByUserIdAndByVmGuidParameters))]
    [KnownType(typeof(GetDbUserByUserIdParameters))]
    [KnownType(typeof(GetDbUserByVmPoolIdParameters))]
    [KnownType(typeof(GetUsersByVmidParameters))]
    [KnownType(typeof(GetVmsByUseridParameters))]
    [KnownType(typeof(GetAdGroupsAttachedToVmPoolParameters))]
    [KnownType(typeof(GetAdGroupsAttachedToTimeLeasedVmPoolParameters))]
    [KnownType(typeof(GetVmPoolsAttachedToAdGroupParameters))]
    [KnownType(typeof(GetAdGroupByIdParameters))]
    [KnownType(typeof(GetVmPoolByIdParametersBase))]
    [KnownType(typeof(GetVmPoolByIdParameters))]
    [KnownType(typeof(GetVmPoolsMapByVmPoolIdParameters))]
    [KnownType(typeof(GetCustomActionParameters))]
    [KnownType(typeof(GetCustomActionsByTabParameters))]
    [KnownType(typeof(GetCustomActionsByNameAndTabParameters))]
    [KnownType(typeof(HasFreeVmsInPoolParameters))]
    [KnownType(typeof(GetAllVmPoolsAttachedToUserParameters))]
    [KnownType(typeof(IsVmPoolWithSameNameExistsParameters))]
    [KnownType(typeof(GetMessagesByIdParametersBase))]
    [KnownType(typeof(GetVdsMessagesParameters))]
    [KnownType(typeof(GetVmsMessagesParameters))]
    [KnownType(typeof(GetUserMessagesParameters))]
    [KnownType(typeof(GetEventMessagesParameters))]
    [KnownType(typeof(GetTemplateMessagesParameters))]
    [KnownType(typeof(SearchParameters))]
    [KnownType(typeof(RegisterQueryParameters))]
    [KnownType(typeof(UnregisterQueryParameters))]
    [KnownType(typeof(VM))]
    [KnownType(typeof(VMStatus))]
    [KnownType(typeof(VDS))]
    [KnownType(typeof(VDSStatus))]
    [KnownType(typeof(GetVmTemplateParameters))]
    [KnownType(typeof(GetResourceUsageParameters))]
    [KnownType(typeof(GetImportCandidatesQueryParameters))]
    [KnownType(typeof(CandidateInfoParameters))]
    [KnownType(typeof(GetAllImportCandidatesQueryParameters))]
    [KnownType(typeof(GetPowerClientByClientInfoParameters))]
    [KnownType(typeof(GetVdsByNameParameters))]
    [KnownType(typeof(GetVdsByHostParameters))]
    [KnownType(typeof(AddPowerClientParameters))]
    [KnownType(typeof(GetDedicatedVmParameters))]
    [KnownType(typeof(GetAvailableClustersByServerCpuParameters))]
    [KnownType(typeof(MultilevelAdministrationsQueriesParameters))]
    [KnownType(typeof(MultilevelAdministrationByAdElementIdParameters))]
    [KnownType(typeof(MultilevelAdministrationByRoleIdParameters))]
    [KnownType(typeof(MultilevelAdministrationByRoleNameParameters))]
    [KnownType(typeof(GetBookmarkByNameParameters))]
    [KnownType(typeof(Interface))]
    [KnownType(typeof(interface_dynamic))]
    [KnownType(typeof(interface_statistics))]
    [KnownType(typeof(List<Interface>))]
    [KnownType(typeof(network))]
    [KnownType(typeof(List<network>))]
    [KnownType(typeof(VdsGroupQueryParamenters))]
    [KnownType(typeof(NetworkNonOperationalQueryParamenters))]
    [KnownType(typeof(List<VdsStatic>))]
    [KnownType(typeof(VdcQueryParametersBase))]
    [KnownType(typeof(StoragePoolQueryParametersBase))]
    [KnownType(typeof(StorageServerConnectionQueryParametersBase))]
    [KnownType(typeof(storage_pool))]
    [KnownType(typeof(List<storage_pool>))]
    [KnownType(typeof(storage_domains))]
    [KnownType(typeof(List<storage_domains>))]
    [KnownType(typeof(GetAllIsoImagesListParameters))]
    [KnownType(typeof(GetAllDisksByVmIdParameters))]
    [KnownType(typeof(GetVmTemplatesDisksParameters))]
    [KnownType(typeof(GetVmTemplatesByStoragePoolIdParameters))]
    [KnownType(typeof(roles_actions))]
    [KnownType(typeof(List<roles_actions>))]
    [KnownType(typeof(permissions))]
    [KnownType(typeof(List<permissions>))]
    [KnownType(typeof(GetEventNotificationMethodByTypeParameters))]
    [KnownType(typeof(VdsIdParametersBase))]
    [KnownType(typeof(VGQueryParametersBase))]
    [KnownType(typeof(storage_server_connections))]
    [KnownType(typeof(List<storage_server_connections>))]
    [KnownType(typeof(DiscoverSendTargetsQueryParameters))]
    [KnownType(typeof(GetEventSubscribersBySubscriberIdParameters))]
    [KnownType(typeof(GetAllNetworkQueryParamenters))]
    [KnownType(typeof(GetTasksStatusesByTasksIDsParameters))]
    [KnownType(typeof(GetImageByImageIdParameters))]
    [KnownType(typeof(GetStorageDomainsByVmTemplateIdQueryParameters))]
    [KnownType(typeof(GetNewVdsFenceStatusParameters))]
    [KnownType(typeof(GetVdsFenceAgentOptionsParameters))]
    [KnownType(typeof(GetVdsGroupByVdsGroupIdParameters))]
    [KnownType(typeof(GetAllFromExportDomainQueryParamenters))]
    [KnownType(typeof(List<Guid>))]
    [KnownType(typeof(StorageType))]
    [KnownType(typeof(GetDeviceListQueryParameters))]
    [KnownType(typeof(GetBookmarkByIdParameters))]
    [KnownType(typeof(GetAllChildVlanInterfacesQueryParameters))]
    [KnownType(typeof(StorageDomainAndPoolQueryParameters))]
    [KnownType(typeof(GetAvailableClusterVersionsParameters))]
    [KnownType(typeof(GetAvailableStoragePoolVersionsParameters))]
    [KnownType(typeof(GetAllServerCpuListParameters))]
    [KnownType(typeof(Version))]
    [KnownType(typeof(GetAvailableClusterVersionsByStoragePoolParameters))]
    [KnownType(typeof(GetExistingStorageDomainListParameters))]
    [KnownType(typeof(MultilevelAdministrationByPermissionIdParameters))]
    [KnownType(typeof(IsVmWithSameNameExistParameters))]
    [KnownType(typeof(GetTagByTagIdParameters))]
    [KnownType(typeof(GetSystemStatisticsQueryParameters))]
    [KnownType(typeof(GetTagsByUserGroupIdParameters))]
    [KnownType(typeof(GetTagsByUserIdParameters))]
    [KnownType(typeof(GetTagsByVmIdParameters))]
    [KnownType(typeof(GetTagsByVdsIdParameters))]
    [KnownType(typeof(GetTagByTagNameParametersBase))]
    [DataContract]
    [KnownType(typeof(GetTagUserMapByTagNameParameters))]
    [KnownType(typeof(GetTagUserGroupMapByTagNameParameters))]
    [KnownType(typeof(GetTagVmMapByTagNameParameters))]
    [KnownType(typeof(GetTagVdsMapByTagNameParameters))]
    [KnownType(typeof(GetTagByTagNameParameters))]
    public class VdcQueryParametersBase
    {
        // Default answer for every query type, whatever value is passed: LIST_IQUERYABLE.
        // Subclasses that do not override it, such as GetVmsByVmTemplateGuidParameters,
        // GetVmTemplatesDisksParameters and GetVmTemplatesByStoragePoolIdParameters below, report
        // a list result for any query. A new parameter type only needs an override when its
        // queries return something other than a list.
        public virtual RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
        }
    }

    /// <summary>
    /// Carries a single name for a query. It marks its result as not registerable for every query
    /// type.
    /// </summary>
    [DataContract]
    public class IsVmTemlateWithSameNameExistParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// Private but marked DataMember, so the data contract serializer writes it and fills it on
        /// the receiving side. It does so without running the constructor, which is why a readonly
        /// field works here.
        /// </summary>
        [DataMember]
        private readonly string _name;
        public IsVmTemlateWithSameNameExistParameters(string name)
        {
            _name = name;
        }
        public string Name
        {
            get
            {
                return _name;
            }

        }

        /// <summary>
        /// Ignores queryType and returns UNDEFINED for every query. This overrides the base default
        /// of LIST_IQUERYABLE.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    /// <summary>
    /// Carries one template id. Its override is the only one in this file whose answer depends on
    /// the query type.
    /// </summary>
    [DataContract]
    public class GetVmTemplateParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// Set once by the constructor, or by the serializer on receipt. The Id property only reads
        /// it.
        /// </summary>
        [DataMember]
        private readonly Guid _id;
        public GetVmTemplateParameters(Guid id)
        {
            _id = id;
        }
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Maps the query type to a result shape. GetTemplateInterfacesByTemplateId gives
        /// LIST_IQUERYABLE and GetVmTemplate gives IQUERYABLE. Any other query type falls through
        /// the switch and gives UNDEFINED.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            switch (queryType)
            {
                // Interfaces of a template come back as a collection, so this case keeps the same
                // answer as the base default.
                case VdcQueryType.GetTemplateInterfacesByTemplateId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                // Asking for one template by id yields a single queryable item rather than a list.
                case VdcQueryType.GetVmTemplate:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
            }
            // Reached for every query type not matched above. Unlike the base, unknown queries
            // here are reported as UNDEFINED rather than LIST_IQUERYABLE.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
    /// <summary>
    /// Carries a template id for template-keyed queries. It has no override, so every query type
    /// yields the base LIST_IQUERYABLE.
    /// </summary>
    [DataContract]
    public class GetVmsByVmTemplateGuidParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The only data member of this type, and it is inherited unchanged by
        /// GetVmTemplatesDisksParameters.
        /// </summary>
        [DataMember]
        private readonly Guid _id;
        public GetVmsByVmTemplateGuidParameters(Guid id)
        {
            _id = id;
        }
        public Guid Id
        {
            get
            {
                return _id;
            }
        }
    }

    /// <summary>
    /// Adds no fields of its own. Its whole serialized state is the inherited _id, and it inherits
    /// the LIST_IQUERYABLE answer through GetVmsByVmTemplateGuidParameters.
    /// </summary>
    [DataContract]
    public class GetVmTemplatesDisksParameters : GetVmsByVmTemplateGuidParameters
    {
        /// <summary>
        /// Passes the template id straight to the base, so Id returns vmTemplateId. For example,
        /// new GetVmTemplatesDisksParameters(g).Id equals g.
        /// </summary>
        public GetVmTemplatesDisksParameters(Guid vmTemplateId)
            : base(vmTemplateId)
        {
        }
    }

    /// <summary>
    /// Carries a storage pool id. It has no override, so it reports LIST_IQUERYABLE for every query
    /// type.
    /// </summary>
    [DataContract]
    public class GetVmTemplatesByStoragePoolIdParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// Serialized like the other private readonly members and exposed only through the
        /// StoragePoolId getter.
        /// </summary>
        [DataMember]
        private readonly Guid _storagePoolId;
        public GetVmTemplatesByStoragePoolIdParameters(Guid storagePoolId)
        {
            _storagePoolId = storagePoolId;
        }
        public Guid StoragePoolId
        {
            get
            {
                return _storagePoolId;
            }
        }
    }

}
