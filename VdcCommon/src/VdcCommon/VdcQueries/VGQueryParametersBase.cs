using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Base class for VG queries
    /// </summary>
    [DataContract]
    public class VGQueryParametersBase : VdsIdParametersBase
    {
        /// <summary>
        /// Serialized id of a volume group, kept alongside the host id from the base class.
        /// </summary>
        [DataMember]
        public string VGId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the VGQueryParametersBase for Queries that takes a string containing the Id of the wanted Vg
        /// </summary>
        /// <param name="vgID">id of the current vg</param>
        /// <param name="vdsId">identifier of the current Vds</param>
        public VGQueryParametersBase(string vgID, int vdsId)
            : base(vdsId)
        {
            // The volume group id is stored as given; null is not rejected.
            VGId = vgID;
        }

        /// <summary>
        /// Default implementation of the check if returned data type is IQueryable
        /// </summary>
        /// <param name="queryType">the query type</param>
        /// <returns>the kind of data the query returns</returns>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // Reports no queryable return type for any query.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
