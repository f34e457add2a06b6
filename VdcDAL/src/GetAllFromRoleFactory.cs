/*
 * Turns the current row of a data reader into a new roles object by copying the description, id,
 * name and is_readonly columns by name. A column is copied only when it is not database null, so a
 * null column leaves that property at its default.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Factory for constructing domain object/collection: 'roles' .
    /// </summary>
    internal class GetAllFromRoleFactory : IDomainObjectFactory<roles>
    {
        /// <summary>
        /// Never calls Read, so the caller must already have the reader on a row. GetOrdinal throws
        /// if any named column is missing from the result.
        /// </summary>
        public roles Construct(IDataReader reader)
        {
            roles roles = new roles();
    
            int description_index = reader.GetOrdinal("description");
            if (!reader.IsDBNull(description_index))
            {
                roles.description = reader.GetString(description_index);
            }

            int id_index = reader.GetOrdinal("id");
            if (!reader.IsDBNull(id_index))
            {
                roles.id = reader.GetGuid(id_index);
            }

            int name_index = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name_index))
            {
                roles.name = reader.GetString(name_index);
            }

            int is_readonly_index = reader.GetOrdinal("is_readonly");
            if (!reader.IsDBNull(is_readonly_index))
            {
                roles.is_readonly = reader.GetBoolean(is_readonly_index);
            }
            return roles;
        }
    }
}
