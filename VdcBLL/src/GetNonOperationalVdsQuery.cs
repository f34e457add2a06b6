/*
 * Returns the hosts of a cluster that have no interface on a given network. For each host in the
 * cluster it loads that host's interfaces and keeps the host when none of them names the network.
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class GetNonOperationalVdsQuery : QueriesCommandBase
    {
        internal GetNonOperationalVdsQuery(NetworkNonOperationalQueryParamenters parameters) : base(parameters) { }

        protected NetworkNonOperationalQueryParamenters NetworkParamaters
        {
            get
            {
                return Parameters as NetworkNonOperationalQueryParamenters;
            }
        }

        protected override void ExecuteQueryCommand()
        {
            var hostIds = new List<VdsStatic>();
            var hosts = DbFacade.Instance.getVdsStaticByVdsGroupId(NetworkParamaters.VdsGroupId);
            foreach (var host in hosts)
            {
                var vdsInterfaces = DbFacade.Instance.getInterfacesByVdsId(host.vds_id);
                // Find returns null when no interface carries the network's name, so only hosts
                // lacking the network are collected. A host with no interfaces at all is also
                // added.
                if(vdsInterfaces.Find(i => i.network_name == NetworkParamaters.Network.name) == null)
                {
                    hostIds.Add(host);
                }
            }
            QueryReturnValue.ReturnValue = hostIds;
        }
    }
}
