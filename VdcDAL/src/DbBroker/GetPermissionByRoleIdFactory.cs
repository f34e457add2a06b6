/*
 * Builds a permissions object from the current row of a data reader, copying the element, id and
 * role GUIDs and the read-only flag. Columns are found by name, and a column holding DBNull leaves
 * that member as the new object starts, so its default value is kept.
 */
using System.Data;
using System.Data.Common;


namespace VdcDAL.DbBroker
{
    internal class GetPermissionByRoleIdFactory : IDomainObjectFactory<permissions>
    {
    #region IDomainObjectFactory<permissions> Members

    public permissions Construct(System.Data.IDataReader reader)
    {
        permissions businessEntity = new permissions();
        int ord;
        ord = reader.GetOrdinal("ad_element_id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.ad_element_id = reader.GetGuid(ord);
        }
        ord = reader.GetOrdinal("id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.id = reader.GetGuid(ord);
        }
        ord = reader.GetOrdinal("role_id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.role_id = reader.GetGuid(ord);
        }
        ord = reader.GetOrdinal("is_readonly");
        if (!reader.IsDBNull(ord)) {
          businessEntity.is_readonly = reader.GetBoolean(ord);
        }

        return businessEntity;
    }

    #endregion
    }
}
