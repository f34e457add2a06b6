/*
 * Turns the reader's current row into a tags_user_group_map, reading group_id as a Guid and tag_id
 * as an Int32. tags_user_group_mapRepository.Gettags_user_group_mapByTagName calls it once for
 * each returned row.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class Gettags_user_group_mapByTagNameFactory : IDomainObjectFactory<tags_user_group_map>
    {


        #region IDomainObjectFactory<tags_user_group_map> Members

        public tags_user_group_map Construct(IDataReader reader)
        {
            tags_user_group_map retVal = new tags_user_group_map();
            int group_idColumn = reader.GetOrdinal("group_id");
            if (!reader.IsDBNull(group_idColumn))
            {
                retVal.group_id = reader.GetGuid(group_idColumn);
            }
            int tag_idColumn = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_idColumn))
            {
                retVal.tag_id = reader.GetInt32(tag_idColumn);
            }

            return retVal;
        }

        #endregion
    }
}
