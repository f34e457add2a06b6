/*
 * Turns the current row of a data reader into one tags entity, reading each column by name and
 * setting its member only when the value is not DB null.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetAllFromtags stored procedure's cursor
    /// </summary>
    internal class GetAllFromtagsFactory : IDomainObjectFactory<tags>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public tags Construct(IDataReader reader)
        {
            tags businessEntity = new tags();
            int ordinal;

            ordinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.description = reader.GetString(ordinal);
            }


            ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.tag_id = reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.tag_name = reader.GetString(ordinal);
            }


            // When parent_id is null, the member keeps the default of a new tags object, because
            // nothing is assigned here.
            ordinal = reader.GetOrdinal("parent_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.parent_id = reader.GetInt32(ordinal);
            }


            // The database column is named readonly but the entity member is IsReadonly, so
            // renaming either side means changing this pair of lines.
            ordinal = reader.GetOrdinal("readonly");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.IsReadonly = reader.GetBoolean(ordinal);
            }


            ordinal = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ordinal))
            {
                // The stored integer is cast to TagsType with no range check, and an enum cast
                // keeps numbers that have no named member.
                businessEntity.type = (TagsType)reader.GetInt32(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetAllFromtagsFactory
}
