/*
 * Base for commands that act on a directory group and one VM pool. It reads the pool id from the
 * parameters and loads the pool lazily to supply its name.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    [CustomLogField("VmPoolName")]
    internal abstract class VmPoolToAdGroupBaseCommand : AdGroupsHandlingCommandBase
    {
        private vm_pools mVmPool;
        private string mVmPoolName;

        internal VmPoolToAdGroupBaseCommand(VmPoolToAdElementParameters parameters)
            : base(parameters)
        {
        }

        private VmPoolToAdElementParameters VmPoolToAdElementParametersData
        {
            get { return Parameters as VmPoolToAdElementParameters; }
        }

        /// <summary>
        /// Get the VM-pool name
        /// </summary>
        public string VmPoolName
        {
            get
            {
                // The name is cached once the pool is found; if no pool is found, both fields stay
                // null and the next read queries again.
                if ( mVmPoolName == null)
                {
                    if (mVmPool == null)
                    {
                        mVmPool = DbFacade.Instance.GetVmPoolByVmPoolId(VmPoolId);

                        if (mVmPool != null)
                        {
                            mVmPoolName = mVmPool.vm_pool_name;
                        }
                    }
                }
                
                return mVmPoolName;
            }
        }

        protected int VmPoolId
        {
            // Read straight from the parameters on every access; nothing is cached.
            get { return VmPoolToAdElementParametersData.VmPoolId; }
        }
    }
}
