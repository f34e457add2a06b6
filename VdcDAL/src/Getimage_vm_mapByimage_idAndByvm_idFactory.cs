/*
 * Reads the reader's current row into a new image_vm_map. It copies active as a boolean and
 * image_id and vm_id as Guids, skipping any column that is NULL so its field keeps its default.
 */
namespace VdcDAL
{
    using System.Data;

    internal class Getimage_vm_mapByimage_idAndByvm_idFactory : IDomainObjectFactory<image_vm_map>
    {
        #region IDomainObjectFactory<image_vm_map> Members

        public image_vm_map Construct(IDataReader reader)
        {
            image_vm_map image_vm_map = new image_vm_map();

           
            // GetOrdinal fails if a column is absent, so the query must return active, image_id
            // and vm_id.
            int active = reader.GetOrdinal("active");

            if (!reader.IsDBNull(active) && !reader.IsDBNull(active))
            {
                // GetBoolean requires the column to hold a boolean, that is a bit column in SQL
                // Server.
                image_vm_map.active = reader.GetBoolean(active);
            }

            int image_id = reader.GetOrdinal("image_id");

            if (!reader.IsDBNull(image_id))
            {
                image_vm_map.image_id = reader.GetGuid(image_id);

            }
         
            int vm_id = reader.GetOrdinal("vm_id");

            if (!reader.IsDBNull(vm_id))
            {
                image_vm_map.vm_id = reader.GetGuid(vm_id);

            }
         


            return image_vm_map;
        }

        #endregion
    }
}
