/*
 * Turns the current reader row into a network object, copying eleven columns by name: text fields
 * as strings, id and storage_pool_id as Guids, type and vlan_id as integers, and stp and
 * is_display as booleans. Each assignment runs only when its column is not DB null, so null
 * columns leave the object's initial values.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetnetworkByidFactory : IDomainObjectFactory<network>
    {
        #region IDomainObjectFactory Members

        public network Construct(IDataReader reader)
        {
            network network = new network();

            //Getting values from the IDataReader interface
            
        int addr_ordinal = reader.GetOrdinal("addr");
        // GetOrdinal throws when the result set has no such column, so the procedure must return
        // all eleven columns even if their values are null.
        if (!reader.IsDBNull(addr_ordinal))
        {
            network.addr = reader.GetString(addr_ordinal);
        }
        int description_ordinal = reader.GetOrdinal("description");
        if (!reader.IsDBNull(description_ordinal))
        {
            network.description = reader.GetString(description_ordinal);
        }
        int id_ordinal = reader.GetOrdinal("id");
        if (!reader.IsDBNull(id_ordinal))
        {
            network.id = reader.GetGuid(id_ordinal);
        }
        int name_ordinal = reader.GetOrdinal("name");
        if (!reader.IsDBNull(name_ordinal))
        {
            network.name = reader.GetString(name_ordinal);
        }
        int subnet_ordinal = reader.GetOrdinal("subnet");
        if (!reader.IsDBNull(subnet_ordinal))
        {
            network.subnet = reader.GetString(subnet_ordinal);
        }
        int gateway_ordinal = reader.GetOrdinal("gateway");
        if (!reader.IsDBNull(gateway_ordinal))
        {
            network.gateway = reader.GetString(gateway_ordinal);
        }
        int type_ordinal = reader.GetOrdinal("type");
        // Both operands test the same ordinal, so the condition equals a single non-null check.
        if (!reader.IsDBNull(type_ordinal) && !reader.IsDBNull(type_ordinal))
        {
            // type is stored as a plain integer, not cast to an enumeration as some other row
            // factories do.
            network.type = reader.GetInt32(type_ordinal);
        }
        int vlan_id_ordinal = reader.GetOrdinal("vlan_id");
        if (!reader.IsDBNull(vlan_id_ordinal) && !reader.IsDBNull(vlan_id_ordinal))
        {
            network.vlan_id = reader.GetInt32(vlan_id_ordinal);
        }
        int stp_ordinal = reader.GetOrdinal("stp");
        if (!reader.IsDBNull(stp_ordinal) && !reader.IsDBNull(stp_ordinal))
        {
            network.stp = reader.GetBoolean(stp_ordinal);
        }
        int storage_pool_id_ordinal = reader.GetOrdinal("storage_pool_id");
        if (!reader.IsDBNull(storage_pool_id_ordinal) && !reader.IsDBNull(storage_pool_id_ordinal))
        {
            // Read with GetGuid, so the column must hold a Guid value.
            network.storage_pool_id = reader.GetGuid(storage_pool_id_ordinal);
        }
        int is_display_ordinal = reader.GetOrdinal("is_display");
        if (!reader.IsDBNull(is_display_ordinal) && !reader.IsDBNull(is_display_ordinal))
        {
            network.is_display = reader.GetBoolean(is_display_ordinal);
        }
 

            return network;
        }

        #endregion

    }
} 
