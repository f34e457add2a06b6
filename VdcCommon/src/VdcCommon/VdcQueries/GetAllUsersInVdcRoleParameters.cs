/*
 * Carries one VdcRole value for a query, which is serialized through a readonly field.
 */
using System.Runtime.Serialization;
using VdcDAL;
namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllUsersInVdcRoleParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly VdcRole _id;
        public GetAllUsersInVdcRoleParameters(VdcRole id)
        {
            _id = id;
        }

        public VdcRole Id
        {
            get { return _id; }
        }
    }
}
