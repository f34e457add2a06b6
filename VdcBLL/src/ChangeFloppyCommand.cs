/*
 * Converts a requested image path in the constructor and asks the host to change or remove the
 * VM's floppy through the ChangeFloppy host command, reusing the disk-change parameter types. No
 * CanDoAction override is shown here, so the up-or-paused status check is made inside Perform.
 */
#region

using System.IO;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using VdsBroker;

#endregion

namespace VdcBLL
{
    [CustomLogField("DiskName")]
    internal class ChangeFloppyCommand : VmOperationCommandBase
    {
        private string mCdImagePath;

        internal ChangeFloppyCommand(ChangeDiskCommandParameters parameters)
            : base(parameters)
        {
            mCdImagePath = ImagesHandler.cdPathWindowsToLinux(parameters.CdImagePath, Vm.storage_pool_id);
        }

        public string DiskName
        {
            get { return Path.GetFileName(mCdImagePath); }
        }

        protected override void Perform()
        {
            // For any other status nothing is sent and Succeeded is not touched, so if it is still
            // false the audit getter reports the failed-add entry.
            if (VM.isStatusUpOrPaused(Vm.status))
            {
                ActionReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.ChangeFloppy, new ChangeDiskVDSCommandParameters(VdsId, Vm.vm_guid, mCdImagePath)).ReturnValue;

                Succeeded = true;
            }
        }
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_ADD_FLOPPY_VM;
                }
                // An empty path picks the removal entry, and any other path picks the add entry.
                return mCdImagePath == string.Empty
                           ? AuditLogType.USER_FAILED_REMOVE_FLOPPY_VM_COMPLETE
                           : AuditLogType.USER_ADD_FLOPPY_VM_COMPLETE;
            }
        }
    }
}
