/*
 * Describes a host registration request: its id, host name, display name, unique id, netmask,
 * port, cluster id and VDSType. Each value is a serialized auto-property, so DataContract carries
 * the properties themselves. Only VdsName and NetMask stay writable after construction.
 */
#region

using System.Runtime.Serialization;
using VdcDAL;

#endregion

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class RegisterVdsParameters : VdcQueryParametersBase
    {
        #region properties

        [DataMember]
        public int VdsId {get; private set;}

        [DataMember]
        public string VdsHostName {get; private set;}

        /// <summary>
        /// Public setter, so callers may change the name after the object is built.
        /// </summary>
        [DataMember]
        public string VdsName {get; set;}

        [DataMember]
        public string VdsUniqueId {get; private set;}

        /// <summary>
        /// Public setter, unlike the neighbouring read-only values.
        /// </summary>
        [DataMember]
        public string NetMask {get; set;}

        [DataMember]
        public int Port {get; private set;}

        [DataMember]
        public int VdsGroupId {get; private set;}

        [DataMember]
        public VDSType VdsType { get; private set; }
        #endregion

        #region constructors

        /// <summary>
        /// The argument order puts port before netmask, the reverse of the property order above,
        /// and it is the only way to build an instance.
        /// </summary>
        public RegisterVdsParameters(int vdsId, string vds_host_name, string vds_name, string vds_unique_id,
                                     int port, string netmask, int vds_group_id, VDSType vds_type)            
        {
            VdsId = vdsId;
            VdsHostName = vds_host_name;
            VdsName = vds_name;
            VdsUniqueId = vds_unique_id;
            Port = port;
            NetMask = netmask;
            VdsGroupId = vds_group_id;
            VdsType = vds_type;
        }

        #endregion
    }
}
