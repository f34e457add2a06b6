/*
 * Builds a tags_vm_pool_map object from a reader row, copying the integer tag_id and vm_pool_id
 * columns. A DBNull column leaves its member at the value the new object starts with.
 */
using System.Data;

namespace VdcDAL
{
    internal class GetAllFromtags_vm_pool_mapFactory : IDomainObjectFactory<tags_vm_pool_map>
    {
    #region IDomainObjectFactory<tags_vm_pool_map> Members

    public tags_vm_pool_map Construct(System.Data.IDataReader reader)
    {
        tags_vm_pool_map businessEntity = new tags_vm_pool_map();
        int ord;
        ord = reader.GetOrdinal("tag_id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.tag_id = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("vm_pool_id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.vm_pool_id = reader.GetInt32(ord);
        }

        return businessEntity;
    }

    #endregion
    }
}
