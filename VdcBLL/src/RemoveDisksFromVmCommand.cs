/*
 * Validates and removes a list of disk images from a virtual machine. CanDoAction looks up each
 * requested image and runs the image checks against that image's storage domain, stopping at the
 * first failure. ExecuteVmCommand locks the VM and runs one RemoveImage child action per image, in
 * the order given. It stores each child's parameters and task ids and stops at the first child
 * that fails. Audit logging is turned off when the command ends.
 */
using System;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
namespace VdcBLL
{
    internal class RemoveDisksFromVmCommand : VmCommand
    {
        internal RemoveDisksFromVmCommand(RemoveDisksFromVmParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            parameters.EntityId = VmId;
        }

        private RemoveDisksFromVmParameters RemoveParameters
        {
            get
            {
                return Parameters as RemoveDisksFromVmParameters;
            }
        }

        /// <summary>
        /// A missing VM leaves returnValue false. The loop then still fetches the first image, but
        /// the &amp;&amp; skips PerformImagesChecks, so Vm is not dereferenced, and the loop
        /// breaks. An empty ImageIds list passes whenever the VM exists.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vm == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_FOUND.ToString());
            }
                                                foreach (Guid imageId in RemoveParameters.ImageIds)
            {
                DiskImage disk = DbFacade.Instance.GetImageByImageId(imageId);
                if (disk == null)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_NOT_MARKED_AS_INTERNAL.ToString());
                    break;
                }
                returnValue = returnValue && ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages, Vm.storage_pool_id,
                                                                               disk.storage_id.Value, false, true, false, false, true,
                                                                               true, true);
                if (!returnValue) break;
            }
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return returnValue;
        }

        protected override void ExecuteVmCommand()
        {
            VmHandler.LockVm(VmId);

            // Children that started before a failure stay recorded in ImagesParameters and
            // TaskIdList. Succeeded is false after the first failure; otherwise it follows the
            // last child's result.
            foreach (Guid imageId in RemoveParameters.ImageIds)
            {
                RemoveImageParameters p =
                    new RemoveImageParameters(imageId, null, VmId) { ParentCommand = VdcActionType.RemoveDisksFromVm, EntityId = Parameters.EntityId };
                VdcReturnValueBase rvb = Backend.Instance.RunAction(VdcActionType.RemoveImage, p);
                Parameters.ImagesParameters.Add(p);
                ReturnValue.TaskIdList.AddRange(rvb.InternalTaskIdList);
                if (!rvb.Succeeded)
                {
                    Succeeded = false;
                    break;
                }
                Succeeded = rvb.Succeeded;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.USER_REMOVE_DISK_FROM_VM : AuditLogType.USER_REMOVE_DISK_FROM_VM_FAILED; }
        }

        /// <summary>
        /// CommandShouldBeLogged is cleared before the base end logic runs.
        /// </summary>
        protected override void EndVmCommand()
        {
            CommandShouldBeLogged = false;
            base.EndVmCommand();
        }

        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.RemoveImage; }
        }
    }
}
