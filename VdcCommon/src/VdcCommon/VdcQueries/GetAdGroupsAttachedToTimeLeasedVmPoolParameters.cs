/*
 * Carries one integer id for a query, which is stored in a readonly serialized field.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAdGroupsAttachedToTimeLeasedVmPoolParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The serializer reads and writes this field, and Id only exposes it.
        /// </summary>
        [DataMember]
        private readonly int _id;
        public GetAdGroupsAttachedToTimeLeasedVmPoolParameters(int id)
        {
            _id = id;
        }
        public int Id
        {
            get { return _id; }
        }
    }
}
