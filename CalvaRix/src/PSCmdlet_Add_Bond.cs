/*
 * PowerShell cmdlet Add-Bond that asks the backend to combine several adapters of a host into one
 * named bond carrying a logical network. PowerShell binds and validates the parameters, then
 * QProcessRecord routes to AddBond. AddBond collects the adapter names, settles the boot protocol
 * and builds one AddBond action request. On success it writes the input host back to the pipeline,
 * where it can feed further host cmdlets.
 */
using System;
using System.Collections.Generic;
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
    [Cmdlet(VerbsCommon.Add, "Bond", DefaultParameterSetName = "object")]
    public class PSCmdlet_Add_Bond : PSHostCmdlet
    {
        /// <summary>
        /// Only the Name of each adapter is read and sent to the backend.
        /// </summary>
        private CLIHostNetworkAdapter[] _interfaces;
        private string _bond;

        private CLIHost hostObject;
        private CLINetwork _network;

        private string _address;
        private string _subnet;
        private string _gateway;
        private string _bondingOptions;
        /// <summary>
        /// Starts as None; AddBond changes it to StaticIp when an address is given with no other
        /// protocol.
        /// </summary>
        private VdcDAL.NetworkBootProtocol _bootProtocol = VdcDAL.NetworkBootProtocol.None;


        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return hostObject; } set { hostObject = value; } }

        /// <summary>
        /// ValidateSet limits the bond name to bond0 through bond4; PowerShell rejects any other
        /// name before QProcessRecord runs.
        /// </summary>
        [ValidateSet("bond0", "bond1", "bond2", "bond3", "bond4")]
        [Parameter(Mandatory = true)]
        public String BondName { get { return _bond; } set { _bond = value; } }

        [Parameter(Mandatory = true)]
        public CLINetwork Network { get { return _network; } set { _network = value; } }

        [Parameter(Mandatory = true)]
        public CLIHostNetworkAdapter[] NetworkAdapters { get { return _interfaces; } set { _interfaces = value; } }

        [Parameter(Mandatory = false)]
        public string Address { get { return _address; } set { _address = value; } }

        [Parameter(Mandatory = false)]
        public string Subnet { get { return _subnet; } set { _subnet = value; } }

        [Parameter(Mandatory = false)]
        public string Gateway { get { return _gateway; } set { _gateway = value; } }

        [Parameter(Mandatory = false)]
        public string BondingOptions { get { return _bondingOptions; } set { _bondingOptions = value; } }

        [Parameter(Mandatory = false)]
        [CalvaRix.Extentions.Validation.General.ValidateEnumMemeber(typeof(VdcDAL.NetworkBootProtocol), "BootProtocol", "")]
        public String BootProtocol { get { return _bootProtocol.ToString(); } set { _bootProtocol = (VdcDAL.NetworkBootProtocol)Enum.Parse(typeof(VdcDAL.NetworkBootProtocol), value); } }

        protected override string getErrorType()
        {
            return "UnableToAddBond";
        }

        protected override void QProcessRecord()
        {
            // Both named sets do the same work by calling AddBond; any other set goes to the
            // invalid-parameter-set error.
            switch (ParameterSetName)
            {
                case "object":
                    {
                        AddBond();
                        break;
                    }
                case "details":
                    {
                        AddBond();
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        private void AddBond()
        {
            List<string> ifaces = new List<string>();
            // The names keep the order in which the adapters were passed in.
            foreach (CLIHostNetworkAdapter iface in _interfaces)
            {
                ifaces.Add(iface.Name);
            }

            if ((_bootProtocol == VdcDAL.NetworkBootProtocol.None) && !string.IsNullOrEmpty(_address))
            {
                _bootProtocol = VdcDAL.NetworkBootProtocol.StaticIp;
            }

            // Host id, bond name, the network in its data-layer form and the adapter names go into
            // the constructor; the optional values are set afterwards and are null when not
            // supplied.
            AddBondParameters bondParameters = new AddBondParameters(hostObject.HostId, _bond, _network.ToVdcDALNetworkObject(), ifaces.ToArray())
            {
                Address = _address,
                Subnet = _subnet,
                Gateway = _gateway,
                BondingOptions = _bondingOptions,
                BootProtocol = _bootProtocol
            };

            // RunAction comes from the base cmdlet; this method writes nothing when the result did
            // not succeed.
            VdcReturnValueBase addBondParameters = RunAction(VdcActionType.AddBond, bondParameters);

            // Writes the same host object that came in, not a reloaded copy.
            if (addBondParameters.Succeeded)
                WriteObject(hostObject);
        }
    }
}
