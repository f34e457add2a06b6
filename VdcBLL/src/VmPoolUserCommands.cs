/*
 * Commands that tie users to VM pools: granting a user access to a pool, handing a user a free VM
 * from a pool (optionally starting it), and taking pool access or pool VMs back. Two abstract
 * bases supply the user id and lazily load the user's record and name. Pool access is stored as a
 * tags_vm_pool_map row for the user's tag, and a handed-out VM as a tags_vm_map row for the same
 * tag. Taking a VM back also restores it from the images recorded in image_vm_pool_map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    /// <summary>
    /// Base for commands about one user and one pool. The user record and user name are each
    /// fetched by AdUserId on first read and then cached. Description returns AdUserName, and the
    /// attribute names that same property as a custom log field.
    /// </summary>
    [CustomLogFieldAttribute("AdUserName")]
    internal abstract class VmPoolSimpleUserCommandBase : VmPoolCommandBase
    {
        /// <summary>
        /// Cache for DbUser. It stays null while the user has no record, so every read repeats the
        /// lookup.
        /// </summary>
        DbUser mDbUser;

        internal VmPoolSimpleUserCommandBase(VmPoolSimpleUserParameters parameters)
            : base(parameters)
        {
        }

        private VmPoolSimpleUserParameters PoolUserSimpleParameters
        {
            get { return Parameters as VmPoolSimpleUserParameters; }
        }

        protected virtual Guid AdUserId
        {
            get { return PoolUserSimpleParameters.UserId; }
        }

        protected override string Description
        {
            get
            {
                return AdUserName;
            }
        }

        string mAdUserName;
        /// <summary>
        /// Loaded separately from DbUser by the same AdUserId. It stays null, and the lookup
        /// repeats on each read, while no record exists. The setter replaces the looked-up name.
        /// </summary>
        public string AdUserName
        {
            get
            {
                if (mAdUserName == null)
                {
                    DbUser dbUser = DbFacade.Instance.GetUserByUserId(AdUserId);
                    if (dbUser != null)
                        mAdUserName = dbUser.username;
                }
                return mAdUserName;
            }
            set
            {
                mAdUserName = value;
            }
        }

        protected DbUser DbUser
        {
            get
            {
                if (mDbUser == null)
                {
                    mDbUser = DbFacade.Instance.GetUserByUserId(AdUserId);
                }
                return mDbUser;
            }
            set
            {
                mDbUser = value;
            }
        }
    }

    /// <summary>
    /// Adds access to the full user parameters, including VdcUserData, which is needed to create a
    /// missing user record.
    /// </summary>
    internal abstract class VmPoolUserCommandBase : VmPoolSimpleUserCommandBase
    {
        protected virtual VmPoolUserParameters PoolUserParameters
        {
            get { return Parameters as VmPoolUserParameters; }
        }

        internal VmPoolUserCommandBase(VmPoolUserParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Reading DbUser triggers the lookup. Only when no record exists is one created from
        /// VdcUserData and the session, and it is cached in DbUser for later reads.
        /// </summary>
        protected void initUser()
        {
            if (DbUser == null)
            {
                DbUser = UserCommandBase.initUser(PoolUserParameters.VdcUserData, Parameters.SessionId);
            }

        }
    }

    /// <summary>
    /// Grants a user access to a pool by linking the user's tag to the pool. _internal only changes
    /// which of the four audit types is reported.
    /// </summary>
    internal class AttachVmPoolToUserCommand : VmPoolUserCommandBase
    {
        private bool _internal;
        VdcDAL.tags _tag;
        internal AttachVmPoolToUserCommand(VmPoolUserParameters parameters)
            : base(parameters)
        {
            _internal = parameters.IsInternal;
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            // initUser runs first so that a user known only from the request gets a record before
            // the checks.
            initUser();

            // check if this user is not already attached to pool
            if (DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(PoolUserParameters.VmPoolId, PoolUserParameters.UserId).Count() > 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_USER_ALREADY_ATTACHED_TO_POOL.ToString());
                return false;
            }
            //check that a tag exsits for the user.
            //if this command was called from addVmPool then the tag should already exists.
            _tag = DbFacade.Instance.GetAdElementTagByAdElement(PoolUserParameters.UserId);
            // _tag is kept on the instance because ExecuteCommand uses it without looking it up
            // again; this relies on CanDoAction having run and found it.
            if (_tag == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_USER_IS_NOT_PART_OF_DIRECTORY.ToString());
                return false;
            }
            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            // Access is recorded against the user's tag id, not against the user id.
            DbFacade.Instance.AddTagsVmPoolMap(new tags_vm_pool_map(_tag.tag_id, PoolUserParameters.VmPoolId));
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    if (!_internal)
                    {
                        return AuditLogType.USER_FAILED_TO_ATTACH_USER_TO_POOL;
                    }
                    return AuditLogType.USER_FAILED_TO_ATTACH_USER_TO_POOL_FROM_ADD_POOL;
                }
                else
                {
                    if (!_internal)
                    {
                        return AuditLogType.USER_ATTACH_USER_TO_POOL;
                    }

                    return AuditLogType.USER_ATTACH_USER_TO_POOL_FROM_ADD_POOL;
                }
            }
        }
    }

    /// <summary>
    /// Hands a user a free VM from a pool and starts CreateAllSnapshotsFromVm on it. VmId and
    /// VmPoolId read and write the parameters directly, so the chosen VM id travels with the
    /// parameters into the end phases. The static lock is shared by this class and its subclass and
    /// serializes the free-VM search in CanDoAction with the search and tag attach in
    /// ExecuteCommand.
    /// </summary>
    [InternalCommandAttribute]
    internal class AttachUserToVmFromPoolCommand : VmPoolUserCommandBase
    {

        /// <summary>
        /// Uses a cast instead of as, so parameters of another type throw InvalidCastException here
        /// instead of yielding null.
        /// </summary>
        protected override VmPoolUserParameters PoolUserParameters
        {
            get { return (VmPoolUserParameters)Parameters; }
        }

        private static readonly object _lockObject = new object();
        internal AttachUserToVmFromPoolCommand(VmPoolUserParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            // lock to prevent the case of multiple users looking for free vm in the pool
            lock (_lockObject)
            {
                // check if there are even free vms
                if (GetVmToAttach(PoolUserParameters.VmPoolId) == Guid.Empty)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_POOL_DOESNT_CONTAIN_VMS.ToString());
                    returnValue = false;
                }
            }

            // Each VM tagged to the user is checked, and the command fails if any of them belongs
            // to this pool. A user who already holds a VM from this pool is therefore refused a
            // second one here.
            if (returnValue)
            {
                // check if this pool is already attached to user
                List<tags_vm_map> tags_vm_maps = DbFacade.Instance.GetTagVmMapByAdElementId(PoolUserParameters.UserId);
                foreach (tags_vm_map tvm in tags_vm_maps)
                {
                    vm_pool_map vm_pool_map = DbFacade.Instance.GetVmPoolsMapByVmGuid(tvm.vm_id);
                    // check if the vm is attached to this pool
                    if (vm_pool_map != null && vm_pool_map.vm_pool_id != null
                        && vm_pool_map.vm_pool_id.Value == PoolUserParameters.VmPoolId)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_USER_ALREADY_ATTACHED_TO_POOL.ToString());
                        returnValue = false;
                        break;
                    }
                }
            }
            // Either failure above is followed by the two generic attach-failure messages.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ATTACH_USER_FAILED.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ATTACH.ToString());

            }
            return returnValue;
        }

        public override Guid VmId
        {
            set { PoolUserParameters.VmId = value; }
            get { return PoolUserParameters.VmId; }
        }

        protected override int? VmPoolId
        {
            // value.Value throws when null is assigned.
            set { PoolUserParameters.VmPoolId = value.Value; }
            get { return PoolUserParameters.VmPoolId; }
        }

        protected override Guid AdUserId
        {
            get { return PoolUserParameters.UserId; }
        }

        protected override void ExecuteCommand()
        {
            initUser();

            lock (_lockObject)
            {
                // check again for Tag, it may just now have been created by someone else
                if (DbFacade.Instance.GetVmTagsByVmIdAndAdElementId(AdUserId, VmId) == null)
                {
                    // The free VM is chosen again under the lock instead of reusing the
                    // CanDoAction result, because the lock was released in between. When a tag
                    // link already exists, VmId keeps whatever the parameters held.
                    VmId = GetVmToAttach(PoolUserParameters.VmPoolId);
                    if (VmId != Guid.Empty)
                    {
                        //update VmId in the command parameters for CNA on execute
                        Parameters.EntityId = VmId;

                        // With no tag for the user, the chosen VM id is kept and snapshots still
                        // run, but no tags_vm_map row is written.
                        tags tag = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);
                        if (tag != null)
                        {
                            tags_vm_map tvm = new tags_vm_map(tag.tag_id, VmId);
                            DbFacade.Instance.AttachVmToTag(tvm);
                            VdcUtils.QLogger.Instance.DebugFormat("Vm {0} was attached to user {1} ", VmId, AdUserId);
                        }
                    }
                }
            }

            // Guid.Empty here means either no free VM was found or a tag link existed while the
            // parameters held no VM id. The exception stops execution before any snapshot is
            // requested.
            if (VmId == Guid.Empty)
            {
                VdcUtils.QLogger.Instance.DebugFormat("No free Vms in pool. Cannot allocate for user {0} ", AdUserId);
                throw new VdcBLLException(VdcBllErrors.NO_FREE_VM_IN_POOL);
            }

            // create snaphots for the Vm
            CreateAllSnapshotsFromVmParameters parameters = new CreateAllSnapshotsFromVmParameters(VmId, "SnapshotForVmFromPool")
            {
                ShouldBeLogged = false,
                ParentCommand = Parameters.ParentCommand != VdcActionType.Unknown ? Parameters.ParentCommand : VdcActionType.AttachUserToVmFromPool,
                SessionId = Parameters.SessionId,
                EntityId = Parameters.EntityId
            };

            // ParentCommand keeps a parent set by the caller and otherwise names this command. The
            // child's parameters are added to ImagesParameters, and both end phases read element 0
            // of that list. Its task ids join this command's TaskIdList.
            VdcReturnValueBase createSnapshotReturnValue = Backend.Instance.RunAction(VdcActionType.CreateAllSnapshotsFromVm, parameters);
            Parameters.ImagesParameters.Add(parameters);
            TaskIdList.AddRange(createSnapshotReturnValue.InternalTaskIdList);
            Succeeded = createSnapshotReturnValue.Succeeded;

            // returned value is the vm id that we just got from pool
            ActionReturnValue = VmId;
        }

        protected override void EndSuccessfully()
        {
            // The snapshot child is ended first. Succeeded is then set to true without looking at
            // what EndAction returned.
            Backend.Instance.EndAction(VdcActionType.CreateAllSnapshotsFromVm, Parameters.ImagesParameters[0]);
            Succeeded = true;
        }

        /// <summary>
        /// Detach user from VM if retrieving VM from pool failed
        /// </summary>
        protected override void EndWithFailure()
        {
            // The snapshot child is ended before the user's tag link to VmId is removed.
            Backend.Instance.EndAction(VdcActionType.CreateAllSnapshotsFromVm, Parameters.ImagesParameters[0]);
            DetachUserFromVmFromPool();
            Succeeded = true;
        }

        protected void DetachUserFromVmFromPool()
        {
            // Does nothing for an empty user id or for a user without a tag. VmId still names the
            // VM chosen during execution because it is kept in the parameters.
            if (AdUserId != Guid.Empty)
            {
                tags tag = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);

                if (tag != null)
                {
                    DbFacade.Instance.DetachVmFromTag(tag.tag_id, VmId);
                }
            }
        }
    }

    /// <summary>
    /// Runs the same attach flow, then starts the VM once the snapshot phase has ended
    /// successfully.
    /// </summary>
    internal class AttachUserToVmFromPoolAndRunCommand : AttachUserToVmFromPoolCommand
    {
        internal AttachUserToVmFromPoolAndRunCommand(VmPoolUserParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Only the execute phase uses the base transaction setting. The end phases run with any
        /// ambient transaction suppressed, so RunVm and the detach there are not enlisted in it.
        /// </summary>
        protected override TransactionScopeOption TransactionScopeOption
        {
            get
            {
                if (ActionState == CommandActionState.EXECUTE)
                    return base.TransactionScopeOption;
                return TransactionScopeOption.Suppress;
            }
        }

        protected override void ExecuteCommand()
        {
            // Set before base.ExecuteCommand so the snapshot child records
            // AttachUserToVmFromPoolAndRun as its parent.
            Parameters.ParentCommand = VdcActionType.AttachUserToVmFromPoolAndRun;
            Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            base.ExecuteCommand();
            ReturnValue.TaskIdList.AddRange(ReturnValue.InternalTaskIdList);
        }

        protected override void EndSuccessfully()
        {
            // Vm is read again from VmId, which the parameters carry over from execution.
            Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            if (Vm != null)
            {
                var VmPool = base.VmPool;
                //we want EndAction to run only if VM was created (by previous step)
                if (DbFacade.Instance.GetImageVmPoolMapByVmId(Vm.vm_guid).Count > 0)
                {
                    // RunVm starts only when the base end phase reports success. The command's
                    // result then becomes RunVm's result, with VNC used for desktop VMs.
                    base.EndSuccessfully();
                    if (Succeeded)
                    {
                        // now run the VM
                        VdcReturnValueBase returnValue = Backend.Instance.RunAction(VdcActionType.RunVm, new RunVmParams(Vm.vm_guid)
                        {
                            SessionId = Parameters.SessionId,
                            UseVnc = (Vm.vm_type == VmType.Desktop)
                        });
                        Succeeded = returnValue.Succeeded;
                    }
                }
                else
                {
                    // With no image-pool rows, the user is unlinked from the VM and
                    // EndActionTryAgain is set to false.
                    DetachUserFromVmFromPool();
                    ReturnValue.EndActionTryAgain = false;
                }
            }
            else
            {
                // When the VM no longer exists, the phase ends as successful with command logging
                // turned off, after a warning.
                CommandShouldBeLogged = false;
                VdcUtils.QLogger.Instance.Warn("AttachUserToVmFromPoolAndRunCommand::EndSuccessfully: Vm is null - not performing full EndAction");
                Succeeded = true;
            }
        }

        protected override void EndWithFailure()
        {
            Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            var vmPoolId = VmPool;
            base.EndWithFailure();
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // EXECUTE reports only that the run was initiated; the real run is reported from
                // END_SUCCESS. Any other state gets the failed-run type.
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded ? AuditLogType.USER_RUN_VM_FROM_POOL_INITIATED : AuditLogType.USER_FAILED_RUN_VM_FROM_POOL;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_RUN_VM_FROM_POOL : AuditLogType.USER_RUN_VM_FROM_POOL_FAILED;
                }
                return AuditLogType.USER_RUN_VM_FROM_POOL_FAILED;
            }
        }
    }

    /// <summary>
    /// Takes back every VM of this pool that is tagged to the user and restores each one, but only
    /// when the user has access to the pool, either directly or through a group. ExecuteCommand
    /// reports success even when there was no access and nothing was detached.
    /// </summary>
    internal class DetachUserFromVmFromPoolCommand : VmPoolSimpleUserCommandBase
    {
        internal DetachUserFromVmFromPoolCommand(VmPoolSimpleUserParameters parameters)
            : base(parameters)
        {
            parameters.EntityId = VmId;
        }

        protected bool IsUserAttachedToPool()
        {
            // VmPoolId.Value throws when no pool id is set.
            bool returnValue = DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(VmPoolId.Value, AdUserId).Count() > 0;
            //if the user is not attached directly to the vm pool, check the group to which he is attached
            if (!returnValue && DbUser != null)
            {
                // groups holds comma-separated group names. Each name is looked up, and the first
                // group with access to this pool ends the search.
                string[] groups = DbUser.groups.Split(',');
                foreach (string group in groups)
                {
                    ad_groups ad = DbFacade.Instance.getAdGroupByName(group);
                    if (ad != null)
                    {
                        if (DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(VmPoolId.Value, ad.id).Count() > 0)
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
            return returnValue;
        }

        protected void DetachAllVmsFromUser()
        {
            //get all vms attached to the user
            List<VM> vms = DbFacade.Instance.GetvmsBy_user_id(AdUserId);
            foreach (VM vm in vms)
            {
                // The == between nullable pool ids means VMs outside any pool never match a set
                // VmPoolId.
                if (vm.VmPoolId == VmPoolId)
                {
                    // Requires the user to have a tag: if the lookup returns null, tag.tag_id
                    // throws.
                    var tag = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);
                    DbFacade.Instance.DetachVmFromTag(tag.tag_id, vm.vm_guid);
                    //Vm should be restored after the detach
                    RestoreVmFromBaseSnapshot(vm);
                }
            }
        }
        /// <summary>
        /// Restores Vm to base snapshot and delete other snapshots.
        /// </summary>
        /// <param name="vm"></param>
        private static void RestoreVmFromBaseSnapshot(VM vm)
        {
            // Each image recorded when the VM joined the pool is loaded as a snapshot and passed
            // to RestoreAllSnapshots with Guid.Empty. A VM without such rows is left unchanged.
            List<image_vm_pool_map> lst = DbFacade.Instance.GetImageVmPoolMapByVmId(vm.vm_guid);
            List<DiskImage> diskImages = (from a in lst select DbFacade.Instance.GetSnapshotById(a.image_guid)).ToList();

            if (diskImages.Count > 0)
                Backend.Instance.RunAction(VdcActionType.RestoreAllSnapshots, new RestoreAllSnapshotsParameters(vm.vm_guid, Guid.Empty) { ShouldBeLogged = false, ImagesList = diskImages });
        }

        protected override void ExecuteCommand()
        {
            if (IsUserAttachedToPool())
            {
                DetachAllVmsFromUser();
            }
            Succeeded = true;
        }
    }

    /// <summary>
    /// Revokes the user's access to the pool itself and then reclaims the pool's VMs from the user.
    /// Unlike its parent, it refuses to run when IsUserAttachedToPool is false.
    /// </summary>
    internal class DetachVmPoolFromUserCommand : DetachUserFromVmFromPoolCommand
    {
        internal DetachVmPoolFromUserCommand(VmPoolSimpleUserParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool returnValue = IsUserAttachedToPool();
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_POOL_NOT_ATTACHED_TO_USER.ToString());
            }
            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            var tag = DbFacade.Instance.GetAdElementTagByAdElement(AdUserId);
            // Removes only the mapping for the user's own tag. Access held through a group passes
            // CanDoAction, but its group mapping is not removed here.
            DbFacade.Instance.RemoveTagsVmPoolMap(tag.tag_id, VmPoolId.Value);
            // Runs after the pool link is removed and does not check access again.
            DetachAllVmsFromUser();
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_TO_DETACH_USER_FROM_POOL;
                }
                else
                {
                    return AuditLogType.USER_DETACH_USER_FROM_POOL;
                }
            }
        }
    }
}
