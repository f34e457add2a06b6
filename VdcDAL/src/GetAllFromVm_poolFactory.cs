/*
 * Builds one vm_pools object from the current row of an open data reader. Each column is found by
 * name, skipped when NULL, and otherwise read with a typed getter into the matching property, so a
 * NULL leaves that property as the new object set it. The caller must have moved the reader onto a
 * row and keeps control of advancing and closing it.
 */
using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetAllFromVm_pool.
    /// </summary>
    internal class GetAllFromVm_poolFactory : IDomainObjectFactory<vm_pools>
    {
        /// <summary>
        /// Constructs an instance of <see cref="vm_pools" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of vm_pools.</returns>
        public vm_pools Construct(IDataReader reader)
        {
            vm_pools vmPool = new vm_pools();

            int ordinal = 0;

            // Columns are looked up by name rather than by position, so the result set's column
            // order does not matter, but a missing column makes GetOrdinal throw.
            ordinal = reader.GetOrdinal("vm_pool_description");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vm_pool_description = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vm_pool_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_pool_name");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vm_pool_name = reader.GetString(ordinal);
            }
            // The assigned_vm_count column fills the vm_assigned_count property, whose name
            // differs.
            ordinal = reader.GetOrdinal("assigned_vm_count");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vm_assigned_count = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_running_count");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vm_running_count = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_pool_type");
            if (!reader.IsDBNull(ordinal))
            {
                // If reading the value as Int32 throws, the exception is caught and dropped and
                // vm_pool_type keeps its prior value. The enum cast does not range-check, so an
                // integer such as 42 is stored even if no VmPoolType member has it.
                try
                {
                    vmPool.vm_pool_type = (VmPoolType)reader.GetInt32(ordinal);
                }
                catch
                {
                }
            }
            ordinal = reader.GetOrdinal("parameters");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.parameters = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vds_group_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vds_group_name");
            if (!reader.IsDBNull(ordinal))
            {
                vmPool.vds_group_name = reader.GetString(ordinal);
            }
            return vmPool;
        }
    }
}
