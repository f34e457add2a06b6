/*
 * Converts a requested CD image path once, in the constructor, and asks the host running the VM to
 * swap or eject its CD through the ChangeDisk host command. CanDoAction admits only VMs that are
 * up or paused. Perform sends the stored path. That path then selects both the logged disk name
 * and the audit entry, and an empty path means eject.
 */
#region

using System.IO;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;
using VdsBroker;
using VdcCommon;
using VdcCommon.VdcAction;

#endregion

namespace VdcBLL
{
    [CustomLogField("DiskName")]
    internal class ChangeDiskCommand : VmOperationCommandBase
    {
        /// <summary>
        /// Set once by the constructor and read by every member; an empty value stands for ejecting
        /// the disk.
        /// </summary>
        private string mCdImagePath;

        internal ChangeDiskCommand(ChangeDiskCommandParameters parameters)
            : base(parameters)
        {
            mCdImagePath = ImagesHandler.cdPathWindowsToLinux(parameters.CdImagePath, Vm.storage_pool_id);
        }

        public string DiskName
        {
            get { return Path.GetFileName(mCdImagePath); }
        }

        protected override bool CanDoAction()
        {
            bool isValid = true;
            if (!VM.isStatusUpOrPaused(Vm.status))
            {
                Succeeded = false;
                isValid = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
                // The message separates an eject, where the path is null or empty, from a change
                // to a new image.
                if (string.IsNullOrEmpty(mCdImagePath))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_EJECT_DISK.ToString());
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_CHANGE_DISK_FROM.ToString());
                }
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DESKTOP_IS_NOT_IN_WRONG_STATUS.ToString());
            }
            return isValid;
        }

        protected override void Perform()
        {
            ActionReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.ChangeDisk, new ChangeDiskVDSCommandParameters(VdsId, Vm.vm_guid, mCdImagePath)).ReturnValue;

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_CHANGE_DISK_VM;
                }
                // An empty path selects the eject entry; any other value, including null, selects
                // the change entry.
                return mCdImagePath == string.Empty
                           ? AuditLogType.USER_FAILED_EJECT_DISK_VM_COMPLETE
                           : AuditLogType.USER_CHANGE_DISK_VM_COMPLETE;
            }
        }
    }
}
