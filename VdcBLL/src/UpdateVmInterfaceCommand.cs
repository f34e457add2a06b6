/*
 * Updates an existing network interface on a machine. CanDoAction requires the machine to be Down
 * and finds the stored interface by id. It then checks, in order, name uniqueness, the interface
 * weight limit, the PCI and IDE slot limits through CheckPCIAndIDELimit, that no template id is
 * set, and that the network belongs to the machine's cluster. Last, it moves the MAC reservation
 * in the pool if the address changed. Because the MAC step comes last, an earlier failed check
 * leaves the pool unchanged. ExecuteVmCommand then logs the type and writes only the dynamic row.
 */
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
    /// Interface and network names are added to the audit log.
    /// </summary>
    [CustomLogField("InterfaceName")]
    [CustomLogField("NetworkName")]
    class UpdateVmInterfaceCommand : VmCommand
    {

        internal UpdateVmInterfaceCommand(AddVmInterfaceParameters parameters)
            : base((VmOperationParameterBase)parameters)
        {
        
        }
        
        public AddVmInterfaceParameters AddVmInterfaceParameters
        {
            get { return Parameters as AddVmInterfaceParameters; }
        }

        public string InterfaceName
        {
            get { return AddVmInterfaceParameters.Interface.name; }
        }

        public string NetworkName
        {
            get { return AddVmInterfaceParameters.Interface.network_name; }
        }


        protected override void ExecuteVmCommand()
        {
            // When the interface has no type, InterfaceType is logged as an empty string rather
            // than left out.
            AddCustomValue("InterfaceType", AddVmInterfaceParameters.Interface.type != null ? ((VmInterfaceType)AddVmInterfaceParameters.Interface.type.Value).ToString() : string.Empty);

            VmName = DbFacade.Instance.GetVmStaticById(AddVmInterfaceParameters.VmId).vm_name;

            // Only the dynamic row is updated; the statistics are left unchanged.
            DbFacade.Instance.updateVmInterface(AddVmInterfaceParameters.Interface.InterfaceDynamic);

            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(AddVmInterfaceParameters.VmId);
            // Unlike adding, updating is only allowed while the machine is Down.
            if (vmDynamic.status != VMStatus.Down)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_ADD_INTERFACE.ToString());
                return false;
            }

            // These are the stored rows, so interfaceToUpdate supplies the old name, type and MAC
            // that are compared below.
            List<Interface> vmInterfaces = DbFacade.Instance.getIterfacesByVmId(AddVmInterfaceParameters.VmId);

            // First throws if the interface id is not among this machine's interfaces.
            Interface interfaceToUpdate = vmInterfaces.First<Interface>(i => i.id == AddVmInterfaceParameters.Interface.id);

            // The duplicate check runs only when the name changes, so an interface that keeps its
            // own name is not reported as clashing with itself.
            if (interfaceToUpdate.name != AddVmInterfaceParameters.Interface.name)
            {
                Interface existedInterface = vmInterfaces.FirstOrDefault(i => i.name == AddVmInterfaceParameters.Interface.name);
                if (existedInterface != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_INTERFACE_NAME_ALREADY_EXIST.ToString());
                    return false;
                }
            }

            // An interface with no type adds 0. Example: stored interfaces are one rtl8139_pv and
            // one of another type, and the second is updated to rtl8139_pv. The new type adds 2,
            // the stored rtl8139_pv adds 2 and the updated row is skipped, giving 4.
            var vmInterfacesWeights = 0;
            if (AddVmInterfaceParameters.Interface.type != null)
                vmInterfacesWeights += AddVmInterfaceParameters.Interface.type.Value != (int)VmInterfaceType.rtl8139_pv ? 1 : 2;

            // The interface being updated is skipped, so only its new type is counted, once.
            vmInterfaces.ForEach(a => { if (a.type != null && a.id != AddVmInterfaceParameters.Interface.id) vmInterfacesWeights += a.type.Value != (int)VmInterfaceType.rtl8139_pv ? 1 : 2; });

            if (vmInterfacesWeights > NetworkUtils.MaxVmInterfaces)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ADD_MAX_NUM_OF_NICS.ToString());
                return false;
            }

            List<Interface> vmInterfaceList = new List<Interface>(vmInterfaces);
            // The stored copy is swapped for the incoming one so the PCI count uses the updated
            // type.
            vmInterfaceList.Remove(interfaceToUpdate);
            vmInterfaceList.Add(AddVmInterfaceParameters.Interface);

            // Read after the status and weight checks; it supplies the monitor count for the slot
            // check and the cluster id for the network lookup.
            VmStatic vmStatic = DbFacade.Instance.GetVmStaticById(AddVmInterfaceParameters.VmId);
            List<DiskImageBase> allVmDisks = DbFacade.Instance.GetImagesByVmGuid(AddVmInterfaceParameters.VmId).Select(a => (DiskImageBase)a).ToList();
            if (!CheckPCIAndIDELimit(vmStatic.num_of_monitors, vmInterfaceList, allVmDisks))
            {
                // These two messages are added after the one that CheckPCIAndIDELimit has already
                // added.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OS_TYPE_IS_NA.ToString());
                return false;
            }

            //template interface can't be added to a VM
            if (AddVmInterfaceParameters.Interface.vmt_guid != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.TEMPLATE_CANT_BE_USED_IN_CONTEXT.ToString());
                return false;
            }

            // Networks are matched by name only, within the machine's cluster.
            List<VdcDAL.network> networks = DbFacade.Instance.getNetworksByClusterId(vmStatic.vds_group_id);
            if (networks.FirstOrDefault(n => n.name == AddVmInterfaceParameters.Interface.network_name) == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_NETWORK_IS_NOT_EXIST.ToString());
                return false;
            }

            // The old MAC is freed before the new one is reserved; if the reservation fails, the
            // old address is taken back.
            if (interfaceToUpdate.mac_addr != AddVmInterfaceParameters.Interface.mac_addr)
            {
                MacPoolManager.Instance.freeMac(interfaceToUpdate.mac_addr);
                if (!MacPoolManager.Instance.AddMac(AddVmInterfaceParameters.Interface.mac_addr))
                {
                    MacPoolManager.Instance.AddMac(interfaceToUpdate.mac_addr);
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_INTERFACE_MAC_ALREADY_EXIST.ToString());
                    return false;
                }
            }

            return true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_UPDATE_VM_INTERFACE :
                AuditLogType.USER_FAILED_UPDATE_VM_INTERFACE;
            }
        }
    }
}
