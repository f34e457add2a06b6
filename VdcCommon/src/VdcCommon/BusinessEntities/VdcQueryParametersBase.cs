using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlInclude(typeof(GetAllChildVlanInterfacesQueryParameters))]
    [XmlInclude(typeof(GetVdsGroupByVdsGroupIdParameters))]
    [XmlInclude(typeof(GetNewVdsFenceStatusParameters))]
    [XmlInclude(typeof(GetStorageDomainsByConnectionParameters))]
    [XmlInclude(typeof(GetImageByImageIdParameters))]
    [XmlInclude(typeof(GetTasksStatusesByTasksIDsParameters))]
    [XmlInclude(typeof(GetAllNetworkQueryParamenters))]
    [XmlInclude(typeof(GetEventSubscribersBySubscriberIdParameters))]
    [XmlInclude(typeof(DiscoverSendTargetsQueryParameters))]
    [XmlInclude(typeof(VdsIdParametersBase))]
    [XmlInclude(typeof(GetExistingStorageDomainListParameters))]
    [XmlInclude(typeof(GetDeviceListQueryParameters))]
    [XmlInclude(typeof(VGQueryParametersBase))]
    [XmlInclude(typeof(GetEventNotificationMethodByTypeParameters))]
    [XmlInclude(typeof(GetVmTemplatesByStoragePoolIdParameters))]
    [XmlInclude(typeof(GetAllDisksByVmIdParameters))]
    [XmlInclude(typeof(GetAllIsoImagesListParameters))]
    [XmlInclude(typeof(StorageServerConnectionQueryParametersBase))]
    [XmlInclude(typeof(StoragePoolQueryParametersBase))]
    [XmlInclude(typeof(StorageDomainQueryParametersBase))]
    [XmlInclude(typeof(StorageDomainAndPoolQueryParameters))]
    [XmlInclude(typeof(StorageDomainQueryTopSizeVmsParameters))]
    [XmlInclude(typeof(NetworkNonOperationalQueryParamenters))]
    [XmlInclude(typeof(VdsGroupQueryParamenters))]
    [XmlInclude(typeof(MultilevelAdministrationsQueriesParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByPermissionIdParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByRoleNameParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByRoleIdParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByAdElementIdParameters))]
    [XmlInclude(typeof(GetAllServerCpuListParameters))]
    [XmlInclude(typeof(GetAvailableClustersByServerCpuParameters))]
    [XmlInclude(typeof(GetDedicatedVmParameters))]
    [XmlInclude(typeof(AddPowerClientParameters))]
    [XmlInclude(typeof(GetVdsByHostParameters))]
    [XmlInclude(typeof(GetVdsByNameParameters))]
    [XmlInclude(typeof(GetPowerClientByClientInfoParameters))]
    [XmlInclude(typeof(GetAllImportCandidatesQueryParameters))]
    [XmlInclude(typeof(GetResourceUsageParameters))]
    [XmlInclude(typeof(GetVmTemplateParameters))]
    [XmlInclude(typeof(GetVdsMessagesParameters))]
    [XmlInclude(typeof(GetMessagesByIdParametersBase))]
    [XmlInclude(typeof(GetTemplateMessagesParameters))]
    [XmlInclude(typeof(GetEventMessagesParameters))]
    [XmlInclude(typeof(GetUserMessagesParameters))]
    [XmlInclude(typeof(GetVmsMessagesParameters))]
    [XmlInclude(typeof(IsVmPoolWithSameNameExistsParameters))]
    [XmlInclude(typeof(GetAllVmPoolsAttachedToUserParameters))]
    [XmlInclude(typeof(GetVmPoolByIdParametersBase))]
    [XmlInclude(typeof(HasFreeVmsInPoolParameters))]
    [XmlInclude(typeof(GetVmPoolsMapByVmPoolIdParameters))]
    [XmlInclude(typeof(GetVmPoolByIdParameters))]
    [XmlInclude(typeof(GetAdGroupByIdParameters))]
    [XmlInclude(typeof(GetVmPoolsAttachedToAdGroupParameters))]
    [XmlInclude(typeof(GetAdGroupsAttachedToTimeLeasedVmPoolParameters))]
    [XmlInclude(typeof(GetAdGroupsAttachedToVmPoolParameters))]
    [XmlInclude(typeof(GetVmsByUseridParameters))]
    [XmlInclude(typeof(GetUsersByVmidParameters))]
    [XmlInclude(typeof(GetDbUserByVmPoolIdParameters))]
    [XmlInclude(typeof(GetDbUserByUserIdParameters))]
    [XmlInclude(typeof(GetTimeLeasedUsersByVmPoolIdParameters))]
    [XmlInclude(typeof(GetUserMessageParameters))]
    [XmlInclude(typeof(GetUserVmsByUserIdAndGroupsParameters))]
    [XmlInclude(typeof(GetAllUsersInVdcRoleParameters))]
    [XmlInclude(typeof(GetAllVmSnapshotsByDriveParameters))]
    [XmlInclude(typeof(GetVmsByVmTemplateGuidParameters))]
    [XmlInclude(typeof(GetVmTemplatesDisksParameters))]
    [XmlInclude(typeof(GetStorageDomainsByVmTemplateIdQueryParameters))]
    [XmlInclude(typeof(IsVmTemlateWithSameNameExistParameters))]
    [XmlInclude(typeof(IsVdsGroupWithSameNameExistParameters))]
    [XmlInclude(typeof(GetVdsGroupByNameParameters))]
    [XmlInclude(typeof(GetVdsGroupByIdParameters))]
    [XmlInclude(typeof(GetVdsByVdsIdParameters))]
    [XmlInclude(typeof(IsVdsWithSameIpExistsParameters))]
    [XmlInclude(typeof(IsStoragePoolWithSameNameExistParameters))]
    [XmlInclude(typeof(IsVdsWithSameHostExistParameters))]
    [XmlInclude(typeof(IsVdsWithSameNameExistParameters))]
    [XmlInclude(typeof(GetAllVmSnapshotsParameters))]
    [XmlInclude(typeof(GetVmsRunningOnVDSCountParameters))]
    [XmlInclude(typeof(GetVmsRunningOnVDSParameters))]
    [XmlInclude(typeof(GetVmByVmIdParameters))]
    [XmlInclude(typeof(GetAvailableClusterVersionsParameters))]
    [XmlInclude(typeof(GetBookmarkByIdParameters))]
    [XmlInclude(typeof(GetTagByTagNameParametersBase))]
    [XmlInclude(typeof(GetTagByTagNameParameters))]
    [XmlInclude(typeof(GetTagVdsMapByTagNameParameters))]
    [XmlInclude(typeof(GetTagVmMapByTagNameParameters))]
    [XmlInclude(typeof(GetAvailableStoragePoolVersionsParameters))]
    [XmlInclude(typeof(GetTagUserMapByTagNameParameters))]
    [XmlInclude(typeof(GetTagsByVdsIdParameters))]
    [XmlInclude(typeof(GetTagsByVmIdParameters))]
    [XmlInclude(typeof(GetTagsByUserIdParameters))]
    [XmlInclude(typeof(GetTagsByUserGroupIdParameters))]
    [XmlInclude(typeof(GetTagByTagIdParameters))]
    [XmlInclude(typeof(GetImportCandidatesQueryParameters))]
    [XmlInclude(typeof(CandidateInfoParameters))]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlInclude(typeof(UnregisterQueryParameters))]
    [XmlType(Namespace = "http://service.telvatix.pririvia.com")]
    [XmlInclude(typeof(RegisterQueryParameters))]
    [XmlInclude(typeof(GetBookmarkByNameParameters))]
    [XmlInclude(typeof(GetTagUserGroupMapByTagNameParameters))]
    [XmlInclude(typeof(GetAllFromExportDomainQueryParamenters))]
    [XmlInclude(typeof(SearchParameters))]
    [XmlInclude(typeof(GetConfigurationValueParameters))]
    [XmlInclude(typeof(IsVmWithSameNameExistParameters))]
    [XmlInclude(typeof(UIQueryParametersBase))]
    [XmlInclude(typeof(GetDomainListParameters))]
    [XmlInclude(typeof(GetSystemStatisticsQueryParameters))]
    [XmlInclude(typeof(GetEntitiesWithPermittedActionParameters))]
    [XmlInclude(typeof(GetLunsByVgIdParameters))]
    [XmlInclude(typeof(GetVdsHooksByIdParameters))]
    [XmlInclude(typeof(GetByUserIdParameters))]
    [XmlInclude(typeof(GetPermissionsForObjectParameters))]
    [XmlInclude(typeof(GetAvailableClusterVersionsByStoragePoolParameters))]
    public class VdcQueryParametersBase : INotifyPropertyChanged
    {
        private bool refreshField;

        public virtual RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
        }

        public VdcQueryParametersBase()
        {
            this.refreshField = true;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public bool Refresh
        {
            get { return this.refreshField; }
            set
            {
                if (this.refreshField != value)
                {
                    this.refreshField = value;
                    this.RaisePropertyChanged("Refresh");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
