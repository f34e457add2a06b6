/*
 * Lists the kinds of query a client can ask the backend to run, as one enum whose members take
 * consecutive numbers from 0 in the order they are declared. Members are grouped by subject (VMs,
 * hosts and networks, clusters, templates, images, users and pools, tags, statistics,
 * configuration, search, roles, storage, events and query registration). The grouping and blank
 * lines are for reading only and have no effect on the values.
 */
namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// No values are assigned explicitly, so every member's number depends on its position;
    /// inserting or reordering members changes the number of each query after it.
    /// </summary>
    public enum VdcQueryType
    {
        /// <summary>
        /// As the first member, IsVmWithSameNameExist is 0, which is also the value an unset
        /// VdcQueryType field holds.
        /// </summary>
        IsVmWithSameNameExist,
        GetImportCandidates,
        GetImportCandidatesInfo,
        GetAllImportCandidatesInfo,
        GetCandidateInfo,
        GetVmByVmId,
        GetVmsRunningOnVDS,
        GetVmsRunningOnVDSCount,
        GetTopSizeVmsFromStorageDomain,

        /// <summary>
        /// Host queries continue the count: the nine VM queries take 0 through 8, so
        /// IsVdsWithSameNameExist is 9 and GetVdsCertificateSubjectByVdsId ends this run at 31.
        /// </summary>
        IsVdsWithSameNameExist,
        IsVdsWithSameHostExist,
        IsVdsWithSameIpExists,
        GetVdsByVdsId,
        GetVdsByHost,
        GetVdsByName,
        GetVdsByType,
        GetVdsFenceStatus,
        GetVdsFenceAgentOptions,
        GetNewVdsFenceStatus,
        CanFenceVds,
        GetAllChildVlanInterfaces,
        GetAllSiblingVlanInterfaces,
        GetVlanParanet,
        GetVdsInterfacesByVdsId,
        GetVdsFreeBondsByVdsId,
        GetAllNetworks,
        GetAllNetworksByClusterId,
        GetNetworkDisplayByClusterId,
        GetNonOperationalVds,
        GetVmInterfacesByVmId,
        GetTemplateInterfacesByTemplateId,
        GetVdsCertificateSubjectByVdsId,

        /// <summary>
        /// Cluster queries take 32 through 37.
        /// </summary>
        GetAllVdsGroups,
        GetVdsGroupByVdsGroupId,
        GetVdsGroupById,
        GetVdsGroupByName,
        IsVdsGroupWithSameNameExist,
        GetVdsGroupsByStoragePoolId,

        GetCACertificate,
        IsVmTemlateWithSameNameExist,
        GetVmTemplate,
        GetAllVmTemplates,
        GetVmsByVmTemplateGuid,
        GetVmTemplatesDisks,
        GetVmTemplatesByStoragePoolId,

        GetAllVmSnapshotsByDrive,

        GetAllIsoImagesList,
        GetAllFloppyImagesList,
        GetAllDisksByVmId,
        GetImageByImageId,

        /// <summary>
        /// User and pool queries take 50 through 66.
        /// </summary>
        GetUserVmsByUserIdAndGroups,
        GetTimeLeasedUsersByVmPoolId,
        GetUserVmByUserIdAndByVmGuid,
        GetDbUserByUserId,
        GetUsersByVmid,
        GetVmsByUserid,
        GetUserMessage,
        GetAllAdGroups,
        GetAdGroupsAttachedToTimeLeasedVmPool,
        GetVmPoolsAttachedToAdGroup,
        GetAdGroupById,
        GetVmPoolById,
        GetVmPoolsMapByVmPoolId,
        GetAllVmPools,
        HasFreeVmsInPool,
        GetAllVmPoolsAttachedToUser,
        IsVmPoolWithSameNameExists,

        GetCustomAction,
        GetAllCustomActions,
        GetCustomActionsByTab,
        GetAllCustomActionFileNames,
        GetCustomActionsByNameAndTab,

        /// <summary>
        /// Tag queries take 72 through 86, which puts GetSystemStatistics at 87.
        /// </summary>
        GetAllTags,
        GetAllNotReadonlyTags,
        GetRootTag,
        GetTagByTagId,
        GetTagByTagName,
        GetTagsByUserGroupId,
        GetTagsByUserId,
        GetTagsByVmId,
        GetTagsByVdsId,
        GetTagUserMapByTagName,
        GetTagUserGroupMapByTagName,
        GetTagVmMapByTagName,
        GetTagVdsMapByTagName,
        GetTagIdsAndChildrenIdsByRegExp,
        GetTagIdAndChildrenIds,


        /// <summary>
        /// Statistics queries come after the tag queries with no gap in numbering; blank lines do
        /// not change values.
        /// </summary>
        GetSystemStatistics,
        GetStorageStatistics,

        GetBookmarkById,
        GetBookmarkByName,
        GetAllBookmarks,
        CanUpdateFieldGeneric,


        /// <summary>
        /// GetConfigurationValue is 93. The setting it reads is named by a ConfigurationValues
        /// member, and that enum is numbered from 0 on its own, so the two sets of numbers are
        /// unrelated.
        /// </summary>
        GetConfigurationValue,

        GetTimeZones,
        GetDefualtTimeZone,

        GetDiskConfigurationList,

        GetAvailableClusterVersions,
        GetAvailableStoragePoolVersions,
        GetAvailableClusterVersionsByStoragePool,
        GetVdsMessages,
        GetVmsMessages,
        GetUserMessages,
        GetEventMessages,
        GetTemplateMessages,
        /// <summary>
        /// Search is the ad hoc query, and RegisterSearch and UnregisterSearch manage the
        /// registered form that the client later gets updates for.
        /// </summary>
        Search,
        /// <summary>
        /// Counting on from GetTemplateMessages at 104 and Search at 105, RegisterSearch is 106 and
        /// UnregisterSearch is 107.
        /// </summary>
        RegisterSearch,
        UnregisterSearch,
        GetDomainList,
        IsLicenseValid,
        IsLicenseSupported,
        RegisterVds,
        GetLicenseProperties,
        GetLicenseProductType,
        GetResourceUsage,
        GetPowerClient,
        AddPowerClient,
        GetDedicatedVm,
        GetMACAddress,
        GetAllServerCpuList,
        GetAvailableClustersByServerCpu,

        //Permissions/Roles
        GetAllRoles,
        /// <summary>
        /// GetAllRoles takes 121, so GetRolesByAdElement is 122 and GetUserTabs ends the role
        /// queries at 134.
        /// </summary>
        GetRolesByAdElement,
        GetRolesByAdElementIdAndNullTag,
        GetRoleById,
        GetRoleByName,
        GetPermissionById,
        GetPermissionByRoleId,
        GetPermissionsByAdElement,
        GetRolesByAdElementId,
        GetPermissionsByAdElementId,
        GetRoleActionsByRoleId,
        GetAllActions,
        IsUserPowerUserOrAbove,
        GetUserTabs,
        //Storage
        GetStorageDomainById,
        /// <summary>
        /// Storage queries start with GetStorageDomainById at 135 and run to
        /// GetAllIdsFromExportDomain at 149.
        /// </summary>
        GetStorageServerConnectionById,
        GetStoragePoolById,
        GetStorageDomainsByStoragePoolId,
        GetStorageServerConnections,
        GetVgList,
        GetVGInfo,
        GetDeviceList,
        DiscoverSendTargets,
        GetStorageSessionsList,
        GetStorageDomainsByVmTemplateId,
        GetVmsFromExportDomain,
        GetTemplatesFromExportDomain,
        GetVmTemplatesFromStorageDomain,
        GetAllIdsFromExportDomain,

        GetExistingStorageDomainList,
        GetStorageDomainByIdAndStoragePoolId,

        GetStoragePoolsByStorageDomainId,
        GetStorageDomainListById,
        GetAvailableISODomainToAttachByStoragePool,

        /// <summary>
        /// Event notification queries take 155 through 160.
        /// </summary>
        GetEventNotificationMethods,
        GetEventNotificationMethodByType,
        GetNotificationEventMap,
        GetAllEventSubscribers,
        GetEventSubscribersBySubscriberId,
        GetEventSubscribersBySubscriberIdGrouped,

        /// <summary>
        /// Registration pairs with the IBackendCallBack QueryDataChanged and QueryFailed callbacks,
        /// which carry the query id.
        /// </summary>
        RegisterQuery,
        UnregisterQuery,
        /// <summary>
        /// GetoVirtISOs is 163, between UnregisterQuery at 162 and GetTasksStatusesByTasksIDs at
        /// 164.
        /// </summary>
        GetoVirtISOs,
        /// <summary>
        /// Last member; add new query types after this one.
        /// </summary>
        GetTasksStatusesByTasksIDs,
        // members VdcBLL uses, appended
        GetPermittedAdElements,
        /// <summary>
        /// The appended members continue from 164: GetPermittedAdElements is 165 and
        /// GetPowerClientByClientInfo is 166.
        /// </summary>
        GetPowerClientByClientInfo,
        GetTopLevelPermittedAdElements,
        GetNetworkConfigStatus,
        /// <summary>
        /// GetVdsBondingOptions is 169. A member of VDSCommandType has the same name, but each enum
        /// numbers its own members, so their values are unrelated.
        /// </summary>
        GetVdsBondingOptions,
    }
}
