/*
 * Removes one network interface from a machine. CanDoAction lets the command run only when the
 * machine is Down. ExecuteVmCommand then returns the interface's MAC to the shared pool, records
 * its name for the audit log, and deletes the interface and statistics rows by id.
 * AuditLogTypeValue picks the success or failure audit type from Succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;


using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Name is logged from _interfaceName, which stays empty if the interface was not found.
    /// </summary>
    [CustomLogField("InterfaceName")]
    class RemoveVmInterfaceCommand : VmCommand
    {

        /// <summary>
        /// Set only in ExecuteVmCommand when the interface is found; InterfaceName hands it to the
        /// InterfaceName log field.
        /// </summary>
        String _interfaceName = String.Empty;

        internal RemoveVmInterfaceCommand(RemoveVmInterfaceParameters parameters)
            : base((VmOperationParameterBase)parameters)
        {
            
        }

        public RemoveVmInterfaceParameters RemoveVmInterfaceParameters
        {
            get { return Parameters as RemoveVmInterfaceParameters; }
        }

        public String InterfaceName
        {
            get { return _interfaceName; }
        }


        protected override void ExecuteVmCommand()
        {
            VmName = DbFacade.Instance.GetVmStaticById(RemoveVmInterfaceParameters.VmId).vm_name;

            List<Interface> vmInterfaces = DbFacade.Instance.getIterfacesByVmId(RemoveVmInterfaceParameters.VmId);
            // A missing interface only skips the MAC release; the delete calls still run.
            Interface interfaceToBeRemoved = vmInterfaces.FirstOrDefault(i => i.id == RemoveVmInterfaceParameters.InterfaceId);
            if (interfaceToBeRemoved != null)
            {
                MacPoolManager.Instance.freeMac(interfaceToBeRemoved.mac_addr);
                // The name is taken from the stored row before the rows are deleted, when it can
                // still be read.
                _interfaceName = interfaceToBeRemoved.name;
            }

            // The interface row is deleted before its statistics.
            DbFacade.Instance.RemoveVmInterfaceById(RemoveVmInterfaceParameters.InterfaceId);
            DbFacade.Instance.RemoveInterfaceStatistics(RemoveVmInterfaceParameters.InterfaceId);

            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(RemoveVmInterfaceParameters.VmId);
            // Removal is only allowed while the machine is Down.
            if (vmDynamic.status != VMStatus.Down)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_ADD_INTERFACE.ToString());
                return false;
            }

            // The interface id is not checked here, so an unknown id still reaches
            // ExecuteVmCommand.
            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_REMOVE_VM_INTERFACE :
                AuditLogType.USER_FAILED_REMOVE_VM_INTERFACE;
            }
        }
    }
}
