/*
 * Removes a network interface from a VM ("object1") or from a template ("object2"). The interface
 * to remove comes from NetworkAdapterObject, which is mandatory in both sets and can come from the
 * pipeline. Each path builds action parameters from ids taken from the adapter and runs RunAction.
 * HandleResult then writes the adapter object back on success, or false otherwise.
 */
using System;
using System.Management.Automation;

namespace CalvaRix
{
    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcDAL;

    [Cmdlet(VerbsCommon.Remove, "NetworkAdapter", DefaultParameterSetName = "object1")]
    public class PSCmdlet_Remove_NetworkAdapter : CLIVmCmdlet
    {
        private CLITemplate _templateObject;

      
        
        private CLIVm _vmObject;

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

        private CLIHostNetworkAdapter _networkAdapterObject;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHostNetworkAdapter NetworkAdapterObject
        {
            get { return _networkAdapterObject; }
            set { _networkAdapterObject = value; }
        }

        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "Unable To Remove Template Interface";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object1":
                    {
                        RemoveVmInterface();
                        break;
                    }
                case "object2":
                        RemoveTemplateInterface();
                        break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }

        }

        private void RemoveVmInterface()
        {
            // The VM id comes from the adapter's ParentId, not from VmObject, so the adapter alone
            // decides which VM is changed.
            var vmId = (Guid)_networkAdapterObject.ParentId;
            // The adapter's Id string is converted with new Guid, which throws a FormatException
            // if it is not a valid GUID string.
            var actionParams = new RemoveVmInterfaceParameters(vmId, new Guid(_networkAdapterObject.Id));
            VdcReturnValueBase actionReturnValue = RunAction(VdcActionType.RemoveVmInterface, actionParams);

            HandleResult(actionReturnValue);
        }

        private void RemoveTemplateInterface()
        {
            // Only the template id and interface id are set, because the removal needs nothing
            // else from the record.
            var iface = new Interface(){ vmt_guid = new Guid(_templateObject.TemplateId), id = new Guid(_networkAdapterObject.Id)};
            // The remove action takes the same parameter class as the add action; the action type
            // passed to RunAction is what asks for removal.
            var actionParams = new AddVmTemplateInterfaceParameters(iface.vmt_guid.Value, _templateObject.Name, iface);
            VdcReturnValueBase actionReturnValue = RunAction(VdcActionType.RemoveVmTemplateInterface, actionParams);

            HandleResult(actionReturnValue);
        }

        /// <summary>
        /// Shared by both paths, so VM and template removals report their results the same way.
        /// </summary>
        private void HandleResult(VdcReturnValueBase retVal)
        {
            if (retVal != null && retVal.Succeeded)
            {
                // On success the adapter that was passed in is echoed back, not a fresh read from
                // the backend.
                WriteObject(NetworkAdapterObject);
            }
            else
            {
                WriteObject(false);
            }
        }

        #endregion
    }
}
