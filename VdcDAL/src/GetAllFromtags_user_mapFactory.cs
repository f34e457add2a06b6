/*
 * Turns the reader's current row into a tags_user_map, reading tag_id as an Int32 and user_id as a
 * Guid. A DB null column is skipped, so that property keeps its initial value.
 */
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetAllFromtags_user_mapFactory : IDomainObjectFactory<tags_user_map>
    {


        #region IDomainObjectFactory<tags_user_map> Members

        public tags_user_map Construct(IDataReader reader)
        {
            tags_user_map retVal = new tags_user_map();
            int tag_idColumn = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_idColumn))
            {
                retVal.tag_id = reader.GetInt32(tag_idColumn);
            }
            int user_idColumn = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(user_idColumn))
            {
                retVal.user_id = reader.GetGuid(user_idColumn);
            }

            return retVal;
        }

        #endregion
    }
}
