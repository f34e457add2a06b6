/*
 * Turns the current row of a data reader into one vm_pools object, for a query that fetches pools
 * by user id. Each column is found by name and copied only when it is not DB null, so a null
 * column leaves that property at whatever new vm_pools() set it to. The reader must already be on
 * a row, and GetOrdinal throws if any of the seven named columns is absent from the result set.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    using System.Data;

    #region Factory

    internal class GetAllVm_poolsByUser_idFactory : IDomainObjectFactory<vm_pools>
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
                // Any exception while reading or casting the type column is caught and discarded,
                // so a non-integer value leaves vm_pool_type at its default instead of failing the
                // whole row.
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
            return vm_pools;
           
        }
    }

    #endregion
}
