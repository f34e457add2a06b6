using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Get a list of tag ids by given vm pool id and ad element id
    /// </summary>
    internal class GetVmPoolTagsByVmPoolIdAndAdElementIdFactory : IDomainObjectFactory<tags_vm_pool_map>
    {
        #region IDomainObjectFactory<tags_vm_pool_map> Members

        public tags_vm_pool_map Construct(IDataReader reader)
        {
            tags_vm_pool_map newVmPoolsTagsMap = new tags_vm_pool_map();

             // Columns are found by name, so their order in the result does not matter. A NULL
             // column leaves the default value.
             int tag_idIndex = reader.GetOrdinal("tag_id");
             if (!reader.IsDBNull(tag_idIndex)) { newVmPoolsTagsMap.tag_id = (reader.GetInt32(tag_idIndex)); }
             int vm_pool_idIndex = reader.GetOrdinal("vm_pool_id");
             if (!reader.IsDBNull(vm_pool_idIndex)) { newVmPoolsTagsMap.vm_pool_id = (reader.GetInt32(vm_pool_idIndex)); }


            return newVmPoolsTagsMap;
        }

        #endregion
    }
}
