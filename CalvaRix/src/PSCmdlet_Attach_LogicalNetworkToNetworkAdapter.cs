/*
 * Cmdlet that attaches a logical network to one existing adapter of a host, optionally with
 * address, subnet, gateway and boot protocol. PowerShell binds the parameters, and QProcessRecord
 * accepts only the object set. AttachNetworkToNetworkAdapter then sends a single
 * AttachNetworkToVdsInterface action built from the adapter's underlying data record. On success
 * it writes the input host to the pipeline.
 */
using System;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;

namespace CalvaRix
{
    [Cmdlet("Attach", "LogicalNetworkToNetworkAdapter", DefaultParameterSetName = "object")]
    public class PSCmdlet_Attach_LogicalNetworkToNetworkAdapter : PSHostCmdlet
    {
        private CLIHostNetworkAdapter _networkAdapterObject;
        private CLINetwork _network;

        private CLIHost hostObject;

        private string _address;
        private string _subnet;
        private string _gateway;
        /// <summary>
        /// Stays None unless the BootProtocol setter or AttachNetworkToNetworkAdapter changes it.
        /// </summary>
        private VdcDAL.NetworkBootProtocol _bootProtocol = VdcDAL.NetworkBootProtocol.None;


        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return hostObject; } set { hostObject = value; } }

        [Parameter(Mandatory = true)]
        public CLINetwork Network { get { return _network; } set { _network = value; } }

        /// <summary>
        /// The adapter's Interface record, not its name, is sent to the backend, so this has to be
        /// an adapter object built from a host's interface data.
        /// </summary>
        [Parameter(Mandatory = true)]
        public CLIHostNetworkAdapter NetworkAdapterObject { get { return _networkAdapterObject; } set { _networkAdapterObject = value; } }

        [Parameter(Mandatory = false)]
        public string Address { get { return _address; } set { _address = value; } }

        [Parameter(Mandatory = false)]
        public string Subnet { get { return _subnet; } set { _subnet = value; } }

        [Parameter(Mandatory = false)]
        public string Gateway { get { return _gateway; } set { _gateway = value; } }

        [Parameter(Mandatory = false)]
        [CalvaRix.Extentions.Validation.General.ValidateEnumMemeber(typeof(VdcDAL.NetworkBootProtocol), "BootProtocol", "")]
        public String BootProtocol { get { return _bootProtocol.ToString(); } set { _bootProtocol = (VdcDAL.NetworkBootProtocol)Enum.Parse(typeof(VdcDAL.NetworkBootProtocol), value); } }

        protected override string getErrorType()
        {
            return "UnableToCreateHost";
        }

        protected override void QProcessRecord()
        {

            // Only the object set is handled; any other set ends in the invalid-parameter-set
            // error.
            switch (ParameterSetName)
            {
                case "object":
                    {
                        AttachNetworkToNetworkAdapter();
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        private void AttachNetworkToNetworkAdapter()
        {
            if ((_bootProtocol == VdcDAL.NetworkBootProtocol.None) && !string.IsNullOrEmpty(_address))
            {
                _bootProtocol = VdcDAL.NetworkBootProtocol.StaticIp;
            }

            // Address, Subnet and Gateway are passed on as given, so each one is null when it was
            // not supplied.
            VdcReturnValueBase vdcReturnValueBase = RunAction(VdcActionType.AttachNetworkToVdsInterface, new AttachNetworkToVdsParameters(hostObject.HostId, _network.ToVdcDALNetworkObject(), _networkAdapterObject.Interface){
                Address = _address,
                 Subnet = _subnet,
                 Gateway = _gateway,
                 BootProtocol = _bootProtocol
            });

            // A result that did not succeed writes nothing here.
            if (vdcReturnValueBase.Succeeded)
            {
                WriteObject(hostObject);
            }
        }
    }
}
