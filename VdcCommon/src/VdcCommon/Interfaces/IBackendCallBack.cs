/*
 * Callback contract the service invokes on a connected client. IUserBackend names it as its
 * CallbackContract, so these calls travel back over that client's session. Every operation is
 * one-way, so the service sends the call and gets neither a reply nor a fault back from the
 * client.
 */
using System;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using event_subscriber = VdcDAL.event_subscriber;

namespace VdcCommon.Interfaces
{
    /// <summary>
    /// The known types let the serializer accept these concrete classes where an operation declares
    /// only an interface, such as IRegisterQueryUpdatedData. A concrete object whose type is not
    /// listed here cannot be serialized.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(AdUser))]
    [ServiceKnownType(typeof(DbUser))]
    [ServiceKnownType(typeof(ad_groups))]
    [ServiceKnownType(typeof(storage_domains))]
    [ServiceKnownType(typeof(DiskImage))]
    [ServiceKnownType(typeof(vm_pools))]
    [ServiceKnownType(typeof(roles))]
    [ServiceKnownType(typeof(VDS))]
    [ServiceKnownType(typeof(AuditLog))]
    [ServiceKnownType(typeof(custom_actions))]
    [ServiceKnownType(typeof(bookmarks))]
    [ServiceKnownType(typeof(VDSGroup))]
    [ServiceKnownType(typeof(event_subscriber))]
    [ServiceKnownType(typeof(ListIVdcQueryableUpdatedData))]
    [ServiceKnownType(typeof(VmTemplate))]
    [ServiceKnownType(typeof(VM))]
    [ServiceKnownType(typeof(storage_pool))]
    [ServiceKnownType(typeof(VdcDAL.network))]
    [ServiceKnownType(typeof(VdcDAL.Interface))]
    public interface IBackendCallBack
    {
        [OperationContract(IsOneWay = true)]
        void QueryDataChanged(Guid queryId, IRegisterQueryUpdatedData updatedData);
        [OperationContract(IsOneWay = true)]
        void QueryFailed(Guid queryId);
        [OperationContract(IsOneWay = true)]
        void BackendException(VdcActionType actionType, VdcFault fault);
    }
}
