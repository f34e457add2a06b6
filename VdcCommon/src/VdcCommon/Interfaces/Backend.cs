/*
 * Declares the WCF contracts a client uses to reach the backend. Two contracts require a session
 * and share the IBackendCallBack callback, so the service can call back to the client over the
 * same duplex channel. Their operations are all non-initiating: a session must already exist
 * before any of them runs. A third, sessionless contract registers and removes searches through
 * one-way calls only.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Users;
using VdcUtils;

namespace VdcCommon.Interfaces
{
    /// <summary>
    /// SessionMode.Required makes WCF reject bindings that cannot carry a session. ServiceKnownType
    /// adds VdcUser to the types the serializer accepts where a declared type is a base type.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IBackendCallBack))]
    [ServiceKnownType(typeof(VdcUser))]   
    public interface IAutoBackend : IUserHandler, ISession
    {
        /// <summary>
        /// With IsInitiating = false, WCF rejects this as the first call on a channel. An
        /// initiating operation must already have opened the session.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        VdcReturnValueBase RunAutoAction(VdcActionType actionType, VdcActionParametersBase parameters);

        [OperationContract(IsInitiating = false)]
        VdcQueryReturnValue RunAutoQuery(VdcQueryType actionType, VdcQueryParametersBase parameters);
    }

    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IBackendCallBack))]
    [ServiceKnownType(typeof(VdcUser))]
    public interface IBackend : IUserHandler, ISession
    {
        /// <summary>
        /// Faults declared as VdcFault reach the client as FaultException&lt;VdcFault&gt;. Other
        /// unhandled exceptions arrive only as a general fault.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(VdcFault))]
        void Initialize();

        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(VdcFault))]
        VdcReturnValueBase RunAction(VdcActionType actionType, VdcActionParametersBase parameters);

        /// <summary>
        /// EndAction has no [OperationContract], so WCF does not expose it as a service operation.
        /// Only code that holds the implementing object directly can call it, and its FaultContract
        /// has no effect on the wire.
        /// </summary>
        [FaultContract(typeof(VdcFault))]
        VdcReturnValueBase EndAction(VdcActionType actionType, VdcActionParametersBase parameters);

        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(VdcFault))]
        VdcQueryReturnValue RunQuery(VdcQueryType actionType, VdcQueryParametersBase parameters);

        /// <summary>
        /// As a one-way operation it returns as soon as the message is sent. The caller receives no
        /// reply and no fault, which is why no FaultContract is declared.
        /// </summary>
        [OperationContract(IsInitiating = false, IsOneWay = true)]
        void RunAsyncQuery(VdcQueryType actionType, VdcQueryParametersBase parameters);

        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(VdcFault))]
        List<VdcReturnValueBase> RunMultipleActions(VdcActionType actionType, List<VdcActionParametersBase> parameters);
    }

    /// <summary>
    /// This contract has no session requirement and no callback contract, so calls can arrive on
    /// any binding. Both operations are one-way, so registering or unregistering reports no result
    /// or error to the caller.
    /// </summary>
    [ServiceContract]
    public interface IAsyncrouniousSearchHandler
    {
        [OperationContract(IsOneWay = true)]
        void RegisterSearch(Guid searchId, string pattern, SearchType searchType);

        [OperationContract(IsOneWay = true)]
        void UnregisterSearch(Guid searchId);
    }
}
