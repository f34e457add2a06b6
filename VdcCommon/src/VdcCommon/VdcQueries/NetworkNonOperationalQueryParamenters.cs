using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The hosts of a cluster that lack the given network.
    /// </summary>
    [DataContract]
    public class NetworkNonOperationalQueryParamenters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _vdsGroupId;

        [DataMember]
        private readonly network _network;

        /// <summary>
        /// VdsGroupId picks the cluster and Network is the one looked for. With no override, the
        /// base class decides the return type.
        /// </summary>
        public NetworkNonOperationalQueryParamenters(int vdsGroupId, network network)
        {
            _vdsGroupId = vdsGroupId;
            _network = network;
        }

        public int VdsGroupId
        {
            get { return _vdsGroupId; }
        }

        public network Network
        {
            get { return _network; }
        }

    }
}
