using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetPermissionsByRoleIdAndAdElementId.
    /// </summary>
    internal class GetPermissionsByRoleIdAndAdElementIdFactory : IDomainObjectFactory<permissions>
    {
        /// <summary>
        /// Constructs an instance of <see cref="permissions" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of permissions.</returns>
        public permissions Construct(IDataReader reader)
        {
            // Null columns leave the permissions property at its default value.
            permissions getPermissionsByRoleId = new permissions();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("ad_element_id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsByRoleId.ad_element_id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsByRoleId.id = reader.GetGuid(ordinal);
            }
            // is_readonly is read with GetBoolean, so the column must be a bit or boolean column.
            ordinal = reader.GetOrdinal("is_readonly");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsByRoleId.is_readonly = reader.GetBoolean(ordinal);
            }
            // role_id is read as a Guid; a null leaves it unset.
            ordinal = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(ordinal))
            {
                getPermissionsByRoleId.role_id = reader.GetGuid(ordinal);
            }
            return getPermissionsByRoleId;
        }
    }
}
