/*
 * Adds a network interface to a VM or to a template, depending on the parameter set: "object1"
 * takes a CLIVm and "object2" takes a CLITemplate. The interface name, network name, optional MAC
 * address and interface type are shared by both sets. QProcessRecord hands off to AddVmInterface
 * or AddTemplateInterface. Each builds an Interface record from the private fields, wraps it in
 * the matching action parameters and runs it through RunAction. On success the same locally built
 * record is wrapped in a CLIVmNetworkAdapter and written out. On failure the template path writes
 * false, while the VM path writes nothing.
 */
namespace CalvaRix
{
    using System;
    using System.Management.Automation;

    using CalvaRix.Extentions.Validation.General;

    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcDAL;

    [Cmdlet(VerbsCommon.Add, "NetworkAdapter", DefaultParameterSetName = "object1")]
    public class PSCmdlet_Add_NetworkAdapter : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private CLITemplate _templateObject;
        /// <summary>
        /// Starts as pv, so an omitted InterfaceType parameter still yields a valid type for both
        /// paths.
        /// </summary>
        private VmInterfaceType _interfaceType = VmInterfaceType.pv;
        private string _interfaceName;
        private string _networkName;
        private string _macAddress;

        [Parameter(Position = 0, ParameterSetName = "object1", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object2", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITemplate TemplateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = false)]
        public string InterfaceName
        {
            get { return _interfaceName; }
            set { _interfaceName = value; }
        }

        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = false)]
        public string NetworkName
        {
            get { return _networkName; }
            set { _networkName = value; }
        }

        [ValidateLength(1, 40)]
        [ValidatePattern("^(([a-f]|[0-9]){2}[:]){5}([a-f]|[0-9]){2}$")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = false)]
        public string MacAddress
        {
            get { return _macAddress; }
            set { _macAddress = value; }
        }

        [ValidateEnumMemeber(typeof(VmInterfaceType),"InterfaceType", "")]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = false)]
        public string InterfaceType
        {
            get { return _interfaceType.ToString(); }
            // Uses the Enum.Parse overload without an ignore-case flag, so the string must match a
            // VmInterfaceType member name exactly or the setter throws.
            set { _interfaceType = (VmInterfaceType)Enum.Parse(typeof(VmInterfaceType), value); }
        }

        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "Unable To Add Vm Interface";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object1":
                {
                        // The VM path passes the whole object; its VmId string is turned into a
                        // Guid inside AddVmInterface.
                        AddVmInterface(_vmObject);
                        break;
                }
                case "object2":
                    // The template id string is converted here, and new Guid throws a
                    // FormatException if it is not a valid GUID string.
                    AddTemplateInterface(new Guid(_templateObject.TemplateId));
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }

        private void AddVmInterface(CLIVm vm)
        {
            // No id is assigned on this path, unlike the template path. mac_addr stays null when
            // MacAddress was not given.
            var addParams = new Interface
            {
                name = _interfaceName,
                network_name = _networkName,
                vm_guid = new Guid(vm.VmId),
                mac_addr = _macAddress,
                type = (int) _interfaceType
            };

            // The VM guid is passed both as the action's target and inside the interface record
            // itself.
            var actionParams = new AddVmInterfaceParameters(addParams.vm_guid.Value, addParams);
            VdcReturnValueBase actionReturnValue = RunAction(VdcActionType.AddVmInterface, actionParams);
            if (actionReturnValue != null && actionReturnValue.Succeeded)
            {
                // The output is built from the request record, not read back from the backend, so
                // it shows the values that were sent.
                WriteObject(new CLIVmNetworkAdapter(addParams));
            }
        }

        private void AddTemplateInterface(Guid id)
        {
            var addParams = new Interface
            {
                id = Guid.NewGuid(),
                name = _interfaceName,
                network_name = _networkName,
                type = (int)_interfaceType,
                vmt_guid = id
            };

            var actionParams = new AddVmTemplateInterfaceParameters(addParams.vmt_guid.Value, _templateObject.Name, addParams);
            VdcReturnValueBase actionReturnValue = RunAction(VdcActionType.AddVmTemplateInterface, actionParams);
            if (actionReturnValue != null && actionReturnValue.Succeeded)
            {
                WriteObject(new CLIVmNetworkAdapter(addParams));
            }
            else
            {
                // Failure writes a plain false into the pipeline instead of an adapter object.
                WriteObject(false);
            }
        }

        #endregion
    }
}
