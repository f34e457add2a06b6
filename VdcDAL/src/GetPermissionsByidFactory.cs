using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetPermissionsByid.
    /// </summary>
    internal class GetPermissionsByidFactory : IDomainObjectFactory<permissions>
    {
        /// <summary>
        /// Constructs an instance of <see cref="permissions" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of permissions.</returns>
        public permissions Construct(IDataReader reader)
        {
            // Reads the same four columns as the role and element lookup; GetOrdinal throws if one
            // is missing.
            permissions getPermissionsById = new permissions();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("ad_element_id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsById.ad_element_id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsById.id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("is_readonly");
            if (!reader.IsDBNull(ordinal))
            {
                // A null is_readonly leaves the default of the entity's constructor in place.
                getPermissionsById.is_readonly = reader.GetBoolean(ordinal);
            }
            ordinal = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsById.role_id = reader.GetGuid(ordinal);
            }
            return getPermissionsById;
        }
    }
}
