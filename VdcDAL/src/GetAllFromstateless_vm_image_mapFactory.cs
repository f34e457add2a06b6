using System.Data;
using System.Text;

namespace VdcDAL
{
    /// <summary>
    /// Template code provides simple factory for creating concrete domain data objects.
    /// Move data from the open reader into the properties of the constructed 
    /// data object.
    /// </summary>
    internal class GetAllFromstateless_vm_image_mapFactory : IDomainObjectFactory<stateless_vm_image_map>
    {
        /// <summary>
        /// Instantiates a object of type stateless_vm_image_map and populates it with data from the current row of IDataReader.
        /// This assumes that an open reader has already been opened by the caller.  
        /// This factory simply constructs a domain object of type stateless_vm_image_map using the current data on the reader and returns it.
        /// </summary>
        /// <param name="reader">Open reader object.</param>
        /// <returns>object of type stateless_vm_image_map constructed with the open reader data.</returns>
        public stateless_vm_image_map Construct(IDataReader reader)
        {
            // Each column is looked up by name, so the reader must return columns named
            // image_guid, internal_drive_mapping and vm_guid, or GetOrdinal throws.
            stateless_vm_image_map stateless_vm_image_mapObj = new stateless_vm_image_map();

            //Indexed property - default
            int stateless_vm_image_mapOrdinal = reader.GetOrdinal("image_guid");
            // A NULL column leaves the property at its default, for example Guid.Empty, rather
            // than failing.
            if (!reader.IsDBNull(stateless_vm_image_mapOrdinal))
            {
                //Set the stateless_vm_image_map object's property to the value in the DB.
                stateless_vm_image_mapObj.image_guid = reader.GetGuid(stateless_vm_image_mapOrdinal);
            }
                        		
            //Indexed property - default
            stateless_vm_image_mapOrdinal = reader.GetOrdinal("internal_drive_mapping");
            // A NULL drive mapping leaves the property at the entity's default instead of an empty
            // string.
            if (!reader.IsDBNull(stateless_vm_image_mapOrdinal))
            {
                //Set the stateless_vm_image_map object's property to the value in the DB.
                stateless_vm_image_mapObj.internal_drive_mapping = reader.GetString(stateless_vm_image_mapOrdinal);
            }
                        		
            //Indexed property - default
            stateless_vm_image_mapOrdinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(stateless_vm_image_mapOrdinal))
            {
                //Set the stateless_vm_image_map object's property to the value in the DB.
                stateless_vm_image_mapObj.vm_guid = reader.GetGuid(stateless_vm_image_mapOrdinal);
            }
                        
        	
            // The reader is left open and positioned for the caller's next Read.
            return stateless_vm_image_mapObj;
        }
    }
}
