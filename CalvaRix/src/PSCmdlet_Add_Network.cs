/*
 * Adds a network to a data center, either from a piped CLINetwork or from separate details
 * gathered into a new CLINetwork. Both paths go through AddNetwork. It converts the object to the
 * data-layer form, runs the AddNetwork action and writes the same object back on success.
 * DataCenterId is mandatory in both sets, and AddNetwork always takes the data center id from that
 * parameter.
 */
using System;
using System.Management.Automation;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "Network", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Network : PSNetworkCmdlet
    {
        private CLINetwork _networkObject;
        private Guid _dataCenterId;
        private string _networkName;
        private string _address;
        private string _netmask;
        /// <summary>
        /// Nullable, so an omitted VlanId stays null all the way into the CLINetwork constructor
        /// instead of becoming a number.
        /// </summary>
        private Nullable<int> _vlanId;
        private bool _stp;
        private string _description;
        private string _gateway;
        private Nullable<bool> _is_display;

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLINetwork NetworkObject { get { return _networkObject; } set { _networkObject = value; } }

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = false)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        public string Name { get { return _networkName; } set { _networkName = value; } }

        [Parameter(Mandatory = true)]
        public Guid DataCenterId { get { return _dataCenterId; } set { _dataCenterId = value; } }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 25)]
        public string Address { get { return _address; } set { _address = value; } }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 25)]
        public string NetMask { get { return _netmask; } set { _netmask = value; } }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        public int VlanId
        {
            // Reading the property gives -1 when no VLAN was set, while the field itself stays
            // null.
            get { return _vlanId.HasValue ? _vlanId.Value : -1; }
            set { _vlanId = value; }
        }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        public SwitchParameter STP { get { return _stp; } set { _stp = value; } }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        public bool IsDispay
        {
            // Same pattern as VlanId: an unset value reads back as false but reaches CLINetwork as
            // null.
            get { return _is_display.HasValue ? _is_display.Value : false; }
            set { _is_display = value; }
        }

        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        public string Description { get { return _description; } set { _description = value; } }

        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 25)]
        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = false)]
        public string Gateway { get { return _gateway; } set { _gateway = value; } }

        protected override string getErrorType()
        {
            return "Unable To Add Network";
        }

        protected override void QProcessRecord()
        {
            switch (base.ParameterSetName)
            {
                case "object":
                    AddNetwork(_networkObject);
                    break;
                case "details":
                    // The raw fields are passed, so unset values arrive as null rather than as the
                    // getter defaults of -1 and false.
                    AddNetwork(
                        new CLINetwork(_dataCenterId, _networkName, _address, _netmask,
                            _vlanId, _stp, _description, _gateway, _is_display));
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }

        private void AddNetwork(CLINetwork net)
        {
            // The parameters use _dataCenterId, not any value on the network, so in the object set
            // the network is added to the DataCenterId given to the cmdlet.
            VdcCommon.VdcAction.VdcReturnValueBase returnVal =
                RunAction(VdcCommon.VdcAction.VdcActionType.AddNetwork,
                    new VdcCommon.VdcAction.AddNetworkStoragePoolParameters(_dataCenterId,
                        net.ToVdcDALNetworkObject()));

            // Nothing is written when the action returns null or reports failure.
            if (returnVal != null && returnVal.Succeeded)
            {
                WriteObject(net);
            }
        }
    }
}
