/*
 * Turns the current reader row into a tags entity, copying tag_id, tag_name, readonly, parent_id
 * and type only when each is not DB null, so a null parent_id leaves the entity's default in
 * place.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class GetUserTagsByTagIdsFactory : IDomainObjectFactory<tags>
    {
        public tags Construct(System.Data.IDataReader reader)
        {

            tags tagsEntity = new tags();
			int ordinaltag_id = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinaltag_id))
            {
                tagsEntity.tag_id = reader.GetInt32(ordinaltag_id);
            }
			int ordinaltag_name = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(ordinaltag_name))
            {
                tagsEntity.tag_name = reader.GetString(ordinaltag_name);
            }

			int ordinalreadonly = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(ordinalreadonly) && !reader.IsDBNull(ordinalreadonly))
            {
                // GetBoolean needs a boolean-typed column; another type throws and aborts
                // construction of the row.
                tagsEntity.IsReadonly = reader.GetBoolean(ordinalreadonly);
            }

			int ordinalparent_id = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(ordinalparent_id) && !reader.IsDBNull(ordinalparent_id))
            {
                tagsEntity.parent_id = reader.GetInt32(ordinalparent_id);
            }
			int ordinaltype = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinaltype))
            {
                // The integer is cast to TagsType with no range check and no try/catch, so an
                // undefined number is kept as is, while a non-integer column throws.
                tagsEntity.type = (TagsType)reader.GetInt32(ordinaltype);
            }
            return tagsEntity;
           
        }
    }

    #endregion
}
