/*
 * Turns the reader's current row into a tags_permissions_map, reading permission_id as a Guid and
 * tag_id as an Int32. Each column is looked up by name, and a DB null column leaves that property
 * untouched.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class Gettags_permissions_mapBypermission_idFactory : IDomainObjectFactory<tags_permissions_map>
    {


        #region IDomainObjectFactory<tags_permissions_map> Members

        public tags_permissions_map Construct(IDataReader reader)
        {
            tags_permissions_map retVal = new tags_permissions_map();
            int permission_idColumn = reader.GetOrdinal("permission_id");
            if (!reader.IsDBNull(permission_idColumn))
            {
                retVal.permission_id = reader.GetGuid(permission_idColumn);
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
