/*
 * Exports a virtual machine's disks and its description to an import/export storage domain.
 * CanDoAction runs a chain of checks that stop at the first failure and collect messages in
 * ReturnValue.CanDoActionMessages. ExecuteCommand locks the machine and starts one
 * MoveOrCopyImageGroup action per disk, gathering their task ids. When those tasks end,
 * EndSuccessfully or EndWithFailure closes the image group actions and unlocks the machine. On
 * success, the OVF description is written to the domain with one UpdateVM command, either for a
 * collapsed copy or for the machine as it is, and the result is kept in _descriptionWritten for
 * AuditLogTypeValue.
 */
using System;
using VdcDAL.DbBroker;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcBLL;
using VdcDAL;
using VdcCommon.Ovf;

namespace VdcBLL
{
    internal class ExportVmCommand : MoveOrCopyTemplateCommand
    {
        // False when writing the description to the export domain failed at the end phase.
        private bool _descriptionWritten = true;

        /// <summary>
        /// Takes the machine id from the parameters' ContainerId and uses it as the entity id;
        /// StoragePoolId is set here only when Vm is non-null, and CanDoAction sets it again after
        /// reloading the disks.
        /// </summary>
        internal ExportVmCommand(MoveVmParameters parameters)
            : base(parameters)
        {
            this.VmId = ((MoveOrCopyParameters)parameters).ContainerId;
            this.Parameters.EntityId = VmId;
            if (Vm != null)
            {
                this.StoragePoolId = Vm.storage_pool_id;
            }
        }

        /// <summary>
        /// Each check runs only while result is still true, so the first failing check decides the
        /// outcome. Specific messages come first, and the two generic export-failure messages are
        /// appended at the end.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool result = true;

            if (Vm == null)
            {
                result = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_EXPORT_VM_WITH_NO_VALID_VM_ID.ToString());
            }

            if (result)
            {
                result = VdcBLL.ImportExportCommon.CheckStorageDomain(MoveParameters.StorageDomainId, this.ReturnValue.CanDoActionMessages);
            }

            if (result)
            {
                // Disks are reloaded before the format, disk-count and first-disk checks below
                // read Vm.DiskMap.
                VmHandler.updateDisksFromDb(this.Vm);
                this.StoragePoolId = Vm.storage_pool_id;
            }

            // This check runs only when earlier checks have passed, so the collected messages
            // are returned when the machine or domain is missing.
            if (result && DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(StorageDomain.id, Vm.storage_pool_id) == null)
            {
                result = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_NOT_MATCH_STORAGE_DOMAIN.ToString());
            }

            if (result && MoveParameters.TemplateMustExists)
            {
                result = CheckTemplateInStorageDomain(Vm.storage_pool_id, MoveParameters.StorageDomainId, Vm.vmt_guid);

                if (!result)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DOES_NOT_EXIST_IN_SPECIFIED_STORAGE_DOMAIN.ToString());
                    ReturnValue.CanDoActionMessages.Add(String.Format("$TemplateName {0}", Vm.vmt_name));
                }
            }

            //validate image sizes - if new image size is to small
            if (result && MoveParameters.CopyCollapse && MoveParameters.DiskInfoList != null)
            {
                result = ImagesHandler.CheckImagesConfiguration(
                    MoveParameters.StorageDomainId, new List<DiskImageBase>(MoveParameters.DiskInfoList.Values), this.ReturnValue.CanDoActionMessages);

                if (result)
                {
                    // The loop does not break on a mismatch, so one format message is added per
                    // offending disk. Asking for RAW on a disk that is COW at the source is
                    // rejected; asking for COW on a RAW disk is allowed.
                    foreach (var disk in Vm.DiskMap.Values)
                    {
                        if (MoveParameters.DiskInfoList.ContainsKey(disk.internal_drive_mapping))
                        {
                            if (MoveParameters.DiskInfoList[disk.internal_drive_mapping].volume_format == VolumeFormat.RAW &&
                                disk.volume_format != VolumeFormat.RAW)
                            {
                                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VOLUME_FORMAT_NOT_SUPPORTED.ToString());
                                result = false;
                            }
                        }
                    }
                }
            }

            // An empty DiskMap is rejected here, which also guarantees that First() below finds an
            // element.
            if (result && Vm.DiskMap.Count <= 0)
            {
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_DISKS.ToString());
                result = false;
            }

            // No message is added in this method when the target domain is inactive; only the
            // generic messages at the end are appended.
            if (result && !IsDomainActive(StorageDomain.id, Vm.storage_pool_id))
            {
                result = false;
            }

            if (result && StorageDomain.storage_domain_type != StorageDomainType.ImportExport)
            {
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_EXPORT_VM_WITH_INVALID_DOMAIN_TYPE.ToString());
                result = false;
            }

            if (result)
            {
                DiskImage firstDisk = Vm.DiskMap.Values.First();
                if (firstDisk == null)
                {
                    this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_DISKS.ToString());
                    result = false;
                }

                if (result)
                {
                    // The source domain is taken from the first disk's storage_id, which must have
                    // a value.
                    SetSourceDomainId(firstDisk.storage_id.Value);
                    if (SourceDomain == null)
                    {
                        this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_SOURCE_SD.ToString());
                        result = false;
                    }
                }
                if (result && !IsDomainActive(SourceDomain.id, Vm.storage_pool_id))
                {
                    result = false;
                }
                 
                // The source must be a data domain: disks on ISO or import/export domains are
                // refused.
                if (result && (SourceDomain.storage_domain_type == StorageDomainType.ISO
                    || SourceDomain.storage_domain_type == StorageDomainType.ImportExport))
                {
                    this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_EXPORTIMPORT_FROM_INVALID_SD.ToString());
                    result = false;
                }


                // ForceOverride skips the lookup for a machine with the same id or name already on
                // the export domain.
                if (result && !MoveParameters.ForceOverride)
                {
                    result = CheckVmInStorageDomain();
                }

                if (result)
                {
                    result = result && ImagesHandler.PerformImagesChecks(VmId, this.ReturnValue.CanDoActionMessages, Vm.storage_pool_id, Guid.Empty,
                                                              false, true, false, false, true, true, false);
                }
            }

            // Appended after any specific message, so callers see the cause first and the generic
            // failure last.
            if (!result)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED.ToString());
                this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_FAILED_TO_EXPORT_VM.ToString());
            }

            return result;
        }

        /// <summary>
        /// The lock taken here is released only in EndSuccessfully or EndWithFailure. Succeeded
        /// means the copy tasks were started, not that they finished.
        /// </summary>
        protected override void ExecuteCommand()
        {
            VmHandler.LockVm(Vm.vm_guid);

            MoveOrCopyAllImageGroups();

            this.Succeeded = true;
        }

        /// <summary>
        /// For each machine, rewrites its disk objects in memory as standalone COW sparse volumes
        /// on the target domain, builds an OVF description, and maps the machine id to that OVF and
        /// its image group ids. All machines go to the SPM in one UpdateVM command, whose Succeeded
        /// is returned. A machine listed twice makes Dictionary.Add throw on its repeated id.
        /// </summary>
        internal bool UpdateCopyVmInSpm(Guid storagePoolId, List<VM> vmsList, Guid storageDomainId)
        {
            Dictionary<Guid, KeyValuePair<string, List<Guid>>> vmImageGroupIdsList = new Dictionary<Guid, KeyValuePair<string, List<Guid>>>(vmsList.Count);
            OvfManager ovfManager = new OvfManager();
            foreach (VM item in vmsList)
            {
                List<DiskImage> disksList = new List<DiskImage>();
                VmHandler.updateDisksFromDb(item);

                // Interfaces are read from the database only when not already loaded.
                if (item.Interfaces == null)
                {
                    item.Interfaces = DbFacade.Instance.getIterfacesByVmId(item.vm_guid);
                }

                foreach (DiskImage disk in item.DiskMap.Values)
                {
                    // These edits change the same DiskImage objects held in item.DiskMap, so the
                    // description shows a collapsed disk with the blank template as parent rather
                    // than the source chain.
                    disk.ParentId = VmTemplateHandler.BlankVmTemplateId;
                    disk.it_guid = VmTemplateHandler.BlankVmTemplateId;
                    disk.volume_format = VolumeFormat.COW;
                    disk.volume_type = VolumeType.Sparse;
                    disk.storage_id = storageDomainId;

                    VDSReturnValue vdsRetVal =
                        Backend.Instance.ResourceManager.RunVdsCommand(
                            VDSCommandType.GetImageInfo,
                            new GetImageInfoVDSCommandParameters(storagePoolId, storageDomainId, disk.image_group_id.Value, disk.image_guid));

                    // When GetImageInfo fails or returns nothing, the disk keeps its current
                    // actual_size.
                    if (vdsRetVal != null && vdsRetVal.Succeeded)
                    {
                        DiskImage imageFromSPM = (DiskImage)vdsRetVal.ReturnValue;
                        disk.actual_size = imageFromSPM.actual_size;
                    }

                    disksList.Add(disk);
                }

                // The OVF needs a template name; when it is missing, it is read from the database
                // by vmt_guid.
                if (String.IsNullOrEmpty(item.TemplateName))
                {
                    VmTemplate template = DbFacade.Instance.getVmTemplateByVmtGuid(item.vmt_guid);
                    item.TemplateName = template.name;
                }
                this.Vm.vmt_guid = VmTemplateHandler.BlankVmTemplateId;
                string ovf;
                ovfManager.ExportVm(out ovf, item, disksList);

                // Image group ids are read from the disks modified above, so they match the ids
                // that went into the OVF.
                vmImageGroupIdsList.Add(item.vm_guid,
                    new KeyValuePair<string, List<Guid>>(ovf, item.DiskMap.Values.Select(a=>a.image_group_id.Value).ToList()));
            }

            return Backend.Instance.ResourceManager.RunVdsCommand
                (
                VDSCommandType.UpdateVM,
                new VdcCommon.VDSCommands.UpdateVMVDSCommandParameters(storagePoolId, vmImageGroupIdsList) { StorageDomainId = storageDomainId }
                ).Succeeded;
        }


        protected override void MoveOrCopyAllImageGroups()
        {
            MoveOrCopyAllImageGroups(Vm.vm_guid, Vm.DiskMap.Values);
        }

        /// <summary>
        /// Starts one MoveOrCopyImageGroup action per disk, each targeting a COW sparse leaf volume
        /// on the destination domain. Each disk's wipe_after_delete setting is passed as PostZero,
        /// and CopyCollapse and ForceOverride are passed through unchanged.
        /// </summary>
        protected override void MoveOrCopyAllImageGroups(Guid containerID, IEnumerable<DiskImage> disks)
        {
            foreach (DiskImage disk in disks)
            {
                MoveOrCopyImageGroupParameters p = new MoveOrCopyImageGroupParameters(containerID, disk.image_group_id.Value, disk.image_guid, MoveParameters.StorageDomainId, MoveOrCopyImageOperation)
                {
                    ParentCommand = ActionType,
                    EntityId = Parameters.EntityId,
                    UseCopyCollapse = MoveParameters.CopyCollapse,
                    VolumeFormat = VolumeFormat.COW,
                    VolumeType = VolumeType.Sparse,
                    CopyVolumeType = CopyVolumeType.LeafVol,
                    PostZero = disk.wipe_after_delete,
                    ForceOverride = MoveParameters.ForceOverride
                };

                VdcReturnValueBase returnVal =
                         Backend.Instance.RunAction(VdcActionType.MoveOrCopyImageGroup, p);

                // Each parameter set is kept on MoveParameters.ImagesParameters, and the child
                // action's internal task ids are added to this command's TaskIdList.
                MoveParameters.ImagesParameters.Add(p);
                ReturnValue.TaskIdList.AddRange(returnVal.InternalTaskIdList);
            }
        }

        /// <summary>
        /// Lists every machine on the export domain and fails on the first entry with the same id
        /// or a case-insensitively equal name, adding one message; for example, "WebServer"
        /// conflicts with "webserver". If the query itself fails, the check passes.
        /// </summary>
        protected bool CheckVmInStorageDomain()
        {
            bool result = true;

            VdcQueryReturnValue res = Backend.Instance.RunQuery(VdcQueryType.GetVmsFromExportDomain,
                                                                new GetAllFromExportDomainQueryParamenters(Vm.storage_pool_id, MoveParameters.StorageDomainId) { GetAll = true });
            if (res.Succeeded)
            {
                List<VM> vms = (List<VM>)res.ReturnValue;
                foreach (VM entry in vms)
                {
                    if (entry.vm_guid == Vm.vm_guid)
                    {
                        this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_VM_ALREADY_EXIST_ON_DESTINATION_SD.ToString());
                        result = false;
                        break;
                    }

                    if (entry.vm_name.ToLower() == Vm.vm_name.ToLower())
                    {
                        this.ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_VM_WITH_SAME_NAME_ALREADY_EXIST_ON_DESTINATION_SD.ToString());
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the export domain holds the template with id tmplId. A failed query
        /// gives false, while the blank template always passes once the query succeeds.
        /// </summary>
        internal static bool CheckTemplateInStorageDomain(Guid storagePoolId, Guid storageDomainId, Guid tmplId)
        {
            bool res = false;

            VdcQueryReturnValue retVal =
                Backend.Instance.RunQuery(VdcQueryType.GetTemplatesFromExportDomain, new GetAllFromExportDomainQueryParamenters(storagePoolId, storageDomainId) { GetAll = true });

            if (retVal.Succeeded)
            {
                Dictionary<VmTemplate, List<DiskImage>> domainVMs = (Dictionary<VmTemplate, List<DiskImage>>)retVal.ReturnValue;

                if (tmplId != VmTemplateHandler.BlankVmTemplateId)
                {
                    var tmplEntry = domainVMs.FirstOrDefault(t => t.Key.vmt_guid == tmplId);
                    // FirstOrDefault on the dictionary yields a default pair with a null Key when
                    // no template matches.
                    res = tmplEntry.Key != null;
                }
                else // are we cloning the Blank
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// During EXECUTE the entry follows Succeeded. At END_SUCCESS it also needs
        /// _descriptionWritten, so a failed OVF write logs a failed export. END_FAILURE always logs
        /// failure.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        if (!Succeeded)
                        {
                            return AuditLogType.USER_FAILED_TO_EXPORT_VM;
                        }

                        return AuditLogType.USER_EXPORT_VM;
                    case CommandActionState.END_SUCCESS:
                        if (!Succeeded || !_descriptionWritten)
                        {
                            return AuditLogType.USER_FAILED_TO_EXPORT_VM;
                        }

                        return AuditLogType.USER_EXPORT_VM;
                    case CommandActionState.END_FAILURE:
                        return AuditLogType.USER_FAILED_TO_EXPORT_VM;
                    default:
                        return base.AuditLogTypeValue;
                }
            }
        }

        /// <summary>
        /// Writes the description for this single machine without the disk rewriting done in
        /// UpdateCopyVmInSpm.
        /// </summary>
        protected bool UpdateVmImSpm()
        {
            return VmCommand.UpdateVmInSpm(Vm.storage_pool_id, new List<VM>() { Vm }, MoveParameters.StorageDomainId);
        }

        /// <summary>
        /// Image group actions are ended before the unlock, and disks are reloaded so the
        /// description is built from the current database state.
        /// </summary>
        override protected void EndSuccessfully()
        {
            EndActionOnAllImageGroups();

            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);

                VmHandler.updateDisksFromDb(this.Vm);
                if (MoveParameters.CopyCollapse)
                {
                    //instead of exporting existing VM, export a copy
                    _descriptionWritten = UpdateCopyVmInSpm(Vm.storage_pool_id, new List<VM>() { Vm }, MoveParameters.StorageDomainId);
                }
                else
                {
                    //same as copy, just that template doesn't change
                    _descriptionWritten = UpdateVmImSpm();
                }
            }
            else
            {
                // With no machine, nothing is unlocked or written, and this command is not
                // audit-logged.
                this.CommandShouldBeLogged = false;
                VdcUtils.QLogger.Instance.Warn("ExportVmCommand::EndMoveVmCommand: Vm is null - not performing full EndAction");
            }

            // Succeeded stays true so the unlock above is committed; a failed description write
            // is reported through the audit log.
            Succeeded = true;
        }

        /// <summary>
        /// Ends the image group actions and unlocks the machine without writing any description.
        /// The END_FAILURE audit entry reports failure whatever Succeeded holds.
        /// </summary>
        override protected void EndWithFailure()
        {
            EndActionOnAllImageGroups();

            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);

                VmHandler.updateDisksFromDb(this.Vm);
            }
            else
            {
                this.CommandShouldBeLogged = false;
                VdcUtils.QLogger.Instance.Warn("ExportVmCommand::EndMoveVmCommand: Vm is null - not performing full EndAction");
            }

            Succeeded = true;
        }       
    }
}
