/*
 * Read-only queries over users, VMs, VM pools and AD groups. Each one casts the base Parameters to
 * its own parameter type and passes the ids it carries to a DbFacade lookup, or to
 * UserMessageController for user messages. The result is stored unchanged in QueryReturnValue. The
 * exception is the first query, which merges a user's VMs with the VMs reached through the group
 * names in its parameters.
 */
using System;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    class GetUserVmsByUserIdAndGroupsQuery : QueriesCommandBase
    {
        internal GetUserVmsByUserIdAndGroupsQuery(GetUserVmsByUserIdAndGroupsParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Returns the user's own VMs followed by VMs found through the AD group names in the
        /// parameters; the list from GetvmsBy_user_id is extended in place and returned.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            var vms = DbFacade.Instance.GetvmsBy_user_id(((GetUserVmsByUserIdAndGroupsParameters)Parameters).Id);

            // Ids of the user's own VMs, collected so the group loop can skip them; for example,
            // user VMs A and B plus group VMs B and C give A, B, C.
            var vmIds = new System.Collections.Generic.List<Guid>();
            foreach (var dbVm in vms)
            {
                // The guest agent version is refreshed on each VM before it is returned, in both
                // loops, so directly assigned VMs and group VMs come back alike.
                VmHandler.UpdateVmGuestAgentVersion(dbVm);
                vmIds.Add(dbVm.vm_guid);
            }

            var groupVms = DbFacade.Instance.getVmsByAdGroupNames(((GetUserVmsByUserIdAndGroupsParameters)Parameters).Groups);
            foreach (var dbVm in groupVms)
            {
                // A group VM that is already one of the user's own VMs is skipped, so it is
                // neither updated twice nor listed twice.
                if (!vmIds.Contains(dbVm.vm_guid))
                {
                    VmHandler.UpdateVmGuestAgentVersion(dbVm);
                    vms.Add(dbVm);
                }
            }

            QueryReturnValue.ReturnValue = vms;
        }
    }

    class GetTimeLeasedUsersByVmPoolIdQuery : QueriesCommandBase
    {
        internal GetTimeLeasedUsersByVmPoolIdQuery(GetTimeLeasedUsersByVmPoolIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.getTimeLeasedUsersVmPoolId(((GetTimeLeasedUsersByVmPoolIdParameters)Parameters).Id);
        }
    }

    class GetUserVmByUserIdAndByVmGuidQuery : QueriesCommandBase
    {
        internal GetUserVmByUserIdAndByVmGuidQuery(GetUserVmByUserIdAndByVmGuidParameters parameters)
         : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmTagsByVmIdAndAdElementId(((GetUserVmByUserIdAndByVmGuidParameters)Parameters).UserId, ((GetUserVmByUserIdAndByVmGuidParameters)Parameters).VmId);
        }
    }

    class GetDbUserByUserIdQuery : QueriesCommandBase
    {
        internal GetDbUserByUserIdQuery(GetDbUserByUserIdParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetUserByUserId(((GetDbUserByUserIdParameters)Parameters).UserId);
        }
    }

    class GetUsersByVmidQuery : QueriesCommandBase
    {
        internal GetUsersByVmidQuery(GetUsersByVmidParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetUsersByVmGuid(((GetUsersByVmidParameters)Parameters).VmId);
        }
    }

    /// <summary>
    /// Same lookup as the first step of GetUserVmsByUserIdAndGroupsQuery, but without group VMs or
    /// the guest agent refresh.
    /// </summary>
    class GetVmsByUseridQuery : QueriesCommandBase
    {
        internal GetVmsByUseridQuery(GetVmsByUseridParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetvmsBy_user_id(((GetVmsByUseridParameters)Parameters).UserId);
        }
    }

    class GetAllAdGroupsQuery : QueriesCommandBase
    {
        internal GetAllAdGroupsQuery(VdcQueryParametersBase parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // Takes no filter: the base parameter type is accepted and every AD group is returned.
            QueryReturnValue.ReturnValue = DbFacade.Instance.getAllAdGroups();
        }
    }

    class GetAdGroupsAttachedToTimeLeasedVmPoolQuery : QueriesCommandBase
    {
        internal GetAdGroupsAttachedToTimeLeasedVmPoolQuery(GetAdGroupsAttachedToTimeLeasedVmPoolParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetTimeLeasedAdGroupsByPoolId(((GetAdGroupsAttachedToTimeLeasedVmPoolParameters)Parameters).Id);
        }
    }

    class GetVmPoolsAttachedToAdGroupQuery : QueriesCommandBase
    {
        internal GetVmPoolsAttachedToAdGroupQuery(GetVmPoolsAttachedToAdGroupParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.getVmPoolsByAdGroupId(((GetVmPoolsAttachedToAdGroupParameters)Parameters).Id);
        }
    }

    class GetAdGroupByIdQuery : QueriesCommandBase
    {
        internal GetAdGroupByIdQuery(GetAdGroupByIdParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.getAdGroup(((GetAdGroupByIdParameters)Parameters).Id);
        }
    }

    class GetUserMessageQuery : QueriesCommandBase
    {
        internal GetUserMessageQuery(GetUserMessageParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // This query uses an as cast, so parameters of another type cause a
            // NullReferenceException on Id rather than the InvalidCastException the other queries'
            // casts would throw.
            QueryReturnValue.ReturnValue = UserMessageController.Instance.GetUserMessage((Parameters as GetUserMessageParameters).Id);
        }
    }
}
