/*
 * Adds a network interface to an existing VM. CanDoAction checks, in order, that the VM is Down or
 * ImageLocked and exists, that no interface has the same name, that the interface is not a
 * template's, that the interface weights and PCI/IDE slots fit, that a supplied MAC can be
 * reserved or a free one exists, and that the network is in the VM's cluster. A supplied MAC
 * reserved there is freed again if the network or base check fails. ExecuteVmCommand then
 * allocates a MAC if none is set, binds the interface to the VM and stores it with its statistics,
 * and Rollback returns the MAC to the pool.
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
    [CustomLogField("InterfaceName")]
    class AddVmInterfaceCommand : VmCommand
    {

        /// <summary>
        /// The parameters reach VmCommand as the generic VM operation type; the
        /// AddVmInterfaceParameters property casts them back.
        /// </summary>
        internal AddVmInterfaceCommand(AddVmInterfaceParameters parameters)
            : base((VmOperationParameterBase)parameters)
        {
            
        }

        public AddVmInterfaceParameters AddVmInterfaceParameters
        {
            // Yields null if Parameters is of another type, so every member below depends on
            // construction through this class's constructor.
            get { return Parameters as AddVmInterfaceParameters; }
        }

        public string InterfaceName
        {
            get { return AddVmInterfaceParameters.Interface.name; }
        }

        protected override void ExecuteVmCommand()
        {
            // The interface type is logged only when it has a value, since CanDoAction accepts a
            // null type.
            if (AddVmInterfaceParameters.Interface.type != null)
                AddCustomValue("InterfaceType", ((VmInterfaceType)AddVmInterfaceParameters.Interface.type.Value).ToString());

            // VmName is what VmCommand returns as Description, so it is filled before any database
            // write.
            VmName = DbFacade.Instance.GetVmStaticById(AddVmInterfaceParameters.VmId).vm_name;

            string macAddr;
            // Only a null or empty address on the dynamic part triggers allocation; a non-empty
            // address is stored unchanged.
            if (string.IsNullOrEmpty(AddVmInterfaceParameters.Interface.InterfaceDynamic.mac_addr))
            {
                // Takes a free address from the shared pool; when no MAC was given, CanDoAction
                // required availableMacsCount to be above zero.
                MacPoolManager.Instance.allocateNewMac(out macAddr);                
                AddVmInterfaceParameters.Interface.InterfaceDynamic.mac_addr = macAddr;
            }
            
            // Overwrites whatever VM id the interface carried, so the row always belongs to the
            // command's target VM.
            AddVmInterfaceParameters.Interface.InterfaceDynamic.vm_guid = AddVmInterfaceParameters.VmId;
           
            // The interface row is written before its statistics row.
            DbFacade.Instance.addVmInterface(AddVmInterfaceParameters.Interface.InterfaceDynamic);
            DbFacade.Instance.addInterfaceStatistics(AddVmInterfaceParameters.Interface.InterfaceStatistics);

            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            // Interfaces can only be added while the VM is Down or ImageLocked; any other status
            // fails at once.
            VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(AddVmInterfaceParameters.VmId);
            if (vmDynamic.status != VMStatus.Down && vmDynamic.status != VMStatus.ImageLocked)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_ADD_INTERFACE.ToString());
                return false;
            }

            VmStatic vmStatic = DbFacade.Instance.GetVmStaticById(AddVmInterfaceParameters.VmId);
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OS_TYPE_NOT_SELECTED.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_OS_TYPE_IS_NA.ToString());
           
            // The OS-type messages above stay in the list even when this check or a later one
            // decides the result.
            if (vmStatic == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_EXIST.ToString());
                return false;
            }

            // check that the given interface name does not appear to be already used
            // first, get the vm's existing interfaces. Then check whether the given comes up in them.

            List<Interface> vmInterfaces = DbFacade.Instance.getIterfacesByVmId(AddVmInterfaceParameters.VmId);
            // Names are compared with ==, so the match is exact and case-sensitive.
            Interface existedInterface = vmInterfaces.FirstOrDefault(i => i.name == AddVmInterfaceParameters.Interface.name);
            if (existedInterface != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_INTERFACE_NAME_ALREADY_EXIST.ToString());
                return false;
            }

            //template interface can't be added to a VM
            if (AddVmInterfaceParameters.Interface.vmt_guid != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.TEMPLATE_CANT_BE_USED_IN_CONTEXT.ToString());
                return false;
            }

            // An rtl8139_pv interface weighs 2, any other typed interface 1, and one with a null
            // type 0. Example: existing rtl8139_pv plus one other type gives 3; adding another
            // rtl8139_pv makes 5, which fails if 5 exceeds NetworkUtils.MaxVmInterfaces.
            var interfacesWeights = 0;
            if (AddVmInterfaceParameters.Interface.type != null)
                interfacesWeights += AddVmInterfaceParameters.Interface.type.Value != (int)VmInterfaceType.rtl8139_pv ? 1 : 2;
            
            vmInterfaces.ForEach(a => { if (a.type != null) interfacesWeights += a.type.Value != (int)VmInterfaceType.rtl8139_pv ? 1 : 2; });
            
            if (interfacesWeights > NetworkUtils.MaxVmInterfaces)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ADD_MAX_NUM_OF_NICS.ToString());
                return false;
            }

            // A copy, so the slot check sees the new interface without altering the list used for
            // the weight count.
            List<Interface> vmInterfaceList = new List<Interface>(vmInterfaces);
            vmInterfaceList.Add(AddVmInterfaceParameters.Interface);

            List<DiskImageBase> allVmDisks = DbFacade.Instance.GetImagesByVmGuid(AddVmInterfaceParameters.VmId).Select(a => (DiskImageBase)a).ToList();

            // CheckPCIAndIDELimit adds its own failure message, so none is added here.
            if (!CheckPCIAndIDELimit(vmStatic.num_of_monitors, vmInterfaceList, allVmDisks))
            {
                return false;
            }
            
            if (!String.IsNullOrEmpty(AddVmInterfaceParameters.Interface.mac_addr))
            {
                // AddMac returns false when the address is already in the pool; on success the
                // address stays reserved, which is why the failure paths below free it.
                if (!MacPoolManager.Instance.AddMac(AddVmInterfaceParameters.Interface.mac_addr))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_INTERFACE_MAC_ALREADY_EXIST.ToString());
                    return false;
                }
            }
            else
            {
                // With no MAC supplied, ExecuteVmCommand will allocate one, so at least one must
                // be free now.
                if (MacPoolManager.Instance.availableMacsCount <= 0)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_INTERFACE_MAC_NO_MORE.ToString());
                    return false;
                }
            }

            List<VdcDAL.network> networks = DbFacade.Instance.getNetworksByClusterId(vmStatic.vds_group_id);
            // The network is matched by name only among networks of the VM's cluster.
            if (networks.FirstOrDefault(n => n.name == AddVmInterfaceParameters.Interface.network_name) == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_NETWORK_IS_NOT_EXIST.ToString());
                if (!String.IsNullOrEmpty(AddVmInterfaceParameters.Interface.mac_addr))
                    MacPoolManager.Instance.freeMac(AddVmInterfaceParameters.Interface.mac_addr);
                return false;
            }

            // The base check runs last; a reserved MAC is released if it fails.
            bool baseResult = base.CanDoAction();
            if (!baseResult && !String.IsNullOrEmpty(AddVmInterfaceParameters.Interface.mac_addr))
                MacPoolManager.Instance.freeMac(AddVmInterfaceParameters.Interface.mac_addr);
            return baseResult;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_ADD_VM_INTERFACE : 
                AuditLogType.USER_FAILED_ADD_VM_INTERFACE; }
        }

        /// <summary>
        /// The MAC is freed after the base rollback, and any exception from freeing is swallowed so
        /// it cannot disturb the transaction rollback.
        /// </summary>
        public override void Rollback(Enlistment enlistment)
        {
            base.Rollback(enlistment);
            try
            {
                MacPoolManager.Instance.freeMac(AddVmInterfaceParameters.Interface.mac_addr);
            }
            catch
            {
                // ignoring exception
            }
        }
   }
}
