/*
 * Creates one VM for a pool and then links it to that pool; it runs as an internal command started
 * by other commands. ExecuteCommand picks one of two creation actions depending on the VM's
 * template and runs it synchronously under the caller's session. Only when creation succeeds does
 * it copy the child's internal task ids into TaskIdList and run AddVmToPool with the pool id from
 * the parameters. Succeeded is set from the pool attach step alone, and it is not touched when
 * creation fails.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon;
using System.Collections.Generic;

namespace VdcBLL
{
    [InternalCommandAttribute]
    internal class AddVmAndAttachToPoolCommand : AddVmCommand
    {
        internal AddVmAndAttachToPoolCommand(AddVmAndAttachToPoolParameters parameters)
            : base(parameters)
        {
        }

        protected AddVmAndAttachToPoolParameters AddVmAndAttachToPoolVmsParameters
        {
            get { return Parameters as AddVmAndAttachToPoolParameters; }
        }

        protected override void ExecuteCommand()
        {
            VmStatic vmStaticData = AddVmAndAttachToPoolVmsParameters.VmStaticData;
            bool succeeded = false;
            VdcReturnValueBase returnValue = null;
            // A VM on the blank template goes through AddVmFromScratch, which receives the
            // explicit disk list and storage domain. Any other template goes through AddVm.
            if (vmStaticData.vmt_guid == VmTemplateHandler.BlankVmTemplateId)
            {
                returnValue = Backend.Instance.RunAction(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vmStaticData,
                                    AddVmAndAttachToPoolVmsParameters.DiskInfoList, AddVmAndAttachToPoolVmsParameters.StorageDomainId) { ForceSynconized = true, SessionId = Parameters.SessionId, DontAttachToDefaultTag = true });
            }
            else
            {
                // DontCheckTemplateImages is set only on this branch. Both branches set
                // ForceSynconized and DontAttachToDefaultTag.
                returnValue = Backend.Instance.RunAction(VdcActionType.AddVm, new VmManagementParametersBase(vmStaticData) { ForceSynconized = true, SessionId = Parameters.SessionId, StorageDomainId = AddVmAndAttachToPoolVmsParameters.StorageDomainId, DontCheckTemplateImages = true, DontAttachToDefaultTag = true });

            }
            //set added vm pool id
            succeeded = returnValue.Succeeded;
            if (succeeded)
            {
                // The creation child's internal task ids are added before the pool attach, so the
                // work it started is tracked by this command.
                TaskIdList.AddRange(returnValue.InternalTaskIdList);
                // The pool link uses vmStaticData.vm_guid from the same object passed to the
                // creation action. ShouldBeLogged false keeps this child step from being logged on
                // its own.
                Succeeded = Backend.Instance.RunAction(VdcActionType.AddVmToPool, new AddVmToPoolParameters(AddVmAndAttachToPoolVmsParameters.PoolId, vmStaticData.vm_guid) { ForceSynconized = true, ShouldBeLogged = false }).Succeeded;
            }
        }
    }
}
