using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="tags_permissions_map"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Gettags_permissions_mapBytag_idFactory : IDomainObjectFactory<tags_permissions_map>
	{
        #region IDomainObjectCreator<tags_permissions_map> Members

        /// <summary>
        /// Constructs a domain object of the type tags_permissions_map
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public tags_permissions_map Construct(IDataReader reader)
        {
            //Initialize a tags_permissions_map domain object:
            tags_permissions_map tags_permissions_mapObj = new tags_permissions_map();
            //Permission Id
            int iPermission_id = reader.GetOrdinal("permission_id");
            // NULL columns are skipped, so the matching fields keep the values set by the
            // constructor.
            if (!reader.IsDBNull(iPermission_id))
                tags_permissions_mapObj.permission_id = reader.GetGuid(iPermission_id);
            // Tag Id
            int iTag_Id = reader.GetOrdinal("tag_id");
            // tag_id is read as a 32-bit integer, which matches the Int32 used when a tag is
            // deleted.
            if (!reader.IsDBNull(iTag_Id))
                tags_permissions_mapObj.tag_id = reader.GetInt32(iTag_Id);
            //Return the constructed domain object:
            return tags_permissions_mapObj;
        }
        #endregion

	}
}
