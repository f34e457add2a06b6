/*
 * Turns the current reader row into a vm_pools entity for a lookup by pool name. It reads seven
 * columns (description, id, name, type, parameters, vds_group_id and vds_group_name), copying each
 * only when it is not DB null, and unlike the lookup by pool id it reads no assigned or running
 * counts, so those stay at their defaults. GetOrdinal throws if a named column is absent.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class GetVm_poolsByVm_pool_nameFactory : IDomainObjectFactory<vm_pools>
    {
        public vm_pools Construct(System.Data.IDataReader reader)
        {

            vm_pools vm_poolsEntity = new vm_pools();
			int ordinalvm_pool_description = reader.GetOrdinal("vm_pool_description");
            if (!reader.IsDBNull(ordinalvm_pool_description))
            {
                vm_poolsEntity.vm_pool_description = reader.GetString(ordinalvm_pool_description);
            }
			int ordinalvm_pool_id = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinalvm_pool_id))
            {
                vm_poolsEntity.vm_pool_id = reader.GetInt32(ordinalvm_pool_id);
            }
			int ordinalvm_pool_name = reader.GetOrdinal("vm_pool_name");
            if (!reader.IsDBNull(ordinalvm_pool_name))
            {
                vm_poolsEntity.vm_pool_name = reader.GetString(ordinalvm_pool_name);
            }
			int ordinalvm_pool_type = reader.GetOrdinal("vm_pool_type");
            if (!reader.IsDBNull(ordinalvm_pool_type))
            {
                // Errors while reading or casting the type column are caught and ignored, so one
                // bad type value does not stop the rest of the row being filled.
                try
                {
                    vm_poolsEntity.vm_pool_type = (VmPoolType)reader.GetInt32(ordinalvm_pool_type);
                }
                catch
                { }
            }
			int ordinalparameters = reader.GetOrdinal("parameters");
            if (!reader.IsDBNull(ordinalparameters))
            {
                vm_poolsEntity.parameters = reader.GetString(ordinalparameters);
            }
			int ordinalvds_group_id = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(ordinalvds_group_id))
            {
                vm_poolsEntity.vds_group_id = reader.GetInt32(ordinalvds_group_id);
            }
			int ordinalvds_group_name = reader.GetOrdinal("vds_group_name");
            if (!reader.IsDBNull(ordinalvds_group_name))
            {
                vm_poolsEntity.vds_group_name = reader.GetString(ordinalvds_group_name);
            }
            return vm_poolsEntity;
           
        }
    }

    #endregion
}
