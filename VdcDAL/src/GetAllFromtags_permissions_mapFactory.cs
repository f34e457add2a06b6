/*
 * Turns the reader's current row into a tags_permissions_map, reading permission_id as a Guid and
 * tag_id as an Int32. A NULL column is skipped, which leaves that property at the new object's
 * default.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromtags_permissions_mapFactory : IDomainObjectFactory<tags_permissions_map>
    {

        #region IDomainObjectFactory<tags_permissions_map> Members

        public tags_permissions_map Construct(IDataReader reader)
        {
            tags_permissions_map customer = new tags_permissions_map();
            {
                // GetOrdinal throws if the result set lacks the named column, so the stored
                // procedure must return both column names.
                int index = reader.GetOrdinal("permission_id");
                if (!reader.IsDBNull(index))
                {
                    customer.permission_id = reader.GetGuid(index);
                }

            }
            {
                int index = reader.GetOrdinal("tag_id");
                if (!reader.IsDBNull(index))
                {
                    customer.tag_id = reader.GetInt32(index);
                }

            }
            return customer;
        }

        #endregion
    }
}
