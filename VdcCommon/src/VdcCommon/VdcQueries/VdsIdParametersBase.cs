using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Base Parameters for vds query 
    /// </summary>
    [DataContract]
    public class VdsIdParametersBase : VdcQueryParametersBase
    {
        /// <summary>
        /// The private field itself is the serialized member. The public VdsId property is not
        /// marked for serialization.
        /// </summary>
        [DataMember]
        private readonly int _vdsId;
        /// <summary>
        /// Initializes a new instance of the VdsIdParametersBase class.
        /// </summary>
        /// <param name="vdsId">identifier of the current Vds</param>
        public VdsIdParametersBase(int vdsId) 
        {
            // The host id is stored as given, with no range check.
            _vdsId = vdsId;
        }

        /// <summary>
        /// Gets The Id of the current Vds
        /// </summary>
        public int VdsId
        {
            get
            {
                return _vdsId;
            }
        }
    }
}
