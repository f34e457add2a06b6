/*
 * Turns a tags_permissions_map row into an object. It copies permission_id as a Guid and tag_id as
 * an Int32, and leaves either at its default when the column is NULL.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Select
    internal class Gettags_permissions_mapBypermission_idAndBytag_idFactory : IDomainObjectFactory<tags_permissions_map>
    {
        #region IDomainObjectFactory<tags_permissions_map> Members
        /// <summary>
        /// Reads only the row the reader is already positioned on; the caller advances the reader.
        /// </summary>
        public tags_permissions_map Construct(IDataReader reader)
        {
            tags_permissions_map entity = new tags_permissions_map();
            int index = reader.GetOrdinal("permission_id");
            if (!reader.IsDBNull(index))
                entity.permission_id = reader.GetGuid(index);
            index = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(index))
                entity.tag_id = reader.GetInt32(index);

            return entity;
        }
        #endregion
    }
    #endregion
}
