/*
 * Updates a piped network in a data center: the network is converted to the data-layer form and
 * the UpdateNetwork action runs with DataCenterId. On success the network is written again by id
 * through WriteNetworkById, so the output comes from that lookup rather than from the piped
 * object.
 */
using System;
using System.Management.Automation;

using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsData.Update, "Network", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_Network : PSNetworkCmdlet
    {
        private CLINetwork _networkObject;
        private Guid _dataCenterId;

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLINetwork NetworkObject { get { return _networkObject; } set { _networkObject = value; } }

        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DataCenterId { get { return _dataCenterId; } set { _dataCenterId = value; } }

        protected override string getErrorType()
        {
            return "Unable To Update Network";
        }

        protected override void QProcessRecord()
        {
            // Only the object set is handled; any other set name goes to
            // ThrowErrorInvalidParameterSet.
            switch (base.ParameterSetName)
            {
                case "object":
                    UpdateNetwork();
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }

        private void UpdateNetwork()
        {
            VdcCommon.VdcAction.VdcReturnValueBase returnVal =
                RunAction(VdcCommon.VdcAction.VdcActionType.UpdateNetwork,
                    new VdcCommon.VdcAction.AddNetworkStoragePoolParameters(_dataCenterId, _networkObject.ToVdcDALNetworkObject()));
            if (returnVal != null && returnVal.Succeeded)
            {
                // NetworkObject reads the same field the action used, so the id comes from the
                // piped network.
                WriteNetworkById(NetworkObject.NetworkId, true);
            }
        }
    }
}
