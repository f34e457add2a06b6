/*
 * Builds one roles object from the current data-reader row, copying the description, id and name
 * columns; a column that is DBNull is skipped, so its field keeps the default a new roles has.
 */
using System.Data;

namespace VdcDAL
{
    internal class GetRolesByAdElementIdFactory : IDomainObjectFactory<roles>
    {
        public roles Construct(IDataReader reader)
        {
            roles roles = new roles();
            int ord = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ord))
            {
                roles.description = reader.GetString(ord);
            }
            int ord2 = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ord2))
            {
                roles.id = reader.GetGuid(ord2);
            }
            int ord3 = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ord3))
            {
                roles.name = reader.GetString(ord3);
            }
            return roles;
        }
    }
}
