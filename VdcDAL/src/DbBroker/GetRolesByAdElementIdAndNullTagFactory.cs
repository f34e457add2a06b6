/*
 * Turns the current row of a data reader into a roles object by looking up the description, id and
 * name columns by name and copying each one that is not DB null.
 */
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL.DbBroker
{
    internal class GetRolesByAdElementIdAndNullTagFactory : IDomainObjectFactory<roles>
    {
        #region IDomainObjectFactory<roles> Members
        /// <summary>
        /// A null column leaves that property as the new object set it, and GetOrdinal fails if a
        /// named column is absent from the result.
        /// </summary>
        public roles Construct(IDataReader reader)
        {
            roles roles = new roles();
            int idescription = reader.GetOrdinal("description");
            if (!reader.IsDBNull(idescription))
            {
                roles.description = reader.GetString(idescription);
            }

            int iid = reader.GetOrdinal("id");
            if (!reader.IsDBNull(iid))
            {
                roles.id = reader.GetGuid(iid);
            }

            int iname = reader.GetOrdinal("name");
            if (!reader.IsDBNull(iname))
            {
                roles.name = reader.GetString(iname);
            }
            return roles;
        }
        #endregion
    }
}
