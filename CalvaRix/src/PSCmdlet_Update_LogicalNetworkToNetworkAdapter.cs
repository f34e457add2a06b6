/*
 * Each piped host runs the UpdateNetworkToVdsInterface action once. Its adapters are reduced to
 * interfaces, and the address, boot protocol and bond settings go in the same parameters object.
 * On success, the host is fetched again by id and written out. QProcessRecord sends only the
 * "object" set to the private method, which may promote the boot protocol to StaticIp before the
 * action runs.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;

namespace CalvaRix
{
    /// <summary>
    /// Cmdlet that changes a network already bound on a host, identified by OldNetworkName, over
    /// one or more adapters, with optional bond settings.
    /// </summary>
    [Cmdlet(VerbsData.Update, "LogicalNetworkToNetworkAdapter", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_LogicalNetworkToNetworkAdapter : PSHostCmdlet
    {
        private CLINetwork _network;

        private CLIHost hostObject;

        private string _oldNetworkName;
        private string _address;
        private string _subnet;
        private string _gateway;
        private CLIHostNetworkAdapter[] _networkAdapterObjects;
        /// <summary>
        /// This field starts as None. The method may set it to StaticIp, and the instance keeps
        /// that value for later records in the same pipeline.
        /// </summary>
        private VdcDAL.NetworkBootProtocol _bootProtocol = VdcDAL.NetworkBootProtocol.None;
        private string _bondName;
        private string _bondingOptions;
        /// <summary>
        /// Connectivity check is off unless the caller asks for it.
        /// </summary>
        private bool _checkConectivity = false;


        /// <summary>
        /// HostObject binds from the pipeline by value or by property name. Each host that arrives
        /// this way triggers its own QProcessRecord call, which uses the same Network, adapters and
        /// settings.
        /// </summary>
        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return hostObject; } set { hostObject = value; } }

        [Parameter(Mandatory = true)]
        public CLINetwork Network { get { return _network; } set { _network = value; } }

        [Parameter(Mandatory = true)]
        public string OldNetworkName { get { return _oldNetworkName; } set { _oldNetworkName = value; } }

        /// <summary>
        /// Each element's Interface is read in order to build the list passed to the action, so a
        /// null element fails before the action runs.
        /// </summary>
        [Parameter(Mandatory = true)]
        public CLIHostNetworkAdapter[] NetworkAdapterObjects { get { return _networkAdapterObjects; } set { _networkAdapterObjects = value; } }

        [Parameter(Mandatory = false)]
        public string Address { get { return _address; } set { _address = value; } }

        [Parameter(Mandatory = false)]
        public string Subnet { get { return _subnet; } set { _subnet = value; } }

        [Parameter(Mandatory = false)]
        public string Gateway { get { return _gateway; } set { _gateway = value; } }

        /// <summary>
        /// The setter converts the name with Enum.Parse, which is case-sensitive here. The getter
        /// returns the enum member's own name, so a value reads back in that spelling.
        /// </summary>
        [Parameter(Mandatory = false)]
        [CalvaRix.Extentions.Validation.General.ValidateEnumMemeber(typeof(VdcDAL.NetworkBootProtocol), "BootProtocol", "")]
        public String BootProtocol { get { return _bootProtocol.ToString(); } set { _bootProtocol = (VdcDAL.NetworkBootProtocol)Enum.Parse(typeof(VdcDAL.NetworkBootProtocol), value); } }

        /// <summary>
        /// This parameter is optional. When it is omitted, a null bond name is passed to the action
        /// along with the other settings.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateSet("bond0", "bond1", "bond2", "bond3", "bond4")]
        public String BondName { get { return _bondName; } set { _bondName = value; } }

        [Parameter(Mandatory = false)]
        public String BondingOptions { get { return _bondingOptions; } set { _bondingOptions = value; } }

        /// <summary>
        /// This is a bool rather than a SwitchParameter, so callers must pass a value, for example
        /// -CheckConectivity $true.
        /// </summary>
        [Parameter(Mandatory = false)]
        public bool CheckConectivity { get { return _checkConectivity; } set { _checkConectivity = value; } }

        protected override string getErrorType()
        {
            // The attach, detach and remove-bond cmdlets above return this same error type.
            return "UnableToCreateHost";
        }

        protected override void QProcessRecord()
        {

            // "object" is the only declared set, and it is also the default, so the default branch
            // is reached only with an unknown set name.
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

        /// <summary>
        /// Despite its name, this runs the UpdateNetworkToVds action.
        /// </summary>
        private void AttachNetworkToNetworkAdapter()
        {
            // Same rule as attach: an address with no protocol means a static setup.
            if ((_bootProtocol == VdcDAL.NetworkBootProtocol.None) && !string.IsNullOrEmpty(_address))
            {
                _bootProtocol = VdcDAL.NetworkBootProtocol.StaticIp;
            }

            // Every adapter given contributes its interface; the order of the array is kept in the
            // list passed on.
            VdcReturnValueBase vdcReturnValueBase = RunAction(VdcActionType.UpdateNetworkToVdsInterface, new UpdateNetworkToVdsParameters(hostObject.HostId, _network.ToVdcDALNetworkObject(), _networkAdapterObjects.Select(i => i.Interface).ToList())
            {
                Address = _address,
                Subnet = _subnet,
                Gateway = _gateway,
                OldNetworkName = _oldNetworkName,
                BootProtocol = _bootProtocol,
                BondName = _bondName,
                BondingOptions = _bondingOptions,
                CheckConnectivity = _checkConectivity
            });

            // Unlike attach, the host is fetched again by id so the output shows the updated
            // configuration.
            if (vdcReturnValueBase.Succeeded)
                WriteObject(GetCliHostById(hostObject.HostId,true));

            
        }
    }
}
