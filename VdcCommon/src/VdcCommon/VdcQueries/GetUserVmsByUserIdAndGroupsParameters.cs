/*
 * Carries a Guid and a string of groups for a query, which are serialized through readonly fields.
 */
using System;
using System.Runtime.Serialization;
namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetUserVmsByUserIdAndGroupsParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;
        [DataMember]
        private readonly string _groups;
        public GetUserVmsByUserIdAndGroupsParameters(Guid id, string groups)
        {
            _id = id;
            // The groups arrive as one string and are stored without parsing or null checks.
            _groups = groups;
        }

        public Guid Id
        {
            get { return _id; }
        }
        public string Groups
        {
            get { return _groups; }
        }
    }
}
