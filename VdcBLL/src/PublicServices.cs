/*
 * Exposes queries to outside callers by forwarding each RunPublicQuery call unchanged to
 * Backend.Instance.RunQuery and returning its result.
 */
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;

namespace VdcBLL
{
    internal class PublicServices : IPublicServices
    {
        public VdcQueryReturnValue RunPublicQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            return Backend.Instance.RunQuery(queryType, parameters);
        }

        public PublicServices()
        {
        }
    }
}
