/*
 * Session-required contract for running user actions and queries. IBackendCallBack is its callback
 * contract, so the service reports query data changes, query failures and action exceptions over
 * the same session. The known type lets VdcUser instances appear where a less specific type is
 * declared.
 */
using System.Collections.Generic;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using VdcCommon.Users;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcCommon.Interfaces
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IBackendCallBack))]
    [ServiceKnownType(typeof(VdcUser))]
    public interface IUserBackend : ISession
    {
        [OperationContract]
        VdcReturnValueBase RunUserAction(VdcActionType actionType, VdcActionParametersBase parameters);

        [OperationContract]
        VdcQueryReturnValue RunUserQuery(VdcQueryType actionType, VdcQueryParametersBase parameters);

        /// <summary>
        /// Takes a single action type with a list of parameter sets and returns a list of results.
        /// </summary>
        [OperationContract]
        List<VdcReturnValueBase> RunUserMultipleActions(VdcActionType actionType, List<VdcActionParametersBase> parameters);
    }
}
