/*
 * Adds a network interface to a VM template. CanDoAction rejects a name already used on the
 * template, an interface that carries a VM id, and a device total above 8. An rtl8139_pv interface
 * counts as 2 devices and any other typed interface as 1. ExecuteCommand stamps the template id on
 * the interface and stores it.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    internal class AddVmTemplateInterfaceCommand : VmTemplateCommand
    {
        internal AddVmTemplateInterfaceCommand(VdcCommon.VdcAction.AddVmTemplateInterfaceParameters parameters) : base(parameters)
        {
            VmTemplateName = parameters.TemplateName;
        }

        public VdcCommon.VdcAction.AddVmTemplateInterfaceParameters AddVmTemplateInterfaceParameters
        {
            get { return Parameters as VdcCommon.VdcAction.AddVmTemplateInterfaceParameters; }
        }

        protected override void ExecuteCommand()
        {
            // When a type is set, its enum name is added as the custom value InterfaceType.
            if (AddVmTemplateInterfaceParameters.Interface.type != null)
                AddCustomValue("InterfaceType", ((VmInterfaceType)AddVmTemplateInterfaceParameters.Interface.type.Value).ToString());

            // vmt_guid links the stored interface to the template and must be set before the
            // insert.
            AddVmTemplateInterfaceParameters.Interface.InterfaceDynamic.vmt_guid = VmTemplateId;
            DbFacade.Instance.addVmInterface(AddVmTemplateInterfaceParameters.Interface.InterfaceDynamic);
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            List<Interface> templateInterfaces = DbFacade.Instance.getIterfacesByTemplateId(AddVmTemplateInterfaceParameters.VmTemplateId);
            // Names are compared with ==, so the match is exact and case-sensitive.
            Interface oldInterface = templateInterfaces.FirstOrDefault(i => i.name == AddVmTemplateInterfaceParameters.Interface.name);
            if(oldInterface!=null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NETWORK_INTERFACE_ALREADY_EXISTS.ToString());
                return false;
            }

            if (AddVmTemplateInterfaceParameters.Interface.vm_guid.HasValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_INTERFACE_NOT_EMPTY.ToString());
                return false;
            }

            int devicesCount = 0;
            // An interface with a null type adds no devices, both here and in the loop below.
            if (AddVmTemplateInterfaceParameters.Interface.type != null)
                devicesCount += AddVmTemplateInterfaceParameters.Interface.type.Value == (int)VmInterfaceType.rtl8139_pv ? 2 : 1;

            foreach (Interface item in templateInterfaces)
            {
                if (item.type != null)
                    devicesCount += item.type.Value == (int)VmInterfaceType.rtl8139_pv ? 2 : 1;
            }

            // Example: existing types rtl8139_pv, rtl8139_pv, other, other, other give
            // 2+2+1+1+1=7; adding another rtl8139_pv makes 9 and is rejected, while adding a
            // one-device type makes 8 and passes.
            if (devicesCount > 8)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.NUMBER_OF_INTERFACES_EXCEEDED.ToString());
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
                    return AuditLogType.USER_ADD_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_NOT_ADDED;
                }
                return AuditLogType.USER_ADD_VM_TEMPLATE_INTERFACE_NETWORK_INTERFACE_ADDED;
            }
        }
    }
}
