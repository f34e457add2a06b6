/*
 * Builds one interface_dynamic from the current row of an open data reader, copying id, mac_addr,
 * name, network_name, speed, vm_guid and vmt_guid. Every column is resolved by name and skipped
 * when NULL, so a NULL value leaves the property as the new object set it. The reader must already
 * be on a row, and this method neither advances nor closes it.
 */
using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for Getvm_interfaceByid.
    /// </summary>
    internal class Getvm_interfaceByidFactory : IDomainObjectFactory<interface_dynamic>
    {
        /// <summary>
        /// Constructs an instance of <see cref="interface_dynamic" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of interface_dynamic.</returns>
        public interface_dynamic Construct(IDataReader reader)
        {
            interface_dynamic getvm_interfaceById = new interface_dynamic();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                getvm_interfaceById.id = reader.GetGuid(ordinal);
            }
            // mac_addr and the two names are copied as strings without parsing or format checks.
            ordinal = reader.GetOrdinal("mac_addr");
            if (!reader.IsDBNull(ordinal))
            {
                getvm_interfaceById.mac_addr = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinal))
            {
                getvm_interfaceById.name = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("network_name");
            if (!reader.IsDBNull(ordinal))
            {
                getvm_interfaceById.network_name = reader.GetString(ordinal);
            }
            // speed is read as a 32-bit integer exactly as stored, with no scaling.
            ordinal = reader.GetOrdinal("speed");
            if (!reader.IsDBNull(ordinal))
            {
                if (!reader.IsDBNull(ordinal))
                {
                    getvm_interfaceById.speed = reader.GetInt32(ordinal);
                }
            }
            // vm_guid and vmt_guid are read separately, so either, both or neither may be filled,
            // depending on which of those columns are non-NULL in the row.
            ordinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ordinal))
            {
                if (!reader.IsDBNull(ordinal))
                {
                    getvm_interfaceById.vm_guid = reader.GetGuid(ordinal);
                }
            }
            ordinal = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(ordinal))
            {
                if (!reader.IsDBNull(ordinal))
                {
                    getvm_interfaceById.vmt_guid = reader.GetGuid(ordinal);
                }
            }
            return getvm_interfaceById;
        }
    }
}
