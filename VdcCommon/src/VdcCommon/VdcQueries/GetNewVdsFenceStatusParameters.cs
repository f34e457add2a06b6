/*
 * Bundles a host's identity, management address, fencing settings and login credentials for a
 * fence-status query. Values are written once by a constructor into readonly [DataMember] fields,
 * which are what gets serialized. They are read back through getter-only properties.
 */
using System;
using System.Runtime.Serialization;
using VdcCommon.VDSCommands;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetNewVdsFenceStatusParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int? _vds_id;
        [DataMember]
        private readonly Guid _storagePoolId;
        [DataMember]
        private readonly string _managementIp;
        [DataMember]
        private readonly VdsFencingOptions _fencingOptions;
        [DataMember]
        private readonly string _pmType;
        [DataMember]
        private readonly string _user;
        [DataMember]
        private readonly string _password;
        [DataMember]
        private readonly bool _isNewHost;

        /// <summary>
        /// The parameterless form sets only the storage pool id, to Guid.Empty, so every other
        /// field keeps its type default.
        /// </summary>
        public GetNewVdsFenceStatusParameters()
        {
            _storagePoolId = Guid.Empty;
        }

        /// <summary>
        /// Each argument is stored exactly as passed, with no checks, and the host id may be null.
        /// </summary>
        public GetNewVdsFenceStatusParameters(int? vds_id, Guid storagePolId, string managementIp, 
            VdsFencingOptions fencinOptions, string pmType, string user, string password)
        {
            _vds_id = vds_id;
            _storagePoolId = storagePolId;
            _managementIp = managementIp;
            _fencingOptions = fencinOptions;
            _pmType = pmType;
            _user = user;
            _password = password;
        }

        public int? VdsId { get { return _vds_id; } }
        public Guid StoragePoolId { get { return _storagePoolId; } }
        public string ManagementIp { get { return _managementIp; } }
        public VdsFencingOptions FencingOptions { get { return _fencingOptions; } }
        public string PmType { get { return _pmType; } }
        public string User { get { return _user; } }
        public string Password { get { return _password; } }
        /// <summary>
        /// Neither constructor assigns _isNewHost, so an instance built here reports false.
        /// </summary>
        public bool IsNewHost { get { return _isNewHost; } }

        /// <summary>
        /// Returns IQUERYABLE whatever queryType is passed.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
