/*
 * Builds a roles object from the reader's current row, copying description, id, name and
 * is_readonly by column name and skipping NULL columns so those fields keep their initial values.
 */
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs roles entity objects using data from a data reader.
    /// </summary>
    internal class GetRoleByNameFactory : IDomainObjectFactory<roles>
    {
        #region IDomainObjectFactory<roles> Members

        public roles Construct(IDataReader reader)
        {
            roles new_roles = new roles();

            // Columns are looked up by name, so a result set lacking any of these four columns
            // makes GetOrdinal throw before any object is returned.
            int ordinal_description = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinal_description))
            {
                new_roles.description = (string)reader.GetString(ordinal_description);
            }
            int ordinal_id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal_id))
            {
                new_roles.id = (System.Guid)reader.GetGuid(ordinal_id);
            }
            int ordinal_name = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinal_name))
            {
                new_roles.name = (string)reader.GetString(ordinal_name);
            }
            int ordinal_is_readonly = reader.GetOrdinal("is_readonly");
            // A NULL is_readonly leaves the flag at its starting value.
            if (!reader.IsDBNull(ordinal_is_readonly))
            {
                new_roles.is_readonly = (bool)reader.GetBoolean(ordinal_is_readonly);
            }
            return new_roles;
        }

        #endregion
    }
}
