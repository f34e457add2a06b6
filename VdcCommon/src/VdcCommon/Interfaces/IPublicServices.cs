/*
 * Contract with one request-reply query operation; a failure can reach the client as a typed
 * VdcFault.
 */
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.VdcQueries;

namespace VdcCommon.Interfaces
{
    [ServiceContract]
    public interface IPublicServices
    {
        [OperationContract]
        [FaultContract(typeof(VdcFault))]
        VdcQueryReturnValue RunPublicQuery(VdcQueryType queryType, VdcQueryParametersBase parameters);
    }
}
