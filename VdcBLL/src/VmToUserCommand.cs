/*
 * Commands that attach a user to a VM, detach a user from a VM, and remove a user. A user is
 * linked to a VM through the user's default tag and a tag–VM map row, not through a direct
 * reference. Each command checks its preconditions in CanDoAction, which fills ReturnValue
 * messages, before ExecuteCommand runs. Attach may create the database user during CanDoAction, so
 * that state is used later in ExecuteCommand. Remove deletes the default tag, then each
 * permission, then the user row, once checks show no VM or VM pool still uses the user's tag.
 */
using System;
using VdcCommon.VdcAction;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcBackendUtils;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// Gives subclasses typed access to VmToAdElementParameters; the element id inherited from
    /// UserCommandBase identifies the user.
    /// </summary>
    internal abstract class VmToUserCommand : UserCommandBase
    {
        internal VmToUserCommand(VmToAdElementParameters parameters)
            : base(parameters)
        {
        }

        protected VmToAdElementParameters VmToUserParameters { get { return Parameters as VmToAdElementParameters; } }
    }

    internal class AttachVmToUserCommand : UserCommandBase
    {
        tags _tag;
        /// <summary>
        /// Set in CanDoAction and read in ExecuteCommand, so the two must run on the same instance
        /// in that order.
        /// </summary>
        bool _isNewUser = false;

        internal AttachVmToUserCommand(VmToUserParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }

        VmToUserParameters AttachUserToVmParameters
        {
            get { return Parameters as VmToUserParameters; }
        }

        protected override bool CanDoAction()
        {
            // Must be computed before initUser, which inserts a missing user. Checking afterwards
            // would always find a user and never grant the role in ExecuteCommand.
            _isNewUser = (DbFacade.Instance.GetUserByUserId(AttachUserToVmParameters.User.UserId) == null);
            // For a new user this also creates the default tag and its permission, before the VM
            // checks below. A user row can therefore be created even when the attach is then
            // refused. A user unknown to the directory throws here rather than returning null.
            DbUser user = initUser(AttachUserToVmParameters.User, Parameters.SessionId);
            if (user == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ATTACH_USER.ToString());
                return false;
            }
            else if (Vm == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_IS_NOT_RUNNING.ToString());
                return false;
            }
            else if (Vm.VmPoolId.HasValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ATTACH_USER_TO_VMPOOL.ToString());
                return false;
            }

            // Check that there isn't an existing user
            _tag = DbFacade.Instance.GetAdElementTagByAdElement(AttachUserToVmParameters.User.UserId);
            // The default tag created by initUser is what gets mapped to the VM. The attach is
            // refused when no such tag exists or when it is already mapped to this VM, so no
            // duplicate map rows are made.
            if (_tag != null)
            {
                if (DbFacade.Instance.GetTagVmByTagIdAndByvmId(_tag.tag_id, VmId) != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USERTAG_ALREADY_ASSIGNED_TO_VM.ToString());
                    return false;
                }
            }
            else
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.INVALID_USER_TAG.ToString());
                return false;
            }

            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ATTACH_STARTED.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ALREADY_ATTACH_TO_VM.ToString());

            return true;

        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_ATTACH_USER_TO_VM : AuditLogType.USER_ATTACH_USER_TO_VM_FAILED;
            }
        }

        protected override void ExecuteCommand()
        {
            // Grants the role only for a user first created by this command's CanDoAction.
            // Existing users keep the permissions they already have.
            if (_isNewUser)
            {
                Guid userRoleId = new Guid("00000000-0000-0000-0001-000000000001");
                Backend.Instance.RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions() { ad_element_id = AttachUserToVmParameters.User.UserId, role_id = userRoleId }));
            }

            // Links the user to the VM by mapping the user's tag to the VM id, using the tag found
            // in CanDoAction.
            tags_vm_map newMapRecord = new tags_vm_map(_tag.tag_id, AttachUserToVmParameters.VmId);
            DbFacade.Instance.AttachVmToTag(newMapRecord);
            Succeeded = true;
        }

        protected override List<tags> GetTagsAttachedToObject()
        {
            return GetAttachTagsByVmId(VmId);
        }

        /// <summary>
        /// Shared with DetachVmFromUserCommand so both report the tags mapped to the VM.
        /// </summary>
        internal static List<tags> GetAttachTagsByVmId(Guid vmId)
        {
            return DbFacade.Instance.GetTagsByVmId(vmId.ToString());
        }
    }

    internal class DetachVmFromUserCommand : VmToUserCommand
    {
        internal DetachVmFromUserCommand(VmToAdElementParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            // EntityId is set to the VM id, so the VM rather than the user is the command's
            // entity.
            parameters.EntityId = parameters.VmId;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_DETACH_USER_FROM_VM : AuditLogType.USER_DETACH_USER_FROM_VM_FAILED;
            }
        }

        protected override bool CanDoAction()
        {
            if (Vm == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_IS_NOT_RUNNING.ToString());
                return false;
            }

            // Check that there is a user assigned
            tags tagUser = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);
            // The detach is refused unless the user's tag exists and is mapped to this exact VM.
            if (tagUser == null || DbFacade.Instance.GetTagVmByTagIdAndByvmId(tagUser.tag_id, Vm.vm_guid) == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_IS_NOT_ATTACH_TO_USER.ToString());
                return false;
            }

            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_DETACH_STARTED.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ALREADY_ATTACH_TO_VM.ToString());

            return true;
        }

        protected override void ExecuteCommand()
        {
            // A VM in a pool is handed to the pool's own detach action with the pool and user ids.
            // Otherwise the tag–VM map row is deleted directly. For a pool VM, the action's result
            // is not checked and Succeeded is still set.
            if (Vm.VmPoolId.HasValue)
            {
                Backend.Instance.RunAction(VdcActionType.DetachUserFromVmFromPool, new VmPoolSimpleUserParameters(Vm.VmPoolId.Value, AdUserId));
            }
            else
            {
                // Read again here, not kept from CanDoAction; the tag found there shows it was not
                // null at that point.
                tags adElementTag = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);
                DbFacade.Instance.DetachVmFromTag(adElementTag.tag_id, VmId);
            }

            Succeeded = true;
        }

        protected override List<tags> GetTagsAttachedToObject()
        {
            return AttachVmToUserCommand.GetAttachTagsByVmId(VmId);
        }
    }

    internal class RemoveUserCommand : UserCommandBase
    {
        internal RemoveUserCommand(AdElementParametersBase parameters)
            : base(parameters)
        {
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_REMOVE : AuditLogType.USER_REMOVE_FAILED;
            }
        }

        protected override void ExecuteCommand()
        {
            // The tag goes first, then each permission, then the user row last, so nothing else
            // refers to the user row when it is deleted.
            RemoveDefaultUserTag(AdUserId);
            //remove permissions
            List<permissions> perms = DbFacade.Instance.GetPermissionsByAdElementId(AdUserId);
            // Each permission is removed through its own action with logging off, so only this
            // command's USER_REMOVE entry is logged.
            foreach (permissions p in perms)
            {
                //Log only once for the user
                Backend.Instance.RunAction(VdcActionType.RemovePermission, new PermissionsOperationsParametes(p) { ShouldBeLogged = false });
            }
            DbFacade.Instance.RemoveDbUser(AdUserId);
            Succeeded = true;
        }

        public static bool CanRemoveUser(Guid user_guid, List<string> errors)
        {
            // The checks are an else-if chain: at most one message is added, the first failing
            // check in order of missing user, mapped VMs, then mapped VM pools.
            bool returnValue = true;

            //check if user still exists in DB
            if (DbFacade.Instance.GetUserByUserId(user_guid) == null)
            {
                errors.Add(VdcBllMessages.USER_DOES_NOT_EXIST.ToString());
                returnValue = false;
            }
            else if (DbFacade.Instance.GetTagVmMapByAdElementId(user_guid).Count != 0)
            {
                errors.Add(VdcBllMessages.USER_IN_USE_BY_VMS.ToString());
                returnValue = false;
            }
            else if (DbFacade.Instance.GetTagsVmPoolMapByAdElementId(user_guid).Count != 0)
            {
                errors.Add(VdcBllMessages.USER_IN_USE_BY_VMPOOLS.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            //make sure not to remove ourself
            if (CurrentUser.UserId == UserCommandParameters.AdElementId)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_CANNOT_REMOVE_HIMSELF.ToString());
                returnValue = false;
            }
            else
            {
                // Removing yourself is refused before any database check. Otherwise the shared
                // CanRemoveUser writes its message straight into this command's messages.
                returnValue = CanRemoveUser(UserCommandParameters.AdElementId, ReturnValue.CanDoActionMessages);
            }

            return returnValue;
        }
    }
}
