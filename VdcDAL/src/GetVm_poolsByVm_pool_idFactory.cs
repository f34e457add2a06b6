/*
 * Turns the current reader row into a vm_pools object for a lookup by pool id, filling the same
 * pool and vds_group columns as the lookups by user and by name plus two counts. Every column is
 * copied only when not DB null, so missing values keep the defaults from new vm_pools(). The
 * reader must be on a row and must return all nine named columns, since GetOrdinal throws for an
 * absent name.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    using System.Data;

    #region Factory

    internal class GetVm_poolsByVm_pool_idFactory : IDomainObjectFactory<vm_pools>
    {
        public vm_pools Construct(IDataReader reader)
        {

            vm_pools vm_pools = new vm_pools();
			int ordinalvm_pool_description = reader.GetOrdinal("vm_pool_description");
            if (!reader.IsDBNull(ordinalvm_pool_description))
            {
                vm_pools.vm_pool_description = reader.GetString(ordinalvm_pool_description);
            }
			int ordinalvm_pool_id = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinalvm_pool_id))
            {
                vm_pools.vm_pool_id = reader.GetInt32(ordinalvm_pool_id);
            }
			int ordinalvm_pool_name = reader.GetOrdinal("vm_pool_name");
            if (!reader.IsDBNull(ordinalvm_pool_name))
            {
                vm_pools.vm_pool_name = reader.GetString(ordinalvm_pool_name);
            }
			int ordinalvm_pool_type = reader.GetOrdinal("vm_pool_type");
            if (!reader.IsDBNull(ordinalvm_pool_type))
            {
                // A failure reading or casting the type is swallowed, leaving vm_pool_type at its
                // default while the later columns are still filled.
                try
                {
                    vm_pools.vm_pool_type = (VmPoolType)reader.GetInt32(ordinalvm_pool_type);
                }
                catch
                { }
            }
			int ordinalparameters = reader.GetOrdinal("parameters");
            if (!reader.IsDBNull(ordinalparameters))
            {
                vm_pools.parameters = reader.GetString(ordinalparameters);
            }
			int ordinalvds_group_id = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(ordinalvds_group_id))
            {
                vm_pools.vds_group_id = reader.GetInt32(ordinalvds_group_id);
            }
			int ordinalvds_group_name = reader.GetOrdinal("vds_group_name");
            if (!reader.IsDBNull(ordinalvds_group_name))
            {
                vm_pools.vds_group_name = reader.GetString(ordinalvds_group_name);
            }
			// The column assigned_vm_count lands in the property vm_assigned_count; the two names
			// differ, so renaming either side needs a matching change here.
			int ordinalassigned_vm_count = reader.GetOrdinal("assigned_vm_count");
            if (!reader.IsDBNull(ordinalassigned_vm_count))
            {
                vm_pools.vm_assigned_count = reader.GetInt32(ordinalassigned_vm_count);
            }
			int ordinalvm_running_count = reader.GetOrdinal("vm_running_count");
            if (!reader.IsDBNull(ordinalvm_running_count))
            {
                vm_pools.vm_running_count = reader.GetInt32(ordinalvm_running_count);
            }
            return vm_pools;
           
        }
    }

    #endregion
}
