using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries {
    /// <summary>
    /// Data contract serializers write private fields marked DataMember directly, so both values
    /// cross the wire even though they are readonly and have no setters.
    /// </summary>
    [DataContract]
    public class GetVdsBondingOptionsQueryParameters : VdcQueryParametersBase {
        /// <summary>
        /// The id of the Vds we wish to query
        /// </summary>
        [DataMember]
        private readonly int _vdsId;

        /// <summary>
        /// The name of the bond device 
        /// </summary>
        [DataMember]
        private readonly string _bondName;

        public GetVdsBondingOptionsQueryParameters(int vdsId, string bondName) {
            _vdsId = vdsId;
            _bondName = bondName;
        }

        public int VdsId {
            get {
                return _vdsId;
            }
        }

        public string BondName {
            get {
                return _bondName;
            }
        }
    }
}
