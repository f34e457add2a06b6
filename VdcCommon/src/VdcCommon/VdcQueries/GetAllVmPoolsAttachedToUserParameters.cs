/*
 * Query parameters naming the user whose attached VM pools are wanted. The user is fixed at
 * construction and exposed read-only.
 */
using System.Runtime.Serialization;
using VdcCommon.Users;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllVmPoolsAttachedToUserParameters : VdcQueryParametersBase
    {
        public GetAllVmPoolsAttachedToUserParameters(VdcUser user)
        {
            _user = user;
        }

        [DataMember] private readonly VdcUser _user;

        public VdcUser User => _user;
    }

}
