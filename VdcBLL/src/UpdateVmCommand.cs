/*
 * Updates a VM's static configuration. CanDoAction compares the new static data with the VM stored
 * in the database. It checks the name's uniqueness and non-emptiness, the memory size, whether the
 * change is allowed in the current status, and the target cluster's storage pool. It also checks
 * the dedicated host, the PCI/IDE limits when monitors increase, the priority, the stateless rule
 * for pooled VMs and the CPU sockets. ExecuteVmCommand keeps the stored creation date and, on a
 * cluster move, clears interface network names the new cluster lacks. It then saves the static
 * data and refreshes the VM in the SPM when the pool reports valid. VmId falls back to the id
 * inside the submitted static data.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace VdcBLL
{
    internal class UpdateVmCommand : VmManagementCommandBase
    {
        /// <summary>
        /// Holds the stored static data read at execution; it is used for the creation date and as
        /// the guard for the update.
        /// </summary>
        private VmStatic mOldVmStatic;

        internal UpdateVmCommand(VmManagementParametersBase parameters)
            : base(parameters)
        {
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_UPDATE_VM : AuditLogType.USER_FAILED_UPDATE_VM; }
        }

        protected override void ExecuteVmCommand()
        {
            if (VmManagementParameters.VmStaticData != null)
            {
                // Get the Vm's Data
                mOldVmStatic = Vm.StaticData;
                // The stored creation date overrides whatever the caller sent. If the stored value
                // is DateTime.MinValue, the current time is used instead.
                VmManagementParameters.VmStaticData.creation_date = mOldVmStatic.creation_date;
                if (VmManagementParameters.VmStaticData.creation_date == DateTime.MinValue || VmManagementParameters.VmStaticData.creation_date == DateTime.MinValue)
                {
                    VmManagementParameters.VmStaticData.creation_date = Now;
                }
                // Networks, data and the SPM are updated, and Succeeded is set, only when stored
                // static data exists.
                if (mOldVmStatic != null)
                {
                    // This must run before UpdateVmData: it reads the stored cluster id from the
                    // database to detect a move, and once the new data is saved the stored and new
                    // ids match, so the move would be missed.
                    UpdateVmNetworks();

                    // Update the data of the Vm
                    UpdateVmData();

                    // Refresh the vm in vdsm   
                    if ((bool)Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.IsValid,
                        new IrsBaseVDSCommandParameters(Vm.storage_pool_id)).ReturnValue)
                    {
                        UpdateVmInSpm(Vm.storage_pool_id, new List<VM>(){Vm});
                    }

                    Succeeded = true;
                }
            }
        }

        private void UpdateVmNetworks()
        {
            VmStatic vm = DbFacade.Instance.GetVmStaticById(VmManagementParameters.VmStaticData.vm_guid);
            // Compares the cluster stored in the database with the requested one; nothing changes
            // unless they differ.
            if (vm.vds_group_id != VmManagementParameters.VmStaticData.vds_group_id)
            {
                // in case move vm from a cluster to another need to remove networks of the old cluster 
                List<network> networks = DbFacade.Instance.getNetworksByClusterId(VmManagementParameters.VmStaticData.vds_group_id);
                List<Interface> vmNetworksInterfaces = DbFacade.Instance.getIterfacesByVmId(VmManagementParameters.VmStaticData.vm_guid);
                foreach (Interface iface in vmNetworksInterfaces)
                {
                    // Looks the interface's network name up among the networks of the new cluster.
                    // An interface whose network the new cluster lacks gets a null network name,
                    // which is saved.
                    network vmNet = networks.FirstOrDefault(n => iface.network_name == n.name);
                    if (vmNet == null)
                    {
                        // vm_interface is tighted with specific network(old cluster) so need to remove these connection to avoid a SQL constraint update
                        iface.network_name = null;
                        DbFacade.Instance.updateVmInterface(iface.InterfaceDynamic);
                    }
                }
            }
        }

        protected override bool CanDoAction()
        {
            bool retVal = false;
            // Without stored static data the result is false and no message is added.
            if (Vm.StaticData != null)
            {
                VM originalVm = DbFacade.Instance.GetvmsBy_vm_guid(Vm.StaticData.vm_guid);

                //Check if vm with the new name is already existing, excluding this vm
                bool isVmExists = (bool)Backend.Instance.RunQuery(VdcQueryType.IsVmWithSameNameExist,
                                                                  new IsVmWithSameNameExistParameters(
                                                                      VmManagementParameters.VmStaticData.vm_name)).
                                                              ReturnValue;
                // The query may find this same VM, so a match counts as a clash only when the name
                // has changed.
                if (isVmExists && originalVm.vm_name != VmManagementParameters.VmStaticData.vm_name)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_WITH_SAME_NAME_EXIST.ToString());
                }
                else
                {
                    // Memory should be checked first to prevent UI problem
                    if (VmTemplateCommand.IsMemorySizeLegal(
                        VmManagementParameters.VmStaticData.os,
                        VmManagementParameters.VmStaticData.mem_size_mb,
                        ReturnValue.CanDoActionMessages, VdsGroup.compatibility_version.ToString()))
                    {
                        // The empty-name check runs only after the memory check has passed.
                        if (VmManagementParameters.VmStaticData.vm_name == string.Empty)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_UPDATE_VM_NAME_IS_EMPTY.ToString());
                        }
                        else if (originalVm != null)
                        {
                            // Asks whether the change from the current to the new static data is
                            // allowed for the VM's stored status; a refusal adds
                            // VM_CANT_UPDATE_VM.
                            retVal = VmHandler.mUpdateVmsStatic.IsUpdateValid(Vm.StaticData, VmManagementParameters.VmStaticData, originalVm.status);

                            if (!retVal)
                            {
                                // means the updated size can't accomodate this vm size, or cant update vm now.
                                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_UPDATE_VM.ToString());
                            }
                            else if (Vm.StaticData.vds_group_id != VmManagementParameters.VmStaticData.vds_group_id)
                            {
                                // means we want to update the vds_group as well
                                VDSGroup vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(VmManagementParameters.VmStaticData.vds_group_id);
                                if (vdsGroup == null)
                                {
                                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_SUCH_CLUSTER.ToString());
                                    retVal = false;
                                }
                                else if (vdsGroup.storage_pool_id == null || vdsGroup.storage_pool_id != Vm.storage_pool_id)
                                {
                                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CLUSTER_NOT_ATTACHED_TO_STORAGE_POOL.ToString());
                                    retVal = false;
                                }
                            }
                            // The dedicated host must exist and sit in the requested cluster. This
                            // check runs even after an earlier failure, so its message is added
                            // alongside the others.
                            if (VmManagementParameters.VmStaticData.dedicated_vm_for_vds != null)
                            {
                                VDS vds = DbFacade.Instance.GetVdsByVdsId(VmManagementParameters.VmStaticData.dedicated_vm_for_vds.Value);
                                if (vds == null || vds.vds_group_id != VmManagementParameters.VmStaticData.vds_group_id)
                                {
                                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DEDICATED_VM_HOST_NOT_IN_CLUSTER.ToString());
                                    retVal = false;
                                }
                            }

                            // Only an increase in monitors is checked against the PCI/IDE limits.
                            // The result is combined with retVal, so an earlier failure is
                            // kept.
                            if (originalVm.num_of_monitors < VmManagementParameters.VmStaticData.num_of_monitors)
                            {
                                //Check if PCI and IDE limitation will not be exceeded with the new number of monitors
                                List<DiskImageBase> disks =
                                    DbFacade.Instance.GetImagesByVmGuid(VmId).Select(a => (DiskImageBase)a).ToList();
                                List<Interface> interfaces = DbFacade.Instance.getIterfacesByVmId(VmId);
                                // CheckPCIAndIDELimit is evaluated before retVal, so its messages
                                // are added even when an earlier check already failed.
                                retVal = CheckPCIAndIDELimit(VmManagementParameters.VmStaticData.num_of_monitors, interfaces, disks) && retVal;
                            }
                            // The priority check runs regardless of earlier results and adds its
                            // own messages.
                            if (!VmTemplateCommand.IsVmPriorityValueLegal(VmManagementParameters.VmStaticData.priority, ReturnValue.CanDoActionMessages))
                            {
                                retVal = false;
                            }
                            if (retVal)
                            {
                                // A pooled VM may not be made stateless; this is checked only when
                                // everything before it passed.
                                if (originalVm.VmPoolId != null && VmManagementParameters.VmStaticData.is_stateless)
                                {
                                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.POOLS_CANT_ADD_STATELESS_VM_TO_POOL.ToString());
                                    retVal = false;
                                }
                            }
                        }
                    }
                }
                if (retVal)
                {
                    // CPU sockets are checked last, against VdsGroup's compatibility version, and
                    // only if every other check passed.
                    retVal = AddVmCommand.CheckCpuSockets(VmManagementParameters.VmStaticData.num_of_sockets,
                            VmManagementParameters.VmStaticData.cpu_per_socket,
                            VdsGroup.compatibility_version.ToString(),
                            ReturnValue.CanDoActionMessages);
                }
                if (!retVal)
                {
                    // The generic messages are appended after the specific reasons.
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_UPDATE.ToString());
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
                }
            }
            return retVal;
        }

        private void UpdateVmData()
        {
            // The submitted static data is saved as sent, apart from the creation date fixed
            // earlier.
            DbFacade.Instance.SaveVmStatic(VmManagementParameters.VmStaticData);

        }

        #region Properties

        /// <summary>
        ///   Gets the ID of the Vm upon which the command operates.
        /// </summary>
        /// <value> The ID of the Vm upon which the command operates.</value>
        public override Guid VmId
        {
            get
            {
                // Filled lazily: when the base id is Guid.Empty, the id from the submitted static
                // data is stored and returned. This throws if VmStaticData is null.
                if (base.VmId == Guid.Empty)
                {
                    base.VmId = VmManagementParameters.VmStaticData.vm_guid;
                }
                return base.VmId;
            }
        }
        #endregion
    }
}
