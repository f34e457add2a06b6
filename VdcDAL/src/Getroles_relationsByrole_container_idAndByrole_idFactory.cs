/*
 * Builds a roles_relations from a reader row by reading the role_container_id and role_id columns
 * as Guids. Each is set only when it is not DB null, so a null column leaves that property at its
 * default value.
 */
using System.Data;
using System.Data.Common;
namespace VdcDAL
{
    internal class Getroles_relationsByrole_container_idAndByrole_idFactory : IDomainObjectFactory<roles_relations>
    {
        public roles_relations Construct(IDataReader reader)
        {
            roles_relations roles_relations = new roles_relations();
            int role_container_idOrdinal = reader.GetOrdinal("role_container_id");
            if (!reader.IsDBNull(role_container_idOrdinal))
            {
                roles_relations.role_container_id = reader.GetGuid(role_container_idOrdinal);
            }
            int role_idOrdinal = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(role_idOrdinal))
            {
                roles_relations.role_id = reader.GetGuid(role_idOrdinal);
            }
            return roles_relations;
        }
    }
}
