using System.Transactions;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// Base class for VM management operations (Add,Update).
    /// The class introduces the concept of parameters object as a core value type
    /// That allows a standard way of a parameters passing, and one single Insert and Update methods in the database. 
    /// </summary>
    internal class VmManagementCommandBase : VmCommand
    {
        internal VmManagementCommandBase(VmManagementParametersBase parameters)
            : base(parameters)
        {
            // VM and cluster ids are taken from the static data only when it is present; otherwise
            // they stay as the base set them.
            if (parameters.VmStaticData != null)
            {
                VmId = parameters.VmStaticData.vm_guid;
                VdsGroupId = parameters.VmStaticData.vds_group_id;
            }
        }

        protected VmManagementParametersBase VmManagementParameters
        {
            get
            {
                return Parameters as VmManagementParametersBase;
            }
        }
    }
}
