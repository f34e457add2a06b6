/*
 * Fills a tags_user_map from the current reader row, reading tag_id as an Int32 and user_id as a
 * Guid, each only when the column is not DB null.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Gettags_user_mapByTagNameFactory : IDomainObjectFactory<tags_user_map>
    {
        #region IDomainObjectFactory<tags_user_map> Members
        public tags_user_map Construct(IDataReader reader)
        {
            tags_user_map tags_user_map = new tags_user_map();
            int itag_id = reader.GetOrdinal("tag_id");
            // A null column leaves the property at its starting value rather than causing a failed
            // read.
            if (!reader.IsDBNull(itag_id))
            {
                tags_user_map.tag_id = reader.GetInt32(itag_id);
            }

            int iuser_id = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(iuser_id))
            {
                tags_user_map.user_id = reader.GetGuid(iuser_id);
            }
            return tags_user_map;
        }
        #endregion
    }
}
