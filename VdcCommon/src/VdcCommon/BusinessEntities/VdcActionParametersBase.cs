using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlInclude(typeof(AddVmAndAttachToUserParameters))]
    [XmlInclude(typeof(RolesOperationsParameters))]
    [XmlInclude(typeof(RoleWithActionGroupsParameters))]
    [XmlInclude(typeof(PermissionsOperationsParametes))]
    [XmlInclude(typeof(ChangeUserPasswordParameters))]
    [XmlInclude(typeof(StoragePoolParametersBase))]
    [XmlInclude(typeof(FenceVdsManualyParameters))]
    [XmlInclude(typeof(SetStoragePoolStatusParameters))]
    [XmlInclude(typeof(RemoveVgParameters))]
    [XmlInclude(typeof(AddNetworkStoragePoolParameters))]
    [XmlInclude(typeof(StorageServerConnectionParametersBase))]
    [XmlInclude(typeof(StoragePoolManagementParameter))]
    [XmlInclude(typeof(StoragePoolWithStoragesParameter))]
    [XmlInclude(typeof(StorageDomainParametersBase))]
    [XmlInclude(typeof(RemoveStorageDomainParameters))]
    [XmlInclude(typeof(ExtendSANStorageDomainParameters))]
    [XmlInclude(typeof(MoveOrCopyParameters))]
    [XmlInclude(typeof(ImprotVmTemplateParameters))]
    [XmlInclude(typeof(MoveVmParameters))]
    [XmlInclude(typeof(ImportVmParameters))]
    [XmlInclude(typeof(StorageDomainManagementParameter))]
    [XmlInclude(typeof(AddSANStorageDomainParameters))]
    [XmlInclude(typeof(StorageDomainPoolParametersBase))]
    [XmlInclude(typeof(ReconstructMasterParameters))]
    [XmlInclude(typeof(RecoveryStoragePoolParameters))]
    [XmlInclude(typeof(DetachStorageDomainFromPoolParameters))]
    [XmlInclude(typeof(ImagesActionsParametersBase))]
    [XmlInclude(typeof(CreateSnapshotFromTemplateParameters))]
    [XmlInclude(typeof(CreateCloneOfTemplateParameters))]
    [XmlInclude(typeof(AddImageFromScratchParameters))]
    [XmlInclude(typeof(AddImageFromImportParameters))]
    [XmlInclude(typeof(CreateImageTemplateParameters))]
    [XmlInclude(typeof(ImagesContainterParametersBase))]
    [XmlInclude(typeof(MoveMultipleImageGroupsParameters))]
    [XmlInclude(typeof(MoveOrCopyImageGroupParameters))]
    [XmlInclude(typeof(RemoveImageParameters))]
    [XmlInclude(typeof(VdsGroupParametersBase))]
    [XmlInclude(typeof(VdsGroupOperationParameters))]
    [XmlInclude(typeof(DisplayNetworkToVdsGroupParameters))]
    [XmlInclude(typeof(AttachNetworkToVdsGroupParameter))]
    [XmlInclude(typeof(BookmarksParametersBase))]
    [XmlInclude(typeof(BookmarksOperationParameters))]
    [XmlInclude(typeof(SetUserRoleParameters))]
    [XmlInclude(typeof(VmOperationParameterBase))]
    [XmlInclude(typeof(ChangeVMClusterParameters))]
    [XmlInclude(typeof(HibernateVmParameters))]
    [XmlInclude(typeof(RemoveDisksFromVmParameters))]
    [XmlInclude(typeof(AddDiskToVmParameters))]
    [XmlInclude(typeof(UpdateVmDiskParameters))]
    [XmlInclude(typeof(TryBackToAllSnapshotsOfVmParameters))]
    [XmlInclude(typeof(RestoreAllSnapshotsParameters))]
    [XmlInclude(typeof(RemoveVmInterfaceParameters))]
    [XmlInclude(typeof(AddVmInterfaceParameters))]
    [XmlInclude(typeof(SetDedicatedVmParameters))]
    [XmlInclude(typeof(MigrateVmParameters))]
    [XmlInclude(typeof(MigrateVmToServerParameters))]
    [XmlInclude(typeof(PowerClientMigrateOnConnectCheckParameters))]
    [XmlInclude(typeof(MergeSnapshotParamenters))]
    [XmlInclude(typeof(CreateAllSnapshotsFromVmParameters))]
    [XmlInclude(typeof(ExportVmParameters))]
    [XmlInclude(typeof(VmManagementParametersBase))]
    [XmlInclude(typeof(AddVmFromScratchParameters))]
    [XmlInclude(typeof(AddVmAndAttachToPoolParameters))]
    [XmlInclude(typeof(AddVMFromImportCandidateParameters))]
    [XmlInclude(typeof(VdsShutdownParameters))]
    [XmlInclude(typeof(LogoutUserParameters))]
    [XmlInclude(typeof(RolesActionMapParameters))]
    [XmlInclude(typeof(MonitorCommandParameters))]
    [XmlInclude(typeof(ChangeDiskCommandParameters))]
    [XmlInclude(typeof(LogoffVmParameters))]
    [XmlInclude(typeof(RunVmParams))]
    [XmlInclude(typeof(RunVmOnceParams))]
    [XmlInclude(typeof(StopVmParameters))]
    [XmlInclude(typeof(ShutdownVmParameters))]
    [XmlInclude(typeof(RemoveVmParameters))]
    [XmlInclude(typeof(RemoveVmFromImportExportParamenters))]
    [XmlInclude(typeof(AdElementParametersBase))]
    [XmlInclude(typeof(VmPoolToAdElementParameters))]
    [XmlInclude(typeof(ADElementTimeLeasedVmPoolParametersBase))]
    [XmlInclude(typeof(AttachAdGroupTimeLeasedPoolCommandParameters))]
    [XmlInclude(typeof(DetachAdGroupFromTimeLeasedPoolParameters))]
    [XmlInclude(typeof(VmToAdElementParameters))]
    [XmlInclude(typeof(VmToUserParameters))]
    [XmlInclude(typeof(AdGroupElementParametersBase))]
    [XmlInclude(typeof(SetAdGroupRoleParameters))]
    [XmlInclude(typeof(VmPoolToAdGroupParameters))]
    [XmlInclude(typeof(VmToAdGroupParameters))]
    [XmlInclude(typeof(TagsActionParametersBase))]
    [XmlInclude(typeof(TagsVmMapParameters))]
    [XmlInclude(typeof(AttachVdsToTagParameters))]
    [XmlInclude(typeof(AttachEntityToTagParameters))]
    [XmlInclude(typeof(MoveTagParameters))]
    [XmlInclude(typeof(TagsOperationParameters))]
    [XmlInclude(typeof(VmPoolParametersBase))]
    [XmlInclude(typeof(VmPoolSimpleUserParameters))]
    [XmlInclude(typeof(VmPoolUserParameters))]
    [XmlInclude(typeof(AttachUserToTimeLeasedPoolParameters))]
    [XmlInclude(typeof(UpdateUserVmPoolParameters))]
    [XmlInclude(typeof(DetachUserFromTimeLeasedPoolParameters))]
    [XmlInclude(typeof(RemoveVmFromPoolParameters))]
    [XmlInclude(typeof(VmPoolOperationParameters))]
    [XmlInclude(typeof(AddVmPoolWithVmsParameters))]
    [XmlInclude(typeof(AddVmToPoolParameters))]
    [XmlInclude(typeof(VmTemplateParametersBase))]
    [XmlInclude(typeof(RemoveVmTemplateInterfaceParameters))]
    [XmlInclude(typeof(AddVmTemplateInterfaceParameters))]
    [XmlInclude(typeof(VmTemplateImportExportParameters))]
    [XmlInclude(typeof(ExportVmTemplateParameters))]
    [XmlInclude(typeof(UpdateVmTemplateParameters))]
    [XmlInclude(typeof(AddVmTemplateParameters))]
    [XmlInclude(typeof(ActionGroupsToRoleParameter))]
    [XmlInclude(typeof(MaintananceNumberOfVdssParameters))]
    [XmlInclude(typeof(SetVmTicketParameters))]
    [XmlInclude(typeof(VdsActionParameters))]
    [XmlInclude(typeof(ChangeVDSClusterParameters))]
    [XmlInclude(typeof(MaintananceVdsParameters))]
    [XmlInclude(typeof(FenceVdsActionParameters))]
    [XmlInclude(typeof(VdsClusterParameters))]
    [XmlInclude(typeof(RemoveBondParameters))]
    [XmlInclude(typeof(AddBondParameters))]
    [XmlInclude(typeof(AttachNetworkToVdsParameters))]
    [XmlInclude(typeof(UpdateNetworkToVdsParameters))]
    [XmlInclude(typeof(InstallVdsParameters))]
    [XmlInclude(typeof(ApproveVdsParameters))]
    [XmlInclude(typeof(AddVmFromTemplateParameters))]
    [XmlInclude(typeof(VdsOperationActionParameters))]
    [XmlInclude(typeof(UpdateVdsActionParameters))]
    [XmlInclude(typeof(AddVdsActionParameters))]
    [XmlInclude(typeof(LoginUserParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(AddVmTemplateFromImportParameters))]
    [XmlInclude(typeof(AddUserParameters))]
    [XmlInclude(typeof(SetConfigurationValueParametes))]
    [XmlInclude(typeof(EventSubscriptionParametesBase))]
    [XmlInclude(typeof(RolesParameterBase))]
    [XmlInclude(typeof(CreateComputerAccountParameters))]
    public class VdcActionParametersBase : INotifyPropertyChanged
    {
        private string httpSessionIdField;
        private VdcUser parametersCurrentUserField;
        private VdcActionType parentCommandField;
        private bool parentCommandFieldSpecified;
        private bool multipleActionField;
        private long taskStartTimeField;
        private guid[] privateTaskIdsField;
        private string sessionIdField;

        public VdcActionParametersBase()
        {
            TaskStartTime = DateTime.Now.Ticks;
            ParentCommand = VdcActionType.Unknown;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string HttpSessionId
        {
            get
            {
                return httpSessionIdField;
            }
            set
            {
                if (httpSessionIdField != value)
                {
                    httpSessionIdField = value;
                    RaisePropertyChanged("HttpSessionId");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public VdcUser ParametersCurrentUser
        {
            get
            {
                return parametersCurrentUserField;
            }
            set
            {
                if (!object.ReferenceEquals(parametersCurrentUserField, value))
                {
                    parametersCurrentUserField = value;
                    RaisePropertyChanged("ParametersCurrentUser");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public VdcActionType ParentCommand
        {
            get
            {
                return parentCommandField;
            }
            set
            {
                if (parentCommandField != value)
                {
                    parentCommandField = value;
                    RaisePropertyChanged("ParentCommand");
                }
                parentCommandFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool ParentCommandSpecified
        {
            get
            {
                return parentCommandFieldSpecified;
            }
            set
            {
                if (parentCommandFieldSpecified != value)
                {
                    parentCommandFieldSpecified = value;
                    RaisePropertyChanged("ParentCommandSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public bool MultipleAction
        {
            get
            {
                return multipleActionField;
            }
            set
            {
                if (multipleActionField != value)
                {
                    multipleActionField = value;
                    RaisePropertyChanged("MultipleAction");
                }
            }
        }
        /// <summary>
        /// Used to indicate when the command was created.
        /// 
        /// Note: default value works only when the class is constructed with the default ctor
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 4)]
        public long TaskStartTime
        {
            get
            {
                return taskStartTimeField;
            }
            set
            {
                if (taskStartTimeField != value)
                {
                    taskStartTimeField = value;
                    RaisePropertyChanged("TaskStartTime");
                }
            }
        }

        [XmlElement("privateTaskIds", Form = XmlSchemaForm.Unqualified, Order = 5)]
        public guid[] privateTaskIds
        {
            get
            {
                if (privateTaskIdsField == null)
                {
                    return new guid[0];
                } // if
                else
                {
                    return this.privateTaskIdsField;
                } // else
            }
            set
            {
                if (privateTaskIdsField != value)
                {
                    this.privateTaskIdsField = value;
                    RaisePropertyChanged("privateTaskIds");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 6)]
        public string SessionId
        {
            get
            {
                return sessionIdField;
            }
            set
            {
                if (sessionIdField != value)
                {
                    sessionIdField = value;
                    RaisePropertyChanged("SessionId");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
