using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="stateless_vm_image_map"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Getstateless_vm_image_mapByimage_guidFactory : IDomainObjectFactory<stateless_vm_image_map>
	{
        #region IDomainObjectCreator<stateless_vm_image_map> Members

        /// <summary>
        /// Constructs a domain object of the type stateless_vm_image_map
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public stateless_vm_image_map Construct(IDataReader reader)
        {
            //Initialize a stateless_vm_image_map domain object:
            stateless_vm_image_map stateless_vm_image_mapObj = new stateless_vm_image_map();
            //image_guid
            int iImage_guid = reader.GetOrdinal("image_guid");
            // NULL columns leave the fields at the values set by the constructor. A missing column
            // makes GetOrdinal throw.
            if (!reader.IsDBNull(iImage_guid))
                stateless_vm_image_mapObj.image_guid = reader.GetGuid(iImage_guid);
            //vm_guid
            int iVm_guid = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(iVm_guid))
                stateless_vm_image_mapObj.vm_guid = reader.GetGuid(iVm_guid);
            //internal_drive_mapping
            int iInternalDriveMapping = reader.GetOrdinal("internal_drive_mapping");
            // internal_drive_mapping is kept as the raw string from the database.
            if (!reader.IsDBNull(iInternalDriveMapping))
                stateless_vm_image_mapObj.internal_drive_mapping = reader.GetString(iInternalDriveMapping);

            //Return the constructed domain object:
            return stateless_vm_image_mapObj;
        }
        #endregion

	}
}
