using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Transactions;
using VdcCommon.Users;
using VdcDAL;
using VdcUtils;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;
using System.Web;


namespace VdcCommon.VdcAction
{
    // DataContractSerializer can only rebuild a derived parameters type sent through a base-typed
    // member if that type is listed here, so every new subclass sent this way needs its own
    // KnownType entry.
    [Serializable]
    [KnownType(typeof(AddVmAndAttachToUserParameters))]
    [KnownType(typeof(AddVmTemplateParameters))]
    [KnownType(typeof(UpdateVmTemplateParameters))]
    [KnownType(typeof(VmTemplateParametersBase))]
    [KnownType(typeof(VmPoolParametersBase))]
    [KnownType(typeof(AddVmToPoolParameters))]
    [KnownType(typeof(VmPoolOperationParameters))]
    [KnownType(typeof(AddVmPoolWithVmsParameters))]
    [KnownType(typeof(RemoveVmFromPoolParameters))]
    [KnownType(typeof(VmPoolSimpleUserParameters))]
    [KnownType(typeof(DetachUserFromTimeLeasedPoolParameters))]
    [KnownType(typeof(UpdateUserVmPoolParameters))]
    [KnownType(typeof(VmPoolUserParameters))]
    [KnownType(typeof(AttachUserToTimeLeasedPoolParameters))]
    [KnownType(typeof(TagsActionParametersBase))]
    [KnownType(typeof(TagsOperationParameters))]
    [KnownType(typeof(MoveTagParameters))]
    [KnownType(typeof(AttachEntityToTagParameters))]
    [KnownType(typeof(AttachVdsToTagParameters))]
    [KnownType(typeof(TagsVmMapParameters))]
    [KnownType(typeof(CustomActionParamatersBase))]
    [KnownType(typeof(CustomActionOperationParameters))]
    [KnownType(typeof(RunCustomActionParameters))]
    [KnownType(typeof(AdElementParametersBase))]
    [KnownType(typeof(AdGroupElementParametersBase))]
    [KnownType(typeof(VmToAdGroupParameters))]
    [KnownType(typeof(VmToAdElementParameters))]
    [KnownType(typeof(VmPoolToAdElementParameters))]
    [KnownType(typeof(VmPoolToAdGroupParameters))]
    [KnownType(typeof(DetachAdGroupFromTimeLeasedPoolParameters))]
    [KnownType(typeof(ADElementTimeLeasedVmPoolParametersBase))]
    [KnownType(typeof(AttachAdGroupTimeLeasedPoolCommandParameters))]
    [KnownType(typeof(SetAdGroupRoleParameters))]
    [KnownType(typeof(VmOperationParameterBase))]
    [KnownType(typeof(RemoveVmFromImportExportParamenters))]
    [KnownType(typeof(ShutdownVmParameters))]
    [KnownType(typeof(StopVmParameters))]
    [KnownType(typeof(RunVmParams))]
    [KnownType(typeof(LogoffVmParameters))]
    [KnownType(typeof(ChangeDiskCommandParameters))]
    [KnownType(typeof(MonitorCommandParameters))]
    [KnownType(typeof(SetVmTicketParameters))]
    [KnownType(typeof(VmManagementParametersBase))]
    [KnownType(typeof(AddVmFromTemplateParameters))]
    [KnownType(typeof(AddVmFromScratchParameters))]
    [KnownType(typeof(AddSANStorageDomainParameters))]
    [KnownType(typeof(ExportVmParameters))]
    [KnownType(typeof(ExportVmTemplateParameters))]
    [KnownType(typeof(VmTemplateImportExportParameters))]
    [KnownType(typeof(AddVMFromImportCandidateParameters))]
    [KnownType(typeof(AddVmTemplateFromImportParameters))]
    [KnownType(typeof(VmToUserParameters))]
    [KnownType(typeof(SetUserRoleParameters))]
    [KnownType(typeof(LoginUserParameters))]
    [KnownType(typeof(LogoutUserParameters))]
    [KnownType(typeof(BookmarksParametersBase))]
    [KnownType(typeof(BookmarksOperationParameters))]
    [KnownType(typeof(VdsGroupParametersBase))]
    [KnownType(typeof(VdsGroupOperationParameters))]
    [KnownType(typeof(VdsShutdownParameters))]
    [KnownType(typeof(CreateAllSnapshotsFromVmParameters))]
    [KnownType(typeof(ImagesActionsParametersBase))]
    [KnownType(typeof(ImagesContainterParametersBase))]
    [KnownType(typeof(MergeSnapshotParamenters))]
    [KnownType(typeof(RemoveImageParameters))]
    [KnownType(typeof(CreateImageTemplateParameters))]
    [KnownType(typeof(AddImageFromScratchParameters))]
    [KnownType(typeof(AddImageFromImportParameters))]
    [KnownType(typeof(CreateSnapshotFromTemplateParameters))]
    [KnownType(typeof(PowerClientMigrateOnConnectCheckParameters))]
    [KnownType(typeof(ChangeUserPasswordParameters))]
    [KnownType(typeof(SetDedicatedVmParameters))]
    [KnownType(typeof(InstallVdsParameters))]
    [KnownType(typeof(ApproveVdsParameters))]
    [KnownType(typeof(PermissionsOperationsParametes))]
    [KnownType(typeof(RolesParameterBase))]
    [KnownType(typeof(RolesOperationsParameters))]
    [KnownType(typeof(RolesActionMapParameters))]
    [KnownType(typeof(RoleWithMultipleActionsParameters))]
    [KnownType(typeof(CreateComputerAccountParameters))]
    [KnownType(typeof(StoragePoolParametersBase))]
    [KnownType(typeof(StoragePoolManagementParameter))]
    [KnownType(typeof(StoragePoolWithStoragesParameter))]
    [KnownType(typeof(StorageDomainParametersBase))]
    [KnownType(typeof(StorageDomainPoolParametersBase))]
    [KnownType(typeof(DetachStorageDomainFromPoolParameters))]
    [KnownType(typeof(StorageDomainManagementParameter))]
    [KnownType(typeof(StorageServerConnectionParametersBase))]
    [KnownType(typeof(AttachNetworkToVdsParameters))]
    [KnownType(typeof(UpdateNetworkToVdsParameters))]
    [KnownType(typeof(AddBondParameters))]
    [KnownType(typeof(RemoveBondParameters))]
    [KnownType(typeof(AddNetworkStoragePoolParameters))]
    [KnownType(typeof(AttachNetworkToVdsGroupParameter))]
    [KnownType(typeof(DisplayNetworkToVdsGroupParameters))]
    [KnownType(typeof(AddVmInterfaceParameters))]
    [KnownType(typeof(AddVmTemplateInterfaceParameters))]
    [KnownType(typeof(RemoveVmInterfaceParameters))]
    [KnownType(typeof(VdsClusterParameters))]
    [KnownType(typeof(ImageOperation))]
    [KnownType(typeof(TryBackToAllSnapshotsOfVmParameters))]
    [KnownType(typeof(RestoreAllSnapshotsParameters))]
    [KnownType(typeof(AddDiskToVmParameters))]
    [KnownType(typeof(RemoveDisksFromVmParameters))]
    [KnownType(typeof(MaintananceNumberOfVdssParameters))]
    [KnownType(typeof(MoveOrCopyParameters))]
    [KnownType(typeof(MoveVmParameters))]
    [KnownType(typeof(ImportVmParameters))]
    [KnownType(typeof(ImprotVmTemplateParameters))]
    [KnownType(typeof(EventSubscriptionParametesBase))]
    [KnownType(typeof(UpdateVmDiskParameters))]
    [KnownType(typeof(DiskImage))]
    [KnownType(typeof(DiskImageBase))]
    [KnownType(typeof(RemoveVgParameters))]
    [KnownType(typeof(ExtendSANStorageDomainParameters))]
    [KnownType(typeof(MigrateVmToServerParameters))]
    [KnownType(typeof(MigrateVmParameters))]
    [KnownType(typeof(FenceVdsActionParameters))]
    [KnownType(typeof(FenceVdsResultTreatmentParameters))]
    [KnownType(typeof(SetStoragePoolStatusParameters))]
    [KnownType(typeof(SetConfigurationValueParametes))]
    [KnownType(typeof(List<VdcActionType>))]
    [KnownType(typeof(HibernateVmParameters))]
    [KnownType(typeof(NetworkBootProtocol))]
    [KnownType(typeof(FenceVdsManualyParameters))]
    [KnownType(typeof(UpdateVdsActionParameters))]
    [KnownType(typeof(VolumeFormat))]
    [KnownType(typeof(RemoveStorageDomainParameters))]
    [KnownType(typeof(RecoveryStoragePoolParameters))]
    [KnownType(typeof(MoveOrCopyImageGroupParameters))]
    [KnownType(typeof(RemoveVmParameters))]
    [DataContract]
    [KnownType(typeof(VdsActionParameters))]
    [KnownType(typeof(AddVdsActionParameters))]
    [KnownType(typeof(VdsOperationActionParameters))]
    public class VdcActionParametersBase
    {
        // This is serialized through the field, so the wire name follows the field name and not
        // the property.
        [DataMember]
        private bool _forceSynconized ;
        // This is not sent over the wire. On the receiving side, SessionId falls back to the
        // serialized HttpSessionId.
        [NonSerialized]
        private string _sessionId;
        [DataMember]
        private bool _shouldBeLogged;
        [NonSerialized, DataMember]
        private TransactionScopeOption _transctionOption;
        // This is not a DataMember, so child parameters do not cross a data contract boundary. The
        // receiver sees only the lazily created empty list.
        private List<VdcActionParametersBase> _imagesParameters;
        // This is readonly and set once in the constructor. A deserialized instance keeps the
        // value from the stream.
        [DataMember]
        private readonly long _taskStartTime;

        /// <summary>
        /// This is a temporary workaround, due to the fact that some command calls other commands using RunAction
        /// and by doing so exceptions will be thrown.
        /// Scenario: "add vms" calls "AttachStorageDomainToPool" thus generating a cross reference exception.
        /// Workaround: VM commands will set this flag to 'ForceSynconized = false', which allows all of their internal commands
        /// to be executed syncrounously.
        /// </summary>
        /// <returns></returns>
        public bool ForceSynconized
        {
            get { return _forceSynconized; }
            set { _forceSynconized = value; }
        }

        // DataContractSerializer does not run this constructor, so these defaults apply only to
        // objects built in code. Deserialized objects take their values from the stream.
        public VdcActionParametersBase()
        {
            _forceSynconized = false;
            _shouldBeLogged = true;
            _transctionOption =
                TransactionScopeOption.Required;
            TaskGroupSuccess = true;
            // When the code runs outside ASP.NET there is no HTTP context, so HttpSessionId stays
            // null. A host without System.Web's HttpContext (the PowerShell 7 host) never reaches it.
            if (Type.GetType("System.Web.HttpContext, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false) != null)
            {
                ReadHttpSessionId();
            }
            // These are local-time ticks taken when the object is built, not when the action runs.
            _taskStartTime = DateTime.Now.Ticks;

            ParentCommand = VdcActionType.Unknown;
        }

        // Kept out of the constructor so that HttpContext is resolved only when this runs.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReadHttpSessionId()
        {
            if (HttpContext.Current!=null && HttpContext.Current.Session != null)
            {
                HttpSessionId = HttpContext.Current.Session.SessionID;
            }
        }

        // The value is resolved lazily and cached. Setting null or empty makes the next read
        // resolve it again.
        public string SessionId
        {
            get
            {
                if (string.IsNullOrEmpty(_sessionId))
                {
                    if (HttpSessionId != null)
                    {
                        _sessionId = HttpSessionId;
                    }
                    else//this isnt hosted
                    {
                        // Outside a web host this caches an empty string, never null.
                        _sessionId = String.Empty;
                    }
                }
                return _sessionId;
            }
            set
            {
                _sessionId = value;
            }    
        }
        // This is sent on the wire, which is how a receiver without an HTTP context still gets a
        // session id.
        [DataMember]
        public string HttpSessionId { get; private set; }
        /// <summary>
        /// This property is a temporary property until the whole security authentication and
        /// authorization logic will be introduced it will hold the current user that invoked the action.
        /// The idea is that at the execution time of an action we can check the permissions of the user that
        /// invoked the action while we are running the code as an element of the execution context 
        /// </summary>
        [DataMember]
        public IVdcUser ParametersCurrentUser { get; set; }


        /// <summary>
        /// In general this flags dictates if the parameters of the action will be logged to the audit log or not.
        /// The default value is true.
        /// </summary>
        /// <returns></returns>
        public bool ShouldBeLogged
        {
            get { return _shouldBeLogged; }
            set { _shouldBeLogged = value; }
        }

        /// <summary>
        /// This property is the TransactionScopeOption property of the TransactionScope object. 
        /// The default value in the TransactionScopeOption.Required.
        /// </summary>
        public TransactionScopeOption TransactionScopeOption
        {
            get { return _transctionOption; }
            set { _transctionOption = value; }
        }

        [DataMember]
        public VdcActionType ParentCommand { get; set; }

        /// <summary>
        /// Indicates whether an action is a part of multiple actions ones or not.
        /// This flag will tell a specific action whether or not validations should not be processed. 
        /// </summary>
        [DataMember]
        public bool MultipleAction { get; set; }

        /// <summary>
        /// Images parameters of the action. If the action has children actions its parameters will be put here.
        /// </summary>
        public virtual List<VdcActionParametersBase> ImagesParameters
        {
            // This never returns null: a missing or null-assigned list is replaced by a new empty
            // one on first read.
            get
            {
                if (_imagesParameters == null)
                    _imagesParameters = new List<VdcActionParametersBase>();
                return _imagesParameters;
            }
            set { _imagesParameters = value;}
        }

        // This defaults to true in the constructor and is not a DataMember, so it is not sent.
        public bool TaskGroupSuccess { get; set; }

        /// <summary>
        /// This method is invoked to end ended tasks (tasks that returned from the backend).
        /// It allows to add a logic to perform when this task returned.
        /// For example adding entities to the backend or audit logging or putting a flag on the entity
        /// that an async task was ended.
        /// </summary>
        /// <param name="taskInfo">The ended task info provided by the BE.</param>
        /// <param name="visitor">The visitor object that will actually performed the logic.</param>
        public bool Accept(EndedTaskInfo taskInfo, IEndedTaskVisitor visitor)
        {
            // The visitor sees this object first. Children are tried only when this object returns
            // false, in list order, depth first. The walk stops at the first true. With no
            // children the result is the visitor's own answer.
            bool res = visitor.Visit(taskInfo, this);
            if (res==false)
            {
                foreach (VdcActionParametersBase images in ImagesParameters)
                {
                    res = images.Accept(taskInfo, visitor);
                    if (res == true)
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// This property is used by the command in order to hold the relevant entity Id (such as VM ID when
        /// the command is for a vm) this object is used by the 'handle ended tasks' mechanism.
        /// Any command that wants to do special handling when is ended,
        /// should have this parameter with the right value.
        /// </summary>
        public object EntityId { get; set; }

        public long TaskStartTime { get { return _taskStartTime; } }

        [DataMember]
        public List<Guid> TaskIds { get; set; }
    }
}
