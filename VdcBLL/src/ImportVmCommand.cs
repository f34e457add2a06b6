/*
 * Imports a VM from an export storage domain into a storage pool. CanDoAction runs its checks as a
 * chain in which each block runs only while every earlier check has passed. Along the way it fills
 * the VM's drive map with the leaf image of each drive. ExecuteCommand then writes the VM's
 * static, network, dynamic, statistics and image rows, starts one MoveOrCopyImageGroup action per
 * drive-map disk, and locks the VM. GetImagesLeaf groups images by drive mapping and orders each
 * group from root to leaf, so the last entry of a group is the leaf that both validation and image
 * registration rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcBLL
{
    internal class ImportVmCommand : MoveOrCopyTemplateCommand
    {

        /// <summary>
        /// Copies the VM, pool and cluster from the parameters into command state, and sets the
        /// parameters' image list to the VM's own Images list, so both refer to the same list
        /// object.
        /// </summary>
        internal ImportVmCommand(ImportVmParameters parameters)
            :base(parameters)
        {
            VmId = parameters.ContainerId;
            parameters.EntityId = VmId;
            Vm = parameters.Vm;
            parameters.EntityId = Vm.vm_guid;
            ImportVmParameters.Images = Vm.Images;
            StoragePoolId = parameters.StoragePoolId;
            VdsGroupId = parameters.VdsGroupId;     
        }

        /// <summary>
        /// Typed view of Parameters; the `as` cast yields null if the parameters are of another
        /// type.
        /// </summary>
        protected ImportVmParameters ImportVmParameters
        {
            get
            {
                return Parameters as ImportVmParameters;
            }
        }

        /// <summary>
        /// Each block after the first is guarded by returnValue, so the messages reported are those
        /// of the first failing check, plus the import and VM tags added at the end. Some side
        /// effects happen even when a later check fails: image pool and domain ids are rewritten,
        /// the drive map is filled and VmTemplateId is assigned.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = false;

            // The VM must be listed on the source export domain; the full listing is fetched with
            // GetAll and then searched by the VM's guid.
            VdcQueryReturnValue ret =
                Backend.Instance.RunQuery(VdcQueryType.GetVmsFromExportDomain,
                                          new GetAllFromExportDomainQueryParamenters(ImportVmParameters.StoragePoolId,
                                                                                     ImportVmParameters.SourceDomainId)
                                              {GetAll = true});
            returnValue = ret.Succeeded;

            if (returnValue)
            {
                List<VM> vms = (List<VM>)ret.ReturnValue;
                var vm = vms.FirstOrDefault(v=>v.vm_guid == ImportVmParameters.Vm.vm_guid)
                         ;
                if(vm != null)
                {
                    // Points every image at the source domain in the target pool, so that later
                    // existence checks and the copy address the exported images.
                    foreach (DiskImage diskImage in Vm.Images)
                    {
                        diskImage.storage_pool_id = ImportVmParameters.StoragePoolId;
                        diskImage.storage_id = ImportVmParameters.SourceDomainId;
                    }
                    // Only the last image of each sorted group goes into the drive map; for
                    // example, a drive whose chain is root R, snapshot S, leaf L maps to L. Disk
                    // checks and the copy step both work from this map.
                    Dictionary<string, List<DiskImage>> imagesDictinary = GetImagesLeaf(Vm.Images);
                    foreach (string internalDriveMapping in imagesDictinary.Keys)
                    {
                        List<DiskImage> disksList = imagesDictinary[internalDriveMapping];
                        Vm.addDriveToImageMap(internalDriveMapping, disksList[disksList.Count - 1]);
                    }
                }
                else
                {
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                returnValue = ImportExportCommon.CheckStorageDomain(ImportVmParameters.SourceDomainId, ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                returnValue = ImportExportCommon.CheckStorageDomain(ImportVmParameters.DestDomainId, ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                returnValue = ImportExportCommon.CheckStoragePool(ImportVmParameters.StoragePoolId,
                                                                  ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                // A VM already stored under the same guid blocks the import, and its name is
                // passed as the $VmName message argument.
                VmStatic existingVm = DbFacade.Instance.GetVmStaticById(ImportVmParameters.Vm.vm_guid);
                if (existingVm != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_IMPORT_VM_EXISTS.ToString());
                    ReturnValue.CanDoActionMessages.Add(string.Format("$VmName {0}", existingVm.vm_name));
                    returnValue = false;
                }
            }

            // Assigned outside any returnValue guard, so it is set even when earlier checks
            // failed.
            VmTemplateId = Vm.vmt_guid;
            if (returnValue)
            {
                // Because `||` short-circuits, the template, image-existence and name checks run
                // only after both domains are found active, and evaluation stops at the first one
                // that fails, so only that one adds its message.
                if (!IsDomainActive(ImportVmParameters.SourceDomainId, ImportVmParameters.StoragePoolId)
                    || !IsDomainActive(ImportVmParameters.DestDomainId, ImportVmParameters.StoragePoolId)
                    || (!TemplateExists() || !CheckTemplateInStorageDomain() || !CheckImagesGUIDsLegal())
                    || !CanAddVm())
                {
                    returnValue = false;
                }
            }


            if (returnValue)
            {
                // The blank template is skipped; for any other template that resolves, a Locked
                // status blocks the import.
                if ((Vm.vmt_guid != VmTemplateHandler.BlankVmTemplateId) && (VmTemplate != null))
                {
                    if (VmTemplate.status == VmTemplateStatus.Locked)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_TEMPLATE_IS_LOCKED.ToString());
                        returnValue = false;
                    }
                }
            }

            // With a collapsed copy and per-drive disk settings, the requested volume settings are
            // validated against the target storage domain.
            if (returnValue && MoveParameters.CopyCollapse && MoveParameters.DiskInfoList != null)
            {
                returnValue = ImagesHandler.CheckImagesConfiguration(MoveParameters.StorageDomainId,
                                                                     new List<DiskImageBase>(MoveParameters.DiskInfoList.Values),
                                                                     ReturnValue.CanDoActionMessages);

            }

            // A collapsed copy also requires the VM's template to be present on the source export
            // domain; the failure message names that domain.
            if (returnValue && ImportVmParameters.CopyCollapse && !TemplateExistsOnExportDomain())
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_IS_SHARED.ToString());
                ReturnValue.CanDoActionMessages.Add(string.Format("$DomainName {0}",
                                                                  DbFacade.Instance.GetStorageDomainStaticById(
                                                                      ImportVmParameters.SourceDomainId).storage_name));
                returnValue = false;
            }
            if (returnValue)
            {
                // The command's StorageDomain must be neither an ISO domain nor an export domain.
                if (StorageDomain.storage_domain_type == StorageDomainType.ISO || StorageDomain.storage_domain_type == StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXPORT_DOMAIN.ToString());
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                // SourceDomain is read only after SetSourceDomainId; it must exist and be of type
                // ImportExport.
                SetSourceDomainId(ImportVmParameters.SourceDomainId);
                if (SourceDomain == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                    returnValue = false;
                }
                else if (SourceDomain.storage_domain_type != StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXPORT_DOMAIN.ToString());
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                bool cluster = false;
                // The requested cluster must be one of the pool's clusters; an empty cluster list
                // fails this check.
                List<VDSGroup> clusterList = DbFacade.Instance.GetVDSGroupsByStoragePoolId(ImportVmParameters.StoragePoolId);
                foreach (VDSGroup c in clusterList)
                {
                    if (c.ID == ImportVmParameters.VdsGroupId)
                    {
                        cluster = true;
                        break;
                    }
                }
                if(!cluster)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CLUSTER_IS_NOT_VALID.ToString());
                    returnValue = false;
                }
            }

            // The action and type tags are appended only on failure, after the specific reasons.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__IMPORT.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Returns true for the blank template without running any query. For any other template,
        /// it lists the templates on the source export domain and looks for the VM's template guid
        /// among the dictionary keys. A failed query counts as not found.
        /// </summary>
        private bool TemplateExistsOnExportDomain()
        {
            bool returnValue = false;

            if (ImportVmParameters.Vm.vmt_guid != VmTemplateHandler.BlankVmTemplateId)
            {
                VdcQueryReturnValue ret =
                    Backend.Instance.RunQuery(VdcQueryType.GetTemplatesFromExportDomain,
                                              new GetAllFromExportDomainQueryParamenters(ImportVmParameters.StoragePoolId,
                                                                                         ImportVmParameters.SourceDomainId)
                                                  {GetAll = true});
                if (ret.Succeeded)
                {
                    Dictionary<VmTemplate, List<DiskImage>> vmtLst =
                        (Dictionary<VmTemplate, List<DiskImage>>)ret.ReturnValue;
                    foreach (VmTemplate vmt in vmtLst.Keys)
                    {
                        if (vmt.vmt_guid == ImportVmParameters.Vm.vmt_guid)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Chains the storage domain check, the Active status check and the disk existence check
        /// over the drive-map disks. Then, for a non-blank template without collapse, it requires
        /// that the template is on MoveParameters.StorageDomainId. Without collapse, AddVmImages
        /// keeps the images' parent links.
        /// </summary>
        protected bool CheckTemplateInStorageDomain()
        {
            bool returnValue = CheckStorageDomain()
                && CheckStorageDomainStatus(StorageDomainStatus.Active)
                && CheckIfDisksExist(Vm.DiskMap.Values.ToList());

            if (returnValue && Vm.vmt_guid != VmTemplateHandler.BlankVmTemplateId
                && !ImportVmParameters.CopyCollapse)
            {
                List<storage_domains> sds = (List<storage_domains>)
                                            Backend.Instance.RunQuery(VdcQueryType.GetStorageDomainsByVmTemplateId,
                                                                      new GetStorageDomainsByVmTemplateIdQueryParameters(
                                                                          Vm.vmt_guid)).ReturnValue;
                if (!sds.Select(a => a.id).Contains(MoveParameters.StorageDomainId))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_NOT_EXIST_ON_SOURCE_STORAGE_DOMAIN.ToString());
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A missing template is accepted only when the copy is collapsed.
        /// </summary>
        private bool TemplateExists()
        {
            if ((VmTemplate == null && !ImportVmParameters.CopyCollapse))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DOES_NOT_EXIST.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the host about each image in turn, passing the image's pool, the source domain id,
        /// its image group and its image guid; a null pool or group id is sent as Guid.Empty. The
        /// loop stops at the first reply that is null, not a bool, or false, and reports a general
        /// failure.
        /// </summary>
        private bool CheckImagesGUIDsLegal()
        {
            foreach (DiskImage img in Vm.Images)
            {
                Guid diskId = img.image_guid;
                Guid storagePoolId = (img.storage_pool_id == null ? Guid.Empty : img.storage_pool_id.Value);
                Guid imageId = ImportVmParameters.SourceDomainId;
                Guid imageGroupId = (img.image_group_id == null ? Guid.Empty : img.image_group_id.Value);
                VDSReturnValue retValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DoesImageExist,
                                                                                         new GetImageInfoVDSCommandParameters
                                                                                             (storagePoolId, imageId,
                                                                                              imageGroupId, diskId));
                if (retValue == null || retValue.ReturnValue == null || !(retValue.ReturnValue is bool)
                    || !(bool)retValue.ReturnValue)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_GENERAL_FAILURE.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fails when any VM already carries this VM's name; the query result is cast straight to
        /// bool.
        /// </summary>
        private bool CanAddVm()
        {
            bool dupExists = (bool)Backend.Instance.RunQuery(VdcQueryType.IsVmWithSameNameExist,
                new IsVmWithSameNameExistParameters(Vm.vm_name)).ReturnValue;
            if (dupExists)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_SAME_NAME_EXISTS.ToString());
            }
            return !dupExists;
        }

        /// <summary>
        /// Rows are written with the static row first and the rows keyed by the VM's guid after it.
        /// The image copies start after the database rows exist, and the VM is locked last.
        /// Succeeded here means the copy actions were launched and their task ids collected;
        /// completion is handled by EndSuccessfully or EndWithFailure.
        /// </summary>
        protected override void ExecuteCommand()
        {
            AddVmStatic();
            AddVmNetwork();
            AddVmDynamic();
            AddVmStatistics();
            AddVmImages();
            MoveOrCopyAllImageGroups();
            VmHandler.LockVm(Vm.vm_guid);

            Succeeded = true;
        }

        /// <summary>
        /// Copies the drive-map disks, which means one leaf image per drive, under the VM's guid.
        /// </summary>
        protected override void MoveOrCopyAllImageGroups()
        {
            MoveOrCopyAllImageGroups(Vm.vm_guid, Vm.DiskMap.Values);
        }

        /// <summary>
        /// Each disk becomes one MoveOrCopyImageGroup action toward MoveParameters.StorageDomainId
        /// that copies the leaf volume. The disk's wipe_after_delete becomes PostZero.
        /// image_group_id must be set, because reading Value on a null nullable throws. Each
        /// parameter object is kept in ImagesParameters, and the child's internal task ids are
        /// appended to this command's TaskIdList.
        /// </summary>
        protected override void MoveOrCopyAllImageGroups(Guid containerID, IEnumerable<DiskImage> disks)
        {
            foreach (DiskImage disk in disks)
            {
                MoveOrCopyImageGroupParameters p =
                    new MoveOrCopyImageGroupParameters
                        (containerID,
                        disk.image_group_id.Value,
                        disk.image_guid,
                        MoveParameters.StorageDomainId,
                        MoveOrCopyImageOperation)
                        {
                            ParentCommand = ActionType,
                            EntityId = Parameters.EntityId,
                            UseCopyCollapse = MoveParameters.CopyCollapse,
                            CopyVolumeType = CopyVolumeType.LeafVol,
                            PostZero = disk.wipe_after_delete,
                            ForceOverride = MoveParameters.ForceOverride
                        };
                // Per-drive volume type and format override the defaults only when the disk info
                // list has an entry for this drive mapping.
                if (MoveParameters.DiskInfoList != null && MoveParameters.DiskInfoList.ContainsKey(disk.internal_drive_mapping))
                {
                    p.VolumeType = MoveParameters.DiskInfoList[disk.internal_drive_mapping].volume_type;
                    p.VolumeFormat = MoveParameters.DiskInfoList[disk.internal_drive_mapping].volume_format;
                }

                VdcReturnValueBase tmpRetValue = Backend.Instance.RunAction(VdcActionType.MoveOrCopyImageGroup, p);
                MoveParameters.ImagesParameters.Add(p);
                ReturnValue.TaskIdList.AddRange(tmpRetValue.InternalTaskIdList);
            }
        }

        /// <summary>
        /// With collapse, only each drive's leaf is stored. Its parent and template ids are set to
        /// the blank template id, and it takes any requested format and type. Without collapse,
        /// every image in each chain is stored unchanged and only the leaf is mapped to the VM.
        /// Either way, each stored image also gets a dynamic row holding its actual size.
        /// </summary>
        private void AddVmImages()
        {
            Dictionary<string, List<DiskImage>> images = GetImagesLeaf(Vm.Images);
            if (MoveParameters.CopyCollapse)
            {
                foreach (string internalDriveMapping in images.Keys)
                {
                    List<DiskImage> disksList = images[internalDriveMapping];
                    DiskImage leafDisk = disksList[disksList.Count - 1];
                    leafDisk.ParentId = VmTemplateHandler.BlankVmTemplateId;
                    leafDisk.it_guid = VmTemplateHandler.BlankVmTemplateId;
                    if (MoveParameters.DiskInfoList != null && MoveParameters.DiskInfoList.ContainsKey(leafDisk.internal_drive_mapping))
                    {
                        leafDisk.volume_format = MoveParameters.DiskInfoList[leafDisk.internal_drive_mapping].volume_format;
                        leafDisk.volume_type = MoveParameters.DiskInfoList[leafDisk.internal_drive_mapping].volume_type;
                    }
                    DbFacade.Instance.AddDiskImage(leafDisk);
                    DiskImageDynamic dynamic = new DiskImageDynamic();
                    dynamic.image_id = leafDisk.image_guid;
                    dynamic.actual_size = leafDisk.actual_size;
                    DbFacade.Instance.AddDiskImageDynamic(dynamic);
                    DbFacade.Instance.AddImageVmMap(new image_vm_map(true, leafDisk.image_guid, Vm.vm_guid));
                }
            }
            else
            {
                foreach (DiskImage disk in Vm.Images)
                {
                    DbFacade.Instance.AddDiskImage(disk);
                    DiskImageDynamic dynamic = new DiskImageDynamic();
                    dynamic.image_id = disk.image_guid;
                    dynamic.actual_size = disk.actual_size;
                    DbFacade.Instance.AddDiskImageDynamic(dynamic);
                }

                foreach (string internalDriveMapping in images.Keys)
                {
                    List<DiskImage> disksList = images[internalDriveMapping];
                    DbFacade.Instance.AddImageVmMap(new image_vm_map(true, disksList[disksList.Count - 1].image_guid, Vm.vm_guid));
                }
            }
        }

        /// <summary>
        /// Get list of images for each drive mapping. The list is sorted from root to leaf
        /// </summary>
        /// <param name="images">List of images to sort</param>
        /// <returns>Dictionary where the keys are the drive mappings and the value is the images for this drive mapping</returns>
        public static Dictionary<string, List<DiskImage>> GetImagesLeaf(List<DiskImage> images)
        {
            Dictionary<string, List<DiskImage>> retValue = new Dictionary<string, List<DiskImage>>();

            // Groups hold the same DiskImage objects as the input list, so changes made to a
            // group's leaf also change the VM's image.
            foreach (DiskImage image in images)
            {
                if (!retValue.Keys.Contains(image.internal_drive_mapping))
                {
                    retValue.Add(image.internal_drive_mapping, new List<DiskImage>() { image });
                }
                else
                {
                    retValue[image.internal_drive_mapping].Add(image);
                }
            }

            // Each group list is reordered in place.
            foreach (string key in retValue.Keys)
            {
                SortImageList(retValue[key]);
            }

            return retValue;
        }

        /// <summary>
        /// Finds the root as the first image whose ParentId matches no image in the list, then
        /// repeatedly appends the child of the current image. For example, [C(parent B), A(parent
        /// X), B(parent A)] becomes A, B, C. Placed images are removed from the input list and
        /// appended back in sorted order at the end.
        /// </summary>
        private static void SortImageList(List<DiskImage> images)
        {
            List<DiskImage> sorted = new List<DiskImage>();
            DiskImage curr = null;
            for (int i = 0; i < images.Count; i++)
            {
                // -1 means this image's parent is not in the list, which makes it the root of the
                // chain.
                int valIndex = GetFirstImage(images, images[i]);
                if (valIndex == -1)
                {
                    curr = images[i];
                    sorted.Add(images[i]);
                    images.Remove(images[i]);
                    break;
                }
            }
            // If several images share a parent, only the first one found is followed. When no
            // child is found, an error is logged and the loop stops; any images not yet placed
            // stay in the list ahead of the sorted ones.
            while (images.Count > 0)
            {
                int foundIndex = GetNextImage(images, curr);
                if (foundIndex == -1)
                {
                    QLogger.Instance.Error("Image list error in SortImageList");
                    break;
                }
                curr = images[foundIndex];
                sorted.Add(images[foundIndex]);
                images.Remove(images[foundIndex]);
            }
            foreach (DiskImage image in sorted)
            {
                images.Add(image);
            }
        }

        /// <summary>
        /// Returns the index of curr's parent within the list, or -1 if the parent is not there.
        /// </summary>
        private static int GetFirstImage(List<DiskImage> images, DiskImage curr)
        {
            for (int i = 0; i < images.Count; i++)
            {
                if (curr.ParentId == images[i].image_guid)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first image whose parent is curr, or -1 if there is none.
        /// </summary>
        private static int GetNextImage(List<DiskImage> images, DiskImage curr)
        {
            for (int i = 0; i < images.Count; i++)
            {
                if (curr.image_guid == images[i].ParentId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The VM gets VmId, the current time and the chosen cluster. A collapsed import also
        /// resets its template to the blank template, matching the detached leaf images.
        /// </summary>
        protected virtual void AddVmStatic()
        {
            Vm.StaticData.vm_guid = VmId;
            Vm.StaticData.creation_date = CommandBase.Now;
            Vm.StaticData.vds_group_id = ImportVmParameters.VdsGroupId;
            if (MoveParameters.CopyCollapse)
            {
                Vm.vmt_guid = VmTemplateHandler.BlankVmTemplateId;
            }
            DbFacade.Instance.AddVmStatic(Vm.StaticData);
        }

        /// <summary>
        /// Each interface is reassigned to the new VM and its row and statistics are stored. A MAC
        /// address that is already in use is only written to the audit log, and the interface is
        /// still added.
        /// </summary>
        protected virtual void AddVmNetwork()
        {
            AuditLogableBase logable;

            foreach (Interface iface in Vm.Interfaces)
            {
                if (MacPoolManager.Instance.IsMacInUse(iface.mac_addr))
                {
                    logable = new AuditLogableBase();
                    logable.AddCustomValue("MACAddr", iface.mac_addr);
                    logable.AddCustomValue("VmName", Vm.vm_name);
                    AuditLogDirector.log(logable, AuditLogType.USER_MAC_ADDRESS_IS_IN_USE);
                }
                iface.vmt_guid = null;
                iface.vm_guid = Vm.StaticData.vm_guid;
                DbFacade.Instance.addVmInterface(iface.InterfaceDynamic);
                DbFacade.Instance.addInterfaceStatistics(iface.InterfaceStatistics);
            }
        }

        /// <summary>
        /// The VM starts in ImageLocked status with an empty host and IP while its images are being
        /// copied.
        /// </summary>
        private void AddVmDynamic()
        {
            VmDynamic dynamicData = new VmDynamic();
            dynamicData.vm_guid = VmId;
            dynamicData.status = VMStatus.ImageLocked;
            dynamicData.vm_host = String.Empty;
            dynamicData.vm_ip = String.Empty;
            DbFacade.Instance.AddVmDynamic(dynamicData);
        }

        private void AddVmStatistics()
        {
            VmStatistics statisticsData = new VmStatistics();
            statisticsData.vm_guid = VmId;
            DbFacade.Instance.AddVmStatistics(statisticsData);
        }

        protected override void EndSuccessfully()
        {
            EndImportCommand();
        }

        protected override void EndWithFailure()
        {
            Vm = null;
            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);
                foreach (DiskImage di in ImportVmParameters.Images)
                {
                    DbFacade.Instance.RemoveDiskImage(di.image_guid);
                }
                RemoveVmNetwork();
                DbFacade.Instance.RemoveVmDynamic(VmId);
                DbFacade.Instance.RemoveVmStatistics(VmId);
                DbFacade.Instance.RemoveVmStatic(VmId);

                Succeeded = true;
            }
        }

        /// <summary>
        /// Returns each interface's MAC to the pool and deletes its row and statistics; a null
        /// interface list does nothing.
        /// </summary>
        protected void RemoveVmNetwork()
        {
            List<Interface> Interfaces = DbFacade.Instance.getIterfacesByVmId(VmId);
            if (Interfaces != null)
            {
                foreach (Interface iface in Interfaces)
                {
                    MacPoolManager.Instance.freeMac(iface.mac_addr);
                    DbFacade.Instance.RemoveVmInterfaceById(iface.id);
                    DbFacade.Instance.RemoveInterfaceStatistics(iface.id);
                }
            }
        }

        protected void EndImportCommand()
        {
            Vm = null;
            if (Vm != null)
            {
                VmHandler.UnLockVm(Vm.vm_guid);
                UpdateVmImSpm();
            }
            else
            {
                // On this branch the end step is not logged, but Succeeded is still set to true
                // below.
                CommandShouldBeLogged = false;
                QLogger.Instance.Warn("ImportVmCommand::EndImportCommand: Vm is null - not performing full EndAction");
            }
            Succeeded = true;
        }

        /// <summary>
        /// Pushes this single VM to the SPM for its pool and returns the helper's result.
        /// </summary>
        protected bool UpdateVmImSpm()
        {
            return VmCommand.UpdateVmInSpm(Vm.storage_pool_id, new List<VM> { Vm });
        }

        /// <summary>
        /// During EXECUTE the log type is started or failed; at END_SUCCESS it is completed or
        /// failed; any other state defers to the base class.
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
                            return AuditLogType.USER_FAILED_IMPORT_VM;
                        }
                        else
                        {
                            return AuditLogType.USER_STARTED_IMPORT_VM;
                        }
                    case CommandActionState.END_SUCCESS:
                        if (!Succeeded)
                        {
                            return AuditLogType.USER_FAILED_IMPORT_VM;
                        }
                        else
                        {
                            return AuditLogType.USER_COMPLETED_IMPORT_VM;
                        }
                    default:
                        return base.AuditLogTypeValue;
                }
            }
        }

    }
}
