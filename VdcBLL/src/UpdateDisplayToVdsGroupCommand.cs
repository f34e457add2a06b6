/*
 * Sets or clears the display flag of one network on a cluster. CanDoAction loads all
 * network-to-cluster rows of the cluster into _allNetworkCluster and picks the row of the given
 * network into _networkCluster. ExecuteCommand then uses both fields, so it must run after a
 * successful CanDoAction.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    [CustomLogField("NetworkName")]
    class UpdateDisplayToVdsGroupCommand : VdsGroupCommandBase
    {
        private network_cluster _networkCluster;
        /// <summary>
        /// All link rows of the cluster; the target row is an element of this same list.
        /// </summary>
        List<network_cluster> _allNetworkCluster;

        internal UpdateDisplayToVdsGroupCommand(DisplayNetworkToVdsGroupParameters parameters)
            : base(parameters)
        {
        }

        internal DisplayNetworkToVdsGroupParameters DisplayNetworkToVdsGroupParameter
        {
            get { return Parameters as DisplayNetworkToVdsGroupParameters; }
        }

        public string NetworkName
        {
            get { return DisplayNetworkToVdsGroupParameter.Network.name; }
        }

        protected override void ExecuteCommand()
        {
            // When IsDisplay is true, the current display network is cleared first, so that setting
            // the new flag never leaves two networks flagged. If IsDisplay is false for the current
            // display network, the cluster ends up with no display network at all.
            network_cluster displyedNetworkCluster = _allNetworkCluster.FirstOrDefault(n => n.is_display == true);
            // If the target is already the display network, its row is first saved as false and
            // then saved as true below, ending flagged.
            if (DisplayNetworkToVdsGroupParameter.IsDisplay && displyedNetworkCluster != null)
            {
                displyedNetworkCluster.is_display = false;
                DbFacade.Instance.UpdateNetworkToCluster(displyedNetworkCluster);
            }

            // With IsDisplay false, only this row is cleared and the other rows are left as they
            // are.
            _networkCluster.is_display = DisplayNetworkToVdsGroupParameter.IsDisplay;
            DbFacade.Instance.UpdateNetworkToCluster(_networkCluster);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            _allNetworkCluster = DbFacade.Instance.GetAllNetworkToClusterByClusterId(DisplayNetworkToVdsGroupParameter.VdsGroupId);

            _networkCluster = _allNetworkCluster.FirstOrDefault(x => x.network_id == DisplayNetworkToVdsGroupParameter.Network.id);
            // A network not attached to the cluster fails validation without adding any message.
            if (_networkCluster == null)
                return false;

            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.CHANGE_DISPLAY_OF_NETWORK_ON_VDS_GROUP_COMPLETED : AuditLogType.CHANGE_DISPLAY_OF_NETWORK_ON_VDS_GROUP_FAILED; }
        }
    }
}
