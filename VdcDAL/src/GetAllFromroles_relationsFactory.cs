/*
 * Turns the current row of a data reader into a new roles_relations object holding the
 * role_container_id and role_id Guids. A column that is database null is skipped, which leaves
 * that property at its default.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Factory for constructing domain object/collection: 'roles_relations' .
    /// </summary>
    internal class GetAllFromroles_relationsFactory : IDomainObjectFactory<roles_relations>
    {
        public roles_relations Construct(IDataReader reader)
        {
            roles_relations roles_relations = new roles_relations();
    
            // Both columns are read with GetGuid, so a non-null value of another type fails at
            // this point instead of being skipped.
            int role_container_id_index = reader.GetOrdinal("role_container_id");
            if (!reader.IsDBNull(role_container_id_index))
            {
                roles_relations.role_container_id = reader.GetGuid(role_container_id_index);
            }

            int role_id_index = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(role_id_index))
            {
                roles_relations.role_id = reader.GetGuid(role_id_index);
            }
            return roles_relations;
        }
    }
}
