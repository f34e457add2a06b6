/*
 * Builds a network object from the current reader row. It copies the address, description, name,
 * subnet and gateway as strings, the id and storage pool as GUIDs, and the type and VLAN id as
 * integers. The stp and is_display flags are read as booleans, and the status integer is turned
 * into a NetworkStatus value. Each column is looked up by name, and a DBNull column leaves that
 * member as the new object starts.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetAllFromnetworkFactory : IDomainObjectFactory<network>
    {
    #region IDomainObjectFactory<network> Members

    public network Construct(System.Data.IDataReader reader)
    {
        network businessEntity = new network();
        int ord;
        ord = reader.GetOrdinal("addr");
        if (!reader.IsDBNull(ord)) {
          businessEntity.addr = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("description");
        if (!reader.IsDBNull(ord)) {
          businessEntity.description = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.id = reader.GetGuid(ord);
        }
        ord = reader.GetOrdinal("name");
        if (!reader.IsDBNull(ord)) {
          businessEntity.name = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("subnet");
        if (!reader.IsDBNull(ord)) {
          businessEntity.subnet = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("gateway");
        if (!reader.IsDBNull(ord)) {
          businessEntity.gateway = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("type");
        if(!reader.IsDBNull(ord) && !reader.IsDBNull(ord)) {
          businessEntity.type = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("vlan_id");
        if(!reader.IsDBNull(ord) && !reader.IsDBNull(ord)) {
          businessEntity.vlan_id = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("stp");
        if(!reader.IsDBNull(ord) && !reader.IsDBNull(ord)) {
          businessEntity.stp = reader.GetBoolean(ord);
        }
        ord = reader.GetOrdinal("storage_pool_id");
        if (!reader.IsDBNull(ord) && !reader.IsDBNull(ord))
        {
            // GetGuid requires the column to hold a uniqueidentifier value; any other stored type
            // makes the read fail instead of converting.
            businessEntity.storage_pool_id = reader.GetGuid(ord);
        }
        ord = reader.GetOrdinal("is_display");
        if (!reader.IsDBNull(ord) && !reader.IsDBNull(ord))
        {
            businessEntity.is_display = reader.GetBoolean(ord);
        }
        ord = reader.GetOrdinal("status");
        if (!reader.IsDBNull(ord) && !reader.IsDBNull(ord))
        {
            // The cast copies any stored integer into NetworkStatus without checking it against
            // the enum's defined members, so a value such as 7 is kept as is even if no member has
            // it.
            businessEntity.Status = (NetworkStatus)reader.GetInt32(ord);
        }

        return businessEntity;
    }

    #endregion
    }
}
