/*
 * Holds the VM pool queries. Each class overrides ExecuteQueryCommand: it reads its fields from
 * Parameters, asks DbFacade or VmPoolCommandBase, and puts the result in
 * QueryReturnValue.ReturnValue. Most of them pass a single lookup straight through.
 * HasFreeVmsInPoolQuery and IsVmPoolWithSameNameExistsQuery turn a lookup into a boolean.
 * GetAllVmPoolsAttachedToUserQuery merges two pool lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcCommon.Interfaces;

namespace VdcBLL
{
    internal class GetVmPoolByIdQuery : QueriesCommandBase
    {
        internal GetVmPoolByIdQuery(GetVmPoolByIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            // Parameters must hold a GetVmPoolByIdParameters; the as-cast gives null for any other
            // type, and reading PoolId then throws.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmPoolByVmPoolId((Parameters as GetVmPoolByIdParameters).PoolId);
        }
    }

    internal class GetVmPoolsMapByVmPoolIdQuery : QueriesCommandBase
    {
        internal GetVmPoolsMapByVmPoolIdQuery(GetVmPoolsMapByVmPoolIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmPoolsMapByVmPoolId((Parameters as GetVmPoolsMapByVmPoolIdParameters).PoolId);
        }
    }

    internal class GetAllVmPoolsQuery : QueriesCommandBase
    {
        internal GetAllVmPoolsQuery(VdcQueryParametersBase parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            // The parameters carry no filter, so the result is whatever the full lookup returns.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllVmPools();
        }
    }

    internal class HasFreeVmsInPoolQuery : QueriesCommandBase
    {
        internal HasFreeVmsInPoolQuery(HasFreeVmsInPoolParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            int poolId = (Parameters as HasFreeVmsInPoolParameters).PoolId;
            // An empty GUID from GetVmToAttach means no free VM.
            QueryReturnValue.ReturnValue = (VmPoolCommandBase.GetVmToAttach(poolId) != Guid.Empty);
        }
    }

    /// <summary>
    /// Returns pools assigned directly to the user plus those reached through AD groups, each pool
    /// once.
    /// </summary>
    internal class GetAllVmPoolsAttachedToUserQuery : QueriesCommandBase
    {
        internal GetAllVmPoolsAttachedToUserQuery(GetAllVmPoolsAttachedToUserParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            VdcCommon.Users.VdcUser user = (Parameters as GetAllVmPoolsAttachedToUserParameters).User;
            List<VdcDAL.vm_pools> usersPools = DbFacade.Instance.GetAllVmPoolsByUserId(user.UserId);
            // The ids of the directly assigned pools are collected first, so group results can be
            // checked against them.
            List<int> userPoolIds = new List<int>();
            foreach (VdcDAL.vm_pools p in usersPools)
            {
                userPoolIds.Add(p.vm_pool_id);
            }
            // Group-based pools come from the user's group names, not the user id.
            List<VdcDAL.vm_pools> groupPools = DbFacade.Instance.getVmPoolsByAdGroupNames(user.GroupNames);

            foreach (VdcDAL.vm_pools p in groupPools)
            {
                // Only pools duplicated against direct assignments are skipped; a pool returned
                // twice for groups would appear twice.
                if (!userPoolIds.Contains(p.vm_pool_id))
                {
                    // Group-only pools are added after the direct ones. For example, direct pools
                    // 1 and 2 with group pools 2 and 3 give 1, 2, 3.
                    usersPools.Add(p);
                }
            }
            // The list returned by the direct lookup is returned itself, now extended with the
            // group pools.
            QueryReturnValue.ReturnValue = usersPools;
        }
    }

    internal class IsVmPoolWithSameNameExistsQuery : QueriesCommandBase
    {
        internal IsVmPoolWithSameNameExistsQuery(IsVmPoolWithSameNameExistsParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            string poolName = (Parameters as IsVmPoolWithSameNameExistsParameters).VmPoolName;
            // True whenever the name lookup returns a pool.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmPoolByVmPoolName(poolName) != null;
        }
    }
}
