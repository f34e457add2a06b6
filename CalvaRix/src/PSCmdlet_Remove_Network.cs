/*
 * Removes a network from a data center, either a piped CLINetwork or one found by name. The object
 * path converts the piped network, runs RemoveNetwork directly and writes the network on success.
 * The name path first loads all networks of DataCenterId and runs the action on the first one
 * whose name matches exactly. Both paths pass DataCenterId as the data center.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcQueries;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "Network", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Network : PSNetworkCmdlet
    {
        private CLINetwork _networkObject;
        private string _networkName;
        private Guid _dataCenterId;

        [Parameter(Position = 0, Mandatory = true, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        public string Name { get { return _networkName; } set { _networkName = value; } }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLINetwork NetworkObject { get { return _networkObject; } set { _networkObject = value; } }

        /// <summary>
        /// Mandatory in both sets, and it can also be bound from pipeline input.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DataCenterId { get { return _dataCenterId; } set { _dataCenterId = value; } }

        protected override string getErrorType()
        {
            return "Unableb To Remove Network";
        }

        protected override void QProcessRecord()
        {
            switch (base.ParameterSetName)
            {
                case "object":
                    RemoveNetwork();
                    break;
                case "details":
                    // This check happens only in the details set; the object path sends whatever
                    // id was bound, including Guid.Empty.
                    if (_dataCenterId == Guid.Empty)
                    {
                        ThrowErrorInvalidArgument("DataCenterId parameter is missing", null);
                        return;
                    }
                    RemoveNetworkByName();
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }

        private void RemoveNetwork()
        {
            // Uses the same parameter type as adding, carrying the network converted from the
            // piped object.
            VdcReturnValueBase  returnVal = RunAction(VdcCommon.VdcAction.VdcActionType.RemoveNetwork,
                new VdcCommon.VdcAction.AddNetworkStoragePoolParameters(_dataCenterId, _networkObject.ToVdcDALNetworkObject()));
            if (returnVal != null && returnVal.Succeeded)
            {
                WriteObject(_networkObject);
            }
        }
        private void RemoveNetworkByName()
        {
            VdcQueryReturnValue queryRetval =
                VdcFrontend.Frontend.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetAllNetworks,
                    new VdcCommon.VdcQueries.GetAllNetworkQueryParamenters(_dataCenterId));

            // Only Succeeded is tested here; when it is false, this method removes nothing and
            // raises no error.
            if (queryRetval.Succeeded)
            {
                network detailedModel = null;
                foreach (network model in (List<network>)queryRetval.ReturnValue)
                {
                    // The comparison is exact and case-sensitive, and with duplicate names the
                    // first one in query order is chosen.
                    if (model.name == _networkName)
                    {
                        detailedModel = model;
                        break;
                    }
                }

                if (detailedModel != null)
                {
                    // Unlike the object path, the action's result is not checked and nothing is
                    // written.
                    RunAction(VdcCommon.VdcAction.VdcActionType.RemoveNetwork,
                        new VdcCommon.VdcAction.AddNetworkStoragePoolParameters(_dataCenterId, detailedModel));
                }
                else
                {
                    ThrowErrorInvalidInput("Network does not exist", _networkName);
                }
            }
        }

    }
}
