using System.Data;
using System.Text;

namespace VdcDAL
{
    /// <summary>
    /// Template code provides simple factory for creating concrete domain data objects.
    /// Move data from the open reader into the properties of the constructed 
    /// data object.
    /// </summary>
    internal class GetAllFromimage_vm_pool_mapFactory : IDomainObjectFactory<image_vm_pool_map>
    {
        /// <summary>
        /// Instantiates a object of type image_vm_pool_map and populates it with data from the current row of IDataReader.
        /// This assumes that an open reader has already been opened by the caller.  
        /// This factory simply constructs a domain object of type image_vm_pool_map using the current data on the reader and returns it.
        /// </summary>
        /// <param name="reader">Open reader object.</param>
        /// <returns>object of type image_vm_pool_map constructed with the open reader data.</returns>
        public image_vm_pool_map Construct(IDataReader reader)
        {
            // Columns are read by name, so the result set must contain image_guid,
            // internal_drive_mapping and vm_guid in any order.
            image_vm_pool_map image_vm_pool_mapObj = new image_vm_pool_map();

            //Indexed property - default
            int image_vm_pool_mapOrdinal = reader.GetOrdinal("image_guid");
            // A NULL column is skipped and the property keeps its default.
            if (!reader.IsDBNull(image_vm_pool_mapOrdinal))
            {
                //Set the image_vm_pool_map object's property to the value in the DB.
                image_vm_pool_mapObj.image_guid = reader.GetGuid(image_vm_pool_mapOrdinal);
            }
                        		
            //Indexed property - default
            image_vm_pool_mapOrdinal = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(image_vm_pool_mapOrdinal))
            {
                //Set the image_vm_pool_map object's property to the value in the DB.
                image_vm_pool_mapObj.internal_drive_mapping = reader.GetString(image_vm_pool_mapOrdinal);
            }
                        		
            //Indexed property - default
            image_vm_pool_mapOrdinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(image_vm_pool_mapOrdinal))
            {
                //Set the image_vm_pool_map object's property to the value in the DB.
                image_vm_pool_mapObj.vm_guid = reader.GetGuid(image_vm_pool_mapOrdinal);
            }
                        
        	
            // The reader is left open; closing it is the caller's job.
            return image_vm_pool_mapObj;
        }
    }
}
