/*
 * Checks whether a host's interfaces carry every network defined for its cluster, and moves the
 * host to non-operational when any network is missing. It counts the cluster networks that have an
 * interface with the same network name. When that count is lower than the number of networks, it
 * runs SetNonOperationalVds with SaveToDb set.
 */
namespace VdcBLL
{
    using System.Collections.Generic;
    using System.Linq;
    using VdcCommon.VdcAction;
    using VdcDAL;
    using VdcDAL.DbBroker.AuditLogHandling;
    using VdcDAL.DbBroker;

    internal class HandleVdsNetworkChangedCommand : VdsCommand
    {
        internal HandleVdsNetworkChangedCommand(VdsClusterParameters parameters) : base(parameters)
        {
        }

        private VdsClusterParameters VdsClusterParameters
        {
            get { return Parameters as VdsClusterParameters; }
        }

        protected override void ExecuteCommand()
        {
            bool internalIsSet = false;
            List<network> networks = DbFacade.Instance.getNetworksByClusterId(VdsClusterParameters.VdsGroupId);

            // For example, cluster networks A and B with interfaces carrying only A give a count
            // of 1 against 2, so internalIsSet is false; an empty network list gives 0 == 0 and
            // counts as set.
            internalIsSet = networks.Where(n => VdsClusterParameters.Interfaces.FirstOrDefault(i => i.network_name == n.name) != null).Count() == networks.Count;

            if (!internalIsSet)
            {
                VdcReturnValueBase returnValue = Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds,
                    new SetNonOperationalVdsParameters(VdsClusterParameters.VdsId, VdsMovedToNonOperationalType.General) { SaveToDb = true });
                if (returnValue.Succeeded)
                {
                    Succeeded = true;
                }
            }
            else
            {
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.NETWORK_CLUSTER_ATTACH_FAILED;
                }
                return AuditLogType.NETWORK_CLUSTER_ATTACH;
            }
        }
    }
}
