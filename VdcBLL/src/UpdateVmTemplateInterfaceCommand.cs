/*
 * Updates a VM template's network interface in the database. Validation only rejects an interface
 * that carries a VM id, and the audit type follows Succeeded.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    internal class UpdateVmTemplateInterfaceCommand : VmTemplateCommand
    {
        internal UpdateVmTemplateInterfaceCommand(VdcCommon.VdcAction.AddVmTemplateInterfaceParameters parameters) : base(parameters)
        {
            VmTemplateName = parameters.TemplateName;
        }

        public VdcCommon.VdcAction.AddVmTemplateInterfaceParameters AddVmTemplateInterfaceParameters
        {
            get { return Parameters as VdcCommon.VdcAction.AddVmTemplateInterfaceParameters; }
        }

        protected override void ExecuteCommand()
        {
            // Writes the interface's dynamic data as given; unlike the add command, it runs no
            // duplicate-name or device-count check.
            DbFacade.Instance.updateVmInterface(AddVmTemplateInterfaceParameters.Interface.InterfaceDynamic);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // A set vm_guid fails validation with the template-interface-not-empty message.
            if (AddVmTemplateInterfaceParameters.Interface.vm_guid.HasValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_INTERFACE_NOT_EMPTY.ToString());
                return false;
            }
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_UPDATE_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_NOT_UPDATED;
                }
                return AuditLogType.USER_UPDATE_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_UPDATED;
            }
        }
    }
}
