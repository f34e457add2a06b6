/*
 * Validates and runs a copy (by default) or a move of every disk image of a VM template to a
 * destination storage domain. The source domain and the template's disk list are loaded lazily and
 * cached in fields. CanDoAction checks the template, its disks, source readiness, destination
 * status, duplicates, free space and pool membership. ExecuteCommand locks the template and starts
 * one MoveOrCopyImageGroup child action per disk, keeping each child's parameters. EndSuccessfully
 * and EndWithFailure both end those children, then unlock the template and update it in the SPM.
 * Subclasses may override the operation, the child action type and the image-group steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
namespace VdcBLL
{
       internal class MoveOrCopyTemplateCommand : StorageDomainCommandBase
    {
        /// <summary>
        /// Holds the cached source domain; it stays null until a lookup finds one, so a failed
        /// lookup is retried on the next read.
        /// </summary>
        private storage_domains _sourceDomain;
              /// <summary>
              /// Holds the source domain id given through SetSourceDomainId; Guid.Empty means the
              /// domain is found by querying the template's domains.
              /// </summary>
              private Guid _sourceDomainId;

        /// <summary>
        /// Caches the template's disk images after their first load.
        /// </summary>
        private List<DiskImage> _templateDisks;

        internal MoveOrCopyTemplateCommand(MoveOrCopyParameters parameters)
            : base(parameters)
        {
            VmTemplateId = parameters.ContainerId;
            parameters.EntityId = VmTemplateId;
        }

        protected storage_domains SourceDomain
        {
            get
            {
                // An explicit source id is looked up in the current storage pool. Once a domain is
                // cached, a later SetSourceDomainId call has no effect.
                if (_sourceDomain == null && _sourceDomainId != Guid.Empty)
                {
                    _sourceDomain = DbFacade.Instance.
                        GetStorageDomainsByIdAndStoragePoolId(_sourceDomainId, StoragePool.id);
                }
                // In v2.2 templates might exist on multiple storage domain due to import by ActiveDomain
                // In that case, we filter the active instance
                else if (_sourceDomain == null)
                {
                    List<storage_domains> storageDomains =
                        (List<storage_domains>)Backend.Instance.RunQuery(VdcQueryType.GetStorageDomainsByVmTemplateId,
                        new GetStorageDomainsByVmTemplateIdQueryParameters(VmTemplateId)).ReturnValue;
                    if (storageDomains != null)
                    {
                        // The loop does not break, so if several domains are Active the last one
                        // in the list is kept.
                        foreach (storage_domains domain in storageDomains)
                        {
                            if (domain.status == StorageDomainStatus.Active)
                            {
                                _sourceDomain = domain;
                            }
                        }
                    }
                }
                return _sourceDomain;
            }
        }
        /// <summary>
        /// Must be called before the first read of SourceDomain to take effect.
        /// </summary>
        protected void SetSourceDomainId(Guid storageId)
        {
            _sourceDomainId = storageId;
        }

        protected MoveOrCopyParameters MoveParameters
        {
            get
            {
                return Parameters as MoveOrCopyParameters;
            }
        }

        protected virtual ImageOperation MoveOrCopyImageOperation
        {
            get
            {
                return ImageOperation.Copy;
            }
        }

        protected List<DiskImage> TemplateDisks
        {
            get
            {
                // The template's disk map is reloaded, then each template disk is replaced by the
                // snapshot record fetched by its image_guid. The result is null when there is no
                // template.
                if (_templateDisks == null && VmTemplate != null)
                {
                    VmTemplateHandler.UpdateDisksFromDb(VmTemplate);
                    _templateDisks = new List<DiskImage>();
                    foreach (DiskImageTemplate diskimageTemplate in VmTemplate.DiskMap.Values)
                    {
                        _templateDisks.Add(DbFacade.Instance.GetSnapshotById(diskimageTemplate.image_guid));
                    }
                }
                return _templateDisks;
            }
        }
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (VmTemplate == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VMT_CANNOT_FIND_VM_TEMPLATE.ToString());
            }
            else if (TemplateDisks == null || TemplateDisks.Count <= 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.TEMPLATE_DISK_COULD_NOT_BE_FOUND.ToString());
                returnValue = false;
            }
            // A source domain that cannot be resolved fails validation here.
            if (returnValue && SourceDomain == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DISKS_ALREADY_EXIST_ON_DESTINATION_STORAGE_DOMAIN.ToString());
                returnValue = false;
            }
            // Because of the short-circuit, SourceDomain.id is read only after the null check
            // above has passed.
            returnValue = returnValue &&
                VmTemplateCommand.isVmTemplateImagesReady(VmTemplateId, SourceDomain.id, ReturnValue.CanDoActionMessages,
                      true, true, true, false);
            if (returnValue)
            {
                // StoragePoolId is assigned from the template before the chained checks. The chain
                // stops at its first failing check, so only that check's message is added.
                StoragePoolId = VmTemplate.storage_pool_id;
                returnValue = CheckStorageDomain() &&
                    CheckStorageDomainStatus(StorageDomainStatus.Active) &&
                    CheckIfDisksExist(TemplateDisks) &&
                    CheckFreeSpaceOnDestinationDomain((int)VmTemplate.ActualDiskSize, StorageDomain.StorageDynamicData, ReturnValue.CanDoActionMessages);
            }
            if (returnValue)
            {
                if (DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(StorageDomain.id, VmTemplate.storage_pool_id.Value) == null)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_POOL_NOT_CONTAIN_DOMAIN.ToString());
                }
            }
            if (!returnValue)
            {
                if (MoveOrCopyImageOperation == ImageOperation.Move)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__MOVE.ToString());
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__COPY.ToString());
                }
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__TEMPLATE.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// The added size is applied to the object returned by Clone, which increases used and
        /// decreases available. Example: used 80 and available 20 plus 10 GB become 90 and 10. A
        /// missing used or available value becomes 0. The check fails when the adjusted
        /// freeDiskPercent falls below FreeSpaceCriticalLow.
        /// </summary>
        internal static bool CheckFreeSpaceOnDestinationDomain(int addedSizeInGB, storage_domain_dynamic domainDynamic, List<string> messages)
        {
            bool returnValue = true;

            storage_domain_dynamic clonedDynamic = (storage_domain_dynamic)domainDynamic.Clone();
            clonedDynamic.used_disk_size = clonedDynamic.used_disk_size.HasValue ? clonedDynamic.used_disk_size.Value + addedSizeInGB : 0;
            clonedDynamic.available_disk_size = clonedDynamic.available_disk_size.HasValue ? clonedDynamic.available_disk_size.Value - addedSizeInGB : 0;

                        if (clonedDynamic.freeDiskPercent < Config.GetValue<int>(ConfigValues.FreeSpaceCriticalLow))
            {
                returnValue = false;
                messages.Add(VdcBllMessages.IRS_DISK_SPACE_LOW.ToString());
            }
            return returnValue;
        }

        /// <summary>
        /// Succeeded is set to true as soon as the children are started; it does not depend on
        /// their results.
        /// </summary>
        protected override void ExecuteCommand()
        {
            VmTemplateHandler.LockVmTemplate(VmTemplateId);
            MoveOrCopyAllImageGroups();
            Succeeded = true;
        }

        protected virtual void MoveOrCopyAllImageGroups()
        {
            MoveOrCopyAllImageGroups(VmTemplateId, TemplateDisks);
        }

        /// <summary>
        /// AddImageDomainMapping is set only for Copy. SourceDomainId is filled in only when a
        /// source domain resolved. Each child's parameters are stored so that
        /// EndActionOnAllImageGroups can end them later. A disk with a null image_group_id makes
        /// .Value throw.
        /// </summary>
        protected virtual void MoveOrCopyAllImageGroups(Guid containerID, IEnumerable<DiskImage> disks)
        {
            foreach (DiskImage disk in disks)
            {
                MoveOrCopyImageGroupParameters p =
                             new MoveOrCopyImageGroupParameters(containerID, disk.image_group_id.Value, disk.image_guid, MoveParameters.StorageDomainId, MoveOrCopyImageOperation)
                             {
                                 ParentCommand = ActionType,
                                 EntityId = Parameters.EntityId,
                                 AddImageDomainMapping = MoveOrCopyImageOperation == ImageOperation.Copy
                             };

                if (SourceDomain != null)
                {
                    p.SourceDomainId = SourceDomain.id;
                }

                VdcReturnValueBase rvb = Backend.Instance.RunAction(VdcActionType.MoveOrCopyImageGroup, p);
                MoveParameters.ImagesParameters.Add(p);
                ReturnValue.TaskIdList.AddRange(rvb.InternalTaskIdList);
            }
        }

                        /// <summary>
                        /// The message is chosen by the action state, the outcome and whether the
                        /// operation is Move or Copy. Any state other than EXECUTE or END_SUCCESS
                        /// gets the finished-failure message for the operation.
                        /// </summary>
                        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded
                            ? (MoveOrCopyImageOperation == ImageOperation.Move
                                   ? AuditLogType.USER_MOVED_TEMPLATE
                                   : AuditLogType.USER_COPIED_TEMPLATE)
                            : (MoveOrCopyImageOperation == ImageOperation.Move
                                   ? AuditLogType.USER_MOVED_TEMPLATE_FAILED
                                   : AuditLogType.USER_COPIED_TEMPLATE_FAILED);
                    case CommandActionState.END_SUCCESS:
                        return Succeeded
                           ? (MoveOrCopyImageOperation == ImageOperation.Move
                                  ? AuditLogType.USER_MOVED_TEMPLATE_FINISHED_SUCCESS
                                  : AuditLogType.USER_COPIED_TEMPLATE_FINISHED_SUCCESS)
                            : (MoveOrCopyImageOperation == ImageOperation.Move
                                  ? AuditLogType.USER_MOVED_TEMPLATE_FINISHED_FAILURE
                                  : AuditLogType.USER_COPIED_TEMPLATE_FINISHED_FAILURE);
                    default:
                        return MoveOrCopyImageOperation == ImageOperation.Move
                            ? AuditLogType.USER_MOVED_TEMPLATE_FINISHED_FAILURE
                            : AuditLogType.USER_COPIED_TEMPLATE_FINISHED_FAILURE;
                }
            }
        }
        /// <summary>
        /// The host is asked which domains hold each disk's image group. The check fails on the
        /// first disk already present on the destination domain from
        /// StorageDomainParametersBaseData.
        /// </summary>
        protected bool CheckIfDisksExist(List<DiskImage> disksList)
        {
            foreach (DiskImage disk in disksList)
            {
                List<Guid> storageIds = (List<Guid>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageDomainsList,
                    new GetImageDomainsListVDSCommandParameters(disk.storage_pool_id.Value, disk.image_group_id.Value)).ReturnValue;
                if (storageIds.Contains(StorageDomainParametersBaseData.StorageDomainId))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.MOVE_OR_COPY_ON_DISKS_THAT_ALREADY_EXIST_ON_DESTINATION.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The child image actions are ended first. The template is unlocked and updated in the SPM
        /// only if it still exists; otherwise logging is turned off and a warning is written.
        /// Succeeded is set to true in both cases.
        /// </summary>
        protected virtual void EndMoveOrCopyCommand()
        {
            EndActionOnAllImageGroups();
            if (VmTemplate != null)
            {
                VmTemplateHandler.UnLockVmTemplate(VmTemplateId);
                UpdateTemplateInSpm();
            }
            else
            {
                CommandShouldBeLogged = false;
                QLogger.Instance.Warn(
                     "MoveOrCopyTemplateCommand::EndMoveOrCopyCommand: VmTemplate is null, not performing full EndAction");
            }
            Succeeded = true;
        }

        /// <summary>
        /// Sends a single-item list holding the current template to the template's storage pool.
        /// </summary>
        protected virtual void UpdateTemplateInSpm()
        {
            VmTemplateCommand.UpdateTemplateInSpm(VmTemplate.storage_pool_id.Value, new List<VmTemplate>()
                                       {
                                            VmTemplate
                                       });
        }
        protected override void EndSuccessfully()
        {
            EndMoveOrCopyCommand();
        }

        protected override void EndWithFailure()
        {
            EndMoveOrCopyCommand();
        }
        /// <summary>
        /// Each stored child parameter set is ended with ImagesActionType, in the order the
        /// children were started.
        /// </summary>
        protected void EndActionOnAllImageGroups()
        {
            foreach (VdcActionParametersBase p in MoveParameters.ImagesParameters)
            {
                Backend.Instance.EndAction(ImagesActionType, p);
            }
        }

        /// <summary>
        /// This must name the action that MoveOrCopyAllImageGroups runs, because
        /// EndActionOnAllImageGroups ends the children with it.
        /// </summary>
        protected virtual VdcActionType ImagesActionType
        {
            get
            {
                return VdcActionType.MoveOrCopyImageGroup;
            }
        }
    }
}
