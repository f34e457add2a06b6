using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing Getrole_children stored procedure's cursor
    /// </summary>
    internal class Getrole_childrenFactory : IDomainObjectFactory<roles_relations>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public roles_relations Construct(IDataReader reader)
        {
            // Maps one role relation row; both ids stay Guid.Empty when their columns are NULL.
            roles_relations businessEntity = new roles_relations();
            int ordinal;

            // GetOrdinal throws if the result set lacks this column.
            ordinal = reader.GetOrdinal("role_container_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.role_container_id = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.role_id = reader.GetGuid(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class Getrole_childrenFactory
}
