using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Queries on one cluster.
    /// </summary>
    [DataContract]
    public class VdsGroupQueryParamenters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _vdsGroupId;

        public VdsGroupQueryParamenters(int vdsGroupId)
        {
            // The base class decides the return type; this class only carries the cluster id.
            _vdsGroupId = vdsGroupId;
        }

        public int VdsGroupId
        {
            get { return _vdsGroupId; }
        }

    }
}
