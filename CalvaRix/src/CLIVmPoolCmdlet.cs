/*
 * Builds CLIVmPool objects from backend VM pool query results and writes them to the PowerShell
 * pipeline, pairing each pool with a second query that asks whether it has free VMs. Each Get
 * method runs one Frontend query and wraps every returned pool; the matching Write method hands
 * the single pool or the list to WriteObject. In the by-id and attached-to-user lookups,
 * ThrowErrorOnFailure decides whether a missing result raises a terminating ObjectNotFound error
 * or yields null or an empty list.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using VdcFrontend;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcCommon.Users;


namespace CalvaRix
{
    public abstract class CLIVmPoolCmdlet : PSCmdlet
    {

        #region static methods

        /// <summary>
        /// A null, failed or empty query result counts as no free VMs; otherwise the result is
        /// cast straight to bool.
        /// </summary>
        internal static bool HasFreeVms(VdcDAL.vm_pools curPool)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.HasFreeVmsInPool, new HasFreeVmsInPoolParameters(curPool.vm_pool_id));

            if (retVal == null || !retVal.Succeeded || retVal.ReturnValue == null)
                return false;

            return (bool)retVal.ReturnValue;
        }


        /// <summary>
        /// Being static, this method has no cmdlet instance of its own, so the not-found error goes
        /// through the broker's shared instance. A found pool costs two backend queries: the lookup
        /// itself and HasFreeVms.
        /// </summary>
        internal static CLIVmPool GetVmPoolById(int poolId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmPoolById, new GetVmPoolByIdParameters(poolId));
            if ( retVal != null && retVal.Succeeded && retVal.ReturnValue!=null)
            {
                return new CLIVmPool((VdcDAL.vm_pools)retVal.ReturnValue, HasFreeVms((VdcDAL.vm_pools)retVal.ReturnValue));
            }
            else 
            {
                if (ThrowErrorOnFailure)
                {
                    CalvaRix.Infrastructure.Factory.BasePSCmdletBroker.GetInstance().ThrowError(String.Format("There is no vm pool with id {0}.", poolId), System.Management.Automation.ErrorCategory.ObjectNotFound);
                }
                // This line is reached only when ThrowErrorOnFailure is false, because the
                // terminating error leaves the method.
                return null;
            }
        }

        /// <summary>
        /// When the pool is missing and ThrowErrorOnFailure is false, nothing is written and no
        /// error is reported.
        /// </summary>
        protected void WriteVmPoolById(int poolId, bool ThrowErrorOnFailure)
        {
            CLIVmPool CurrentVmPool = GetVmPoolById(poolId, ThrowErrorOnFailure);
            if (CurrentVmPool != null)
            {
                WriteObject(CurrentVmPool);
            }
        }

        /// <summary>
        /// Every pool adds one HasFreeVms query, so 5 pools cost 6 backend calls. A null result
        /// gives an empty list.
        /// </summary>
        protected List<CLIVmPool> GetAllVmPools(bool ThrowErrorOnFailure)
        {
            List<CLIVmPool> vmpls = new List<CLIVmPool>();
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllVmPools, new VdcQueryParametersBase());
        
            if (retVal != null && retVal.ReturnValue!=null)
            {                
                ((List<VdcDAL.vm_pools>)retVal.ReturnValue).ForEach(delegate(VdcDAL.vm_pools curPool)
                {
                    vmpls.Add(new CLIVmPool(curPool, CLIVmPoolCmdlet.HasFreeVms(curPool)));
                });
            }
            return vmpls;
        }

        protected void WriteAllVmPools(bool ThrowErrorOnFailure)
        {
            List<CLIVmPool> vmpls = GetAllVmPools(ThrowErrorOnFailure);

            foreach (CLIVmPool CurrentVmPool in vmpls)
            {
                WriteObject(CurrentVmPool);
            }
        }

        /// <summary>
        /// An empty list counts as a failure here. A user with zero pools and ThrowErrorOnFailure
        /// true gets an ObjectNotFound error; with it false, the caller gets an empty list.
        /// </summary>
        protected List<CLIVmPool> GetAllVmPoolsAttachedToUser(CLIUser user, bool ThrowErrorOnFailure)
        {
            List<CLIVmPool> vmpls = new List<CLIVmPool>();
         
            // The user's id, name and domain are rebuilt into a VdcUser because the backend query
            // takes that type, not CLIUser.
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllVmPoolsAttachedToUser, new GetAllVmPoolsAttachedToUserParameters(new VdcUser(new Guid(user.UserId), user.UserName, user.Domain)));
          
            if (retVal != null && retVal.ReturnValue!=null && ((List<VdcDAL.vm_pools>)retVal.ReturnValue).Count > 0)
            {
                ((List<VdcDAL.vm_pools>)retVal.ReturnValue).ForEach(delegate(VdcDAL.vm_pools curPool)
                {
                    vmpls.Add(new CLIVmPool(curPool, CLIVmPoolCmdlet.HasFreeVms(curPool) ));
                });            
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowError(String.Format("Cannot find any VmPool Attached To User with id {0}.", user.UserId), System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
            return vmpls;
        }

        protected CLIUser GetUserById(Guid id, bool ThrowErrorOnFailure)
        {
            return PSUserCmdlet.GetUserById(id, ThrowErrorOnFailure);
        }

        protected void WriteVmPoolsAttachedToUser(Guid userId, bool ThrowErrorOnFailure)
        {
            // The user is resolved first so that its name and domain are available for the pool
            // query.
            List<CLIVmPool> vmpls = GetAllVmPoolsAttachedToUser(GetUserById(userId, ThrowErrorOnFailure), ThrowErrorOnFailure);

            foreach (CLIVmPool CurrentVmPool in vmpls)
            {
                WriteObject(CurrentVmPool);
            }
        }

        #endregion
    }

}
