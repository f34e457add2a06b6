/*
 * Removes a network interface from a VM template by deleting its row by interface id; validation
 * always passes, and the audit type follows Succeeded.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    internal class RemoveVmTemplateInterfaceCommand : VmTemplateCommand
    {
        /// <summary>
        /// Takes the same parameter type as the add command, but only the template name and the
        /// interface id are read.
        /// </summary>
        internal RemoveVmTemplateInterfaceCommand(VdcCommon.VdcAction.AddVmTemplateInterfaceParameters parameters) : base(parameters)
        {
            VmTemplateName = parameters.TemplateName;
        }

        public VdcCommon.VdcAction.AddVmTemplateInterfaceParameters AddVmTemplateInterfaceParameters
        {
            get { return Parameters as VdcCommon.VdcAction.AddVmTemplateInterfaceParameters; }
        }

        protected override void ExecuteCommand()
        {
            // Only Interface.id selects the row to delete.
            DbFacade.Instance.RemoveVmInterfaceById(AddVmTemplateInterfaceParameters.Interface.id);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_ADD_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_NOT_REMOVED;
                }
                return AuditLogType.USER_ADD_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_REMOVED;
            }
        }
    }
}
