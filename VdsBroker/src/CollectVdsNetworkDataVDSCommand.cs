using System;
using System.Collections.Generic;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcDAL.DbBroker;
using System.Linq;

namespace VdsBroker
{
    /// <summary>
    /// Reads the host's capabilities, replaces its stored interface data, and marks the host
    /// non-operational if a cluster network is missing.
    /// </summary>
    internal class CollectVdsNetworkDataVDSCommand : GetCapabilitiesVDSCommand
    {
        internal CollectVdsNetworkDataVDSCommand(VdsIdAndVdsVDSCommandParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            base.ExecuteVdsBrokerCommand();

            // The database is updated before the status is checked, so interface data is written
            // even when the call then raises an error.
            UpdateNetworkToDb(Vds);
            ProceedProxyReturnValue();
        }

        /// <summary>
        /// Update DB with interfaces data
        /// </summary>
        /// <returns>True if a cluster network is missing on the host and the host was set non-operational, else false.</returns>
        public static bool UpdateNetworkToDb(VDS vds)
        {
            bool retVal = false;
            //Remove old data
            DbFacade.Instance.GetVDSGroupsByGroupId(vds.vds_group_id);
            // Each interface's stored row and statistics are removed before the new set is added,
            // so interfaces the host no longer reports do not stay behind.
            List<Interface> interfaces = DbFacade.Instance.getInterfacesByVdsId(vds.vds_id);
            foreach (Interface i in interfaces)
            {
                DbFacade.Instance.RemoveVdsInterfaceById(i.id);
                DbFacade.Instance.RemoveInterfaceStatistics(i.id);
            }

            //Update db with new network data, and network statistics
            foreach (Interface i in vds.Interfaces)
            {
                DbFacade.Instance.addVdsInterface(i.InterfaceDynamic);
                DbFacade.Instance.addInterfaceStatistics(i.InterfaceStatistics);
            }

            //Check if all networks are available on the host (and cluster networks were specified)
            bool networkMissing = false;
            {
                List<network> l = DbFacade.Instance.getNetworksByClusterId(vds.vds_group_id);
                // Networks are matched by name only, and a single missing one is enough.
                foreach (network net in l)
                {
                    if (vds.Networks.FirstOrDefault(n => n.name == net.name) == null)
                    {
                        networkMissing = true;
                        break;
                    }
                }
            }

            //Set non-operational
            if (networkMissing && vds.status != VDSStatus.NonOperational)
            {
                ResourceManager.Instance.EventListener.VdsNonOperational(vds.vds_id, VdsMovedToNonOperationalType.Network, true, true, Guid.Empty);
                retVal = true;
            }
            return retVal;
        }
    }
}
