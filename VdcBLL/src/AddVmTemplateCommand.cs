/*
 * Creates a VM template from a stopped master VM, copying its settings, disks and network
 * interfaces. CanDoAction gathers the VM's disks into mImages and takes the target storage domain
 * from the first one. ExecuteCommand relies on both, so it must run after CanDoAction has passed.
 * Execution writes a Locked template row, locks the VM, starts one asynchronous
 * CreateImageTemplate action per disk, and copies the interfaces. When the image tasks end,
 * EndSuccessfully or EndWithFailure ends each child action through the parameters saved in
 * ImagesParameters, then unlocks the VM and either unlocks or removes the template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;
using VdcUtils;

namespace VdcBLL
{
    internal class AddVmTemplateCommand : VmTemplateCommand
    {
        #region Private Fields

        /// <summary>
        /// Disks of the master VM, collected by CanDoAction; AddVmTemplateToDb and
        /// AddVmTemplateImages read this list during execution.
        /// </summary>
        private List<DiskImage> mImages = new List<DiskImage>();

        #endregion

        #region ctor

        internal AddVmTemplateCommand(AddVmTemplateParameters parameters)
            : base(parameters)
        {
            // VM id, template name and cluster come from the parameters, and the VM's disks are
            // refreshed from the database so that CanDoAction sees its current disk list.
            VmId = parameters.MasterVm.vm_guid;
            VmTemplateName = parameters.Name;
            VdsGroupId = parameters.MasterVm.vds_group_id;
            VmHandler.updateDisksFromDb(Vm);
        }
        #endregion

        #region Properties


        private AddVmTemplateParameters AddTemplateParameters
        {
            get { return Parameters as AddVmTemplateParameters; }
        }

        #endregion

       #region Command Code

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // While executing, a command that did not succeed is logged as a failure; after the
                // asynchronous image tasks end, success decides between finish success and finish
                // failure.
                switch (this.ActionState)
                {
                    case CommandActionState.EXECUTE:
                        if (!Succeeded)
                        {
                            return AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_FAILURE;
                        }
                        return AuditLogType.USER_ADD_VM_TEMPLATE;
                    case CommandActionState.END_SUCCESS:
                        if (!Succeeded)
                        {
                            return AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_FAILURE;
                        }
                        return AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_SUCCESS;
                    // Any other action state is logged as a finish failure.
                    default:
                        return AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_FAILURE;
                }
            }
        }

        protected override void ExecuteCommand()
        {
            // Guid.Empty stays the result unless a template is written; with no master VM nothing
            // is written and Succeeded stays unset.
            ActionReturnValue = System.Guid.Empty;
            if (AddTemplateParameters.MasterVm != null)
            {
                // The new id is stored in the parameters as VmTemplateID and EntityId because the
                // end handlers read VmTemplateID from the parameters when the image tasks finish.
                VmTemplateId = Guid.NewGuid();
                AddTemplateParameters.VmTemplateID = VmTemplateId;
                AddTemplateParameters.EntityId = VmTemplateId;
                // The template row is written before the images, whose child actions are given
                // VmTemplateId, and before the interfaces, which are attached to it.
                AddVmTemplateToDb();
                AddVmTemplateImages();
                AddVmInterfaces();
                Succeeded = true;
            }
        }

        protected override bool CanDoAction()
        {
            // The checks form a chain in which the first failure skips the rest; the CPU socket
            // check runs last and only if every other check passed.
            bool returnValue = true;

            foreach(DiskImage disk in Vm.DiskList){
                mImages.Add(disk);
            }
            // A VM with no disks cannot become a template; the action and type tokens are added
            // alongside the reason.
            if (mImages.Count == 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VMT_CANNOT_ADD_TEMPLATE_FROM_DISKLESS_VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM_TEMPLATE.ToString());
                returnValue = false;
            }
            else if (!IsMemorySizeLegal(AddTemplateParameters.MasterVm.os,AddTemplateParameters.MasterVm.mem_size_mb,
                ReturnValue.CanDoActionMessages, VdsGroup.compatibility_version.ToString()))
            {
                returnValue = false;
            }
            else if (!IsVmPriorityValueLegal(AddTemplateParameters.MasterVm.priority, ReturnValue.CanDoActionMessages))
            {
                returnValue = false;
            }
            else
            {
                // The first disk's storage domain becomes the target for every image; Value throws
                // if that disk has no domain id.
                StorageDomainId = mImages.First().storage_id.Value;
                if (CanAddVmTemplate(AddTemplateParameters.MasterVm.vm_guid, ReturnValue.CanDoActionMessages,
                    Vm.storage_pool_id, StorageDomainId.Value))
                {
                    if (isVmTemlateWithSameNameExist(VmTemplateName))
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_TEMPLATE_NAME_ALREADY_USED.ToString());
                        returnValue = false;
                    }
                }
                else
                {
                    returnValue = false;
                }
                if (returnValue && StorageDomainId != null)
                {
                    storage_domains dstDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(StorageDomainId.Value, Vm.storage_pool_id);
                    // ISO and export domains cannot hold the template, so the check fails before
                    // any space is measured.
                    if (dstDomain.storage_domain_type == StorageDomainType.ImportExport
                        || dstDomain.storage_domain_type == StorageDomainType.ISO)
                    {
                        returnValue = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DEST_TEMPLATE_CANNOT_BE_ON_ISO_OR_EXPORT.ToString());
                    }
                    else
                    {
                        // Each disk in DiskMap gets its snapshot chain appended before the VM's
                        // disk size is read for the free space check; that size is cast to int.
                        foreach (DiskImage disk in Vm.DiskMap.Values)
                        {
                            disk.Snapshots.AddRange(ImagesHandler.getAllImageSnapshots(disk.image_guid, disk.it_guid));
                        }
                        returnValue = MoveOrCopyTemplateCommand.CheckFreeSpaceOnDestinationDomain((int)(Vm.ActualDiskWithSnapshotsSize), dstDomain.StorageDynamicData, ReturnValue.CanDoActionMessages);
                    }
                }
            }
            int numOfSockets = AddTemplateParameters.MasterVm.num_of_sockets;
            int cpuPerSocket = AddTemplateParameters.MasterVm.cpu_per_socket;
            if (returnValue)
                returnValue = AddVmCommand.CheckCpuSockets(numOfSockets, cpuPerSocket,VdsGroup.compatibility_version.ToString(), ReturnValue.CanDoActionMessages);
            return returnValue;
        }

        /// <summary>
        /// Shared static check that runs the image checks for the VM in the given pool and domain,
        /// then requires the VM, read again from the database, to be Down. The add-template action
        /// and type tokens are added whatever the outcome. The status check runs only when the
        /// image checks pass, so a failed image check reports only its own messages.
        /// </summary>
        public static bool CanAddVmTemplate(Guid vmId, List<string> messages, Guid storagePoolId, Guid storageDomainId)
        {
            bool returnValue = ImagesHandler.PerformImagesChecks(vmId, messages, storagePoolId, storageDomainId, true, true, true, true, true, false, true);
            messages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
            messages.Add(VdcBllMessages.VAR__TYPE__VM_TEMPLATE.ToString());
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            if (returnValue && (vm.status != VMStatus.Down))
            {
                messages.Add(VdcBllMessages.VM_CANNOT_CREATE_TEMPLATE_WHEN_VM_IS_NOT_DOWN.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        protected virtual void AddVmTemplateToDb()
        {
            // CanDoAction rejects a diskless VM, so after it passes the template starts Locked;
            // EndSuccessfully lifts the lock once the image tasks are done.
            VmTemplateStatus vmTemplateStatus = mImages.Count > 0 ? VmTemplateStatus.Locked : VmTemplateStatus.OK;
            VmTemplate = new VmTemplate(
                    0,
                    CommandBase.Now,
                    AddTemplateParameters.Description,
                    AddTemplateParameters.MasterVm.mem_size_mb,
                    this.VmTemplateName,
                    AddTemplateParameters.MasterVm.num_of_sockets,
                    AddTemplateParameters.MasterVm.cpu_per_socket,
                    AddTemplateParameters.MasterVm.os,
                    AddTemplateParameters.MasterVm.vds_group_id,
                    VmTemplateId,
                    AddTemplateParameters.MasterVm.domain,
                    AddTemplateParameters.MasterVm.num_of_monitors,
                    (int)vmTemplateStatus,
                    (int)AddTemplateParameters.MasterVm.usb_policy,
                    AddTemplateParameters.MasterVm.time_zone,
                    AddTemplateParameters.MasterVm.is_auto_suspend,
                    AddTemplateParameters.MasterVm.nice_level,
                    AddTemplateParameters.MasterVm.fail_back,
                    AddTemplateParameters.MasterVm.default_boot_sequence,
                    AddTemplateParameters.MasterVm.vm_type,
                    AddTemplateParameters.MasterVm.hypervisor_type,
                    AddTemplateParameters.MasterVm.operation_mode
                    );
            // These three fields are set after construction because the constructor takes no
            // argument for them.
            VmTemplate.auto_startup = AddTemplateParameters.MasterVm.auto_startup;
            VmTemplate.priority = AddTemplateParameters.MasterVm.priority;
            VmTemplate.default_display_type = AddTemplateParameters.MasterVm.default_display_type;
            DbFacade.Instance.addVmTemplate(VmTemplate);
            // The command's result is the new template's id.
            ActionReturnValue = VmTemplate.vmt_guid;
        }

        protected virtual void AddVmInterfaces()
        {
            // Adding interfaces
            List<VdcDAL.Interface> interfaceList = DbFacade.Instance.getIterfacesByVmId(AddTemplateParameters.MasterVm.vm_guid);
            // Every interface of the master VM is copied field by field into a new record owned by
            // the template, with a fresh id of its own.
            foreach (VdcDAL.Interface interfaceData in interfaceList)
            {
                interface_dynamic interfaceDynamicData = new interface_dynamic();
                interfaceDynamicData.id = Guid.NewGuid();
                interfaceDynamicData.vmt_guid = VmTemplateId;

                interfaceDynamicData.addr = interfaceData.InterfaceDynamic.addr;
                interfaceDynamicData.bond_name = interfaceData.InterfaceDynamic.bond_name;
                interfaceDynamicData.bond_type = interfaceData.InterfaceDynamic.bond_type;
                interfaceDynamicData.gateway = interfaceData.InterfaceDynamic.gateway;
                interfaceDynamicData.name = interfaceData.InterfaceDynamic.name;
                interfaceDynamicData.network_name = interfaceData.InterfaceDynamic.network_name;
                interfaceDynamicData.speed = interfaceData.InterfaceDynamic.speed;
                interfaceDynamicData.subnet = interfaceData.InterfaceDynamic.subnet;
                interfaceDynamicData.type = interfaceData.InterfaceDynamic.type;
                DbFacade.Instance.addVmInterface(interfaceDynamicData);
            }
        }

        protected virtual void AddVmTemplateImages()
        {
            if (mImages.Count > 0)
            {
                VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(VmId);
                // The VM status is checked again at execution time, since it may have changed
                // after CanDoAction; a VM that is not Down raises an exception before anything is
                // locked.
                if (vmDynamic.status != VMStatus.Down)
                {
                    throw new VdcBLLException(VdcBllErrors.VM_CANNOT_PERFORM_TEMPLATE_FROM_SNAPSHOT_BAD_VM_STATUS);
                }

                // The VM stays locked until an end handler unlocks it.
                VmHandler.LockVm(VmId);
                // One snapshot id is shared by every image template started below, so all disks of
                // this run get the same VmSnapshotId.
                Guid newVmSnapshotID = Guid.NewGuid();
                foreach (DiskImage image in mImages)
                {
                    CreateImageTemplateParameters createParameters = new CreateImageTemplateParameters(image.image_guid, VmTemplateId, VmTemplateName, VmId);
                    createParameters.StorageDomainId = StorageDomainId.Value;
                    createParameters.VmSnapshotId = newVmSnapshotID;
                    createParameters.ParentCommand = VdcActionType.AddVmTemplate;
                    createParameters.EntityId = Parameters.EntityId;
                    CreateImageTemplateParameters resultImagePars = createParameters;
                    // The parameters are kept so that the end handlers can end each child action,
                    // and the child task ids join this command's task list so the command is
                    // followed until those tasks complete.
                    AddTemplateParameters.ImagesParameters.Add(resultImagePars);
                    VdcReturnValueBase returnValue;
                    returnValue = Backend.Instance.RunAction(VdcActionType.CreateImageTemplate, resultImagePars);
                    ReturnValue.TaskIdList.AddRange(returnValue.InternalTaskIdList);
                }
            }
        }

        protected override void EndSuccessfully()
        {
            // The template id is restored from the parameters, which carry it from execution to
            // the end phase.
            VmTemplateId = AddTemplateParameters.VmTemplateID;
            VmTemplate = null;

            // Every child CreateImageTemplate action is ended before the VM and template are
            // unlocked.
            foreach (VdcActionParametersBase actionParametersBase in AddTemplateParameters.ImagesParameters)
            {
                Backend.Instance.EndAction(VdcActionType.CreateImageTemplate, actionParametersBase);
            }

            // With a template, it is pushed to the SPM of its storage pool, the VM is unlocked if
            // it can be found, and the template lock is lifted; otherwise only a warning is
            // written and the command is kept out of the audit log.
            if (VmTemplate != null)
            {
                UpdateTemplateInSpm(VmTemplate.storage_pool_id.Value, new List<VmTemplate> { VmTemplate });
                if (Vm != null)
                {
                    VmHandler.UnLockVm(Vm.vm_guid);
                }
                else
                {
                    QLogger.Instance.Warn("AddVmTemplateCommand::EndSuccessfully: Vm is null, cannot unlock Vm");
                }
                VmTemplateHandler.UnLockVmTemplate(VmTemplateId);
            }
            else
            {
                CommandShouldBeLogged = false;
                QLogger.Instance.Warn("AddVmTemplateCommand::EndSuccessfully: VmTemplate is null - not performing full EndAction");
            }
                
            Succeeded = true;
        }

        protected override void EndWithFailure()
        {
            VmTemplateId = AddTemplateParameters.VmTemplateID;
            // The template is read before the child actions are ended; when present, its storage
            // pool id is used to remove it from the SPM.
            VmTemplate template = VmTemplate;
            foreach (VdcActionParametersBase actionParametersBase in AddTemplateParameters.ImagesParameters)
            {
                Backend.Instance.EndAction(VdcActionType.CreateImageTemplate, actionParametersBase);
            }
            // Rollback removes the template from the SPM and its database row, and then calls
            // RemoveNetwork; the VM is unlocked only when its id is set and the VM still exists.
            if (template != null)
            {
                // Make sure no template exists on the vds
                RemoveTemplateInSpm(template.storage_pool_id.Value, VmTemplateId);
                DbFacade.Instance.removeVmTemplate(VmTemplateId);
                RemoveNetwork();
            }
            if (VmId != Guid.Empty && Vm != null)
            {
                VmHandler.UnLockVm(VmId);
            }

            Succeeded = true;
        }

        #endregion
    }
}
