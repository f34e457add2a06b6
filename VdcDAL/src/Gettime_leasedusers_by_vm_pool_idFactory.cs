/*
 * Maps one data-reader row to a DbUser, reading thirteen columns by name. Each column is checked
 * for DBNull before it is read, so a null column leaves its DbUser field at the default. Eleven
 * columns are strings, status is an Int32 and user_id is a Guid, and none is wrapped in Nullable.
 */
using System.Data;

namespace VdcDAL
{
    internal class Gettime_leasedusers_by_vm_pool_idFactory : IDomainObjectFactory<DbUser>
    {
        public DbUser Construct(IDataReader reader)
        {
            DbUser DbUser = new DbUser();
            // GetOrdinal throws if a column is missing, so the result set must include all
            // thirteen columns even when their values are null.
            int ord = reader.GetOrdinal("department");
            if (!reader.IsDBNull(ord))
            {
                DbUser.department = reader.GetString(ord);
            }
            int ord2 = reader.GetOrdinal("desktop_device");
            if (!reader.IsDBNull(ord2))
            {
                DbUser.desktop_device = reader.GetString(ord2);
            }
            int ord3 = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(ord3))
            {
                DbUser.domain = reader.GetString(ord3);
            }
            int ord4 = reader.GetOrdinal("email");
            if (!reader.IsDBNull(ord4))
            {
                DbUser.email = reader.GetString(ord4);
            }
            int ord5 = reader.GetOrdinal("groups");
            if (!reader.IsDBNull(ord5))
            {
                // groups is copied as one string; any list it holds is not split here, and the
                // same holds for role.
                DbUser.groups = reader.GetString(ord5);
            }
            int ord6 = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ord6))
            {
                DbUser.name = reader.GetString(ord6);
            }
            int ord7 = reader.GetOrdinal("note");
            if (!reader.IsDBNull(ord7))
            {
                DbUser.note = reader.GetString(ord7);
            }
            int ord8 = reader.GetOrdinal("role");
            if (!reader.IsDBNull(ord8))
            {
                DbUser.role = reader.GetString(ord8);
            }
            int ord9 = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ord9))
            {
                // status is kept as a raw integer, with no enum cast or range check.
                DbUser.status = reader.GetInt32(ord9);
            }
            int ord10 = reader.GetOrdinal("surname");
            if (!reader.IsDBNull(ord10))
            {
                DbUser.surname = reader.GetString(ord10);
            }
            int ord11 = reader.GetOrdinal("user_icon_path");
            if (!reader.IsDBNull(ord11))
            {
                DbUser.user_icon_path = reader.GetString(ord11);
            }
            int ord12 = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(ord12))
            {
                // On DBNull, user_id keeps the value a new DbUser starts with.
                DbUser.user_id = reader.GetGuid(ord12);
            }
            int ord13 = reader.GetOrdinal("username");
            if (!reader.IsDBNull(ord13))
            {
                DbUser.username = reader.GetString(ord13);
            }
            return DbUser;
        }
    }
}
