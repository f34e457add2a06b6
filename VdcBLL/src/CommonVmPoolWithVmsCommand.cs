/*
 * Shared base for commands that fill a VM pool with VMs. CanDoAction checks, in order, the pool
 * name, the storage pool manager, the VM-add limits, the VM count, the stateless flag and the free
 * space on the target domains, stopping at the first failure. ExecuteCommand takes the pool id
 * from the subclass, finds a free numbered name for each requested VM and runs a separate
 * add-and-attach action for it. The command succeeds if at least one VM was added, while
 * AddVmsSucceded reports whether every add succeeded. The target storage domain is chosen lazily
 * the first time it is read and then kept in the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    [CustomLogField("VmsCount")]
    internal abstract class CommonVmPoolWithVmsCommand : AddVmPoolCommand
    {
        /// <summary>
        /// Subclasses supply the pool the VMs join; ExecuteCommand returns this id as the action's
        /// result.
        /// </summary>
        protected abstract int GetPoolId();

        protected AddVmPoolWithVmsParameters CommonVmPoolWithVmsParametersData { get { return Parameters as AddVmPoolWithVmsParameters; } }
        public int VmsCount { get { return CommonVmPoolWithVmsParametersData.VmsCount; } }
        /// <summary>
        /// Starts true, so it stays true only while every add in the loop has succeeded.
        /// </summary>
        private bool _addVmsSucceded = true;
        internal CommonVmPoolWithVmsCommand(AddVmPoolWithVmsParameters parameters)
            : base(parameters)
        {
            // The template id comes from the VM static data, and the template's disks are
            // refreshed when the template is found.
            VmTemplateId = CommonVmPoolWithVmsParametersData.VmStaticData.vmt_guid;
            if (base.VmTemplate != null)
                VmTemplateHandler.UpdateDisksFromDb(base.VmTemplate);
        }

        protected override void ExecuteCommand()
        {
            int poolId = GetPoolId();
            bool succeeded = false;
            ActionReturnValue = poolId;

            string currentVmName;
            string nameFormat = CommonVmPoolWithVmsParametersData.VmStaticData.vm_name;

            // Number suffixes are zero-padded to the digit count of VmsCount. For example, 12 VMs
            // give pads = 2, so names run "name-01" to "name-12".
            int pads = CommonVmPoolWithVmsParametersData.VmsCount.ToString().Length;
            // j runs ahead of i whenever names are skipped, so numbering continues after the last
            // number used rather than restarting.
            for (int i = 1, j = 1; i <= CommonVmPoolWithVmsParametersData.VmsCount; i++, j++)
            {
                // The j-- here and the j++ at the start of the do loop cancel out, so the first
                // candidate is the current j. If VM 1 skipped "-01" and took "-02", VM 2 starts
                // its search at 3.
                j--;
                do
                {
                    j++;
                    // When j has more digits than pads, for example j = 100 with pads = 2, no
                    // zeros are added.
                    int prefix = j.ToString().Length;
                    StringBuilder ending = new StringBuilder();
                    for (int n = 0; n < pads - prefix; n++)
                    {
                        ending.Append('0');
                    }
                    ending.Append(j);

                    currentVmName = string.Format("{0}-{1}", nameFormat, ending);

                } while ((bool)Backend.Instance.RunQuery(VdcQueryType.IsVmWithSameNameExist, new IsVmWithSameNameExistParameters(currentVmName)).ReturnValue);

                // Create copy of given VM static.
                VmStatic vm = new VmStatic(CommonVmPoolWithVmsParametersData.VmStaticData) { vm_name = currentVmName };
                // Each VM is added by its own action that carries the caller's session id and the
                // resolved storage domain, so one failed add does not stop the next.
                VdcReturnValueBase addVmSucceded = Backend.Instance.RunAction(VdcActionType.AddVmAndAttachToPool, new AddVmAndAttachToPoolParameters(vm, poolId, currentVmName, StorageDomainId.Value){SessionId = Parameters.SessionId});

                // Failure reasons from each failed add are copied into this command's messages
                // once, with duplicates dropped.
                if (addVmSucceded != null && !addVmSucceded.Succeeded && addVmSucceded.CanDoActionMessages.Count > 0)
                {
                    foreach (string msg in addVmSucceded.CanDoActionMessages)
                    {
                        if (!ReturnValue.CanDoActionMessages.Contains(msg))
                            ReturnValue.CanDoActionMessages.Add(msg);
                    }
                }
                // Once any add fails, the flag stays false for the rest of the
                // loop.
                bool vmAdded = addVmSucceded != null && addVmSucceded.Succeeded;
                _addVmsSucceded = vmAdded && _addVmsSucceded; //preserves failed true
                // The command succeeds if any vm was added, even if other vms
                // failed.
                succeeded = succeeded || vmAdded;
            }

            // CanDoAction is overwritten with the execution outcome so the caller sees success
            // whenever any VM was added.
            ReturnValue.CanDoAction = succeeded;
            Succeeded = succeeded;
        }

        public static bool CanAddVmPoolWithVms(object vmTemplateId, List<string> reasons, int vmsCount, Guid storagePoolId,Guid storageDomainId,int vmPriority)
        {
            bool returnValue = VmHandler.VerifyAddVm(reasons, vmsCount, vmTemplateId, storagePoolId, storageDomainId, true, vmPriority);
            return returnValue;
        }

        /// <summary>
        /// Each check runs only if the earlier ones passed, and the free-space check runs last.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = base.CanDoAction();

            if (returnValue)
            {
                //check if operation can be performed on this object
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());

                vm_pools checkPoolWithSameNameExists = DbFacade.Instance.GetVmPoolByVmPoolName(((VmPoolOperationParameters)CommonVmPoolWithVmsParametersData).VmPool.vm_pool_name);
                // An add command always fails on an existing name, while other action types fail
                // only when the name belongs to a different pool, so a pool can keep its own name.
                if (checkPoolWithSameNameExists != null && ((ActionType == VdcActionType.AddVmPoolWithVms) || checkPoolWithSameNameExists.vm_pool_id != CommonVmPoolWithVmsParametersData.VmPoolId))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_POOL_IS_ALREADY_EXISTS.ToString());
                }
                else
                {
                    VDSGroup owningVdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(((VmPoolOperationParameters)CommonVmPoolWithVmsParametersData).VmPool.vds_group_id);
                    // Asks the storage pool manager whether the cluster's storage pool is valid; a
                    // false answer adds a no-manager message and fails validation.
                    if (((bool?)Backend.Instance.ResourceManager.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.IsValid, new VdcCommon.VDSCommands.IrsBaseVDSCommandParameters(owningVdsGroup.storage_pool_id.Value)).ReturnValue).Value == false)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_SPM.ToString());
                        returnValue = false;
                    }

                    returnValue = returnValue && CanAddVmPoolWithVms(CommonVmPoolWithVmsParametersData.VmStaticData.vmt_guid, ReturnValue.CanDoActionMessages, CommonVmPoolWithVmsParametersData.VmsCount, owningVdsGroup.storage_pool_id.Value, StorageDomainId.Value, CommonVmPoolWithVmsParametersData.VmStaticData.priority);
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ENTITY__VM_POOL.ToString());
                }

                // The minimum of one VM is enforced only for the add action type.
                if (returnValue && (ActionType == VdcActionType.AddVmPoolWithVms) && CommonVmPoolWithVmsParametersData.VmsCount < 1)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_POOL_NUMBER_ERROR.ToString());
                    returnValue = false;
                }

                if (returnValue && CommonVmPoolWithVmsParametersData.VmStaticData.is_stateless)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.STATELESS_POOL_WILL_BE_SUPPORTED_IN_FUTURE_VERSION.ToString());
                    returnValue = false;
                }

                if (returnValue)
                {
                    returnValue = CheckFreeSpaceOnDestinationDomains();
                }
            }
            return returnValue;

        }

        /// <summary>
        /// Sums the usable space over the target domains, taken as available space minus
        /// FreeSpaceLow percent of total space. Validation fails when the sum is below 0.5 per VM.
        /// For example, available 100, total 200 and FreeSpaceLow 10 give 100 - 20 = 80, enough for
        /// up to 160 VMs.
        /// </summary>
        internal bool CheckFreeSpaceOnDestinationDomains()
        {
            bool ret = true;

            VmTemplate vmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(CommonVmPoolWithVmsParametersData.VmStaticData.vmt_guid);
            VmTemplateHandler.UpdateDisksFromDb(vmTemplate);

            double additionalSizeToBeAllocated = 0;
            List<System.Guid> dstDomains;
            // An explicit domain is the only target; otherwise the targets are the domains holding
            // the template's first disk image group.
            if (StorageDomainId != null && StorageDomainId != System.Guid.Empty)
            {
                dstDomains = new List<System.Guid>();
                dstDomains.Add(StorageDomainId.Value);
            }
            else
            {
                dstDomains = (List<System.Guid>)Backend.Instance.ResourceManager.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.GetImageDomainsList
                                            , new VdcCommon.VDSCommands.GetImageDomainsListVDSCommandParameters(vmTemplate.storage_pool_id.Value, vmTemplate.DiskList[0].image_group_id.Value)).ReturnValue;
            }
            foreach (Guid guid in dstDomains)
            {
                storage_domains sd = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(guid, vmTemplate.storage_pool_id);
                // ISO domains, inactive domains and domains with unknown available size add
                // nothing to the sum.
                if (sd != null && sd.storage_domain_type != StorageDomainType.ISO)
                {
                    if (sd.status == StorageDomainStatus.Active && sd.available_disk_size.HasValue)
                        additionalSizeToBeAllocated += sd.available_disk_size.Value - Config.GetValue<int>(ConfigValues.FreeSpaceLow) * sd.TotalDiskSize.Value / 100;
                }
            }
            if (additionalSizeToBeAllocated < (0.5 * CommonVmPoolWithVmsParametersData.VmsCount))
            {
                ret = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NO_SPACE.ToString());
            }
            return ret;
        }

        /// <summary>
        /// When no domain was given and the template exists and is not the blank template, one is
        /// chosen from the template and written back into the parameters, so later reads return the
        /// same domain.
        /// </summary>
        public override Nullable<Guid> StorageDomainId
        {
            get
            {
                if (CommonVmPoolWithVmsParametersData.StorageDomainId == Guid.Empty
                    && base.VmTemplate != null
                    && VmTemplateId != VmTemplateHandler.BlankVmTemplateId)
                {
                    CommonVmPoolWithVmsParametersData.StorageDomainId = AddVmCommand.SelectStorageDomain(base.VmTemplate);
                }
                return CommonVmPoolWithVmsParametersData.StorageDomainId;
            }
        }

        /// <summary>
        /// True only if no add in ExecuteCommand failed.
        /// </summary>
        protected bool AddVmsSucceded { get { return _addVmsSucceded; } }
    }
}
