/*
 * Removes a user or group outright, or detaches it from a VM or a pool, depending on whether VmId
 * or PoolId was bound. QProcessRecord first resolves who is meant. Given an id, it looks up a
 * database user and falls back to an AD group. Given a piped object, it checks the database and
 * swaps in a group only when no database user is found. The resolved UserObject then decides,
 * through IsGroup, which action each helper runs. The user object is written only when the last
 * action run succeeded. The helpers read _userId and _poolId directly, so the identity must be
 * resolved before they are called.
 */
using System;
using System.Management.Automation;

using VdcAction = VdcCommon.VdcAction;
using VdcDatabase = VdcDAL;
using VdcQuery = VdcCommon.VdcQueries;

namespace CalvaRix
{
    /// <summary>
    /// Without VmId or PoolId the user is removed outright; with either, it is only detached from
    /// that target.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, NounList.User, DefaultParameterSetName = ParameterSetList.Details)]
    public class PSCmdlet_Remove_User : PSUserCmdlet
    {
        CLIUser _userObject;
        Guid _userId;
        /// <summary>
        /// -1 and Guid.Empty mean PoolId and VmId were not supplied; the dispatch after the switch
        /// relies on these starting values.
        /// </summary>
        int _poolId = -1;
        Guid _vmId = Guid.Empty;

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Details, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Object, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIUser UserObject
        {
            get { return _userObject; }
            set { _userObject = value; }
        }

        /// <summary>
        /// VmId and PoolId carry no parameter set, so they belong to every set and can accompany
        /// either an id or an object.
        /// </summary>
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int PoolId
        {
            get { return _poolId; }
            set { _poolId = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveUser";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case ParameterSetList.Object:
                    {
                        // Only a user that is not in the database is replaced by its group lookup;
                        // a database user keeps the piped object.
                        UserId = new Guid(UserObject.UserId);
                        VdcDatabase.DbUser dbUser = (VdcDatabase.DbUser)VdcFrontend.Frontend.RunQuery(
                                                            VdcQuery.VdcQueryType.GetDbUserByUserId,
                                                            new VdcQuery.GetDbUserByUserIdParameters(UserId)).ReturnValue;
                        if (dbUser == null)
                        {
                            // The group is looked up by the same id, and the piped object is
                            // rebuilt from the stored group record, which the helpers then consult
                            // through IsGroup.
                            VdcQuery.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetAdGroupById, new VdcQuery.GetAdGroupByIdParameters(UserId));
                            if (QVRV == null || QVRV.ReturnValue == null)
                            {
                                ThrowErrorInvalidInput("No such user", UserId);
                            }
                            else
                            {
                                UserObject = new CLIUser((VdcDatabase.ad_groups)QVRV.ReturnValue);
                            }
                        }
                    } break;
                case ParameterSetList.Details:
                    {
                        VdcDatabase.DbUser dbUser = (VdcDatabase.DbUser)VdcFrontend.Frontend.RunQuery(
                                                            VdcQuery.VdcQueryType.GetDbUserByUserId,
                                                            new VdcQuery.GetDbUserByUserIdParameters(UserId)).ReturnValue;
                        // In the Details set there is no piped object, so UserObject must be built
                        // here; removeUser accepts a null UserObject and treats it as a plain
                        // user.
                        if (dbUser != null)
                        {
                            UserObject = new CLIUser(dbUser);
                        }
                        else
                        {
                            VdcQuery.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetAdGroupById, new VdcQuery.GetAdGroupByIdParameters(UserId));
                            // This errors only when the query returned but found nothing; a null
                            // result skips the error and fails on the next line.
                            if (QVRV != null && QVRV.ReturnValue == null)
                            {
                                ThrowErrorInvalidInput("No such user", _userId);
                                // The explicit return stops the run even if ThrowErrorInvalidInput
                                // does not end processing.
                                return;
                            }
                            VdcDatabase.ad_groups group = (VdcDatabase.ad_groups)QVRV.ReturnValue;
                            if (group != null)
                            {
                                UserObject = new CLIUser(group);
                            }
                        }
                    }break;

                default:
                    {
                        ThrowErrorInvalidParameterSet(); return;
                    }
            }

            // Example: PoolId 5 with no VmId runs only the pool detach, VmId alone runs only the
            // VM detach, and neither bound runs removeUser.
            bool returnVal = false;
            // PoolId and VmId are not exclusive: with both set, the pool detach runs first and its
            // result is overwritten by the VM detach.
            if (PoolId == -1 && VmId == Guid.Empty)
            {
                returnVal = removeUser();
            }
            else
            if (PoolId != -1)
            {
                returnVal = detachUserFromPool();
            }
            if (VmId != Guid.Empty)
            {
                returnVal = detachUserFromVm();
            }
            if (returnVal)
            {
                // The object written is the resolved UserObject; in the Details set that is the
                // database or group record built above, not the bound id.
                WriteObject(UserObject);
            }
        }

        private bool detachUserFromVm()
        {
            // _userId is also set through the UserId property in the Object set, so both sets pass
            // the resolved id; one action serves users and groups here, unlike the pool path.
            VdcAction.VdcReturnValueBase detachUserFromVmRVB = RunAction(VdcAction.VdcActionType.DetachVmFromUser, new VdcAction.VmToAdElementParameters(_userId, _vmId));
            return (detachUserFromVmRVB != null && detachUserFromVmRVB.Succeeded);
        }

        private bool detachUserFromPool()
        {
            VdcAction.VdcReturnValueBase detachUserFromPoolRVB = null;
            // A null query result and a null ReturnValue both lead to the "No such pool" error
            // below.
            VdcQuery.VdcQueryReturnValue getPoolQVRV = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetVmPoolById, new VdcQuery.GetVmPoolByIdParameters(_poolId));
            VdcDatabase.vm_pools vmPool = null;
            if (getPoolQVRV != null)
            {
                vmPool = (VdcDatabase.vm_pools)getPoolQVRV.ReturnValue;
            }
            if (vmPool != null)
            {
                // Users and groups use different detach actions, and time-leased pools need their
                // own actions too.
                if (!UserObject.IsGroup())
                {
                    if (vmPool.vm_pool_type == VdcDatabase.VmPoolType.TimeLease)
                    {
                        detachUserFromPoolRVB = RunAction(VdcAction.VdcActionType.DetachUserFromTimeLeasedPool, new VdcAction.DetachUserFromTimeLeasedPoolParameters( _poolId, _userId, false));
                    }
                    else
                    {
                        detachUserFromPoolRVB = RunAction(VdcAction.VdcActionType.DetachVmPoolFromUser, new VdcAction.VmPoolSimpleUserParameters(_poolId, _userId));
                    }
                }
                else
                {
                    if (vmPool.vm_pool_type == VdcDatabase.VmPoolType.TimeLease)
                    {
                        // The group time-lease parameters take the user id before the pool id, the
                        // reverse of the user variant above, so keep each argument order as
                        // written.
                        detachUserFromPoolRVB = RunAction(VdcAction.VdcActionType.DetachAdGroupFromTimeLeasedPool, new VdcAction.DetachAdGroupFromTimeLeasedPoolParameters( _userId,_poolId,false));
                    }
                    else
                    {
                        // UserId and _userId refer to the same field, so this passes the same id
                        // as the other branches.
                        detachUserFromPoolRVB = RunAction(VdcAction.VdcActionType.DetachVmPoolFromAdGroup, new VdcAction.VmPoolToAdElementParameters(UserId, _poolId));
                    }
                }
            }
            else
            {
                // An unknown pool raises an error, and the method returns false since no action
                // ran.
                ThrowErrorInvalidInput("No such pool", _poolId);
            }
            return (detachUserFromPoolRVB != null && detachUserFromPoolRVB.Succeeded);
        }

        /// <summary>
        /// Removal is by id only: the group check picks RemoveAdGroup, and a null UserObject falls
        /// through to RemoveUser.
        /// </summary>
        private bool removeUser()
        {
            VdcAction.VdcReturnValueBase removeUserRVB = null;

            if (UserObject != null && UserObject.IsGroup())
                removeUserRVB = RunAction(VdcAction.VdcActionType.RemoveAdGroup, new VdcAction.AdElementParametersBase(UserId));
            else
                removeUserRVB = RunAction(VdcAction.VdcActionType.RemoveUser, new VdcAction.AdElementParametersBase(UserId));

            return (removeUserRVB != null && removeUserRVB.Succeeded);
        }
    }
}
