/*
 * Reads one row from a data reader into a new tags_vm_map, setting tag_id, vm_id and
 * DefaultDisplayType from columns of the same names and skipping any that are NULL.
 */
using System;
using System.Linq;
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs tags_vm_map entity objects using data from a data reader.
    /// </summary>
    internal class GetAllFromtags_vm_mapFactory : IDomainObjectFactory<tags_vm_map>
    {
        #region IDomainObjectFactory<tags_vm_map> Members

        public tags_vm_map Construct(IDataReader reader)
        {
            tags_vm_map new_tags_vm_map = new tags_vm_map();

            // Each column is found by name, so the order of columns in the result set does not
            // matter, but a missing column makes GetOrdinal throw.
            int ordinal_tag_id = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal_tag_id))
            {
                new_tags_vm_map.tag_id = (int)reader.GetInt32(ordinal_tag_id);
            }
            int ordinal_vm_id = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(ordinal_vm_id))
            {
                new_tags_vm_map.vm_id = (System.Guid)reader.GetGuid(ordinal_vm_id);
            }
            int ordinal_DefaultDisplayType = reader.GetOrdinal("DefaultDisplayType");
            if (!reader.IsDBNull(ordinal_DefaultDisplayType))
            {
                if (!reader.IsDBNull(ordinal_DefaultDisplayType))
                {
                    // A NULL DefaultDisplayType leaves the property at the value a new tags_vm_map
                    // starts with.
                    new_tags_vm_map.DefaultDisplayType = (int)reader.GetInt32(ordinal_DefaultDisplayType);
                }
            }
            
            return new_tags_vm_map;
        }

        #endregion
    }
}
