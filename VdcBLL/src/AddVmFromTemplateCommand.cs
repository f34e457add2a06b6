/*
 * Creates a VM whose disks are independent clones of the template's disks rather than snapshots
 * based on them. It reuses the AddVmCommand flow but swaps the per-disk child action and adds an
 * image configuration check. After execution the source template is locked and the VM is relinked
 * to the blank template. Both end methods release that template lock.
 */
using System.Collections.Generic;
using System.Transactions;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.Errors;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class AddVmFromTemplateCommand : AddVmCommand
    {
        internal AddVmFromTemplateCommand(AddVmFromTemplateParameters parameters)
              : base(parameters)
        {
            // Turning this flag on makes VerifyAddVm skip the template image readiness check.
            parameters.DontCheckTemplateImages = true;
        }

        private AddVmFromTemplateParameters AddParameters
        {
            get
            {
                return Parameters as AddVmFromTemplateParameters;
            }
        }

        protected override void ExecuteVmCommand()
        {   
            base.ExecuteVmCommand();

            // The original template id is kept in the parameters, not in a field, and both end
            // methods read it back to unlock the template.
            AddParameters.OriginalTemplate = Vm.vmt_guid;
            VmTemplateHandler.LockVmTemplate(AddParameters.OriginalTemplate);
            // The VM static data is pointed at the blank template and saved, so the stored VM no
            // longer refers to its source template.
            Vm.vmt_guid = VmTemplateHandler.BlankVmTemplateId;
            DbFacade.Instance.SaveVmStatic(Vm.StaticData);
        }

        protected override bool AddVmImages()
        {
            if (VmTemplate.DiskMap.Count > 0)
            {
                foreach (DiskImageTemplate dit in VmTemplate.DiskMap.Values)
                {
                    DiskImageBase diskInfo = null;
                    // Per-drive overrides are looked up by the drive mapping. A drive with no
                    // entry leaves diskInfo null.
                    AddParameters.DiskInfoList.TryGetValue(dit.internal_drive_mapping, out diskInfo);
                    CreateCloneOfTemplateParameters multCopiesParams =
                    new CreateCloneOfTemplateParameters(dit.it_guid,
                                                                                            VmManagementParameters.VmStaticData.vm_guid, diskInfo)
                    {
                        StorageDomainId = StorageDomainId.Value,
                        VmSnapshotId = VmSnapshotId,
                        ParentCommand = VdcActionType.AddVmFromTemplate,
                        EntityId = Parameters.EntityId
                    };

                    VdcReturnValueBase retVal = Backend.Instance.RunAction(VdcActionType.CreateCloneOfTemplate, multCopiesParams);
                    Parameters.ImagesParameters.Add(multCopiesParams);
                    if (!retVal.Succeeded)
                    {
                        throw new VdcBLLException(VdcBllErrors.CopyTemplateFailed);
                    }
                    TaskIdList.AddRange(retVal.InternalTaskIdList);
                }

                VmHandler.LockVm(VmId);
            }
            return true;
        }

        protected override bool CanDoAction()
        {
            bool returnValue = base.CanDoAction();

            // Runs only when the base checks pass, and validates the requested disk settings
            // against the chosen domain.
            returnValue = returnValue && ImagesHandler.CheckImagesConfiguration(StorageDomainId.Value, new List<DiskImageBase>(AddParameters.DiskInfoList.Values), ReturnValue.CanDoActionMessages);

            return returnValue;
        }

        protected override void EndSuccessfully()
        {
            base.EndSuccessfully();

            // Releases the template lock taken in ExecuteVmCommand.
            VmTemplateHandler.UnLockVmTemplate(AddParameters.OriginalTemplate);
        }

        protected override void EndWithFailure()
        {
            base.EndWithFailure();

            VmTemplateHandler.UnLockVmTemplate(AddParameters.OriginalTemplate);
        }
    }
}
